/*
 * Upload size limit constants; the byte limit is 3 × 1024 × 1024 = 3,145,728 bytes.
 */
namespace Cyvato.Soldaro.Core.Common.Settings
{
    public class FileSettings
    {
        //Max Size = 3 MB
        public const int MaxFileaSizeInMB = 3;
        public const int MaxFileSizeInBytes = MaxFileaSizeInMB * 1024 * 1024;
    }
}

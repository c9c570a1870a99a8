/*
 * Two plain data holders: a name-and-description pair, and a stored file's name, size in bytes,
 * path and content type.
 */
namespace Cyvato.Soldaro.Core.Common.Dto
{
    public class EntityLittleGetDto
    {
        public string Name { get; set; }
        public string Description { get; set; }
    }

    public class FileSave
    {
        public string Name { get; set; }
        public long Size { get; set; }
        public string Path { get; set; }
        public string ContentType { get; set; }
    }
}

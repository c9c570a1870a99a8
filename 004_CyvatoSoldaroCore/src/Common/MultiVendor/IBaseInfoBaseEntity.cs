/*
 * Shared shape for entities that hold two name strings, a description and an active flag.
 */
namespace Cyvato.Soldaro.Core.Common.MultiVendor
{
    public interface IBaseInfoBaseEntity
    {
        string NameAr { get; set; }
        string NameEn { get; set; }
        string Description { get; set; }
        bool IsActive { get; set; }
    }
}

/*
 * Marks an entity as carrying an integer BranchId that can be read and set.
 */
namespace Cyvato.Soldaro.Core.Common.MultiVendor
{
    public interface IBaseEntityBranch
    {
        int BranchId { get; set; }
    }
}

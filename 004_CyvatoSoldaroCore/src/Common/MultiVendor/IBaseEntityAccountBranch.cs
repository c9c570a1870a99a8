/*
 * Marks an entity as carrying both an AccountId and a BranchId.
 */
namespace Cyvato.Soldaro.Core.Common.MultiVendor
{
    public interface IBaseEntityAccountBranch
    {
        int AccountId { get; set; }
        int BranchId { get; set; }
    }
}

/*
 * Marks an entity as carrying an integer AccountId that can be read and set.
 */
namespace Cyvato.Soldaro.Core.Common.MultiVendor
{
    public interface IBaseEntityAccount
    {
        int AccountId { get; set; }
    }
}

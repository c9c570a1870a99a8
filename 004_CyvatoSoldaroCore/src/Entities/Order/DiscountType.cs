/*
 * Discount by Cost at 1 or by Precentage at 2, so 0 matches neither.
 */
namespace Cyvato.Soldaro.Core.Entities.Order
{
    public enum DiscountType
    {
        Cost = 1,
        Precentage = 2,
    }
}

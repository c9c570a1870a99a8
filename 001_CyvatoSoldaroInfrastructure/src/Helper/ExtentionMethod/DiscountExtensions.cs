using Cyvato.Soldaro.Core.Entities.Order;

namespace Cyvato.Soldaro.Infrastructure.Helper.ExtentionMethod
{
    public static class DiscountExtensions
    {
        /// <summary>
        /// The amount a discount takes off the value: a Cost discount is the amount itself, a
        /// Precentage discount that percent of the value; no type takes nothing off.
        /// </summary>
        public static decimal GetDiscountValue(this decimal value, DiscountType discountType, decimal discount)
        {
            return discountType switch
            {
                DiscountType.Cost => discount,
                DiscountType.Precentage => value * discount / 100,
                _ => 0
            };
        }
    }
}

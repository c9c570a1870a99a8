using Cyvato.Soldaro.Core.Entities.Order;

namespace Cyvato.Soldaro.Infrastructure.Helper.ExtentionMethod
{
    public static class DiscountExtensions
    {
        /// <summary>
        /// The amount a discount takes off a price: the amount itself (Cost), or that percent of
        /// the price (Precentage); no amount takes nothing off.
        /// </summary>
        public static decimal GetDiscountValue(this decimal price, DiscountType type, decimal? amount)
            => amount is null ? 0 : type == DiscountType.Precentage ? Math.Round(price * amount.Value / 100, 2) : amount.Value;
    }
}

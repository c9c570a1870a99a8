/*
 * Stores one QuantityX/QuantityY pair for the offer named by ProductOfferId, as decimals, unlike
 * ProductOffer's int pair.
 */
using Core.Common;

namespace Cyvato.Soldaro.Core.Entities.Marketing
{
    public class ProductOfferQuantity : BaseId
    {
        public decimal? QuantityX { get; set; }
        public decimal? QuantityY { get; set; }
        public int ProductOfferId { get; set; }
    }
}

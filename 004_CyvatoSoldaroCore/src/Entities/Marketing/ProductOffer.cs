/*
 * Describes a marketing offer mapped to Marketing.ProductOffers: its StartDate to EndDate window,
 * optional discount rate or fixed amount, optional QuantityX/QuantityY and minimum-purchase
 * thresholds, and the OfferType and IsActive switches. The services or categories it covers sit in
 * ProductOfferServices and extra quantity pairs in ProductOfferQuantities.
 */
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;

using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Marketing
{
    [Table("ProductOffers", Schema = "Marketing")]
    public class ProductOffer : BaseEntity
    {
        public string Title { get; set; }
        public string? Notes { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }

        public int? QuantityX { get; set; }
        public int? QuantityY { get; set; }

        /// <summary>
        /// Nullable like DiscountAmount, so an offer may set either, both or neither; nothing here
        /// decides which one wins.
        /// </summary>
        public decimal? DiscountRate { get; set; } // Percentage

        public decimal? DiscountAmount { get; set; } // Fixed Amount
        public int? PaymentTypeCode { get; set; }
        public decimal? MinPurchaseAmount { get; set; } // Minimum purchase amount required for the offer

        public int? MinPurchaseQuantity { get; set; } // Minimum purchase quantity required for the offer
        public string? ImageUrl { get; set; } // Optional

        public OfferType OfferType { get; set; }
        public bool IsActive { get; set; }

        // Navigation
        public virtual ICollection<ProductOfferService> ProductOfferServices { get; set; }

        public virtual ICollection<ProductOfferQuantity> ProductOfferQuantities { get; set; }
    }
}

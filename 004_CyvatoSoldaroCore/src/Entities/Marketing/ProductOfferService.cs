/*
 * Ties an offer to what it applies to, mapped to Marketing.ProductOfferServices: ServiceType gives
 * the kind of target, and the nullable ServiceCategoryId and ServiceId name a category or a single
 * service. The ProductOffer, Service and ServiceCategory navigations follow those keys.
 */
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Lookup;

using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Marketing
{
    [Table("ProductOfferServices", Schema = "Marketing")]
    public class ProductOfferService : BaseEntity
    {
        public int ProductOfferId { get; set; }

        public OfferServiceType ServiceType { get; set; } // The type of service the offer applies to

        public int? ServiceCategoryId { get; set; }
        public int? ServiceId { get; set; }

        // Navigation properties
        public virtual ProductOffer ProductOffer { get; set; }

        public virtual TbService Service { get; set; }
        public virtual TbServiceCategory ServiceCategory { get; set; }
    }
}

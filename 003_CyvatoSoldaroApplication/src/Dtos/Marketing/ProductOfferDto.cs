/*
 * Carries product offers between the application layer and its callers in three shapes.
 * ProductOfferDto is the read shape, built on the traced-entity read base. EditProductOfferDto is
 * the save shape, with the same fields plus a nullable Id from IBaseIdNullable. ProductOfferParam
 * is a paging filter. Both offer shapes nest the same service and quantity child lists, so a
 * change to a child type affects reading and saving alike.
 */
using Application.Common.Pagination;
using Core.Common;
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;
using Cyvato.Soldaro.Core.Entities.Marketing;

namespace Cyvato.Soldaro.Application.Dtos.Marketing
{
    /// <summary>
    /// A product offer over StartDate to EndDate; which amounts apply follows OfferType.
    /// </summary>
    public class ProductOfferDto : BaseEntityGetTrace
    {
        public string Title { get; set; }
        public string? Notes { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public int? QuantityX { get; set; }
        public int? QuantityY { get; set; }
        public decimal? DiscountRate { get; set; }
        public decimal? DiscountAmount { get; set; }
        public int? PaymentTypeCode { get; set; }
        public decimal? MinPurchaseAmount { get; set; }
        public int? MinPurchaseQuantity { get; set; }
        public string? ImageUrl { get; set; }
        public OfferType OfferType { get; set; }
        public bool IsActive { get; set; }
        public List<ProductOfferServiceDto>? ProductOfferServices { get; set; }
        public List<ProductOfferQuantityDto>? ProductOfferQuantities { get; set; }
    }

    /// <summary>
    /// Mirrors ProductOfferDto field for field, except that the key is a nullable int and the read
    /// base's trace fields are absent. A field added to one class must also be added to the other,
    /// or it will not survive a round trip.
    /// </summary>
    public class EditProductOfferDto : IBaseIdNullable
    {
        public int? Id { get; set; }
        public string Title { get; set; }
        public string? Notes { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public int? QuantityX { get; set; }
        public int? QuantityY { get; set; }
        public decimal? DiscountRate { get; set; }
        public decimal? DiscountAmount { get; set; }
        public int? PaymentTypeCode { get; set; }
        public decimal? MinPurchaseAmount { get; set; }
        public int? MinPurchaseQuantity { get; set; }
        public string? ImageUrl { get; set; }
        public OfferType OfferType { get; set; }
        public bool IsActive { get; set; }
        public List<ProductOfferServiceDto>? ProductOfferServices { get; set; }
        public List<ProductOfferQuantityDto>? ProductOfferQuantities { get; set; }
    }

    /// <summary>
    /// ServiceType X is what must be bought and Y what the offer gives.
    /// </summary>
    public class ProductOfferServiceDto
    {
        public int Id { get; set; }
        public OfferServiceType ServiceType { get; set; }
        public int? ServiceCategoryId { get; set; }
        public int? ServiceId { get; set; }
        public string? ServiceName { get; set; }
    }

    public class ProductOfferQuantityDto
    {
        public int Id { get; set; }
        /// <summary>
        /// These quantities are decimal, while the offer's own QuantityX and QuantityY are whole
        /// numbers. Copying a value from here to there needs an explicit conversion to int.
        /// </summary>
        public decimal? QuantityX { get; set; }
        public decimal? QuantityY { get; set; }
    }

    public class ProductOfferParam : PaginationParam
    {
        public string? Title { get; set; }
        /// <summary>
        /// OfferType is filtered as a plain nullable int here, unlike the OfferType enum on the
        /// offer classes, so comparing the two needs a cast.
        /// </summary>
        public int? OfferType { get; set; }
        public bool? IsActive { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
    }
}

/*
 * Carries sales requests, each a header with many item lines, between callers and the application
 * layer. SalesRequestDto and SalesRequestDetailDto are the read shapes: names are resolved beside
 * ids and totals are already computed. EditSalesRequestDto and EditSalesRequestDetailDto are the
 * write shapes, holding only ids, quantities, prices and discounts, with nullable keys through
 * IBaseIdNullable. SalesRequestParam pages and filters the list, and SalesRequestLookupsDto
 * bundles the option lists a form needs.
 */
using Application.Common.Pagination;
using Core.Common;
using Core.Common.Dto;
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Entities.Sales;

namespace Cyvato.Soldaro.Application.Dtos.Sales
{
    /// <summary>
    /// A sales request as listed and shown; QuantityTotal is the delivered quantity of its lines.
    /// </summary>
    public class SalesRequestDto : BaseEntityGetTrace
    {
        public int ClientId { get; set; }
        public string? ClientName { get; set; }
        public int? ClientLocationId { get; set; }
        public string? ClientLocationName { get; set; }
        public DateTime ClientVisitDate { get; set; }
        public DateTime? AcutalVisitDate { get; set; }
        /// <summary>
        /// TotalQuantity and QuantityTotal are separate values despite their similar names. Set and
        /// read each by its own meaning rather than treating one as a copy of the other.
        /// </summary>
        public decimal TotalQuantity { get; set; }
        public decimal QuantityTotal { get; set; }
        public decimal TotalDiscount { get; set; }
        public decimal TotalAddDiscount { get; set; }
        public DiscountType TotalAddDiscountType { get; set; }
        public decimal TotalPriceBeforVAT { get; set; }
        public decimal TotalTax { get; set; }
        public decimal VAT { get; set; }
        public decimal NetPrice { get; set; }
        public decimal? DiscountPercentage { get; set; }
        public string? Notes { get; set; }
        public string? Terms { get; set; }
        public SalesRequestStatus? SalesRequestStatus { get; set; }
        public string? SalsePersonName { get; set; }
        public string? StoreName { get; set; }
        public int? VisitId { get; set; }
        public string? ChangeQuantityMessage { get; set; }
        /// <summary>
        /// This list has no initialiser, so it stays null until a mapper fills it. Code that reads
        /// the lines should guard against null.
        /// </summary>
        public List<SalesRequestDetailDto> SalesRequestDetails { get; set; }
    }

    public class SalesRequestDetailDto
    {
        public int Id { get; set; }
        public int ItemId { get; set; }
        public string? ItemName { get; set; }
        public decimal ClientQuantity { get; set; }
        public decimal ApprovedQuantity { get; set; }
        /// <summary>
        /// ClientQuantity, ApprovedQuantity and DeliveryQuantity are kept as separate fields, so
        /// each stage of a line's quantity is carried alongside the others.
        /// </summary>
        public decimal DeliveryQuantity { get; set; }
        public decimal Price { get; set; }
        public decimal Discount { get; set; }
        public DiscountType DiscountType { get; set; }
        public int UnitId { get; set; }
        public string? UnitName { get; set; }
        public bool IsFree { get; set; }
        public decimal OriginalPrice { get; set; }
    }

    /// <summary>
    /// ApprovalDetails is the text passed on to the approval request raised for the sales request.
    /// </summary>
    public class EditSalesRequestDto : IBaseIdNullable
    {
        public int? Id { get; set; }
        public int ClientId { get; set; }
        public int? ClientLocationId { get; set; }
        public DateTime ClientVisitDate { get; set; }
        public string? Notes { get; set; }
        public string? Terms { get; set; }
        public decimal TotalAddDiscount { get; set; }
        public DiscountType TotalAddDiscountType { get; set; }
        public decimal? DiscountPercentage { get; set; }
        public int? SalsePersonId { get; set; }
        public int? VisitId { get; set; }
        public string? ApprovalDetails { get; set; }
        /// <summary>
        /// Like the line list on the read shape, this list has no initialiser and is null unless
        /// the caller sends lines.
        /// </summary>
        public List<EditSalesRequestDetailDto> SalesRequestDetails { get; set; }
    }

    /// <summary>
    /// Each line has its own nullable Id, so one save can mix lines that already have a key with
    /// lines that do not yet. SalesRequestMasterId links the line to its parent request.
    /// </summary>
    public class EditSalesRequestDetailDto : IBaseIdNullable
    {
        public int? Id { get; set; }
        public int ItemId { get; set; }
        public decimal ClientQuantity { get; set; }
        public int SalesRequestMasterId { get; set; }
        public decimal ApprovedQuantity { get; set; }
        public decimal Price { get; set; }
        public decimal Discount { get; set; }
        public DiscountType DiscountType { get; set; }
        public int UnitId { get; set; }
        public bool IsFree { get; set; }
        public decimal OriginalPrice { get; set; }
    }

    public class SalesRequestParam : PaginationParam
    {
        public int? Id { get; set; }
        public DateTime? CreationTimeFrom { get; set; }
        public DateTime? CreationTimeTo { get; set; }
        public int? ClientId { get; set; }
        public int? CityId { get; set; }
        public int? RegionId { get; set; }
        public int? SalesPersonId { get; set; }
        public int? StoreId { get; set; }
        public string? ClientName { get; set; }
        public SalesRequestStatus? Status { get; set; }
        /// <summary>
        /// StatusList starts empty rather than null, so a filter can test its Count without a null
        /// check. Status is a separate single-value filter alongside it.
        /// </summary>
        public List<SalesRequestStatus> StatusList { get; set; } = new();
        public DateTime? VisitDateFrom { get; set; }
        public DateTime? VisitDateTo { get; set; }
        public decimal? DiscountPercentage { get; set; }
    }

    public class SalesRequestLookupsDto
    {
        /// <summary>
        /// Option lists for a sales request form: discount types as enum entries, and client groups
        /// and item groups as main-list entries.
        /// </summary>
        public List<EnumDto> DiscountTypes { get; set; }
        public List<BaseMainListDto> ClientGroups { get; set; }
        public List<BaseMainListDto> ItemGroups { get; set; }
    }
}

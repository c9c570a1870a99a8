/*
 * Query and command inputs for offer orders. OfferOrderParam adds filter fields to the paging of
 * PaginationParam. The four small classes each pair an order Id with one new value: a cancel
 * reason, an offer status, a request status or a quantity.
 */
using Application.Common.Pagination;
using Cyvato.Soldaro.Core.Entities.Sales;


namespace Cyvato.Soldaro.Application.Dtos.Sales
{
    public class OfferOrderParam: PaginationParam
    {
        public int? Id { get; set; }
        /// <summary>
        /// CreationTimeFrom and CreationTimeTo give a range and CreationTime gives a single date.
        /// All are nullable, so any of them can be left unset.
        /// </summary>
        public DateTime? CreationTimeFrom { get; set; }

        public DateTime? CreationTimeTo { get; set; }
        public DateTime? CreationTime { get; set; }
        public int? ClientId { get; set; }
        public int? RegionId { get; set; }
        public int? CityId { get; set; }
        public int? StoreId { get; set; }
        public int? SalesPersonId { get; set; }
        public string? ClientName { get; set; }

        public OfferOrderStatus? Status { get; set; }
        /// <summary>
        /// Starts as an empty list rather than null, so code can enumerate it without a null check.
        /// It sits beside the single nullable Status.
        /// </summary>
        public List<OfferOrderStatus> StatusList { get; set; } = new();


        public DateTime? VisitDateFrom { get; set; }
        public DateTime? VisitDateTo { get; set; }
        public decimal? TotalQuantity { get; set; }
        public decimal? TotalDiscount { get; set; }
        public decimal? NetPrice { get; set; }
        public TrunckStatus? TrunckStatus { get; set; }
    }

    public class CancelOfferOrderDto
    {
        public int Id { get; set; }
        public int CancelReasonId { get; set; }
    }
    public class ChangeStatusDto
    {
        public int Id { get; set; }
        public OfferOrderStatus Status { get; set; }
    }
    public class ChangeRequestStatusDto
    {
        public int Id { get; set; }
        public SalesRequestStatus Status { get; set; }
    }
    public class UpdateQuantityDto
    {
        public int Id { get; set; }
        public decimal Quantity { get; set; }
    }
}

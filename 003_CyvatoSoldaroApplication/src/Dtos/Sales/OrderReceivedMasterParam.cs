/*
 * Paged filter for received sales orders, covering id, a creation time range or exact creation
 * time, client id and name, salesperson, order status, visit date range, truck status, region and
 * city. Every field is nullable, letting a caller leave any of them unset.
 */
using Cyvato.Soldaro.Core.Entities.Sales;
using System;

namespace Cyvato.Soldaro.Application.Dtos.Sales
{
    public class OrderReceivedMasterParam : global::Application.Common.Pagination.PaginationParam
    {
        public int? Id { get; set; }

        public DateTime? CreationTimeFrom { get; set; }

        public DateTime? CreationTimeTo { get; set; }

        public DateTime? CreationTime { get; set; }

        public int? ClientId { get; set; }
        public int? SalesPersonId { get; set; }
        public string? ClientName { get; set; }
        public OfferOrderStatus? Status { get; set; }
        public DateTime? VisitDateFrom { get; set; }
        public DateTime? VisitDateTo { get; set; }
        public TrunckStatus? TrunckStatus { get; set; }

        public int? RegionId { get; set; }


        public int? CityId { get; set; }
    }
}

using Cyvato.Soldaro.Core.Entities.Sales;
using System;

namespace Cyvato.Soldaro.Application.Dtos.Sales
{
    // Parameter Object for Filtering
    public class UpcomingVisitsParam : global::Application.Common.Pagination.PaginationParam
    {
        public string? SearchTerm { get; set; }  // Search by client name or other filters
        public DateTime? DateFrom { get; set; }  // Start date for filtering
        public DateTime? DateTo { get; set; }    // End date for filtering
        public int? ClientId { get; set; }       // Optional client filtering
        public VisitStatus? Status { get; set; }
    }
}

/*
 * Paged invoice filter with creation and due date windows, a MinTotal to MaxTotal range, exact
 * CreationTime and Total fields, and client, sales person and status filters.
 */
using Application.Common.Pagination;
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;

namespace Cyvato.Soldaro.Application.Dtos.Finance
{
    public class InvoiceMasterParam:PaginationParam
    {
        public int? Id { get; set; }
        public DateTime? CreationTimeFrom { get; set; }
        public DateTime? CreationTimeTo { get; set; }
        public DateTime? CreationTime { get; set; }
        public decimal? MinTotal { get; set; }
        public decimal? MaxTotal { get; set; }
        public decimal? Total { get; set; }
        public int? OfferOrderId { get; set; }
        public decimal? TotalDiscount { get; set; }
        public string? ClientName { get; set; }
        public int? Clientd { get; set; }
        public int? SalesPersonId { get; set; } 

        public int? ClientId { get; set; }

        /// <summary>
        /// Status is nullable, so the status filter can be left out.
        /// </summary>
        public InvoiceStatus? Status { get; set; }
        public DateTime? DueDateFrom { get; set; }
        public DateTime? DueDateTo { get; set; }

    }
}

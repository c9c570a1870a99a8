/*
 * Full invoice read shape that adds client, sales person, store, status, due and sync details, and
 * its payments to the totals.
 */
using Core.Common;
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;

namespace Cyvato.Soldaro.Application.Dtos.Finance
{
    public class InvoiceMasterGetDto: BaseEntityGetTrace
    {
        public string? ClientName { get; set; } 
        public int? ClientId { get; set; }
        public decimal Total { get; set; }
        public decimal Tax { get; set; }
        public decimal Net { get; set; }
        public decimal TotalDiscount { get; set; }
        public int OfferOrderId { get; set; }
        public int? SalesOrderId { get; set; }
        public string? Notes { get; set; }
        public bool IsSync { get; set; }
        public string? SalsePersonName { get; set; }
        public InvoiceStatus Status { get; set; }
        public string? StoreName { get; set; }
        public DateTime? DueDate { get; set; }
        /// <summary>
        /// IsDue is a separate bool from DueDate and is not computed in this class.
        /// </summary>
        public bool IsDue { get; set; }
        public DateTime? LastDateSync { get; set; }
        /// <summary>
        /// Payments is nullable with no initializer, so it stays null until filled.
        /// </summary>
        public List<InvoicePaymentDto>? Payments { get; set; }
    }
}

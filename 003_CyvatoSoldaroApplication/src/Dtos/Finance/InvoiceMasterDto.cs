/*
 * Invoice totals read shape: Total, Tax, Net and TotalDiscount as decimals, with notes and the
 * offer order link.
 */
using Core.Common;

namespace Cyvato.Soldaro.Application.Dtos.Finance
{
    public class InvoiceMasterDto:BaseEntityGetTrace
    {
        public decimal Total { get; set; }
        public decimal Tax { get; set; }
        public decimal Net { get; set; }
        public decimal TotalDiscount { get; set; }
        public string? Notes { get; set; }
        public int OfferOrderId { get; set; }
    }
}

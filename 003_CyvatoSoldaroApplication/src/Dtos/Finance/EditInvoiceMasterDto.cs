/*
 * Invoice input with notes, its offer order, and a nullable list of payment inputs sent in one
 * request.
 */
using Cyvato.Soldaro.Core.Common;

namespace Cyvato.Soldaro.Application.Dtos.Finance
{
    public class EditInvoiceMasterDto:IBaseIdNullable
    {
        public int? Id { get; set; }
        public string? Notes { get; set; }
        public int OfferOrderId { get; set; }
        public List<EditInvoicePaymentDto>? Payments { get; set; }
    }
}

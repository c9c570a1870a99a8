/*
 * One payment input on an invoice with amount, payment type, an optional file and the owning
 * InvoiceMasterId.
 */
using Cyvato.Soldaro.Core.Dtos.Helper;
using Cyvato.Soldaro.Core.Common;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace Cyvato.Soldaro.Application.Dtos.Finance
{
    public class EditInvoicePaymentDto:IBaseIdNullable
    {
        public int? Id { get; set; }
        /// <summary>
        /// Cost here goes through the default decimal binding, with no custom binder attribute.
        /// </summary>
        public decimal Cost { get; set; }

        public string? Notes { get; set; }
        public int PaymentTypeId { get; set; }
        public IFormFile? File { get; set; }
        public int InvoiceMasterId { get; set; }



    }
}

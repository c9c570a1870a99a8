/*
 * Form input for a client collection with amount, payment type, optional cheque, deposit and bank
 * details, and an image upload.
 */
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;
using Cyvato.Soldaro.Core.Dtos.Helper;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace Cyvato.Soldaro.Application.Dtos.Finance
{
    public class ClientCollectionEditDto:IBaseIdNullable
    {
        public int? Id { get; set; }
        /// <summary>
        /// The ModelBinder attribute routes Cost through InvariantDecimalModelBinder instead of the
        /// default decimal binding; Cost in EditInvoicePaymentDto carries no such attribute.
        /// </summary>
        [ModelBinder(BinderType = typeof(InvariantDecimalModelBinder))]
        public decimal Cost { get; set; }
        public string? Notes { get; set; }
        public string? Path { get; set; }
        public int ClientId { get; set; }
        public int? VisitId { get; set; }
        public int PaymentTypeId { set; get; }

        public string? DepositNumber { get; set; }
        public string? ChequeNumber { get; set; }
        public string? BankName { get; set; }
        public IFormFile? Image { get; set; }
        
        
    }
}

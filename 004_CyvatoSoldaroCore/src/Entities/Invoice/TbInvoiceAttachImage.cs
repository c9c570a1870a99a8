/*
 * Links one more attached image path to an invoice through InvoiceCode and its
 * InvoiceCodeNavigation reference.
 */
namespace Cyvato.Soldaro.Core.Entities.Invoice
{
    public class TbInvoiceAttachImage
    {
        public int InvoiceAttachImageCode { get; set; }
        public int InvoiceCode { get; set; }
        public string AttachImagePath { get; set; }

        public virtual TbInvoice InvoiceCodeNavigation { get; set; }
    }
}

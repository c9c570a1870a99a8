/*
 * Payment type lookup built on BaseLookupEntity, with a name and notes; its invoice and order
 * payment collections start as empty lists so they accept children straight away.
 */
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Invoice;

namespace Cyvato.Soldaro.Core.Entities.Order
{
    public class TbPaymentType : BaseLookupEntity
    {
        public int PaymentTypeCode { get; set; }
        public string PaymentTypeName { get; set; }
        public string? Notes { get; set; }

        public virtual ICollection<TbInvoice> TbInvoices { get; set; } = new List<TbInvoice>();
        public virtual ICollection<TbOrderPayment> TbOrderPayments { get; set; } = new List<TbOrderPayment>();
    }
}

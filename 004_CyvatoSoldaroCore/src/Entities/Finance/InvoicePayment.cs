using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Order;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Finance
{
    /// <summary>
    /// Each payment belongs to exactly one InvoiceMaster and one payment type; both keys are
    /// required.
    /// </summary>
    [Table("InvoicePayments", Schema = "Finance")]
    public class InvoicePayment : BaseEntity
    {
        public decimal Cost { get; set; }
        public string? Notes { get; set; }
        public string? Path { get; set; }
        public int PaymentTypeId { get; set; }
        public TbPaymentType PaymentType { get; set; }
        public int InvoiceMasterId { get; set; }
        public InvoiceMaster InvoiceMaster { get; set; }
    }
}

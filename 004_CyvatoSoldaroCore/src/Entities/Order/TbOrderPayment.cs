/*
 * Records one payment value against an order under a payment type, with an optional receipt path
 * and file name plus who created it and when; one order can hold several through
 * TbOrder.TbOrderPayments.
 */
namespace Cyvato.Soldaro.Core.Entities.Order
{
    public class TbOrderPayment
    {
        public int OrderPaymentCode { get; set; }
        public int OrderCode { get; set; }
        public int PaymentTypeCode { get; set; }
        public decimal Value { get; set; }
        public string? AttachRecietPath { get; set; }
        public string? FileName { get; set; }
        public DateTime CreatedDate { get; set; }
        public int CreatedBy { get; set; }

        public virtual TbOrder OrderCodeNavigation { get; set; }
        public virtual TbPaymentType PaymentTypeCodeNavigation { get; set; }
    }
}

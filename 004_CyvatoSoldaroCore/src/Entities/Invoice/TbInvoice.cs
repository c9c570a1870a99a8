/*
 * Holds one invoice row for an order: the amounts Total, Tax and Net, optional discounts, the
 * payment type, a cancel flag, audit fields and attached image paths. OrderCode and
 * PaymentTypeCode are the keys behind OrderCodeNavigation and PaymentTypeCodeNavigation, and
 * further images hang off TbInvoiceAttachImages.
 */
using Cyvato.Soldaro.Core.Entities.Order;

namespace Cyvato.Soldaro.Core.Entities.Invoice
{
    public class TbInvoice
    {
        public int InvoiceCode { get; set; }
        public int OrderCode { get; set; }
        public int PaymentTypeCode { get; set; }
        public decimal Total { get; set; }
        public decimal Tax { get; set; }
        public decimal Net { get; set; }
        public string? Notes { get; set; }
        public bool IsCancel { get; set; }
        public string? AttachImagePath { get; set; }
        public DateTime CreatedDate { get; set; }
        public int CreatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public int? UpdatedBy { get; set; }
        public string? AttachImagePath1 { get; set; }
        public decimal? Discount { get; set; }
        public decimal? DiscountAdd { get; set; }
        public int? ApiId { get; set; }
        public int? ExternalId { get; set; }
        public DateTime? SendDate { get; set; }

        public virtual TbOrder OrderCodeNavigation { get; set; }
        public virtual TbPaymentType PaymentTypeCodeNavigation { get; set; }
        /// <summary>
        /// Starts as an empty list, so images can be added to a new invoice without a null check.
        /// </summary>
        public virtual ICollection<TbInvoiceAttachImage> TbInvoiceAttachImages { get; set; } = new List<TbInvoiceAttachImage>();
    }
}

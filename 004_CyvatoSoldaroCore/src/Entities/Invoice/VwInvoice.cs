/*
 * Flat read shape that puts invoice amounts beside the payment type name, the order's visit date,
 * service, agent contact, city and offer fields in one row. It carries no navigation properties.
 * Discount and DiscountAdd are non-nullable here although TbInvoice declares them nullable, so a
 * null in either cannot be held by this type.
 */
namespace Cyvato.Soldaro.Core.Entities.Invoice
{
    public class VwInvoice
    {
        public string PaymentTypeName { get; set; }
        public int InvoiceCode { get; set; }
        public int OrderCode { get; set; }
        public int PaymentTypeCode { get; set; }
        public decimal Total { get; set; }
        public decimal Tax { get; set; }
        public decimal Net { get; set; }
        public string? Notes { get; set; }
        public DateTime CreatedDate { get; set; }
        public int CreatedBy { get; set; }
        public DateTime VisitDate { get; set; }
        public string ServiceName { get; set; }
        public int ServiceCode { get; set; }
        public string AgentName { get; set; }
        public string? Mobile { get; set; }
        public string? Email { get; set; }
        public string? CityName { get; set; }
        public decimal Price { get; set; }
        public string Expr1 { get; set; }
        public decimal Discount { get; set; }
        public decimal DiscountAdd { get; set; }
        public string? OfferNotes { get; set; }
        public bool IsCancel { get; set; }
        public int? OfferCode { get; set; }
    }
}

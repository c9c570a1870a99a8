namespace Cyvato.Soldaro.Application.Dtos.Invoice
{
    /// <summary>
    /// An invoice in the invoice list.
    /// </summary>
    public class InvoiceAllDto
    {
        public int InvoiceCode { get; set; }
        public int OrderCode { get; set; }
        public decimal Total { get; set; }
        public decimal Tax { get; set; }
        public decimal Net { get; set; }
        public decimal? Discount { get; set; }
        public decimal? DiscountAdd { get; set; }
        public string? Notes { get; set; }
        public int PaymentTypeCode { get; set; }
        public string? PaymentTypeName { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    /// <summary>
    /// A service a team added to an order, with who added it and when.
    /// </summary>
    public class TeamServiceDto
    {
        public int OrderServiceCode { get; set; }
        public int OrderCode { get; set; }
        public string? ServiceName { get; set; }
        public decimal Price { get; set; }
        public decimal Quantity { get; set; }
        public DateTime? AddedDate { get; set; }
        public string? AddedByEmployee { get; set; }
        public int AddedByEmployeeCode { get; set; }
        public string? TeamName { get; set; }
        public int TeamCode { get; set; }
    }

    /// <summary>
    /// A payment on an order, with the client who paid.
    /// </summary>
    public class OrderPaymentDto
    {
        public int OrderPaymentCode { get; set; }
        public int OrderCode { get; set; }
        public int PaymentTypeCode { get; set; }
        public string? PaymentTypeName { get; set; }
        public decimal Value { get; set; }
        public string? AttachReceiptPath { get; set; }
        public string? FileName { get; set; }
        public DateTime CreatedDate { get; set; }
        public int CreatedBy { get; set; }
        public int AgentCode { get; set; }
        public string? AgentName { get; set; }
        public string? AgentMobile { get; set; }
    }

    /// <summary>
    /// One service of an order with the order's totals, payments and discount, to fill the
    /// invoice form.
    /// </summary>
    public class ServiceAndPaymentDto
    {
        public int OrderServiceCode { get; set; }
        public int ServiceCode { get; set; }
        public string? ServiceName { get; set; }
        public decimal Price { get; set; }
        public decimal Quantity { get; set; } = 1;
        public decimal Total { get; set; }
        public decimal Tax { get; set; }
        public decimal Net { get; set; }
        public decimal FixedTax { get; set; }
        public decimal PaidValue { get; set; }
        public decimal RemainValue { get; set; }
        public decimal DiscountAdd { get; set; }
        public bool IsPrecentage { get; set; }
        public string? Notes { get; set; }
    }
}

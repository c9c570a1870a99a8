using Cyvato.Soldaro.Core.Entities.Order;
using Microsoft.AspNetCore.Http;

namespace Cyvato.Soldaro.Application.Dtos.Invoice
{
    /// <summary>
    /// Finishes an order with its invoice, bound from a form: the services done, the added
    /// discount (an amount, or a percent when DiscountType is Precentage) and attached images.
    /// </summary>
    public class InvoiceEditDto
    {
        public int OrderCode { get; set; }
        public int PaymentTypeCode { get; set; }
        public string? Notes { get; set; }
        public decimal? Discount { get; set; }
        public decimal? DiscountAdd { get; set; }
        public DiscountType DiscountType { get; set; } = DiscountType.Cost;
        public InvoiceOrderDto Order { get; set; } = new();
        public List<InvoiceServiceDto> InvoiceService { get; set; } = new();
        public List<InvoiceAttachImageDto> InvoiceAttachImages { get; set; } = new();
    }

    /// <summary>
    /// The order fields the invoice form sends back.
    /// </summary>
    public class InvoiceOrderDto
    {
        public int OrderCode { get; set; }
        public string? Notes { get; set; }
    }

    /// <summary>
    /// One invoiced service; Price is the unit price.
    /// </summary>
    public class InvoiceServiceDto
    {
        public int ServiceCode { get; set; }
        public decimal Price { get; set; }
        public decimal Quantity { get; set; } = 1;
        public string? Notes { get; set; }
    }

    public class InvoiceAttachImageDto
    {
        public IFormFile AttachImage { get; set; } = null!;
    }
}

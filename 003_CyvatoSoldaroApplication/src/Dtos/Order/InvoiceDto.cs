namespace Cyvato.Soldaro.Application.Dtos.Order;

/// <summary>
/// An invoice of an order, as the client's invoice list shows it.
/// </summary>
public class InvoiceDto
{
    public int InvoiceCode { get; set; }
    public int OrderCode { get; set; }
    public int PaymentTypeCode { get; set; }
    public string? PaymentTypeName { get; set; }
    public decimal Total { get; set; }
    public decimal Tax { get; set; }
    public decimal Net { get; set; }
    public decimal? Discount { get; set; }
    public decimal? DiscountAdd { get; set; }
    public string? Notes { get; set; }
    public bool IsCancel { get; set; }
    public DateTime CreatedDate { get; set; }
}

/// <summary>
/// The invoice part of an order's invoice detail; amounts are 0 when the order has no invoice.
/// </summary>
public class InvoiceDetailsDto
{
    public string? PaymentTypeName { get; set; }
    public decimal Total { get; set; }
    public decimal Tax { get; set; }
    public decimal Net { get; set; }
    public decimal? Discount { get; set; }
    public string? Notes { get; set; }
    public bool IsCancel { get; set; }
    public List<string> AttachImagePaths { get; set; } = new();
    public DateTime CreatedDate { get; set; }
    public string? CreatedName { get; set; }
}

/// <summary>
/// One billed line of an order's invoice.
/// </summary>
public class InvoiceDetailsServiceDto
{
    public string? ServiceName { get; set; }
    public decimal Price { get; set; }
    public string? Notes { get; set; }
}

/// <summary>
/// A team on an order with its work time.
/// </summary>
public class OrderDetailsTeamDto
{
    public string? TeamName { get; set; }
    public string? WorkTime { get; set; }
}

/// <summary>
/// The three call attempts on a pending request, with who made each.
/// </summary>
public class CallHistoryDto
{
    public DateTime? CallDate1 { get; set; }
    public DateTime? CallDate2 { get; set; }
    public DateTime? CallDate3 { get; set; }
    public int? CallBy1 { get; set; }
    public int? CallBy2 { get; set; }
    public int? CallBy3 { get; set; }
    public string? CallBy1Name { get; set; }
    public string? CallBy2Name { get; set; }
    public string? CallBy3Name { get; set; }
}

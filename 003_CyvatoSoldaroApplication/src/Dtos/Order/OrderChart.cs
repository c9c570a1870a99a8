/*
 * Defines date-range filters for order charts and statistics, and a per-day row of order count,
 * invoice count, invoice amount and unrealized revenue.
 */
using System;

namespace Cyvato.Soldaro.Application.Dtos.Order;

public class OrderFilterParams
{
    /// <summary>
    /// The required modifier makes every object initializer set both dates, or the code does not
    /// compile.
    /// </summary>
    public required DateTime DateFrom { get; set; }
    public required DateTime DateTo { get; set; }
    public int? CityId { get; set; }
    public int? TeamId { get; set; }
}

public class OrderStatisticFilterParams
{
    public int? CityCode { get; set; }
    public int? TeamCode { get; set; }
    public DateTime DateFrom { get; set; }
    public DateTime DateTo { get; set; }
}

public class DailyOrderInvoiceDto
{
    public DateTime Date { get; set; }
    public int TotalOrders { get; set; }
    public int TotalInvoices { get; set; }
    public decimal TotalInvoiceAmount { get; set; }
    public decimal UnrealizedRevenue { get; set; }
}

/*
 * Holds chart series and a per-day table of order, invoice, target and unrealized revenue figures.
 */
namespace Cyvato.Soldaro.Application.Dtos.Order;

public class DailyOrderChart
{
    /// <summary>
    /// Typed as object, so any value fits, and a serializer writes whatever runtime type is stored.
    /// </summary>
    public object DailyOrders { get; set; }
    public object TotalInvoices { get; set; }
    public object InvoiceAmount { get; set; }
    public object UnrealizedRevenue { get; set; }

    public object Days { get; set; }
}

public class DailyOrderTable
{
    public string Day { get; set; }
    public decimal AverageNumberofOrders { get; set; }
    /// <summary>
    /// This is a double, while the other counts and amounts in this table are decimal.
    /// </summary>
    public double NumberOfOrders { get; set; }
    public decimal NumberOfInvoices { get; set; }
    public decimal AvgValueOrder { get; set; }        
    public decimal Percentage { get; set; }
    public decimal ValueInvoices { get; set; }
    public decimal DailyTarget { get; set; }
    public decimal UnrealizedRevenue { get; set; }
}

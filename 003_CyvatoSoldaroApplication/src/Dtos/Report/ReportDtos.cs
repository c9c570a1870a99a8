/*
 * Holds the input and result rows of the sales reports. A single parameter class filters by date
 * range, salesperson, city, customers and stores. Each remaining class is one row of one report
 * and carries only values computed elsewhere, such as totals, counts and percentages. None of the
 * classes hold logic, so every figure is exactly what the producing query sets.
 */
namespace Cyvato.Soldaro.Application.Dtos.Report
{
    /// <summary>
    /// One filter for every report. SalesPersonId and CityId are ids as text; the target report
    /// reads them as comma-separated lists.
    /// </summary>
    public class TargetSalseAndCollectionReportParam
    {
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public string? SalesPersonId { get; set; }
        public string? CityId { get; set; }
        /// <summary>
        /// These two filters are typed lists, and they are nullable, so an absent list can be told
        /// apart from an empty one.
        /// </summary>
        public List<int>? CustomerIds { get; set; }
        public List<int>? StoreIds { get; set; }
    }

    public class TargetSalseAndCollectionReportDto
    {
        public string SaleName { get; set; }
        public string Region { get; set; }
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        /// <summary>
        /// Targets, actuals, differences and percentages all arrive precomputed as decimals.
        /// Nothing here fixes the scale of the percentage fields, so a reader should not assume 0
        /// to 1 or 0 to 100.
        /// </summary>
        public decimal EmployeeItemTarget { get; set; }
        public decimal AVGItemTarget { get; set; }
        public decimal ItemTargetToDate { get; set; }
        public decimal SalesToDate { get; set; }
        public decimal SalesOrderToDate { get; set; }
        public decimal TotalSales { get; set; }
        public decimal TotalSalesPrecetageFromTarget { get; set; }
        public decimal TotalSalesDiff { get; set; }
        public decimal SalesPrecentageFromDate { get; set; }
        public decimal EmployeeTargetCollection { get; set; }
        public decimal ActualtCollection { get; set; }
        public decimal PrecentageCollection { get; set; }
    }

    /// <summary>
    /// One customer row with an active flag alongside sales and debt figures. TotalDebt and
    /// RemainingDebt are separate stored fields, so neither is derived from the other inside this
    /// class.
    /// </summary>
    public class ActiveInactiveCustomerReportDto
    {
        public int Id { get; set; }
        public string CustomerName { get; set; }
        public bool IsActive { get; set; }
        public int InvoiceCount { get; set; }
        public decimal TotalSales { get; set; }
        public decimal TotalDebt { get; set; }
        public decimal RemainingDebt { get; set; }
        public DateTime? LastInvoiceDate { get; set; }
    }

    public class NewCustomerReportDto
    {
        public int Id { get; set; }
        public string CustomerName { get; set; }
        public DateTime CreatedDate { get; set; }
        public string City { get; set; }
        public string SalespersonName { get; set; }
        public decimal InvoiceValue { get; set; }
    }

    public class ItemDto
    {
        public int ItemId { get; set; }
        public string ItemName { get; set; }
        public DateTime CreationTime { get; set; }
    }

    public class CustomerItemDetailReportDto
    {
        public string CustomerName { get; set; }
        public int PurchasedItemCount { get; set; }
        public int NotPurchasedItemCount { get; set; }
    }

    public class CustomerPerformanceDto
    {
        public string CustomerName { get; set; }
        public int InvoiceCount { get; set; }
        public decimal TotalInvoiceValue { get; set; }
        public decimal TotalCartons { get; set; }
    }

    public class SalespersonPerformanceReportDto
    {
        public string City { get; set; }
        public string SalespersonName { get; set; }
        public int InvoiceCount { get; set; }
        public int CustomerCount { get; set; }
        public decimal TotalCartons { get; set; }
        public decimal TotalInvoiceValue { get; set; }
    }

    public class StoreSoldItemReportDto
    {
        public string StoreName { get; set; }
        public string ItemName { get; set; }
        public decimal TotalApprovedQuantity { get; set; }
    }

    public class MonthlyStoreDeliveryReportDto
    {
        public int StoreId { get; set; }
        public string StoreName { get; set; }
        public int InvoiceCount { get; set; }
        public decimal TotalCartonQuantity { get; set; }
        /// <summary>
        /// The daily average is a double while the other measures are decimal, so combining it with
        /// them needs an explicit conversion.
        /// </summary>
        public double DailyAverageInvoiceCount { get; set; }
    }
}

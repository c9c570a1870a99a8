/*
 * Holds the dashboard's request and result shapes. DashboardStatsRequest chooses the period and
 * the place. DashboardStatsResponse returns the headline figures, while the Top and Monthly
 * classes are ranked rows or per-month rows for the charts. The classes hold no logic, so every
 * total and average is set by the code that builds them.
 */
namespace Cyvato.Soldaro.Application.Dtos.Sales
{
    /// <summary>
    /// The period is either a quarter of Year or the range DateFrom to DateTo, not both; Region and
    /// City narrow it to clients there.
    /// </summary>
    public class DashboardStatsRequest
    {
        public Quarter? QuarterVal { get; set; }
        public int? Year { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public int? Region { get; set; }
        public int? City { get; set; }
    }

    public class DashboardStatsResponse
    {
        public decimal TotalRevenue { get; set; }
        public decimal TargetAchievement { get; set; }
        public int TotalDeals { get; set; }
        public int NewCustomers { get; set; }
    }

    /// <summary>
    /// Holds the same three figures as DashboardStatsResponse but has no TargetAchievement, so it
    /// carries raw totals without any target comparison.
    /// </summary>
    public class Stats
    {
        public decimal TotalRevenue { get; set; }
        public int TotalDeals { get; set; }
        public int NewCustomers { get; set; }
    }

    public class TopCustomerDto
    {
        public int CustomerId { get; set; }
        public string CustomerName { get; set; }
        public string? CustomerType { get; set; }
        public string? City { get; set; }
        public decimal TotalSales { get; set; }
        public int TotalDeals { get; set; }
        /// <summary>
        /// Avg is a stored value, not computed here from TotalSales and TotalDeals, so it holds
        /// whatever the producer set.
        /// </summary>
        public decimal Avg { get; set; }
    }

    public class TopProductDto
    {
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public string? ProductCategory { get; set; }
        public string? ImageUrl { get; set; }
        public decimal TotalQuantitySold { get; set; }
        public decimal TotalSalesAmount { get; set; }
    }

    public class TopSalesPersonDto
    {
        public int SalesPersonId { get; set; }
        public string SalesPersonName { get; set; }
        public int TotalDeals { get; set; }
        public decimal TotalSales { get; set; }
    }

    public class MonthlySalesTargetDto
    {
        /// <summary>
        /// Month is text, so ordering rows by it sorts them as strings, not by calendar order,
        /// unless the producer orders them first.
        /// </summary>
        public string Month { get; set; }
        public decimal TotalSales { get; set; }
        public decimal EmployeeItemTarget { get; set; }
    }

    public class MonthlyCollectionTargetDto
    {
        public string Month { get; set; }
        public decimal EmployeeTargetCollection { get; set; }
        public decimal ActualtCollection { get; set; }
    }
}

/*
 * Shapes for a sales user's dashboard: the user name with nested blocks for target performance,
 * today's visit counts and total sales, plus an upcoming-visit row whose date and status are
 * already strings.
 */
namespace Cyvato.Soldaro.Application.Dtos.Sales
{
    public class DashboardDto
    {
        public string UserName { get; set; }
        public PerformanceDto Performance { get; set; }
        public VisitStatsDto TodayVisits { get; set; }
        public SalesPerformanceDto SalesPerformance { get; set; }
    }

    public class PerformanceDto
    {
        public int TargetPercentage { get; set; }
        public int SuccessfulVisits { get; set; }
    }

    public class VisitStatsDto
    {
        /// <summary>
        /// Visit counts are double here while PerformanceDto uses int.
        /// </summary>
        public double Scheduled { get; set; }
        public double Completed { get; set; }
        public double Overdue { get; set; }
    }

    public class SalesPerformanceDto
    {
        public decimal TotalSales { get; set; }
    }

    public class UpcomingVisitDto
    {
        public string ClientName { get; set; }
        public string Date { get; set; }
        public string Status { get; set; }
    }

}

/*
 * Declares salesman performance queries, each filtered by an optional date range and by lists of
 * employee and city ids, each returning a GeneralResponse. The first six methods default both
 * lists to null, so callers may omit them. The period-based methods and MainVision require the
 * lists, and two of them also take a PeriodFilter.
 */
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Application.IBusiness.Report
{
    public interface ISalesManReportBl
    {
        /// <summary>
        /// dateFrom and dateTo are nullable, so an open range can be passed; the implementation
        /// decides how null is treated.
        /// </summary>
        Task<GeneralResponse> GetTargetSales(DateTime? dateFrom, DateTime? dateTo, List<int> employeeIds = null, List<int> cityId = null);
        Task<GeneralResponse> GetTargetCollection(DateTime? dateFrom, DateTime? dateTo, List<int> employeeIds = null, List<int> cityId = null);
        Task<GeneralResponse> GetNewCustomerTarget(DateTime? dateFrom, DateTime? dateTo, List<int> employeeIds = null, List<int> cityId = null);
        Task<GeneralResponse> StatusClient(DateTime? dateFrom, DateTime? dateTo, List<int> employeeIds = null, List<int> cityId = null);
        Task<GeneralResponse> InvoiceDue(DateTime? dateFrom, DateTime? dateTo, List<int> employeeIds = null, List<int> cityId = null);
        Task<GeneralResponse> VisitCount(DateTime? dateFrom, DateTime? dateTo, List<int> employeeIds = null, List<int> cityId = null);
        Task<GeneralResponse> GetTargetSalesWithPeriodAsync(DateTime? dateFrom, DateTime? dateTo, List<int> employeeIds, List<int> cityId, PeriodFilter periodFilter);
        Task<GeneralResponse> GetTargetAchievementChartAsync(DateTime? dateFrom, DateTime? dateTo, List<int> employeeIds, List<int> cityId, PeriodFilter periodFilter);
        Task<GeneralResponse> MainVision(DateTime? dateFrom, DateTime? dateTo, List<int> employeeIds, List<int> cityId);
    }
}

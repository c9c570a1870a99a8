/*
 * Declares sales dashboard queries; the overall stats and the rankings of customers, products and
 * salespersons share DashboardStatsRequest as their filter.
 */
using Cyvato.Soldaro.Application.Dtos.Sales;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Application.IBusiness.Sales
{
    public interface ISalesStatisticBL
    {
        Task<GeneralResponse> GetDashboardStats(DashboardStatsRequest request);
        Task<GeneralResponse> GetTopCustomers(DashboardStatsRequest request);
        Task<GeneralResponse> GetTopProducts(DashboardStatsRequest request);
        Task<GeneralResponse> GetAllProducts(DashboardStatsRequest request);
        Task<GeneralResponse> GetTopSalesPersons(DashboardStatsRequest request);
        /// <summary>
        /// The monthly sales and collection comparisons take no filter, so the implementation alone
        /// sets their range.
        /// </summary>
        Task<GeneralResponse> GetMonthlySalesAndTargets();
        Task<GeneralResponse> GetMonthlyCollectionAndTargets();

    }
}

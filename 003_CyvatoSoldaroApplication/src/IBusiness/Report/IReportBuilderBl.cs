/*
 * Declares report builders that each return the finished report as a byte array rather than a
 * GeneralResponse, so callers must stream or save the bytes themselves. All ten methods take the
 * same TargetSalseAndCollectionReportParam, so any change to that type reaches every report.
 */
using Cyvato.Soldaro.Application.Dtos.Report;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Application.IBusiness.Report
{
    public interface IReportBuilderBl
    {
        /// <summary>
        /// The interface does not fix the file format of the returned bytes; the implementation
        /// decides it.
        /// </summary>
        Task<byte[]> GetTargetSalseAndCollectionReport(TargetSalseAndCollectionReportParam param);
        Task<byte[]> ComprehensiveSalesReport(TargetSalseAndCollectionReportParam param);
        Task<byte[]> DebtReport(TargetSalseAndCollectionReportParam param);
        Task<byte[]> ActiveAndInactiveCustomersReport(TargetSalseAndCollectionReportParam param);
        Task<byte[]> NewCustomersReport(TargetSalseAndCollectionReportParam param);
        Task<byte[]> CustomersAndItemsCountReport(TargetSalseAndCollectionReportParam param);
        Task<byte[]> PerformanceReport(TargetSalseAndCollectionReportParam param);
        Task<byte[]> SoldItemsByWarehouseInCartonsReport(TargetSalseAndCollectionReportParam param);
        Task<byte[]> MonthlyDeliveriesReport(TargetSalseAndCollectionReportParam param);
        Task<byte[]> DeliveryComplianceReport(TargetSalseAndCollectionReportParam param);
    }
}

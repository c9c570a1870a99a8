using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Application.IBusiness.Report
{
    /// <summary>
    /// Sales representative report contract; each query takes an optional date range.
    /// </summary>
    public interface ISalesManReportBl
    {
        /// <summary>
        /// Both dates are nullable, so either bound may be left open.
        /// </summary>
        Task<GeneralResponse> GetTargetSales(DateTime? dateFrom, DateTime? dateTo);
        Task<GeneralResponse> GetTargetCollection(DateTime? dateFrom, DateTime? dateTo);
        Task<GeneralResponse> GetNewCustomerTarget(DateTime? dateFrom, DateTime? dateTo);
        Task<GeneralResponse> StatusClient(DateTime? dateFrom, DateTime? dateTo);
        Task<GeneralResponse> InvoiceDue(DateTime? dateFrom, DateTime? dateTo);
        Task<GeneralResponse> VisitCount(DateTime? dateFrom, DateTime? dateTo);
    }
}

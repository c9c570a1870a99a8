using Cyvato.Soldaro.Application.IBusiness.Finance;
using Cyvato.Soldaro.Application.IBusiness.Sales;
using Cyvato.Soldaro.Application.IManager;
using Microsoft.Extensions.DependencyInjection;

namespace Cyvato.Soldaro.Application.Manager
{
    /// <summary>
    /// Renders the documents sent over WhatsApp through the business classes that print them. They
    /// are resolved on use, because the collection business class itself sends over WhatsApp.
    /// </summary>
    public class ReportManager : IReportManager
    {
        private readonly IServiceProvider _serviceProvider;

        public ReportManager(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        public Task<byte[]> PrintClientCollection(int id) => _serviceProvider.GetRequiredService<IClientCollectionBL>().Print(id);

        /// <summary>
        /// The id is an invoice id; the invoice of the delivered order is printed.
        /// </summary>
        public Task<byte[]> PrintOrderReceived(int id) => _serviceProvider.GetRequiredService<IInvoiceMasterBL>().PrintOrderReceived(id);

        /// <summary>
        /// The id is a sales request id; the approved sales request is printed.
        /// </summary>
        public Task<byte[]> PrintSalesOrderReport(int id) => _serviceProvider.GetRequiredService<ISalesRequestBL>().PrintReport(id);
    }
}

/*
 * Declares printing of client collection, received order and sales order documents by id, each
 * returned as raw report bytes.
 */
namespace Cyvato.Soldaro.Application.IManager
{
    public interface IReportManager
    {
        Task<byte[]> PrintClientCollection(int id);
        Task<byte[]> PrintOrderReceived(int id);
        Task<byte[]> PrintSalesOrderReport(int id);
    }
}

/*
 * Declares scheduling of a delayed sales-order WhatsApp message, returning a job identifier.
 */
namespace Cyvato.Soldaro.Application.IManager
{
    public interface IWhatsAppBackgroundJobService
    {
        string EnqueueSalesOrderMessage(string mobiles, int id);
    }
}

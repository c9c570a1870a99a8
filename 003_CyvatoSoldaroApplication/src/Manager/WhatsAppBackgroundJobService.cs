/*
 * Defers sales-order WhatsApp sending to a Hangfire job that later calls IWhatsAppManager with the
 * order id and the recipient numbers.
 */
using Cyvato.Soldaro.Application.IManager;
using Hangfire;
using Integration.Dto.WhatsApp;

namespace Cyvato.Soldaro.Application.Manager
{
    public class WhatsAppBackgroundJobService : IWhatsAppBackgroundJobService
    {
        private readonly IBackgroundJobClient _backgroundJobClient;
        private readonly IWhatsAppManager _whatsAppService;

        public WhatsAppBackgroundJobService(IBackgroundJobClient backgroundJobClient, IWhatsAppManager whatsAppService)
        {
            _backgroundJobClient = backgroundJobClient;
            _whatsAppService = whatsAppService;
        }

        public string EnqueueSalesOrderMessage(string mobiles, int id)
        {
            // Hangfire evaluates the arguments when scheduling, so "a,b" is stored with the job as
            // a two-item list; the job runs about 30 seconds later, and its id is returned.
            return _backgroundJobClient.Schedule(
                () => _whatsAppService.SalesOrderMessageAsync(mobiles.Split(',').ToList(), id, WhatsappType.Sales),
                DateTimeOffset.Now.AddSeconds(30)
            );
        }
    }
}

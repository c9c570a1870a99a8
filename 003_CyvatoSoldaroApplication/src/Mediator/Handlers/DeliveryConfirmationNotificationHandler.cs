/*
 * Sends the delivery confirmation for an order through the notification manager, and logs and
 * swallows any failure with status 500. The user id it sends comes from the injected ICurrentUser,
 * not from the notification's CurrentUser property.
 */
using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Application.Mediator.Commands;
using Cyvato.Soldaro.Core.Common.Interface;
using MediatR;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Cyvato.Soldaro.Application.Mediator.Handlers
{
    public class DeliveryConfirmationNotificationHandler : INotificationHandler<DeliveryConfirmationNotification>
    {
        private readonly IOrderNotificationManager _manager;
        private readonly ILogCustom _logger;
        private readonly ICurrentUser _accssor;

        public DeliveryConfirmationNotificationHandler(IOrderNotificationManager manager, ILogCustom logger, ICurrentUser accssor)
        {
            _manager = manager;
            _logger = logger;
            _accssor = accssor;
        }

        public async Task Handle(DeliveryConfirmationNotification notification, CancellationToken cancellationToken)
        {
            try
            {
            // Convert.ToInt32 on an int returns the value unchanged. The cast of _accssor.Id runs
            // inside the try, so an error there is logged the same way as a send failure.
            await _manager.SendDeliveryConfirmationNotification(Convert.ToInt32(notification.OrderId),( int)_accssor.Id);
         
              }
            catch (Exception ex)
            {
                _logger.GlobalError($"WhatsApp sending failed for delivery confirmation (OrderId: {notification.OrderId}) , ex : {ex}", 500);
            }
        }
    }
}

/*
 * Handles ClientCollectionNotification by asking the order notification manager to send the
 * client-collection message for the notification's serial. Any exception is caught and logged with
 * status 500, so a failed send never reaches the code that published the notification.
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
    public class ClientCollectionNotificationHandler : INotificationHandler<ClientCollectionNotification>
    {
        private readonly IOrderNotificationManager _manager;
        private readonly ILogCustom _logger;

        public ClientCollectionNotificationHandler(IOrderNotificationManager manager, ILogCustom logger)
        {
            _manager = manager;
            _logger = logger;
        }

        public async Task Handle(ClientCollectionNotification notification, CancellationToken cancellationToken)
        {
            try
            {
        // The call is awaited inside the try, so failures that happen asynchronously during the
        // send are caught as well.
        await _manager.SendClientCollectionMessage(notification.Serial);
               }
            catch (Exception ex)
            {
                _logger.GlobalError($"WhatsApp sending failed for client collection (OrderId: {notification.Serial}) , ex : {ex}", 500);
            }
        }
    }
}

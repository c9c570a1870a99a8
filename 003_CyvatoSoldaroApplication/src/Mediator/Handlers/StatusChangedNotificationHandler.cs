/*
 * Relays a StatusChangedNotification's order, new status and current user to
 * SendStatusChangeNotificationsAsync and awaits the result. There is no try/catch here, so an
 * exception from the manager propagates to the Publish call.
 */
using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Application.Mediator.Commands;
using MediatR;
using System.Threading;
using System.Threading.Tasks;

namespace Cyvato.Soldaro.Application.Mediator.Handlers
{
    public class StatusChangedNotificationHandler : INotificationHandler<StatusChangedNotification>
    {
        private readonly IOrderNotificationManager _manager;

        public StatusChangedNotificationHandler(IOrderNotificationManager manager)
        {
            _manager = manager;
        }

        public async Task Handle(StatusChangedNotification notification, CancellationToken cancellationToken)
        {
            await _manager.SendStatusChangeNotificationsAsync(notification.Order, notification.NewStatus, notification.CurrentUser);
        }
    }
}

/*
 * Forwards every field of a CreatorNotification to SendCreatorNotifications in constructor order:
 * step, current user, rejected flag, rollback flag, then reason. There is no try/catch, so an
 * exception from the manager propagates to whoever published the notification.
 */
using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Application.Mediator.Commands;
using MediatR;
using System.Threading;
using System.Threading.Tasks;

namespace Cyvato.Soldaro.Application.Mediator.Handlers
{
    public class CreatorNotificationHandler : INotificationHandler<CreatorNotification>
    {
        private readonly IOrderNotificationManager _business;
        public CreatorNotificationHandler(IOrderNotificationManager business)
        {
            _business = business;
        }
        public async Task Handle(CreatorNotification notification, CancellationToken cancellationToken)
        {
            await _business.SendCreatorNotifications(notification.RequestStep, notification.CurrentUser, notification.IsRejected, notification.IsRollback, notification.RollbackReason);
        }
    }
}

using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Application.Mediator.Commands;
using Cyvato.Soldaro.Core.Entities.Stores;
using MediatR;
using Microsoft.AspNetCore.Http;

namespace Cyvato.Soldaro.Application.Mediator.Handlers
{
    /// <summary>
    /// Has the manager turn an approval outcome into a notification for the request's creator and
    /// send it.
    /// </summary>
    public class SendCreatorNotificationsHandler : IRequestHandler<SendCreatorNotificationsCommand>
    {
        private readonly IOrderNotificationManager _business;

        public SendCreatorNotificationsHandler(IOrderNotificationManager business)
        {
            _business = business;
        }

        public async Task Handle(SendCreatorNotificationsCommand request, CancellationToken cancellationToken)
        {
            // The manager builds and sends the notification. Awaiting it means the command completes
            // only after it is sent, and any exception it throws reaches the caller.
            await _business.SendCreatorNotifications(
                request.RequestStep,
                request.CurrentUser,
                request.IsRejected,
                request.IsRollback,
                request.RollbackReason
            );
        }
    }
}

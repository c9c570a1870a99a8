using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Application.Mediator.Commands;
using Cyvato.Soldaro.Core.Entities.Stores;
using MediatR;
using Microsoft.AspNetCore.Http;

namespace Cyvato.Soldaro.Application.Mediator.Handlers
{
    /// <summary>
    /// Turns an approval outcome into a notification for the request's creator and publishes it to
    /// every registered handler.
    /// </summary>
    public class SendCreatorNotificationsHandler : IRequestHandler<SendCreatorNotificationsCommand>
    {
        private readonly IOrderNotificationManager _business;
        private readonly IMediator _mediator;

        public SendCreatorNotificationsHandler(IOrderNotificationManager business, IMediator mediator)
        {
            _business = business;
            _mediator = mediator;
        }

        public async Task Handle(SendCreatorNotificationsCommand request, CancellationToken cancellationToken)
        {
            // The manager builds the notification and this handler only publishes it. Awaiting
            // Publish means the command completes only after the notification handlers have run,
            // and any exception they throw reaches the caller.
            await _mediator.Publish(
                _business.SendCreatorNotifications(
                    request.RequestStep,
                    request.CurrentUser,
                    request.IsRejected,
                    request.IsRollback,
                    request.RollbackReason
                )
            );
        }
    }
}

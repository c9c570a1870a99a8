using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Application.Mediator.Commands;
using MediatR;

namespace Cyvato.Soldaro.Application.Mediator.Handlers
{
    /// <summary>
    /// Builds an order status change notification and publishes it.
    /// </summary>
    public class SendStatusChangeNotificationsHandler : IRequestHandler<SendStatusChangeNotificationsCommand>
    {
        private readonly IMediator _mediator;
        private readonly IOrderNotificationManager _manager;

        public SendStatusChangeNotificationsHandler(IMediator mediator, IOrderNotificationManager manager)
        {
            _mediator = mediator;
            _manager = manager;
        }

        public async Task Handle(SendStatusChangeNotificationsCommand request, CancellationToken cancellationToken)
        {
            // Whatever the manager returns is published as is. The command finishes only once the
            // notification handlers have completed.
            await _mediator.Publish(_manager.SendStatusChangeNotificationsAsync(request.Order, request.NewStatus, request.CurrentUser));

        }
    }
}

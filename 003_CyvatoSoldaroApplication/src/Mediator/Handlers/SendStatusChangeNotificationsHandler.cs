using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Application.Mediator.Commands;
using MediatR;

namespace Cyvato.Soldaro.Application.Mediator.Handlers
{
    /// <summary>
    /// Has the manager build an order status change notification and send it.
    /// </summary>
    public class SendStatusChangeNotificationsHandler : IRequestHandler<SendStatusChangeNotificationsCommand>
    {
        private readonly IOrderNotificationManager _manager;

        public SendStatusChangeNotificationsHandler(IOrderNotificationManager manager)
        {
            _manager = manager;
        }

        public async Task Handle(SendStatusChangeNotificationsCommand request, CancellationToken cancellationToken)
        {
            // The manager builds and sends the notifications. The command finishes only once they
            // are sent.
            await _manager.SendStatusChangeNotificationsAsync(request.Order, request.NewStatus, request.CurrentUser);

        }
    }
}

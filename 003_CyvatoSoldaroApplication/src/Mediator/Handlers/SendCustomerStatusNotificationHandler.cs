/*
 * Runs the customer status command by awaiting the manager's notification call. The command
 * completes only after the manager finishes, and any exception it throws reaches the sender.
 */
using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Application.Mediator.Commands;
using MediatR;

namespace Cyvato.Soldaro.Application.Mediator.Handlers
{
    /// <summary>
    /// Has the manager build a customer status notification and send it.
    /// </summary>
    public class SendCustomerStatusNotificationHandler : IRequestHandler<SendCustomerStatusNotificationCommand>
    {
        private readonly IOrderNotificationManager _business;

        /// <summary>
        /// Whoever creates this handler must supply the manager, which it keeps for every command
        /// it handles.
        /// </summary>
        public SendCustomerStatusNotificationHandler(IOrderNotificationManager business)
        {
            _business = business;
        }

        public async Task Handle(SendCustomerStatusNotificationCommand request, CancellationToken cancellationToken)
        {
            await _business.SendCustomerStatusNotification(request.Customer);
        }

    }
}

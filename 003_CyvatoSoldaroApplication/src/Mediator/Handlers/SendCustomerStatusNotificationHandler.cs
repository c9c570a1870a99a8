using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Application.Mediator.Commands;
using MediatR;

namespace Cyvato.Soldaro.Application.Mediator.Handlers
{
    /// <summary>
    /// Builds a customer status notification and publishes it.
    /// </summary>
    public class SendCustomerStatusNotificationHandler : IRequestHandler<SendCustomerStatusNotificationCommand>
    {
        private readonly IOrderNotificationManager _business;
        private readonly IMediator _mediator;

        public SendCustomerStatusNotificationHandler(IOrderNotificationManager business, IMediator mediator)
        {
            _business = business;
            _mediator = mediator;
        }

        public async Task Handle(SendCustomerStatusNotificationCommand request, CancellationToken cancellationToken)
        {
            // The whole agent entity is passed on. The manager decides what the alert contains.
            await _mediator.Publish(_business.SendCustomerStatusNotification(request.Customer));
        }

    }
}

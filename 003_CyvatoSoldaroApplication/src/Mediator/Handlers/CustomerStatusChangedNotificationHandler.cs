/*
 * Passes the TbAgent from a CustomerStatusChangedNotification straight to the notification
 * manager's SendCustomerStatusNotification. Unlike the collection and delivery handlers, it
 * catches nothing, so a failure surfaces at the publisher. A null Customer is handed on without a
 * check.
 */
using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Application.Mediator.Commands;
using MediatR;
using System.Threading;
using System.Threading.Tasks;

namespace Cyvato.Soldaro.Application.Mediator.Handlers
{
    public class CustomerStatusChangedNotificationHandler : INotificationHandler<CustomerStatusChangedNotification>
    {
        private readonly IOrderNotificationManager _business;

        public CustomerStatusChangedNotificationHandler(IOrderNotificationManager business)
        {
            _business = business;
        }

        public async Task Handle(CustomerStatusChangedNotification notification, CancellationToken cancellationToken)
        {
            await _business.SendCustomerStatusNotification(notification.Customer);
        }
    }
}

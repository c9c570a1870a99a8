/*
 * Wraps a TbAgent in a MediatR notification, and its handler passes that entity to
 * SendCustomerStatusNotification. Customer can still be set after construction.
 */
using Cyvato.Soldaro.Core.Entities.Hr;
using MediatR;

namespace Cyvato.Soldaro.Application.Mediator.Commands
{
    public class CustomerStatusChangedNotification : INotification
    {
        public TbAgent Customer { get; set; }

        public CustomerStatusChangedNotification(TbAgent customer)
        {
            Customer = customer;
        }
    }
}

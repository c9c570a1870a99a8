/*
 * Carries an order id and a user id to the delivery-confirmation handler. That handler reads only
 * OrderId and takes the user from ICurrentUser.
 */
using MediatR;

namespace Cyvato.Soldaro.Application.Mediator.Commands
{
    public class DeliveryConfirmationNotification: INotification
    {
        public int OrderId { get;  }
        public int CurrentUser { get;  }

        public DeliveryConfirmationNotification(int orderId, int currentUser)
        {
            OrderId = orderId;
            this.CurrentUser = currentUser;
        }
    }
}

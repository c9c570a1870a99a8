/*
 * Carries one integer serial through MediatR to the handler that sends the client-collection
 * message.
 */
using MediatR;

namespace Cyvato.Soldaro.Application.Mediator.Commands
{
    public class ClientCollectionNotification:INotification
    {
        public int Serial { get;  }

        public ClientCollectionNotification( int serial)
        {
            this.Serial = serial;
        }
    }
}

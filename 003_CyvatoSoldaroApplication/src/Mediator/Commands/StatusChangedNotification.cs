/*
 * Bundles an order entity, its new TrunckStatus and the acting user id. All three are settable,
 * and the matching handler forwards them as they stand to SendStatusChangeNotificationsAsync.
 */
using Cyvato.Soldaro.Core.Entities.Sales;
using MediatR;

namespace Cyvato.Soldaro.Application.Mediator.Commands
{
    public class StatusChangedNotification : INotification
    {
        public SalesOrderReceivedMaster Order { get; set; }
        public TrunckStatus NewStatus { get; set; }
        public int CurrentUser { get; set; }

        public StatusChangedNotification(SalesOrderReceivedMaster order, TrunckStatus newStatus, int currentUser)
        {
            Order = order;
            NewStatus = newStatus;
            CurrentUser = currentUser;
        }
    }
}

/*
 * Carries an order, its new status and the acting user through MediatR; the handler forwards all
 * three to the manager.
 */
using Cyvato.Soldaro.Core.Entities.Sales;
using MediatR;
using Microsoft.AspNetCore.Http;

namespace Cyvato.Soldaro.Application.Mediator.Commands
{
    public class SendStatusChangeNotificationsCommand : IRequest
    {
        public SalesOrderReceivedMaster Order { get; set; }
        public TrunckStatus NewStatus { get; set; }
        public int CurrentUser { get; set; }
    }
}

/*
 * Carries one customer through MediatR; its handler passes it to the manager's status
 * notification.
 */
using Cyvato.Soldaro.Core.Entities.Hr;
using MediatR;
using Microsoft.AspNetCore.Http;

namespace Cyvato.Soldaro.Application.Mediator.Commands
{
    public class SendCustomerStatusNotificationCommand : IRequest
    {
        public TbAgent Customer { get; set; }
    }
}

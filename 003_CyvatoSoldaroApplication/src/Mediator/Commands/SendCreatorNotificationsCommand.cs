/*
 * Carries one approval step's outcome through MediatR; its handler passes all five properties,
 * including the nullable rollback reason, to the manager unchanged.
 */
using Cyvato.Soldaro.Core.Entities.Stores;
using MediatR;

namespace Cyvato.Soldaro.Application.Mediator.Commands
{
    public class SendCreatorNotificationsCommand : IRequest
    {
        public ApprovalRequestStep RequestStep { get; set; }
        public int CurrentUser { get; set; }
        public bool IsRejected { get; set; }
        public bool IsRollback { get; set; }
        public string? RollbackReason { get; set; }
    }
}

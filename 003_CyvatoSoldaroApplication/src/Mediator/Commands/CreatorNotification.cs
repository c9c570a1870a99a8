/*
 * An immutable MediatR notification that carries an approval request step, the acting user id,
 * rejection and rollback flags, and a rollback reason. Its handler passes all five values,
 * unchanged, to SendCreatorNotifications.
 */
using Cyvato.Soldaro.Core.Entities.Stores;
using MediatR;

namespace Cyvato.Soldaro.Application.Mediator.Commands
{
    public class CreatorNotification : INotification
    {
        public ApprovalRequestStep RequestStep { get; }
        public int CurrentUser { get; }
        public bool IsRejected { get; }
        public bool IsRollback { get; }
        public string RollbackReason { get; }

        public CreatorNotification(ApprovalRequestStep requestStep, int currentUser, bool isRejected, bool isRollback, string rollbackReason)
        {
            RequestStep = requestStep;
            CurrentUser = currentUser;
            IsRejected = isRejected;
            IsRollback = isRollback;
            RollbackReason = rollbackReason;
        }
    }
}

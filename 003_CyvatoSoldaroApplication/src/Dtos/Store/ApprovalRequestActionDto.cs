/*
 * Input for acting on one approval request step. It carries the step Id, notes, a rollback reason
 * and an optional RejectAction.
 */
using Core.Common;
using Cyvato.Soldaro.Core.Entities.Stores;

namespace Cyvato.Soldaro.Application.Dtos.Store
{
    public class ApprovalRequestActionDto
    {
        public int RequestStepId { get; set; }
        public string Notes { get; set; }
        public string RollbackReason { get; set; }
        public RejectAction? RejectAction { get; set; }
    }
}

/*
 * Carries the ids a sales-order-approved WhatsApp message needs. These are the sales request the
 * message describes, the approval request id used in the failure log, and optional creator and
 * salesperson ids whose phone numbers become recipients.
 */
using MediatR;

namespace Cyvato.Soldaro.Application.Mediator.Commands
{
    public class SalesOrderApprovedNotification : INotification
    {
        public int SalesRequestMasterId { get; }
        public int ApprovalRequestId { get; }

        public int? CreatorId { get;  }
        public int? SalesPersonId { get;  }

        public SalesOrderApprovedNotification(int salesRequestMasterId, int approvalRequestId, int? creatorId, int? salesPersonId )
        {
            SalesRequestMasterId = salesRequestMasterId;
            ApprovalRequestId = approvalRequestId;
            CreatorId = creatorId;
            SalesPersonId = salesPersonId;
        }
    }
}

using Core.Common;
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;
using Cyvato.Soldaro.Core.Entities.Stores;
namespace Cyvato.Soldaro.Application.Dtos.Store
{
    /// <summary>
    /// Read model for one approval request, with its steps in ApprovalRequestSteps; the Ar and En
    /// name pairs carry the same value in two languages.
    /// </summary>
    public class ApprovalRequestDto : BaseEntityGetTrace
    {    
        public int PositionId { get; set; }
        public string? PositionNameAr { get; set; }
        public string? PositionNameEn { get; set; }
        public int ApprovalTransactionTypeId { get; set; }
        public string ApprovalTransactionTypeNameEn { get; set; }
        public string ApprovalTransactionTypeNemeAr { get; set; }
        public RequestType Type { get; set; }
        public string TypeValue { get; set; }
        public int? MasterId { get; set; }
        /// <summary>
        /// Per the name, whether the request has an approval on it; nothing in this class sets it.
        /// </summary>
        public bool IsHaveApprove { get; set; }
        public string? Details { get; set; }
        public string StatusName { get; set; }
        public string RollbackReason { get; set; }
        /// <summary>
        /// A newly built instance starts as NoneReview unless the mapper or caller assigns another status.
        /// </summary>
        public ApprovalStatus Status { get; set; } = ApprovalStatus.NoneReview;
        public List<ApprovalRequestStepByIdDto> ApprovalRequestSteps { get; set; }

    }
    /// <summary>
    /// Id null means create, a value means edit the request with that Id.
    /// </summary>
    public class EditApprovalRequestDto : IBaseIdNullable
    {
        public int? Id { get; set; }
        public int PositionId { get; set; }
        public int? MasterId { get; set; }
        public string? Details { get; set; }
        public RequestType Type { get; set; }
    }
}

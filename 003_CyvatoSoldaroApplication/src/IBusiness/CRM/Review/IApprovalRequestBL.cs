/*
 * Approval workflow contract over ApprovalRequest, built on the shared entity operations with
 * ApprovalRequestParam filtering. Requests are created, sent to approval by id, and acted on by
 * approve, reject and rollback calls that share one ApprovalRequestActionDto shape, while step and
 * count queries read workflow state.
 */
using Cyvato.Soldaro.Application.Dtos.Store;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Stores;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Application.IBusiness.CRM.Review
{
    public interface IApprovalRequestBL : IEntitiesBusinessCommon<ApprovalRequest, ApprovalRequestDto, EditApprovalRequestDto, ApprovalRequestParam>
    {
        Task<GeneralResponse> CreateApprovalRequestAsync(EditApprovalRequestDto requestDto);
        Task<GeneralResponse> GetApprovalRequestStepsAsync(int approvalRequestId);
        Task<GeneralResponse> GetApprovalStepsByMaster(ApprovalTrackDto approvalTrackDto);
        Task<GeneralResponse> ApproveAsync(ApprovalRequestActionDto dto);
        Task<GeneralResponse> RejectAsync(ApprovalRequestActionDto dto);
        Task<GeneralResponse> RollBackAsync(ApprovalRequestActionDto dto);
        Task<GeneralResponse> GetPendingApprovalStepsForUserAsync();
        /// <summary>
        /// isHistory defaults to false, so a call without an argument passes false.
        /// </summary>
        Task<GeneralResponse> GetApprovalRequestCount(bool isHistory = false);
        Task<GeneralResponse> SendToApproval(int id);
        /// <summary>
        /// Returns GeneralResponse directly rather than a Task, so callers do not await it.
        /// </summary>
        GeneralResponse GetById(int id);
        Task<GeneralResponse> GetRequestLookups();
    }
}

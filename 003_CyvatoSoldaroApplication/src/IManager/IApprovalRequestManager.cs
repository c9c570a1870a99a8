/*
 * Declares the approval workflow: creating an approval request from a RequestType, details and
 * master id, or from a DTO. Both creation forms take the caller's ITransaction. The workflow also
 * copies a sales request into an offer order, approves customer limits and opens customer
 * accounts.
 */
using Cyvato.Soldaro.Application.Dtos.Store;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;

namespace Cyvato.Soldaro.Application.IManager
{
    public interface IApprovalRequestManager
    {
        Task<GeneralResponse> CreateApprovalRequestAsync(RequestType type, string details, int masterId,ITransaction transaction);
        Task<GeneralResponse> CreateApprovalRequestAsync(EditApprovalRequestDto requestDto,ITransaction transaction);
        Task<GeneralResponse> CopySalesRequestToOfferOrder(int salesRequestMasterId);
        Task<GeneralResponse> ApproveCustomerLimit(int id);
        Task<GeneralResponse> OpenCustomerAccount(int id);
    }
}

/*
 * Transaction type contract reusing the shared entity operations with its own DTOs and param type,
 * plus one synchronous GetRequestType query returning GeneralResponse.
 */
using Cyvato.Soldaro.Application.Dtos.Store;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Stores;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Application.IBusiness.CRM.Review
{
    public interface IApprovalTransactionTypeBL : IEntitiesBusinessCommon<ApprovalTransactionType, ApprovalTransactionTypeDto, EditApprovalTransactionTypeDto, ApprovalTransactionTypeParam>
    {
        GeneralResponse GetRequestType();
    }
}

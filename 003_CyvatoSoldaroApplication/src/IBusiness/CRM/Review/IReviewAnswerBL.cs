/*
 * Review answer contract reusing the shared entity operations, with one synchronous GetAnswerTypes
 * query returning GeneralResponse.
 */
using Cyvato.Soldaro.Application.Dtos.CRM.Review;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Crm;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Application.IBusiness.CRM.Review
{
    public interface IReviewAnswerBL : IEntitiesBusinessCommon<ReviewAnswer, ReviewAnswerGetDto, ReviewAnswerEditDto, ReviewAnswerParam>
    {
        GeneralResponse GetAnswerTypes();
    }
}

/*
 * Review question contract that adds no members and takes all of IEntitiesBusinessCommon, typed by
 * ReviewQuestion and its DTOs.
 */
using Cyvato.Soldaro.Application.Dtos.CRM.Review;
using Cyvato.Soldaro.Core.Entities.Crm;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Application.IBusiness.CRM.Review
{
    public interface IReviewQuestionBL : IEntitiesBusinessCommon<ReviewQuestion, ReviewQuestionGetDto, ReviewQuestionEditDto, ReviewQuestionParam>
    {
    }
}

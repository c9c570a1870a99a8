/*
 * Client review contract extending the shared entity operations, with ReviewParam as the filter
 * type reused by the chart count, question listing and price listing. Question and price listings
 * return paginated responses, while lookups, counts and edits return GeneralResponse.
 */
using Cyvato.Soldaro.Application.Dtos.CRM.Review;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Crm;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Application.IBusiness.CRM.Review
{
    public interface IClientReviewBL : IEntitiesBusinessCommon<ClientReview, ClientReviewGetDto, ClientReviewEditDto, ReviewParam>
    {
        Task<GeneralResponse> ClientReviewLookUp();
        Task<GeneralResponse> ClientReviewChartCount(ReviewParam ReviewParam);
        Task<GeneralResponsePagination> GetQuestions(ReviewParam paginationParam);
        Task<GeneralResponse> UpdateReviewQuestion(ReviewQuestionDto reviewQuestionDto);
        Task<GeneralResponse> ClientReviewQuestionEdit(ClientReviewQuestionEditDto entityEdit);
        Task<GeneralResponsePagination> ClientReviewPrice(ReviewParam paginationParam);
        Task<GeneralResponse> ClientReviewPriceCount();
        /// <summary>
        /// Takes the entity type ClientReviewActionMisMatch directly rather than a DTO.
        /// </summary>
        Task<GeneralResponse> ClientReviewActionMisMatchEdit(ClientReviewActionMisMatch clientReviewActionMisMatch);
        Task<GeneralResponse> GetClientReviewActionMisMatch(int Id);
    }
}

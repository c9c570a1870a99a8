/*
 * Serves review answers in three ways: fetching one answer with its question, listing answers with
 * filters and ordering, and listing the answer type values. GetByIdAsync loads the answer with its
 * ReviewQuestion and wraps the mapped DTO in a success or not-found response. Filter and Sort
 * receive the caller's query by ref and replace it, so their narrowing and ordering carry back to
 * the caller. GetAnswerTypes does not touch the query.
 */
using Cyvato.Soldaro.Application.Dtos.CRM.Review;
using Cyvato.Soldaro.Application.IBusiness.CRM.Review;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Crm;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Helper.ExtentionMethod;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Application.IBusiness.Common;
using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;

namespace Cyvato.Soldaro.Application.Business.CRM.Review
{
    public class ReviewAnswerBL : EntitiesBusinessCommon<ReviewAnswer, ReviewAnswerGetDto, ReviewAnswerEditDto, ReviewAnswerParam>, IReviewAnswerBL
    {
        public ReviewAnswerBL(IRepositoryApp<ReviewAnswer> Repo, IMapper mapper, ICurrentUser accssor, ILogCustom logger, IStringLocalizerCustom localizer, IGeneralResponseMessageService iRepositoryMessage, IClockService iClockService) : base(Repo, mapper, accssor, logger, localizer, iRepositoryMessage, iClockService)
        {
        }

        public override async Task<GeneralResponse> GetByIdAsync(int id)
        {
            // The second lambda asks the repository to include the related ReviewQuestion, so it
            // is loaded together with the answer.
            var result = await _repo.GetByIdAsync(a => a.Id == id,
               a => a.ReviewQuestion);
            var dtoResult = _mapper.Map<ReviewAnswerGetDto>(result);
            // A missing record maps to a null DTO here and is reported as a localized not-found
            // error with status 400.
            if (dtoResult == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400, null);
            }
            return _iGeneralResponseMessageService.SuccessMessage(dtoResult, "", 200);
        }

        public override void Filter(ref IQueryable<ReviewAnswer> entities, ReviewAnswerParam paginationParam)
        {
            ExpressionStarter<ReviewAnswer> whereClause = PredicateBuilder.New<ReviewAnswer>(true);

            // Soft-deleted answers are excluded on every call, whatever else is requested.
            whereClause = whereClause.And(ex => ex.IsDeleted == false);

            // A question id of zero or less is treated as no filter.
            if (paginationParam.ReviewQuestionId != null && paginationParam.ReviewQuestionId > 0)
                whereClause = whereClause.And(ex => ex.ReviewQuestionId == paginationParam.ReviewQuestionId);


            if (!string.IsNullOrEmpty(paginationParam.NameAr))
                whereClause = whereClause.And(ex => ex.NameAr.Contains(paginationParam.NameAr));

            if (!string.IsNullOrEmpty(paginationParam.NameEn))
                whereClause = whereClause.And(ex => ex.NameEn.Contains(paginationParam.NameEn));

            if (paginationParam.Point != null)
                whereClause = whereClause.And(ex => ex.Point == paginationParam.Point);

            if (paginationParam.Sort != null)
                whereClause = whereClause.And(ex => ex.Sort == paginationParam.Sort);

            entities = entities.Where(whereClause);
        }

        public GeneralResponse GetAnswerTypes()
        {
            var result = CommonExtenion.GetEnumList<AnswerType>();
            return _iGeneralResponseMessageService.SuccessMessage(result, "", 200);
        }

        public override void Sort(ref IQueryable<ReviewAnswer> entities, ReviewAnswerParam paginationParam)
        {


            // Dynamic ordering runs only when both the member name and the direction are given.
            // FilterType must name a ReviewAnswer property or field, otherwise
            // Expression.PropertyOrField throws.
            if (!string.IsNullOrEmpty(paginationParam.FilterType) && !string.IsNullOrEmpty(paginationParam.SortType))
            {
                var parameter = Expression.Parameter(typeof(ReviewAnswer), "x");
                var property = Expression.PropertyOrField(parameter, paginationParam.FilterType);
                var lambda = Expression.Lambda(property, parameter);

                // Only the exact lowercase "asc" sorts ascending; any other value, such as "ASC"
                // or "desc", sorts descending.
                var methodName = paginationParam.SortType == "asc" ? "OrderBy" : "OrderByDescending";
                // Queryable has OrderBy overloads with and without a comparer. Keeping the
                // two-parameter one leaves exactly one match for Single, which is then closed over
                // the entity and the member's own type.
                var method = typeof(Queryable).GetMethods()
                    .Where(m => m.Name == methodName)
                    .Where(m => m.GetParameters().Length == 2)
                    .Single()
                    .MakeGenericMethod(typeof(ReviewAnswer), property.Type);

                entities = (IQueryable<ReviewAnswer>)method.Invoke(null, new object[] { entities, lambda });
            }
            else
            {
                // Without both sort fields, the answers fall back to ascending Sort order.
                entities = entities.OrderBy(a => a.Sort);
            }
        }
    }
}

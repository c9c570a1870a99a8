/*
 * Provides listing behaviour for review questions: dynamic ordering, and a filter built from many
 * optional criteria. Sort and Filter each take the caller's query by ref and replace it, so the
 * ordering and narrowing carry back to whoever passes the query in. Unlike the optional criteria,
 * the soft-delete check is applied on every Filter call.
 */
using Cyvato.Soldaro.Application.Dtos.CRM.Review;
using Cyvato.Soldaro.Application.IBusiness.CRM.Review;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Entities.Crm;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Application.IBusiness.Common;
using AutoMapper;
using LinqKit;
using System.Linq.Expressions;

namespace Cyvato.Soldaro.Application.Business.CRM.Review
{
    public class ReviewQuestionBL : EntitiesBusinessCommon<ReviewQuestion, ReviewQuestionGetDto, ReviewQuestionEditDto, ReviewQuestionParam>, IReviewQuestionBL
    {
        public ReviewQuestionBL(IRepositoryApp<ReviewQuestion> Repo, IMapper mapper, ICurrentUser accssor, ILogCustom logger, IStringLocalizerCustom localizer, IGeneralResponseMessageService iRepositoryMessage, IClockService iClockService) : base(Repo, mapper, accssor, logger, localizer, iRepositoryMessage, iClockService)
        {
        }

        public override void Sort(ref IQueryable<ReviewQuestion> entities, ReviewQuestionParam paginationParam)
        {

            // Both FilterType and SortType must be non-empty to sort by a named member. FilterType
            // is resolved against ReviewQuestion by name, and an unknown name makes
            // PropertyOrField throw.
            if (!string.IsNullOrEmpty(paginationParam.FilterType) && !string.IsNullOrEmpty(paginationParam.SortType))
            {
                var parameter = Expression.Parameter(typeof(ReviewQuestion), "x");
                var property = Expression.PropertyOrField(parameter, paginationParam.FilterType);
                var lambda = Expression.Lambda(property, parameter);

                // Exactly "asc" gives ascending order; any other non-empty value gives descending
                // order.
                var methodName = paginationParam.SortType == "asc" ? "OrderBy" : "OrderByDescending";
                // Keeping only the two-parameter overloads drops the comparer variant, so Single
                // finds one method. That method is then made generic over the entity and the key
                // type, so value-type keys such as int need no conversion.
                var method = typeof(Queryable).GetMethods()
                    .Where(m => m.Name == methodName)
                    .Where(m => m.GetParameters().Length == 2)
                    .Single()
                    .MakeGenericMethod(typeof(ReviewQuestion), property.Type);

                entities = (IQueryable<ReviewQuestion>)method.Invoke(null, new object[] { entities, lambda });
            }
            else
            {
                // The default order is ascending by Sort.
                entities = entities.OrderBy(a => a.Sort);
            }
        }

        public override void Filter(ref IQueryable<ReviewQuestion> entities, ReviewQuestionParam paginationParam)
        {
            #region Filteration
            // The true seed lets a request with no criteria match every non-deleted question.
            ExpressionStarter<ReviewQuestion> whereClause = PredicateBuilder.New<ReviewQuestion>(true);
            whereClause = whereClause.And(q => q.IsDeleted == false);

            if (!string.IsNullOrEmpty(paginationParam.NameAr))
            {
                whereClause = whereClause.And(q => q.NameAr.Contains(paginationParam.NameAr));
            }
            if (!string.IsNullOrEmpty(paginationParam.NameEn))
            {
                whereClause = whereClause.And(q => q.NameEn.Contains(paginationParam.NameEn));
            }
            // The nullable flags are compared only when supplied, so a null flag accepts either
            // value.
            if (paginationParam.IsActive != null)
            {
                whereClause = whereClause.And(q => q.IsActive == paginationParam.IsActive);
            }
            if (paginationParam.IsSendClient != null)
            {
                whereClause = whereClause.And(q => q.IsSendClient == paginationParam.IsSendClient);
            }
            if (paginationParam.IsSeeMobileApp != null)
            {
                whereClause = whereClause.And(q => q.IsSeeMobileApp == paginationParam.IsSeeMobileApp);
            }
            if (paginationParam.Sort != null)
            {
                whereClause = whereClause.And(q => q.Sort == paginationParam.Sort);
            }
            // Sort and Code need an exact match, while the text fields below, such as Items and
            // Score, match on substring.
            if (paginationParam.Code != null)
            {
                whereClause = whereClause.And(q => q.Code == paginationParam.Code);
            }
            if (!string.IsNullOrEmpty(paginationParam.Items))
            {
                whereClause = whereClause.And(q => q.Items.Contains(paginationParam.Items));
            }
            if (!string.IsNullOrEmpty(paginationParam.Score))
            {
                whereClause = whereClause.And(q => q.Score.Contains(paginationParam.Score));
            }
            if (paginationParam.Point != null)
            {
                whereClause = whereClause.And(q => q.Point == paginationParam.Point);
            }
            if (paginationParam.AnswerType != null)
            {
                whereClause = whereClause.And(q => q.AnswerType == paginationParam.AnswerType);
            }
            if (!string.IsNullOrEmpty(paginationParam.AnswerTypeName))
            {
                // This check matches when the enum member's name contains the given text. It is
                // ANDed with the AnswerType check above, so supplying both requires both to hold.
                whereClause = whereClause.And(q => q.AnswerType.ToString().Contains(paginationParam.AnswerTypeName));
            }
            if (paginationParam.IsRequired != null)
            {
                whereClause = whereClause.And(q => q.IsRequired == paginationParam.IsRequired);
            }


            #endregion
            // As in Sort, only the query is rebuilt here; it runs later, wherever the caller
            // enumerates it.
            entities = entities.Where(whereClause);
        }
    }
}

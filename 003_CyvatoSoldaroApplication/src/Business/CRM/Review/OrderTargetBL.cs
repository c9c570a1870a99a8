/*
 * Serves paged, filtered and sorted lists of order targets on top of the shared entity business
 * base, which receives the order-target repository from the unit of work. Get starts from rows not
 * marked deleted, narrows them with Filter and orders them with Sort. Only then does it project
 * them to the DTO and page them, so both steps act on entity members and are translated as one
 * query.
 */
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Order;
using Cyvato.Soldaro.Application.IBusiness.CRM.Review;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Exceptions;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using LinqKit;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;

namespace Cyvato.Soldaro.Application.Business.CRM.Review
{
    public class OrderTargetBL : EntitiesBusinessCommon<OrderTarget, OrderTargetDto, OrderTargetEditDto, OrderTargetParam>
               , IOrderTargetBL
    {
        public OrderTargetBL(ICommonUOW commonUOW /* Your Direct Dependencies */,
                                          AutoMapper.IMapper mapper, ICurrentUser accssor, ILogCustom logger, IStringLocalizerCustom localizer, global::Application.IBusiness.Common.IGeneralResponseMessageService iRepositoryMessage, IClockService iClockService) :
                                          base(commonUOW.OrderTargetRepo /* Initialization of base entity object*/,
                                                mapper, accssor, logger, localizer, iRepositoryMessage, iClockService)
        {
        }
        /// <summary>
        /// Returns a success response holding the requested page and the total count of matching
        /// rows; PageNumber and PageSize go straight to PagedList.
        /// </summary>
        public override async Task<GeneralResponsePagination> Get(OrderTargetParam paginationParam)
        {
            var entities = _repo.GetAll(a => !a.IsDeleted);
            Filter(ref entities, paginationParam);
            Sort(ref entities, paginationParam);
            PagedList<OrderTargetDto> Entitypagination = await PagedList<OrderTargetDto>.CreateAsync(_mapper.ProjectTo<OrderTargetDto>(entities), paginationParam.PageNumber, paginationParam.PageSize);
            var QueryStringParam = _iGeneralResponseMessageService.SuccessMessagePagination(Entitypagination, Entitypagination.TotalItems, "DataFound");
            return QueryStringParam;
        }

        public override void Filter(ref IQueryable<OrderTarget> entities, OrderTargetParam paginationParam)
        {
            // The predicate starts as true, so with no criteria set every non-deleted row passes;
            // each criterion that is set is ANDed on.
            ExpressionStarter<OrderTarget> predicate = PredicateBuilder.New<OrderTarget>(true);
            // Keeps targets whose period overlaps the requested window: a target is dropped only
            // if it ends before DateFrom or starts after DateTo. Example: with DateFrom 10 Mar, a
            // target ending 15 Mar stays and one ending 5 Mar goes. A default date adds no
            // condition.
            if(paginationParam.DateFrom != default)
            {
                predicate = predicate.And(o => o.DateTo >= paginationParam.DateFrom);
            }
            if (paginationParam.DateTo != default)
            {
                predicate = predicate.And(o => o.DateFrom <= paginationParam.DateTo);
            }
            // A cost of zero or less means no cost filter; a positive cost must match exactly.
            if (paginationParam.Cost > 0)
            {
                predicate = predicate.And(o => o.Cost == paginationParam.Cost);
            }
            if (!string.IsNullOrEmpty(paginationParam.Note))
            {
                predicate = predicate.And(o => o.Note.Contains(paginationParam.Note));
            }
            entities = entities.Where(predicate);
        }
        /// <summary>
        /// Direction is case-insensitive: "asc" or "ASC" gives OrderBy, and any other non-empty
        /// SortType gives OrderByDescending. Only the two-parameter overload, the one without a
        /// comparer, passes the reflection filter, so Single finds exactly one method.
        /// </summary>
        public override void Sort(ref IQueryable<OrderTarget> entities, OrderTargetParam paginationParam)
        {
            // Sorting runs only when both a member name and a direction are given; otherwise the
            // query keeps its order. FilterType must name a property or field of OrderTarget
            // itself, not of the DTO, or PropertyOrField throws.
            if (!string.IsNullOrEmpty(paginationParam.FilterType) && !string.IsNullOrEmpty(paginationParam.SortType))
            {
                // Create parameter expression
                var parameter = Expression.Parameter(typeof(OrderTarget), "x");

                // Create member expression for the sorting property
                var memberExpression = Expression.PropertyOrField(parameter, paginationParam.FilterType);

                // Create lambda expression
                var lambda = Expression.Lambda(memberExpression, parameter);

                // Dynamically call the appropriate OrderBy or OrderByDescending method
                string methodOrder = paginationParam.SortType.ToLower() == "asc" ? "OrderBy" : "OrderByDescending";

                // We use reflection to get the generic OrderBy or OrderByDescending method
                var method = typeof(Queryable).GetMethods()
                    .Where(m => m.Name == methodOrder && m.GetParameters().Length == 2)
                    .Single()
                    .MakeGenericMethod(typeof(OrderTarget), memberExpression.Type);

                // Invoke the method dynamically
                entities = (IQueryable<OrderTarget>)method.Invoke(null, new object[] { entities, lambda });
            }
        }
    }
}

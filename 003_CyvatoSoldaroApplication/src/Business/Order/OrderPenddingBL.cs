/*
 * Reads pending contacts for two paged lists, a call history view and a pair of counters. Both
 * lists share the same base conditions (not evaluation, not inquiry, not new order). They differ
 * only in the call counter range and the default sort. Each list builds an IQueryable, narrows it
 * with Filter, orders it with Sort (both change the query in place through ref), and then projects
 * and pages it with PagedList.CreateAsync. GetCountPending repeats the two base predicates without
 * user filters, so its numbers are the unfiltered totals of the two lists.
 */
using Cyvato.Soldaro.Application.Dtos.Order;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Interfaces.Common;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;
using System.Reflection;
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Order;
using Cyvato.Soldaro.Application.IBusiness.Order;
using Application.IBusiness.Common;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Interface;
using Microsoft.Extensions.Configuration;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Infrastructure.Data;
using LinqKit;

namespace Cyvato.Soldaro.Application.Business.Order
{
    /// <summary>
    /// The repositories and response formatting come from constructor-injected services.
    /// </summary>
    public class OrderPenddingBL : IOrderPenddingBL
    {
        private readonly ICommonUOW _commonUOW;
        private readonly IMapper _mapper;
        private readonly IGeneralResponseMessageService _responseMessageService;
        private readonly IStringLocalizerCustom _localizer;
        private readonly ICurrentUser _currentUser;
        private readonly IClockService _clockService;
        private readonly IConfiguration _configuration;
        private readonly AppDbContext _context;
        public OrderPenddingBL(ICommonUOW commonUOW, IMapper mapper, IGeneralResponseMessageService responseMessageService, IStringLocalizerCustom localizer, ICurrentUser currentUser, IClockService clockService, IConfiguration configuration)
        {
            _commonUOW = commonUOW;
            _mapper = mapper;
            _responseMessageService = responseMessageService;
            _localizer = localizer;
            _currentUser = currentUser;
            _clockService = clockService;
            _configuration = configuration;

        }
        public async virtual Task<GeneralResponsePagination> GetPendingOrder(OrderPendingParam paginationParam)
        {

  
            // "Request" list: contacts never called (counter 0). The city is included so CityName
            // can be projected and filtered on.
            var entities = _commonUOW.PendingRepo.GetAll(a=>a.IsEvaluation == false && a.IsInquiry == false && a.IsNewOrder == false && a.CallCounter==0, c=> c.CityCodeNavigation);

            // Filtering comes before sorting, so the ordering is the last operator applied before
            // paging and the pages follow that order.
            Filter(ref entities, paginationParam);
            // With no user sort, the recall type orders by UpdatedDate, oldest first.
            Sort(ref entities, paginationParam, SortOrderType.recall);
            // The projection is part of the query. LastCallDate takes the latest filled slot: with
            // CallDate3 null and CallDate2 set, it shows CallDate2. User names are returned as
            // empty strings.
            var entitiesponse = await PagedList<OrderPendingGetDto>.CreateAsync(
                entities.Select(x => new OrderPendingGetDto
                {
                    
                    PendingCode = x.PendingCode,
                    CityCode = x.CityCode,
                    Name = x.Name,
                    CityName = x.CityCodeNavigation.CityName,
                    Mobile = x.Mobile,
                    CallCounter = x.CallCounter,
                    ChannelSymbol = x.ChannelSymbol,
                    CreatedUserName = "",
                    UpdatedUserName = "",
                    CreatedDate = x.CreatedDate,
                    UpdatedDate = x.UpdatedDate,
                    IsNewOrder= x.IsNewOrder,
                    LastCallDate=x.CallDate3 ??x.CallDate2??x.CallDate1

                }),
              paginationParam.PageNumber,
              paginationParam.PageSize);


            // The total comes from the filtered query, not from the current page.
            return _responseMessageService.SuccessMessagePagination(entitiesponse, entitiesponse.TotalItems, "DataFound");

        }
        public async virtual Task<GeneralResponsePagination> GetPendingRecallOrder(OrderPendingParam paginationParam)
        {


            // "Recall" list: contacts called one to three times. A record at 3 stays here until it
            // is edited once more and flagged as an inquiry.
            var entities = _commonUOW.PendingRepo.GetAll(a => a.IsEvaluation == false && a.IsInquiry == false && a.IsNewOrder == false && a.CallCounter > 0 && a.CallCounter < 4, c => c.CityCodeNavigation);

            Filter(ref entities, paginationParam);
            // With no user sort, visitDate falls through to newest CreatedDate first.
            Sort(ref entities, paginationParam,SortOrderType.visitDate);
            var entitiesponse = await PagedList<OrderPendingGetDto>.CreateAsync(
                entities.Select(x => new OrderPendingGetDto
                {
                    PendingCode = x.PendingCode,
                    CityCode = x.CityCode,
                    Name = x.Name,
                    CityName = x.CityCodeNavigation.CityName,
                    Mobile = x.Mobile,
                    CallCounter = x.CallCounter,
                    ChannelSymbol = x.ChannelSymbol,
                    CreatedUserName = "",
                    UpdatedUserName = "",
                    CreatedDate = x.CreatedDate,
                    UpdatedDate = x.UpdatedDate,
                    IsNewOrder = x.IsNewOrder,
                    LastCallDate = x.CallDate3 ?? x.CallDate2 ?? x.CallDate1
                }),
              paginationParam.PageNumber,
              paginationParam.PageSize);


            return _responseMessageService.SuccessMessagePagination(entitiesponse, entitiesponse.TotalItems, "DataFound");

        }

        public async Task<GeneralResponse> GetCallHistory(int id)
        {
            // Only the six call-slot columns are read. FirstOrDefaultAsync gives null when no
            // record has this code.
            var pending = await _commonUOW.PendingRepo.GetAll(a=>a.PendingCode==id).Select(a => new CallHistoryDto()
            {
                CallDate1=a.CallDate1,
                CallDate2=a.CallDate2,
                CallDate3=a.CallDate3,
                CallBy1=a.CallBy1,
                CallBy2=a.CallBy2,
                CallBy3=a.CallBy3,

            }).FirstOrDefaultAsync();
            if (pending == null)
            {
                return _responseMessageService.ErrorMessage(_localizer["notfound"], 400);
            }
            // Each filled caller id costs one extra user query. A name stays null when no user
            // matches the id.
            if (pending.CallBy1.HasValue)
                pending.CallBy1Name= await _commonUOW.UserRepo.GetAll(a=>a.UserCode==pending.CallBy1).Select(a=>a.Name).FirstOrDefaultAsync();
			if (pending.CallBy2.HasValue)
				pending.CallBy2Name = await _commonUOW.UserRepo.GetAll(a=>a.UserCode== pending.CallBy2).Select(a=>a.Name).FirstOrDefaultAsync();
			if (pending.CallBy3.HasValue)
				pending.CallBy3Name = await _commonUOW.UserRepo.GetAll(a=>a.UserCode== pending.CallBy3).Select(a=>a.Name).FirstOrDefaultAsync();

			return _responseMessageService.SuccessMessage(pending);
		}

        /// <summary>
        /// The predicate starts as true, so with no criteria every row passes. Each supplied
        /// criterion is combined with AND.
        /// </summary>
        private void Filter(ref IQueryable<TbPending> entities, OrderPendingParam paginationParam)
        {
            var filterPredicateStarter = PredicateBuilder.New<TbPending>(true);

            // Text criteria use Contains, a substring match, and are skipped when null or empty.
            if (!string.IsNullOrEmpty(paginationParam.Mobile))
            {
                filterPredicateStarter = filterPredicateStarter.And(o =>
                    o.Mobile.Contains(paginationParam.Mobile));
            }

            if (!string.IsNullOrEmpty(paginationParam.Name))
            {
                filterPredicateStarter = filterPredicateStarter.And(o =>
                   o.Name.Contains(paginationParam.Name));
            }

            if (!string.IsNullOrEmpty(paginationParam.AgentName))
            {
                filterPredicateStarter = filterPredicateStarter.And(o =>
                   o.Name.Contains(paginationParam.AgentName));
            }

            if (!string.IsNullOrEmpty(paginationParam.CityName))
            {
                filterPredicateStarter = filterPredicateStarter.And(o =>
                   o.CityCodeNavigation.CityName.Contains(paginationParam.CityName));
            }

            // A CallCounter of 0 counts as "not supplied", so this filter cannot select counter 0
            // itself.
            if(paginationParam.CallCounter != 0)
			{
				filterPredicateStarter = filterPredicateStarter.And(o =>
				   o.CallCounter== paginationParam.CallCounter);
			}

			// Both bounds are inclusive. A single bound gives an open-ended range, for example
			// From alone keeps everything created on or after that moment.
			if (paginationParam.CreatedDateFrom.HasValue && paginationParam.CreatedDateTo.HasValue)
            {
                filterPredicateStarter = filterPredicateStarter.And(o =>
                    o.CreatedDate >= paginationParam.CreatedDateFrom.Value && o.CreatedDate <= paginationParam.CreatedDateTo.Value);
            }
            else if (paginationParam.CreatedDateFrom.HasValue)
            {
                filterPredicateStarter = filterPredicateStarter.And(o =>
                o.CreatedDate >= paginationParam.CreatedDateFrom.Value);

            }
            else if (paginationParam.CreatedDateTo.HasValue)
            {
                filterPredicateStarter = filterPredicateStarter.And(o =>
                o.CreatedDate <= paginationParam.CreatedDateTo.Value);

            }
            if (paginationParam.PendingCode.HasValue)
            {
                filterPredicateStarter = filterPredicateStarter.And(o => o.PendingCode == paginationParam.PendingCode.Value);
            }
            if (paginationParam.CityCode.HasValue)
            {
                filterPredicateStarter = filterPredicateStarter.And(o => o.CityCode == paginationParam.CityCode.Value);
            }
           

            // LinqKit expands the combined predicate into one Where that EF Core can translate.
            entities = entities.Where(filterPredicateStarter);
        }

        /// <summary>
        /// A user sort applies only when both FilterType and SortType are given. FilterType must
        /// name a property or field of TbPending, for example "Name"; otherwise PropertyOrField
        /// throws.
        /// </summary>
        private void Sort(ref IQueryable<TbPending> entities, OrderPendingParam paginationParam , SortOrderType type =SortOrderType.visitDate)
        {
            if (!string.IsNullOrEmpty(paginationParam.FilterType) && !string.IsNullOrEmpty(paginationParam.SortType))
            {
                var parameter = Expression.Parameter(typeof(TbPending), "x");
                MemberExpression property = Expression.PropertyOrField(parameter, paginationParam.FilterType);
                LambdaExpression orderExpression = Expression.Lambda(property, parameter);

                // Only the exact string "asc" sorts ascending. Any other value, including "ASC",
                // sorts descending.
                string methodOrder = paginationParam.SortType == "asc" ? "OrderBy" : "OrderByDescending";

                // Choosing the two-parameter overload (source, key selector) excludes the comparer
                // overload, so Single finds exactly one. It is closed over the property's own
                // type, so value-type keys are not boxed.
                MethodInfo orderMethod = typeof(Queryable).GetMethods().Where(m => m.Name == methodOrder && m.GetParameters().Length == 2)
                                                     .Single().MakeGenericMethod(new Type[] { typeof(TbPending), property.Type });

                // The Queryable methods are static, so the target is null. The result wraps the
                // existing query and is still translated by EF Core.
                entities = (IQueryable<TbPending>)orderMethod.Invoke(null, new object[] { entities, orderExpression });

            }
            else
            {
                // Fallback when the user gives no complete sort: the caller's type decides the
                // order.
                if(type == SortOrderType.recall)
                {
                    entities = entities.OrderBy(a=>a.UpdatedDate);
                }else
                entities = entities.OrderByDescending(a => a.CreatedDate);
            }

        }

        /// <summary>
        /// Both counts run as separate COUNT queries, one after the other, using the same
        /// conditions as the two lists.
        /// </summary>
        public async Task<GeneralResponse> GetCountPending()
        {
            var request = await _commonUOW.PendingRepo.GetAll(a => a.IsEvaluation == false && a.IsInquiry == false && a.IsNewOrder == false && a.CallCounter == 0).CountAsync();
            var recall = await _commonUOW.PendingRepo.GetAll(a => a.IsEvaluation == false && a.IsInquiry == false && a.IsNewOrder == false && a.CallCounter > 0 && a.CallCounter < 4).CountAsync();

            return _responseMessageService.SuccessMessage(new { request , recall });

        }
    }
}

/*
 * Serves read-only order views for assignment work: a paged order list showing the users behind
 * each workflow step, one order seen from a single team, a paged map list of orders that have
 * coordinates, and the tracker points of a team on an order. Get and GetMappAsignedOrder pass the
 * same base query through Filter and then Sort. Filtering, ordering, counting and paging are all
 * composed on an IQueryable, so Entity Framework Core runs them in the database before rows reach
 * memory. Filter reads the current user's roles, identity and team, and the clock, each time it
 * builds its predicate; nothing is cached between calls.
 */
using AutoMapper;
using Microsoft.AspNetCore.SignalR;
using Microsoft.EntityFrameworkCore;
using Cyvato.Soldaro.Application.Dtos.Order;
using Cyvato.Soldaro.Application.IBusiness.Order;
using Cyvato.Soldaro.Application.IManager;
using Application.IBusiness.Common;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Exceptions;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Integration.Interfaces;
using Cyvato.Soldaro.Infrastructure.Services.Permission;
using LinqKit;
using System.Linq.Expressions;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Microsoft.Extensions.Configuration;
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Entities.Hr;

namespace Cyvato.Soldaro.Application.Business.Order
{
    /// <summary>
    /// Holds only injected services and keeps no per-request state of its own, so each result
    /// depends on the parameters, the current user and the clock at the time of the call.
    /// </summary>
    public class OrderAssignBL : IOrderAssignBL
    {
        private readonly IRolePermission _iRolePermission;
        private readonly ICommonUOW _commonUOW;
        private readonly IMapper _mapper;
        private readonly IGeneralResponseMessageService _responseMessageService;
        private readonly IStringLocalizerCustom _localizer;
        private readonly ICurrentUser _currentUser;
        /// <summary>
        /// Supplies the current time that Filter uses to place the next-week visit window.
        /// </summary>
        private readonly IClockService _clockService;
        private readonly IConfiguration _configuration;
        private readonly IImageManager _image;


        public OrderAssignBL(IRolePermission IRolePermission, ICommonUOW commonUOW, IMapper mapper
            , IGeneralResponseMessageService responseMessageService, IStringLocalizerCustom localizer
            , ICurrentUser currentUser, IClockService clockService, IConfiguration configuration, IImageManager image
            , IWhatsAppService whatsApp)
        {
            _iRolePermission = IRolePermission;
            _commonUOW = commonUOW;
            _mapper = mapper;
            _responseMessageService = responseMessageService;
            _localizer = localizer;
            _currentUser = currentUser;
            _clockService = clockService;
            _configuration = configuration;
            _image = image;
        }


        /// <summary>
        /// Builds one page of the order list. The base query includes the navigations that the DTO
        /// mapping reads, Filter and Sort narrow and order it, and the projection adds four
        /// correlated workflow lookups that become subqueries in the same SQL statement.
        /// </summary>
        public virtual async Task<GeneralResponsePagination> Get(OrderAssignedParam paginationParam)
        {
            IQueryable<TbOrder> orders = _commonUOW.OrderRepo.GetAll()
           .Include(o => o.AgentCodeNavigation)
           .Include(o => o.CityCodeNavigation)
           .Include(o => o.DistrictCodeNavigation)
           .Include(o => o.TbOrderTeams)
           .ThenInclude(t => t.TeamCodeNavigation)
           .Include(o => o.TbOrderServices)
           .ThenInclude(s => s.ServiceCodeNavigation)
           .Include(o => o.TbOrderTeams)
           .ThenInclude(t => t.WorkTimeCodeNavigation)
           .Include(o => o.TbWorkflows);

            // Filtering comes before sorting so Sort orders only the rows that remain; both calls
            // only compose the query, and nothing runs until CountAsync.
            orders = Filter(orders, paginationParam);
            orders = Sort(orders, paginationParam);

            // Each user name comes from the first workflow row with module "Order" and the given
            // action. If that row has no creator, the create lookup yields "Active Directory" and
            // the others yield "Unknown"; if no row matches at all, ?? gives "Unknown". ReOpen
            // counts as a creation action, so the creation user may be the one who reopened the
            // order.
            var entities =
           from order in orders
           select new
           {
               order,
               CreationUserName = _commonUOW.WorkflowRepo
                   .GetAll()
                   .Where(w => w.OrderCode == order.OrderCode
                            && w.ModuleName == "Order"
                            && (w.Action == "Create" || w.Action=="ReOpen"))
                   .Select(w => (w.CreatedByNavigation != null
                                  ? w.CreatedByNavigation.Name
                                  : "Active Directory"))
                   .FirstOrDefault() ?? "Unknown",

               AssignUserName = _commonUOW.WorkflowRepo
                   .GetAll()
                   .Where(w => w.OrderCode == order.OrderCode
                            && w.ModuleName == "Order"
                            && w.Action == "Assign")
                   .Select(w => w.CreatedByNavigation != null
                                  ? w.CreatedByNavigation.Name
                                  : "Unknown")
                   .FirstOrDefault() ?? "Unknown",

               FinishUser = _commonUOW.WorkflowRepo
                   .GetAll()
                   .Where(w => w.OrderCode == order.OrderCode
                            && w.ModuleName == "Order"
                            && w.Action == "Finish")
                   .Select(w => w.CreatedByNavigation != null
                                  ? w.CreatedByNavigation.Name
                                  : "Unknown")
                   .FirstOrDefault() ?? "Unknown",

               UpdateUser = _commonUOW.WorkflowRepo
                   .GetAll()
                   .Where(w => w.OrderCode == order.OrderCode
                            && w.ModuleName == "Order"
                            && w.Action == "Update")
                   .Select(w => w.CreatedByNavigation != null
                                  ? w.CreatedByNavigation.Name
                                  : "Unknown")
                   .FirstOrDefault() ?? "Unknown"
           };

            // The total is counted on the filtered query before Skip and Take, so it covers every
            // matching order, not just this page.
            int totalCount = await entities.CountAsync();

            // Pages are 1-based: for PageNumber 3 and PageSize 10 the query skips 20 rows and
            // takes the next 10, following the ordering set by Sort.
            var entityPaged =
            await entities.Skip((paginationParam.PageNumber - 1) * paginationParam.PageSize).Take(paginationParam.PageSize).ToListAsync();

            // Mapping runs in memory on the loaded page, so the ?. and ?? fallbacks cover
            // navigations that were not found. TeamNames and WorkTimes list every team of the
            // order, each joined by ", " in the same team order, so the nth entries belong to the
            // same team. Services join with "# ", so two services A and B give "A# B". A missing
            // team name becomes an empty entry, while a missing service or work time becomes a
            // single space.
            List<OrderAssignedDetailDto> dtos = entityPaged.Select(o => new OrderAssignedDetailDto
            {
                OrderCode = o.order.OrderCode,
                VisitDate = o.order.VisitDate,
                TeamStatusName = o.order.TeamStatus.ToString(),
                TeamStatus = o.order.TeamStatus,
                CityName = o.order.CityCodeNavigation?.CityName ?? "",
                DistrictName = o.order.DistrictCodeNavigation?.DistrictName ?? "",
                AgentName = o.order.AgentCodeNavigation?.AgentName ?? "",
                Mobile = o.order.AgentCodeNavigation?.Mobile ?? "",
                TeamNames = string.Join(", ", o.order.TbOrderTeams.Select(t => t.TeamCodeNavigation?.TeamName ?? "")),
                Services = string.Join("# ", o.order.TbOrderServices.Select(s => s.ServiceCodeNavigation?.ServiceName ?? " ")),
                WorkTimes = string.Join(", ", o.order.TbOrderTeams.Select(t => t.WorkTimeCodeNavigation?.WorkTime ?? " ")),
                CreatedDate = o.order.CreatedDate,
                UpdatedDate = o.order.UpdatedDate,
                AssignDate = o.order.AssignDate,
                FinishDate = o.order.FinishDate,
                ConfirmedDate = o.order.ConfirmedDate,
                CreationUser = o.CreationUserName,
                AssignUser = o.AssignUserName,
                FinishUser = o.FinishUser,
                UpdateUser = o.UpdateUser
            }).ToList();

            // PagedList carries this page's DTOs together with the overall count and the paging
            // values, and the response reports TotalItems from it with status 200.
            PagedList<OrderAssignedDetailDto> entitiesResult = new(dtos, totalCount, paginationParam.PageNumber, paginationParam.PageSize);
            return _responseMessageService.SuccessMessagePagination(entitiesResult, entitiesResult.TotalItems, "", 200);
        }



        /// <summary>
        /// Finds one order by dto.OrderId whatever its cancel, finish or reopen state, since Filter
        /// is not applied here. Team-specific fields come from the order's team row whose TeamCode
        /// equals dto.TeamId.
        /// </summary>
        public virtual async Task<GeneralResponse> GetById(OrderTrackerParam dto)
        {
            var entities =
            from order in _commonUOW.OrderRepo.GetAll()
                .Include(o => o.AgentCodeNavigation)
                .Include(o => o.CityCodeNavigation)
                .Include(o => o.DistrictCodeNavigation)
                .Include(o => o.TbOrderTeams)
                .ThenInclude(t => t.TeamCodeNavigation)
                .Include(o => o.TbOrderServices)
                .ThenInclude(s => s.ServiceCodeNavigation)
                .Include(o => o.TbOrderTeams)
                .ThenInclude(t => t.WorkTimeCodeNavigation)
                .Include(o=>o.TbWorkflows)
                .Where(o => o.OrderCode == dto.OrderId)
            select new
            {
                   order,
                   CreationUserName = _commonUOW.WorkflowRepo
                       .GetAll()
                       .Where(w => w.OrderCode == order.OrderCode
                                && w.ModuleName == "Order"
                                && (w.Action == "Create" || w.Action == "ReOpen"))
                       .Select(w => (w.CreatedByNavigation != null
                                      ? w.CreatedByNavigation.Name
                                      : "Active Directory"))
                       .FirstOrDefault() ?? "Unknown",

                   AssignUserName = _commonUOW.WorkflowRepo
                       .GetAll()
                       .Where(w => w.OrderCode == order.OrderCode
                                && w.ModuleName == "Order"
                                && w.Action == "Assign")
                       .Select(w => w.CreatedByNavigation != null
                                      ? w.CreatedByNavigation.Name
                                      : "Unknown")
                       .FirstOrDefault() ?? "Unknown",

                   FinishUser = _commonUOW.WorkflowRepo
                       .GetAll()
                       .Where(w => w.OrderCode == order.OrderCode
                                && w.ModuleName == "Order"
                                && w.Action == "Finish")
                       .Select(w => w.CreatedByNavigation != null
                                      ? w.CreatedByNavigation.Name
                                      : "Unknown")
                       .FirstOrDefault() ?? "Unknown",

                   UpdateUser = _commonUOW.WorkflowRepo
                       .GetAll()
                       .Where(w => w.OrderCode == order.OrderCode
                                && w.ModuleName == "Order"
                                && w.Action == "Update")
                       .Select(w => w.CreatedByNavigation != null
                                      ? w.CreatedByNavigation.Name
                                      : "Unknown")
                       .FirstOrDefault() ?? "Unknown"
            };

            // The query is loaded as a list, and only its first element is returned below.
            var entityTask = await entities.ToListAsync();

            // TeamNames and WorkTimes here describe only the requested team; if the order has no
            // team row with dto.TeamId, they fall back to "Unassigned" and "No Time". DistrictName
            // is not set in this mapping, and the placeholders differ from Get: "Unknown" for the
            // mobile and "Unspecified" for a service.
            List<OrderAssignedDetailDto> dtos = [.. entityTask.Select(o => new OrderAssignedDetailDto
            {
                OrderCode = o.order.OrderCode,
                VisitDate = o.order.VisitDate,
                TeamStatusName = o.order.TeamStatus.ToString(),
                TeamStatus = o.order.TeamStatus,
                CityName = o.order.CityCodeNavigation?.CityName ?? "",
                AgentName = o.order.AgentCodeNavigation?.AgentName ?? "",
                Mobile = o.order.AgentCodeNavigation?.Mobile ?? "Unknown",
                TeamNames = o.order.TbOrderTeams.FirstOrDefault(t => t.TeamCode == dto.TeamId)?.TeamCodeNavigation?.TeamName ?? "Unassigned",
                WorkTimes = o.order.TbOrderTeams.FirstOrDefault(t => t.TeamCode == dto.TeamId)?.WorkTimeCodeNavigation?.WorkTime ?? "No Time",
                Services = string.Join("# ", o.order.TbOrderServices.Select(s => s.ServiceCodeNavigation?.ServiceName ?? "Unspecified")),
                CreatedDate = o.order.CreatedDate,
                UpdatedDate = o.order.UpdatedDate,
                AssignDate = o.order.AssignDate,
                FinishDate = o.order.FinishDate,
                ConfirmedDate = o.order.ConfirmedDate,
                CreationUser = o.CreationUserName,
                AssignUser = o.AssignUserName,
                FinishUser = o.FinishUser,
                UpdateUser = o.UpdateUser
            })];

            // When no order matches, the list is empty and the success response carries a null
            // payload instead of an error.
            return _responseMessageService.SuccessMessage(dtos?.FirstOrDefault(), "");
        }


        /// <summary>
        /// Builds one page of the map view. The base query keeps only orders with at least one
        /// location whose Lat and Lng are both non-empty, and the same Filter and Sort as Get then
        /// apply.
        /// </summary>
        public virtual async Task<GeneralResponsePagination> GetMappAsignedOrder(OrderAssignedParam paginationParam)
        {
            IQueryable<TbOrder> orders = _commonUOW.OrderRepo.GetAll()
           .Include(o => o.AgentCodeNavigation)
           .Include(o => o.CityCodeNavigation)
           .Include(o => o.DistrictCodeNavigation)
           .Include(o => o.TbOrderTeams)
           .ThenInclude(t => t.TeamCodeNavigation)
           .Include(o => o.TbOrderServices)
           .ThenInclude(s => s.ServiceCodeNavigation)
           .Include(o => o.TbOrderLocations)
           .Where(o => o.TbOrderLocations.Any(loc => !string.IsNullOrEmpty(loc.Lat) && !string.IsNullOrEmpty(loc.Lng)));

            orders = Filter(orders, paginationParam);
            orders = Sort(orders, paginationParam);

            // Projects to an anonymous type so only the listed columns are fetched. Because the
            // entity itself is not returned, the Include calls above do not shape the result; the
            // navigations are read through the projection. OrderLocations lists every location of
            // the order, including ones without coordinates, since the Any condition only decides
            // which orders qualify.
            var entities = orders
           .Select(order => new
           {
               order.OrderCode,
               CityName = order.CityCodeNavigation != null ? order.CityCodeNavigation.CityName : "",
               DistrictName = order.DistrictCodeNavigation != null ? order.DistrictCodeNavigation.DistrictName : "",
               AgentName = order.AgentCodeNavigation != null ? order.AgentCodeNavigation.AgentName : "",
               Mobile = order.AgentCodeNavigation != null ? order.AgentCodeNavigation.Mobile : "Unknown",
               ServicesName = string.Join(", ", order.TbOrderServices.Select(s => s.ServiceCodeNavigation != null ? s.ServiceCodeNavigation.ServiceName : "Unspecified")),
               TeamDetails = order.TbOrderTeams
                   .Select(t => new TeamDetailDto
                   {
                       TeamId = t.TeamCode,
                       TeamName = t.TeamCodeNavigation != null ? t.TeamCodeNavigation.TeamName : "Unassigned"
                   })
                   .ToList(),
               OrderLocations = order.TbOrderLocations
                   .Select(loc => new OrderLocationMappDto
                   {
                       Lat = loc.Lat,
                       Lng = loc.Lng
                   })
                   .ToList()
           });


            // Counted on the projected query before paging, so TotalItems covers every order that
            // has coordinates and passes Filter.
            int totalCount = await entities.CountAsync();

            var entityPaged =

            await entities.Skip((paginationParam.PageNumber - 1) * paginationParam.PageSize)
              .Take(paginationParam.PageSize)
              .ToListAsync();

            // Copies the loaded page into the response DTOs, building new team and location DTO
            // lists from the projected ones.
            List<OrderAssignedMappDetailDto> dtoslist = entityPaged.Select(o => new OrderAssignedMappDetailDto
            {
                OrderCode = o.OrderCode,
                CityName = o.CityName,
                DistrictName = o.DistrictName,
                AgentName = o.AgentName,
                Mobile = o.Mobile,
                ServicesName = o.ServicesName,
                TeamDetails = o.TeamDetails.Select(t => new TeamDetailDto
                {
                    TeamId = t.TeamId,
                    TeamName = t.TeamName
                }).ToList(),
                OrderLocations = o.OrderLocations.Select(loc => new OrderLocationMappDto
                {
                    Lat = loc.Lat,
                    Lng = loc.Lng
                }).ToList()
            }).ToList();

            PagedList<OrderAssignedMappDetailDto> entitiesResult = new(dtoslist, totalCount, paginationParam.PageNumber, paginationParam.PageSize);

            // Unlike Get, this response passes "DataFound" as its message.
            return _responseMessageService.SuccessMessagePagination(entitiesResult, entitiesResult.TotalItems, "DataFound", 200);
        }


        /// <summary>
        /// Returns the tracker points for rows where both the team and the order match the
        /// parameters; when none match, the success response carries an empty list.
        /// </summary>
        public virtual async Task<GeneralResponse> GetOrderLocation(OrderTrackerParam dto)
        {
            var entities = await _commonUOW.OrderTrackerRepo.GetAllAsync(t => t.TeamId == dto.TeamId && t.OrderId == dto.OrderId);
            List<OrderTrackerDto> dtos = entities.Select(e => new OrderTrackerDto
            {
                Latitude = e.Latitude,
                Longitude = e.Longitude
            }).ToList();

            return _responseMessageService.SuccessMessage(dtos, "");
        }

        /// <summary>
        /// Builds one predicate with LinqKit and applies it in a single Where that EF Core
        /// translates to SQL. The predicate starts from true so each condition can be appended with
        /// And. Every call excludes cancelled, finished and reopened orders, and optional
        /// parameters only narrow the result further when they are supplied.
        /// </summary>
        private IQueryable<TbOrder> Filter(IQueryable<TbOrder> entities, OrderAssignedParam paginationParam)
        {
            ExpressionStarter<TbOrder> expressionFilter = PredicateBuilder.New<TbOrder>(true);

            expressionFilter = expressionFilter.And(o => !o.IsCancel && !o.IsFinish && !o.IsReopen);

            // A null or zero OrderCode means no order-code filter.
            if (paginationParam.OrderCode != null && paginationParam.OrderCode != 0)
                expressionFilter = expressionFilter.And(o => o.OrderCode == paginationParam.OrderCode);


            // Text filters use Contains, a substring match. As soon as an agent name or mobile
            // filter is given, orders without an agent are dropped.
            if (!string.IsNullOrEmpty(paginationParam.AgentName))
                expressionFilter = expressionFilter.And(o => o.AgentCodeNavigation != null && o.AgentCodeNavigation.AgentName.Contains(paginationParam.AgentName));

            // Фильтрация по номеру телефона
            if (!string.IsNullOrEmpty(paginationParam.Mobile))
                expressionFilter = expressionFilter.And(o => o.AgentCodeNavigation != null && o.AgentCodeNavigation.Mobile.Contains(paginationParam.Mobile));

            // Keeps an order when any of its services has a name containing the text.
            if (!string.IsNullOrEmpty(paginationParam.Services))
                expressionFilter = expressionFilter.And(o => o.TbOrderServices.Any(s => s.ServiceCodeNavigation != null && s.ServiceCodeNavigation.ServiceName.Contains(paginationParam.Services)));

            // The visit-date range applies only when both bounds are given. Comparing .Date values
            // makes both ends inclusive whole days, so when From equals To, visits at any time on
            // that one day are kept.
            if (paginationParam.VisitDateFrom != null)
            {
                if (paginationParam.VisitDateTo != null)
                    expressionFilter = expressionFilter.And(task => task.VisitDate.Date >= paginationParam.VisitDateFrom.Value.Date
                     && task.VisitDate.Date <= paginationParam.VisitDateTo.Value.Date);
            }


            // The next-week window is strictly after today and before today plus 8 days, that is,
            // tomorrow through the seventh day ahead: with today as day 10, it keeps days 11 to
            // 17.
            if (paginationParam.IsNextWeekAssign)
            {
                expressionFilter.And(task => task.VisitDate.Date > _clockService.Now.Date.Date && task.VisitDate.Date < _clockService.Now.Date.AddDays(8).Date);
            }
            // The two IsNextWeekAssign branches are exclusive: without the next-week flag, the
            // list is limited to orders marked IsAssign instead.
            if (!paginationParam.IsNextWeekAssign)
            {
                expressionFilter.And(task => task.IsAssign);
            }


            // Role checks narrow the result. "order.viewByCreate" limits it to orders the current
            // user created, and "order.viewByAssign" limits it to orders with a team equal to the
            // user's TeamCode. A user holding both roles sees only orders that meet both
            // conditions.
            if (_iRolePermission.CheckRoleFound("order.viewByCreate"))
            {
                expressionFilter = expressionFilter.And(o => o.CreatedBy == _currentUser.Id);
            }

            if (_iRolePermission.CheckRoleFound("order.viewByAssign"))
            {
                expressionFilter = expressionFilter.And(o => o.TbOrderTeams.Any(a => a.TeamCode == _currentUser.TeamCode));
            }



            // Applying the predicate in one Where keeps the query composable for Sort and paging.
            return entities.Where(expressionFilter);
        }

        /// <summary>
        /// Orders by the property named in FilterType when both FilterType and SortType are given,
        /// and otherwise by VisitDate ascending. SortType "asc" in any letter case gives ascending
        /// order; any other value gives descending.
        /// </summary>
        private IQueryable<TbOrder> Sort(IQueryable<TbOrder> entities, OrderAssignedParam paginationParam)
        {
            if (!string.IsNullOrEmpty(paginationParam.FilterType) && !string.IsNullOrEmpty(paginationParam.SortType))
            {
                try
                {
                    // Строим динамическое выражение
                    var parameter = Expression.Parameter(typeof(TbOrder), "x");
                    // PropertyOrField throws ArgumentException when TbOrder has no member of that
                    // name, which sends control to the CreatedDate fallback. For example,
                    // FilterType "OrderCode" with SortType "DESC" builds x => x.OrderCode and
                    // calls OrderByDescending.
                    var member = Expression.PropertyOrField(parameter, paginationParam.FilterType);
                    var lambda = Expression.Lambda(member, parameter);

                    var methodName = paginationParam.SortType.Equals("asc", StringComparison.OrdinalIgnoreCase)
                                    ? "OrderBy"
                                    : "OrderByDescending";

                    // Вызываем динамическую сортировку с PropertyOrField
                    var method = typeof(Queryable).GetMethods()
                                 .First(m => m.Name == methodName && m.GetParameters().Length == 2)
                                 .MakeGenericMethod(typeof(TbOrder), member.Type);

                    // The null target is used because the Queryable method is static; the call
                    // only composes the query and does not execute it.
                    entities = (IQueryable<TbOrder>)method.Invoke(null, new object[] { entities, lambda });
                }
                catch (ArgumentException)
                {
                    // Если поле не найдено, используем сортировку по дате по умолчанию
                    entities = entities.OrderByDescending(a => a.CreatedDate);
                }
            }
            else
            {
                return entities.OrderBy(a => a.VisitDate);
            }

            return entities;
        }
    }
}

/*
 * Manages evaluation orders: fetching one, listing them with filters, sorting and paging, creating
 * them, finishing, editing, assigning a team, cancelling and deleting. All data access goes
 * through the repositories of the shared ICommonUOW. Write methods stage their Add and Update
 * calls there and then call SaveAll or SaveAllAsync once, so related rows are written together.
 * AutoMapper converts between DTOs and entities, and every outcome is wrapped in a GeneralResponse
 * with a localized message key and an HTTP status code. New codes for evaluations, agents,
 * services and finish records are derived as the current maximum plus one.
 */
using System.Linq.Expressions;
using Cyvato.Soldaro.Application.IBusiness.Evaluation;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Core.Common.Helper;
using AutoMapper;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Core.Entities.Evaluation;
using Cyvato.Soldaro.Application.Dtos.Evaluation;
using Cyvato.Soldaro.Core.Common.Interface;
using Microsoft.EntityFrameworkCore;
using Cyvato.Soldaro.Infrastructure.Services.Permission;
using Cyvato.Soldaro.Core.Dtos.Helper;

namespace Cyvato.Soldaro.Application.Business.Expenses
{
    public partial class EvaluationBL : IEvaluationBL
    {
        #region constructor
        /// <summary>
        /// Shared unit of work whose repositories are used by every method; nothing staged through
        /// them is written until one of its save calls runs.
        /// </summary>
        private readonly ICommonUOW _commonUOW;
        private readonly IMapper _mapper;
        private readonly IStringLocalizerCustom _localizer;
        private readonly ICurrentUser _currentUser;
        private readonly global::Application.IBusiness.Common.IGeneralResponseMessageService _iGeneralResponseMessageService;
        private readonly IClockService _clockService;
        private readonly IImageManager _image;
        /// <summary>
        /// Consulted only in Filter, where certain roles narrow the list to the user's own or
        /// team's rows.
        /// </summary>
        readonly IRolePermission _iRolePermission;

        public EvaluationBL(ICommonUOW commonUOW, IMapper mapper, IStringLocalizerCustom localizer, ICurrentUser currentUser, global::Application.IBusiness.Common.IGeneralResponseMessageService responseMessageService, IClockService clockService, IImageManager image, IRolePermission iRolePermission)
        {
            _commonUOW = commonUOW;
            _mapper = mapper;
            _localizer = localizer;
            _currentUser = currentUser;
            _iGeneralResponseMessageService = responseMessageService;
            _clockService = clockService;
            _image = image;
            _iRolePermission = iRolePermission;
        }
        #endregion

        #region Overrided method
        /// <summary>
        /// Loads the evaluation together with its services and its city, district, agent and team
        /// navigations so the mapped DTO can carry them; a missing code yields BadRequest with
        /// "notfound" rather than a 404.
        /// </summary>
        public virtual async Task<GeneralResponse> GetByIdAsync(int id)
        {
            var db = await _commonUOW.EvaluationRepo.GetByIdAsync(
                x => x.EvaluationCode == id,
                 t => t.TbEvaluationServices, C => C.CityCodeNavigation, d => d.DistrictCodeNavigation, a => a.AgentCodeNavigation, t => t.TeamCodeNavigation
                );
            if (db == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"],
                    (int)System.Net.HttpStatusCode.BadRequest);
            }
            var Dto = _mapper.Map<EvaluationDto>(db);

            return _iGeneralResponseMessageService.SuccessMessage(Dto, "",
                (int)System.Net.HttpStatusCode.OK);
        }

        #endregion

        #region Overrided interface method
        /// <summary>
        /// Filtering runs before sorting so the order applies to the narrowed set, and projection
        /// to EvaluationDto happens inside the query before PagedList cuts out the requested page
        /// and reports the total item count.
        /// </summary>
        public virtual async Task<GeneralResponsePagination> Get(EvaluationParam paginationParam)
        {
            var entities = _commonUOW.EvaluationRepo.GetAll(
                 C => C.CityCodeNavigation, d => d.DistrictCodeNavigation, t => t.TeamCodeNavigation, a => a.AgentCodeNavigation);

            Filter(ref entities, paginationParam);
            Sort(ref entities, paginationParam);


            var value = await PagedList<EvaluationDto>.CreateAsync(GetQuery(entities), paginationParam.PageNumber, paginationParam.PageSize);
            return _iGeneralResponseMessageService.SuccessMessagePagination(value,
                value.TotalItems, "DataFound",
                (int)System.Net.HttpStatusCode.OK);
        }
        #endregion

        #region Groups Method

        /// <summary>
        /// Both lookups keep only rows that are active and not deleted, return them as id/name
        /// pairs, and each runs its query at once through ToList.
        /// </summary>
        public GeneralResponse EvaluationLookUp()
        {
            var cityLookUp = _commonUOW.CityRepo.GetAll(a => !a.IsDeleted && a.IsActive).Select(c => new { id = c.CityCode, name = c.CityName }).ToList();

            var teamLookUp = _commonUOW.TeamRepo.GetAll(a => !a.IsDeleted && a.IsActive).Select(c => new { id = c.TeamCode, name = c.TeamName }).ToList();

            return _iGeneralResponseMessageService.SuccessMessage(new { cityLookUp, teamLookUp }, "",
                (int)System.Net.HttpStatusCode.OK);
        }
        /// <summary>
        /// Runs synchronously despite its name; the agent, the pending flag and the evaluation with
        /// its services are all staged first and then saved by a single SaveAll.
        /// </summary>
        public GeneralResponse RegisterAsync(EvaluationEditDto TRegister)
        {

            var entity = _mapper.Map<TbEvaluation>(TRegister);

            // add new agent
            if (TRegister.AgentCode == 0)
            {
                // The cast to int? makes Max return null on an empty table, which becomes 0 so the
                // first agent gets code 1; with a current maximum of 41 the new agent gets 42.
                int newAgentCode = _commonUOW.AgentRepo.Max(a => (int?)a.AgentCode) ?? 0;
                var agent = new Core.Entities.Hr.TbAgent
                {
                    AgentName = TRegister.AgentName,
                    AgentCode = newAgentCode + 1,
                    CityCode = TRegister.CityCode,
                    Mobile = TRegister.Mobile,
                    Notes = "",
                    CreatedBy = _currentUser.Id!.Value,
                    CreatedDate = _clockService.Now,
                    AgentAddStatusCode = 3
                };
                _commonUOW.AgentRepo.Add(agent);
                // The new agent code is copied onto the evaluation before saving, so both rows are
                // written in the same SaveAll.
                entity.AgentCode = agent.AgentCode;
            }

            // Null and 0 both mean no pending record; a code with no matching row is ignored
            // without error.
            if (entity.PendingCode is not null && entity.PendingCode is not 0)
            {
                var pending = _commonUOW.PendingRepo.GetById(a => a.PendingCode == entity.PendingCode);
                if (pending is not null)
                {
                    pending.IsEvaluation = true;
                    pending.UpdatedBy = _currentUser.Id;
                    pending.UpdatedDate = _clockService.Now;
                    _commonUOW.PendingRepo.Update(pending);
                }
            }

            // On an empty table the nullable sum is null and the coalesce gives 1; otherwise, for
            // example with a maximum of 7, the new evaluation gets 8.
            entity.EvaluationCode = _commonUOW.EvaluationRepo.Max(a => (int?)a.EvaluationCode) + 1 ?? 1;

            // services code
            int serviceCode = _commonUOW.EvaluationServiceRepo.Max(a => (int?)a.EvaluationServiceCode) + 1 ?? 1;
            foreach (var service in entity.TbEvaluationServices)
            {
                service.EvaluationServiceCode = serviceCode;
                service.Notes = "";
                serviceCode++;
            }

            entity.IsCancel = false;
            entity.CreatedBy = _currentUser.Id!.Value;
            entity.CreatedDate = _clockService.Now;
            _commonUOW.EvaluationRepo.Add(entity);

            // A result of zero or fewer written rows is reported as a failed registration with
            // BadRequest.
            if (_commonUOW.SaveAll() <= 0)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["failregister"],
                (int)System.Net.HttpStatusCode.BadRequest);
            }
            return _iGeneralResponseMessageService.SuccessMessage(_localizer["successCreated"], "",
                (int)System.Net.HttpStatusCode.OK);
        }
        /// <summary>
        /// Records the finish of an evaluation and flags the evaluation itself as finished; both
        /// changes are saved together by the one SaveAllAsync call.
        /// </summary>
        public async Task<GeneralResponse> SaveEvaluationFinish(EvaluationFinishEditDto dto)
        {

            TbEvaluationFinish entity = _mapper.Map<TbEvaluationFinish>(dto);
            entity.EvaluationFinishCode = await _commonUOW.EvaluationFinishRepo.MaxAsync(a => (int?)a.EvaluationFinishCode) + 1 ?? 1;
            entity.IsCancel = false;
            entity.CreatedBy = _currentUser.Id!.Value;
            // Timestamps here are UtcNow plus three hours, whereas the other methods use the clock
            // service's Now.
            entity.CreatedDate = _clockService.UtcNow.AddHours(3);

            entity.IsNewOrder = true;

            // An image is stored, and its path kept, only when an attachment is supplied.
            if (dto.AttachImage != null)
                entity.AttachImagePath = _image.CreateImage(dto.AttachImage, ImageType.EvaluationFinish);

            _commonUOW.EvaluationFinishRepo.Add(entity);



            var Order = await _commonUOW.EvaluationRepo.GetByIdAsync(a => a.EvaluationCode == dto.EvaluationCode);

            Order.IsFinish = true;
            Order.UpdatedBy = _currentUser.Id!.Value;
            Order.UpdatedDate = _clockService.UtcNow.AddHours(3);

            _commonUOW.EvaluationRepo.Update(Order);
            await _commonUOW.SaveAllAsync();
            return _iGeneralResponseMessageService.SuccessMessage(_localizer["successCreated"],
                "", (int)System.Net.HttpStatusCode.OK);
        }

        /// <summary>
        /// Maps the edit DTO onto the loaded entity, overwriting the fields the mapping covers,
        /// then stamps the update audit fields before saving.
        /// </summary>
        public async Task<GeneralResponse> Edit(int id, EvaluationEditDto entityEdit)
        {

            var Order = await _commonUOW.EvaluationRepo.GetByIdAsync(c => c.EvaluationCode == id);
            if (Order == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"],
                (int)System.Net.HttpStatusCode.BadRequest);
            }

            _mapper.Map(entityEdit, Order);
            LogRowEdit(ref Order);
            _commonUOW.EvaluationRepo.Update(Order);
            await _commonUOW.EvaluationRepo.SaveAllAsync();
            return _iGeneralResponseMessageService.SuccessMessage(_localizer["successedit"],
                "", (int)System.Net.HttpStatusCode.OK);
        }

        /// <summary>
        /// Setting IsAssign moves an order that is neither finished nor cancelled out of the
        /// IsEvaluationPrice list and into the IsEvaluationAssign list in Filter.
        /// </summary>
        public async Task<GeneralResponse> ChangeAssignTeam(ChangeAssignTeam dto)
        {

            var Order = await _commonUOW.EvaluationRepo.GetByIdAsync(c => c.EvaluationCode == dto.Code);
            if (Order == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"],
                (int)System.Net.HttpStatusCode.BadRequest);
            }

            Order.TeamCode = dto.TeamCode;
            Order.AssignDate = dto.AssignDate;
            Order.IsAssign = true;
            LogRowEdit(ref Order);

            _commonUOW.EvaluationRepo.Update(Order);
            await _commonUOW.EvaluationRepo.SaveAllAsync();
            return _iGeneralResponseMessageService.SuccessMessage(_localizer["successedit"],
                "", (int)System.Net.HttpStatusCode.OK);
        }
        /// <summary>
        /// Removes the row itself, unlike RemoveEvaluateOrder, which only marks the order as
        /// cancelled.
        /// </summary>
        public async Task<GeneralResponse> DeleteById(int id)
        {
            var Order = await _commonUOW.EvaluationRepo.GetByIdAsync(c => c.EvaluationCode == id);
            if (Order == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"],
                (int)System.Net.HttpStatusCode.BadRequest);
            }

            _commonUOW.EvaluationRepo.Delete(Order);
            await _commonUOW.EvaluationRepo.SaveAllAsync();
            return _iGeneralResponseMessageService.SuccessMessage(_localizer["successdelete"],
                "", (int)System.Net.HttpStatusCode.OK);
        }
        /// <summary>
        /// Ids with no matching evaluation are skipped; the save runs only when at least one was
        /// found, and the response is OK with null data even when none matched.
        /// </summary>
        public virtual async Task<GeneralResponse> DeleteRange(int[] arrayObjects)
        {
            var entities = new List<TbEvaluation>();

            foreach (int id in arrayObjects)
            {
                var entity = await _commonUOW.EvaluationRepo.GetByIdAsync(c => c.EvaluationCode == id);
                if (entity != null)
                {
                    entities.Add(entity);
                }
            }

            if (entities.Any())
            {
                _commonUOW.EvaluationRepo.DeleteRange(entities);
                await _commonUOW.EvaluationRepo.SaveAllAsync();
            }
            return _iGeneralResponseMessageService.SuccessMessage(null, "",
                (int)System.Net.HttpStatusCode.OK);
        }
        #endregion

        #region Helper Method

        /// <summary>
        /// Sets the creation audit fields; RegisterAsync sets the same fields directly instead of
        /// calling this.
        /// </summary>
        protected void LogRowRegister(ref TbEvaluation entity)
        {
            entity.CreatedDate = _clockService.Now;
            entity.CreatedBy = (_currentUser?.Id).Value;
        }
        /// <summary>
        /// Used by Edit and ChangeAssignTeam to stamp the update time and user.
        /// </summary>
        protected void LogRowEdit(ref TbEvaluation entity)
        {
            entity.UpdatedDate = _clockService.Now;
            entity.UpdatedBy = _currentUser.Id;
        }

        /// <summary>
        /// The evaluations as list items, projected in the query.
        /// </summary>
        private IQueryable<EvaluationDto> GetQuery(IQueryable<TbEvaluation> entities)
            => _mapper.ProjectTo<EvaluationDto>(entities);

        /// <summary>
        /// The predicate starts as true, so with no criteria every row passes, and each supplied
        /// criterion is ANDed on.
        /// </summary>
        private void Filter(ref IQueryable<TbEvaluation> entities, EvaluationParam paginationParam)
        {
            var filter = LinqKit.PredicateBuilder.New<TbEvaluation>(true);

            // The date range applies only when both bounds are given, and both bounds are
            // inclusive.
            if (paginationParam.CreatedDateFrom is not null && paginationParam.CreatedDateTo is not null)
                filter = filter.And(order => (order.CreatedDate >= paginationParam.CreatedDateFrom.Value) && order.CreatedDate <= paginationParam.CreatedDateTo.Value);

            // Compares only the date part, and rows with no visit date are excluded.
            if (paginationParam.VisitDate is not null)
                filter = filter.And(order => (order.VisitDate.HasValue) && order.VisitDate.Value.Date == paginationParam.VisitDate.Value.Date);

            if (!string.IsNullOrEmpty(paginationParam.AgentName))
                filter = filter.And(order => order.AgentCodeNavigation.AgentName.Contains(paginationParam.AgentName));

            if (paginationParam.EvaluationCode is not null && paginationParam.EvaluationCode > 0)
                filter = filter.And(order => order.EvaluationCode == paginationParam.EvaluationCode);

            if (!string.IsNullOrEmpty(paginationParam.CityName))
                filter = filter.And(order => order.CityCodeNavigation.CityName.Contains(paginationParam.CityName));

            if (!string.IsNullOrEmpty(paginationParam.DistrictName))
                filter = filter.And(order => order.DistrictCodeNavigation.DistrictName.Contains(paginationParam.DistrictName));

            if (!string.IsNullOrEmpty(paginationParam.Mobile))
                filter = filter.And(order => order.AgentCodeNavigation.Mobile.Contains(paginationParam.Mobile));

            if (!string.IsNullOrEmpty(paginationParam.Email))
                filter = filter.And(order => order.AgentCodeNavigation.Email.Contains(paginationParam.Email));



            // The status flags are ANDed as well, so setting both IsEvaluationPrice and
            // IsEvaluationAssign requires IsAssign to be both false and true and returns no rows.
            if (paginationParam.IsEvaluationPrice)
            {
                filter = filter.And(a => !a.IsAssign && !a.IsCancel && !a.IsFinish);
            }

            if (paginationParam.IsEvaluationAssign)
            {
                filter = filter.And(a => a.IsAssign && !a.IsFinish && !a.IsCancel);
            }

            if (paginationParam.IsEvaluationFinish)
            {
                filter = filter.And(a => a.IsFinish && !a.IsCancel);
            }

            if (paginationParam.IsEvaluationCancele)
            {
                filter = filter.And(a => !a.IsFinish && a.IsCancel);
            }

            // A user holding the viewByCreate role sees only rows they created; with the
            // viewByAssign role as well, the rows must also belong to their team.
            if (_iRolePermission.CheckRoleFound("priceEval.viewByCreate")) filter = filter.And(o => o.CreatedBy == _currentUser.Id);

            if (_iRolePermission.CheckRoleFound("priceEval.viewByAssign")) filter = filter.And(o => o.TeamCode == _currentUser.TeamCode);

            // Assigning to the ref parameter replaces the caller's query with the filtered one.
            entities = entities.Where(filter);
        }

        /// <summary>
        /// Builds the ordering at runtime from a property name; sorting happens only when both
        /// FilterType and SortType are non-empty.
        /// </summary>
        private void Sort(ref IQueryable<TbEvaluation> entities, EvaluationParam paginationParam)
        {
            if (!string.IsNullOrEmpty(paginationParam.FilterType) && !string.IsNullOrEmpty(paginationParam.SortType))
            {
                var parameter = Expression.Parameter(typeof(TbEvaluation), "x");
                // FilterType must name a property or field of TbEvaluation; otherwise
                // Expression.PropertyOrField throws an ArgumentException.
                var property = Expression.PropertyOrField(parameter, paginationParam.FilterType);
                var lambda = Expression.Lambda(property, parameter);

                // Only the exact value "asc" sorts ascending; any other non-empty SortType sorts
                // descending.
                string methodOrder = paginationParam.SortType == "asc" ? "OrderBy" : "OrderByDescending";
                // Chooses the two-parameter Queryable overload, the one without a comparer, and
                // closes it over the property's type so the untyped lambda fits; FilterType
                // "VisitDate" with SortType "desc" becomes OrderByDescending(x => x.VisitDate).
                var method = typeof(Queryable).GetMethods()
                    .Where(m => m.Name == methodOrder)
                    .Single(m => m.GetParameters().Length == 2)
                    .MakeGenericMethod(typeof(TbEvaluation), property.Type);
                entities = (IQueryable<TbEvaluation>)method.Invoke(null, new object[] { entities, lambda });
            }
        }

        /// <summary>
        /// Cancels by flag and stores the reason code, leaving the row in place; Filter's
        /// IsEvaluationCancele lists it only while it is not finished.
        /// </summary>
        public async Task<GeneralResponse> RemoveEvaluateOrder(RemoveEvaluateOrderDto orderDto)
        {
            var order = await _commonUOW.EvaluationRepo.GetByIdAsync(orderDto.Id);
            order.IsCancel = true;
            order.CancelReasonCode = orderDto.CancelReasonCode;
            order.UpdatedBy = _currentUser.Id;
            order.UpdatedDate = _clockService.Now;
            _commonUOW.EvaluationRepo.Update(order);
            await _commonUOW.SaveAllAsync();
            return _iGeneralResponseMessageService.SuccessMessage(null, "", (int)System.Net.HttpStatusCode.OK);
        }

        #endregion
    }
}

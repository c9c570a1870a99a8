/*
 * Business logic for representative visit plans: creating, copying, approving, editing, listing
 * and counting plans, and generating a proposed visit schedule from a set of clients. Plans and
 * their visits are read and written through the repository passed to the base class and through
 * the unit of work's other repositories. New and copied plans start as Draft and are refused when
 * they overlap a live plan of the same sales person. Schedule generation loads clients through a
 * memory cache, orders them by distance to a configured reference point, then deals them
 * round-robin across the plan's days.
 */
using Application.IBusiness.Common;
using AutoMapper;
using Core.Common;
using Cyvato.Soldaro.Application.Dtos.Sales;
using Cyvato.Soldaro.Application.IBusiness.Sales;
using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Integration;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Core.Enums;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Cyvato.Soldaro.Infrastructure.Services.Permission;
using LinqKit;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.EntityFrameworkCore;

namespace Cyvato.Soldaro.Application.Business.Sales
{
    public class RepresentativeVisitPlanMasterBL : EntitiesBusinessCommon<RepresentativeVisitPlanMaster,
       RepresentativeVisitPlanMasterDto, EditRepresentativeVisitPlanMasterDto, RepresentativeVisitPlanMasterParam>
        , IRepresentativeVisitPlanMasterBL
    {
        /// <summary>
        /// Unit of work giving access to every repository used here; its SaveAllAsync commits
        /// tracked changes and returns the number of affected rows.
        /// </summary>
        private readonly ICommonUOW _commonUOW;      
        private readonly INotificationRepo _notificationRepo;
        /// <summary>
        /// Used to check the "visitPlan.viewByCreate" role, which limits listings and counts to
        /// plans the current user created.
        /// </summary>
        private readonly IRolePermission _iRolePermission;
        private readonly IGeoDistanceCalculator _distanceCalculator;
        /// <summary>
        /// Holds agents under keys of the form "Agent_{AgentCode}" for 30 minutes, so repeated
        /// schedule calculations avoid reloading the same clients.
        /// </summary>
        private readonly IMemoryCache _memoryCache;
        public RepresentativeVisitPlanMasterBL(ICommonUOW commonUOW, IMapper mapper, ICurrentUser accessor,
      ILogCustom logger, IStringLocalizerCustom localizer
      , IGeneralResponseMessageService iRepositoryMessage, IClockService iClockService, IRolePermission IRolePermission,
      ICurrentUser currentUser, INotificationRepo notificationRepo, IGeoDistanceCalculator distanceCalculator , IMemoryCache memoryCache, IRolePermission iRolePermission)
      : base(commonUOW.RepresentativeVisitPlanMasterRepo, mapper, accessor, logger, localizer, iRepositoryMessage
            , iClockService)
        {
            _commonUOW = commonUOW;            
            _notificationRepo = notificationRepo;
            _distanceCalculator = distanceCalculator;
            _memoryCache = memoryCache;
            _iRolePermission = iRolePermission;
        }
        public override async Task<GeneralResponse> Register(EditRepresentativeVisitPlanMasterDto dto)
        {
            // Two inclusive ranges overlap when each starts on or before the other ends. For
            // example, an existing plan over days 1–10 and a new plan over days 10–15 give 1 <= 15
            // and 10 >= 10, which is a conflict. Deleted and Cancelled plans are ignored.
            if (await _repo.AnyAsync(p => !p.IsDeleted && p.SalesPersonId == dto.SalesPersonId && ((p.DateFrom <= dto.DateTo && p.DateTo >= dto.DateFrom) && p.Status != PlanStatus.Cancelled)))
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["DateConflict"]);
            }
            var plan = _mapper.Map<RepresentativeVisitPlanMaster>(dto);
            // The status from the dto is overwritten, so every registered plan starts as Draft and
            // has to go through ApprovePlan.
            plan.Status =    PlanStatus.Draft;
            _repo.Add(plan);
            LogRowRegister(ref plan);
            if (await _repo.SaveAllAsync(false))
            {
                // The generated Id is read after the save, so it holds the database key.
                return _iGeneralResponseMessageService.SuccessMessage(plan.Id);
            }
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["Common_Error"]);
        }
        public async Task<GeneralResponse> ApprovePlan(int planId)
        {
            // Visits are loaded for the non-empty check, and SalesPerson is included alongside
            // them.
            var plan = await _repo.GetByIdAsync(i=>i.Id== planId , v=>v.Visits ,s=>s.SalesPerson);
            if (plan == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["NotFound"]);
            }
            if (plan.Status != PlanStatus.Draft)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["CannotApproveCurrent"]);
            }
            if (!plan.Visits.Any())
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["NoVisits"]);
            }
            // Only a Draft plan with at least one visit reaches this point. The status is
            // committed before the notification is sent, so a failure while notifying leaves the
            // plan approved.
            plan.Status = PlanStatus.Approved;
            await _commonUOW.SaveAllAsync();
            // The notification goes to the plan's sales person, with the plan name inserted into
            // the localized description.
            await _notificationRepo.CreateNotification(_localizer["NewVisitPlanTitle"], string.Format(_localizer["NewVisitPlanDescription"] , plan.Name), NotificationType.VisitPlan, plan.SalesPersonId );
            return _iGeneralResponseMessageService.SuccessMessage();
        }
        public async Task<GeneralResponse> CopyPlan(CopyPlan dto)
        {
            // The source is loaded without tracking, together with its visits and their
            // objectives, because MapObject builds brand-new entities from it.
            var sourcePlan = await _commonUOW.RepresentativeVisitPlanMasterRepo.GetByIdWithIncludeAsNoTrack(
                                        i => i.Id == dto.Id , 
                                         "Visits", "Visits.VisitObjectivePlans");
            if (sourcePlan == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["SourceNotFound"]);
            }

            // Same overlap rule as Register, but against the new dates and the source plan's sales
            // person, since a copy always stays with the same person.
            if (await _repo.AnyAsync(p => !p.IsDeleted && p.SalesPersonId == sourcePlan.SalesPersonId && ((p.DateFrom <= dto.DateTo) && (p.DateTo >= dto.DateFrom)
                                                                                          && p.Status != PlanStatus.Cancelled )))
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["DateConflict"]);
            }

            var newPlan = MapObject(sourcePlan, dto);

            _repo.Add(newPlan);

            // Adding newPlan also inserts its new visits and objectives, so more than one row can
            // be affected. Zero rows counts as a failure.
            if (await _commonUOW.SaveAllAsync() > 0)
            {
                return _iGeneralResponseMessageService.SuccessMessage(newPlan.Id);
            }

            return _iGeneralResponseMessageService.ErrorMessage(_localizer["failregister"]);

        }
        public override async Task<GeneralResponsePagination> Get(RepresentativeVisitPlanMasterParam paginationParam)
        {
            // Filter runs before Sort, and AutoMapper projection runs before paging, so only the
            // requested page of dto columns is queried.
            var entity = _repo.GetAll();
            Filter(ref entity, paginationParam);
            Sort(ref entity, paginationParam);

            var response = await PagedList<RepresentativeVisitPlanMasterDto>.CreateAsync(_mapper.ProjectTo<RepresentativeVisitPlanMasterDto>(entity),
                              paginationParam.PageNumber, paginationParam.PageSize);
            return _iGeneralResponseMessageService.SuccessMessagePagination(response, response.TotalItems);
        }
        public async override Task<GeneralResponse> GetByIdAsync(int id)
        {
            var result = await _repo.GetByIdWithIncludeAsync(a => a.Id == id , "Visits.VisitObjectivePlans" , "Visits.Client", "SalesPerson");
            // Mapping runs first and a null entity maps to null, so the check below also covers an
            // Id that was not found.
            var filteredResult = _mapper.Map<GetRepresentativeVisitPlanMasterByIdDto>(result);
            if (filteredResult == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"]);
            }
            // Visits are ordered by their Sort value in memory after loading, which puts them in
            // the sequence the schedule was generated or arranged in.
            filteredResult.Visits = filteredResult.Visits.OrderBy(a => a.Sort).ToList(); 
            return _iGeneralResponseMessageService.SuccessMessage(filteredResult);
        }
        public async override Task<GeneralResponse> Edit(int id,  EditRepresentativeVisitPlanMasterDto entityEdit)
        {
            // Visits and their objectives are included so the mapper works against the plan's
            // loaded children rather than an empty collection.
            var entityFromRepo = await _repo.GetByIdWithIncludeAsync(a => a.Id == id  , "Visits" , "Visits.VisitObjectivePlans");
            if (entityFromRepo == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"]);
            }

            var entityUpdated =  _mapper.Map(entityEdit, entityFromRepo);
            LogRowEdit(ref entityUpdated);
            _repo.Update(entityUpdated);
            // The save result is not checked, so this method reports success even when no rows
            // changed.
            await _repo.SaveAllAsync();   
            return _iGeneralResponseMessageService.SuccessMessage();
        }
        public async Task<GeneralResponse> GetVisitDashboardCountsAsync(int salesPersonId)
        {
            // Only the visits that are not deleted are counted, and they are narrowed to plans of
            // the given sales person. Each Count below runs as its own query.
            var visits = _commonUOW.RepresentativeVisitPlanDetailRepo.GetAll(a => !a.IsDeleted, p => p.RepresentativeVisitPlanMaster);
            visits = visits.Where(v => v.RepresentativeVisitPlanMaster.SalesPersonId == salesPersonId);

            var now = DateTime.Now;

            var dashboard = new VisitDashboardCountsDto
            {
                TotalVisits = visits.Count(),
                Scheduled = visits.Where(v => v.Status == VisitStatus.Schedule).Count(),
                Completed = visits.Where(v => v.Status == VisitStatus.Complete).Count(),
                Overdue = visits.Where(v => v.Status == VisitStatus.Schedule && v.Date < now).Count()
                                                      
            };

            return _iGeneralResponseMessageService.SuccessMessage(dashboard);
        }
        public async Task<GeneralResponse> RepresentativeVisitPlansList()
        {
            // Returns every non-deleted plan, with no role-based restriction.
            var list = await _repo.GetAll(a => !a.IsDeleted).Select(a => new { Id = a.Id , Name = a.Name }).ToListAsync();
            return _iGeneralResponseMessageService.SuccessMessage(list);
        }
        public override void Filter(ref IQueryable<RepresentativeVisitPlanMaster> entities, RepresentativeVisitPlanMasterParam paginationParam)
        {
            // The starter begins as true, and each And call extends it, so a parameter left null
            // or blank adds no condition.
            var predict = PredicateBuilder.New<RepresentativeVisitPlanMaster>(true);

            predict.And(task => !task.IsDeleted);

            if (!string.IsNullOrWhiteSpace(paginationParam.SalesPersonName))
            {
                predict.And(task => task.SalesPerson.EmployeeName.Contains(paginationParam.SalesPersonName));
            }

            if (paginationParam.DateFrom != null)
            {
                // Together with the DateTo condition, this keeps only plans that lie fully inside
                // the requested range, not plans that merely overlap it.
                predict.And(task => task.DateFrom >= paginationParam.DateFrom);
            }

            if (paginationParam.DateTo != null)
            {
                predict.And(task => task.DateTo <= paginationParam.DateTo);
            }

            if (paginationParam.SalesPersonId != null)
            {
                predict.And(task => task.SalesPersonId == paginationParam.SalesPersonId);
            }
            if (paginationParam.Status != null)
            {
                // Both sides are cast to nullable int so the enum filter compares as integers in
                // the query.
                predict.And(task => (int?)task.Status == (int?) paginationParam.Status);
            }
            if(_iRolePermission.CheckRoleFound("visitPlan.viewByCreate"))
            {
                predict.And(task => task.CreatorId == _iCurrentUser.Id);
            }
            entities = entities.Where(predict);
        }

        public async Task<GeneralResponse> GetLookups()
        {

            var Regions = await _commonUOW.EmployeeRepo.GetAll(a => !a.IsDeleted && a.EmployeeGroup == UserType.SalesPerson).Select(a => new { id = a.EmployeeCode , name = a.EmployeeName }).ToListAsync();
            var ClientObjectiveGroups = await _commonUOW.ClientGroupRepo.GetAll(a => !a.IsDeleted).Select(a => new { id = a.Id, name = a.NameAr }).ToListAsync();
            var Zones = await _commonUOW.RegionRepo.GetAll(a => !a.IsDeleted).Select(a => new { id = a.Id, name = a.NameAr }).ToListAsync();
            var visitTypes = await _commonUOW.VisitTypeRepo.GetAll(a => !a.IsDeleted).Select(a => new { id = a.Id, name = a.NameAr }).ToListAsync();
            var visitObjectives = await _commonUOW.VisitObjectiveRepo.GetAll(a => !a.IsDeleted).Select(a => new { id = a.Id, name = a.NameAr }).ToListAsync();
            var cities = await _commonUOW.CityRepo.GetAll(a => !a.IsDeleted).Select(a => new { id = a.CityCode, name = a.CityName }).ToListAsync();
            // The plan status list is built from every VisitStatus value, using the enum names as
            // display text.
            var planStatus = Enum.GetValues(typeof(VisitStatus)).Cast<VisitStatus>().Select(e => new EnumDto() { Id = (int)e, Name = e.ToString() }).ToList();

            // The sales-person employee list is returned under salesReps and the region list under
            // invoiceFrecuency.
            return _iGeneralResponseMessageService.SuccessMessage(new
            {
                planStatus = planStatus,
                visitTypes= visitTypes , 
                visitObjectives = visitObjectives , 
                cities = cities , 
                invoiceFrecuency= Zones,
                customerGroups = ClientObjectiveGroups , 
                salesReps = Regions
            });
        }
        public async Task<PagedVisitsResult> CalculateVisits(VisitCalcDto dto)
        {
            try
            {
                var clients = await GetAgentsByIds(dto.ClientIds);

                // Proximity sorting runs first and the clients without coordinates are grouped by
                // city after it, so located clients always come first in the visit rotation.
                var (withLocation, withoutLocation) = ClassifyClients(clients);

                var sortedWithLocation = SortClientsByProximity(withLocation);
                var sortedWithoutLocation = withoutLocation.OrderBy(c => c.CityCode).ToList();

                var finalClientList = sortedWithLocation.Concat(sortedWithoutLocation).ToList();

                var result = DistributeVisits(finalClientList, dto);
                return result;
            }
            catch (Exception)
            {
               throw;
            }
        }
        private (List<TbAgent> WithLocation, List<TbAgent> WithoutLocation) ClassifyClients(List<TbAgent> clients)
        {
            // A client counts as located only when both coordinate strings are non-blank. Each of
            // the two lists keeps the input order.
            var withLocation = clients
                .Where(c => !string.IsNullOrWhiteSpace(c.Lat) && !string.IsNullOrWhiteSpace(c.Lng))
                .ToList();

            var withoutLocation = clients.Except(withLocation).ToList();

            return (withLocation, withoutLocation);
        }
        private List<TbAgent> SortClientsByProximity( List<TbAgent> clients)
        {
            if (!clients.Any())
                return clients;
            // The reference point comes from the first general-setting row. If either coordinate
            // is missing, the clients keep their input order.
            var referencePointLat = _commonUOW.GeneralSettingRepo.First().ReferencePointLat;
            var referencePointLong = _commonUOW.GeneralSettingRepo.First().ReferencePointLong;
            if (referencePointLat == null || referencePointLong == null || string.IsNullOrWhiteSpace(referencePointLat) || string.IsNullOrWhiteSpace(referencePointLong))
            {
                return clients;
            }
            // Clients are ordered by straight distance to the single reference point, not by
            // distance from one client to the next. OrderBy is stable, so clients at equal
            // distance keep their input order.
            var sorted = clients
                .Select(c => new
                {
                    Client = c,
                    Distance = _distanceCalculator.CalculateDistanceInKm(c.Lat, c.Lng, referencePointLat, referencePointLong)
                })
                .OrderBy(x => x.Distance)
                .Select(x => x.Client)
                .ToList();

            return sorted;
        }
        private PagedVisitsResult DistributeVisits(List<TbAgent> clients, VisitCalcDto dto)
        {
            var visits = new List<VisitCalcResultDto>();
            int numberOfClients = clients.Count;
            int dailyLimit = dto.TotalVisitDaily;
            // Days are counted inclusively on dates only: a range from day 1 to day 3 gives 3. A
            // DateTo one day before DateFrom gives 0 days, and an earlier DateTo makes
            // Enumerable.Range throw.
            int totalDays = (dto.DateTo.Date - dto.DateFrom.Date).Days + 1;
            var allDates = Enumerable.Range(0, totalDays)
                .Select(i => dto.DateFrom.AddDays(i))
                .ToList();

            if (numberOfClients == 0)
            {
                return new PagedVisitsResult
                {
                    Visits = visits,
                    TotalVisits = 0
                };
            }

            int clientIndex = 0;

            // Clients are dealt round-robin. With clients A, B, C, a limit of 2 per day and 3
            // days, the days get A,B then C,A then B,C. A daily limit of zero or less produces no
            // visits.
            for (int day = 0; day < totalDays; day++)
            {
                var date = allDates[day];

                for (int j = 0; j < dailyLimit; j++)
                {
                    var client = clients[clientIndex % numberOfClients];

                    visits.Add(new VisitCalcResultDto
                    {
                        Id = 0,
                        ClientId = client.AgentCode,
                        ClientName = client.AgentName,
                        Date = date,
                        VisitTypeId = dto.VisitTypeId,
                        VisitObjectivePlans = dto.VisitObjectiveId,
                        Lat = client.Lat,
                        Lng = client.Lng,
                        Sort = visits.Count + 1,
                        Status = VisitStatus.Schedule,
                        Note = ""
                    });

                    clientIndex++;
                }
            }

            // Sort values are unique and rise with the date, so this ordering keeps the generation
            // order.
            var sortedVisits = visits
                .OrderBy(v => v.Sort)
                .ThenBy(v => v.Date)
                .ToList();

            return new PagedVisitsResult
            {
                Visits = sortedVisits,
                TotalVisits = sortedVisits.Count
            };
        }
        public async Task<List<TbAgent>> GetAgentsByIds(List<int> agentIds)
        {
            var result = new List<TbAgent>();
            var idsToFetch = new List<int>();

            // 1. تحقق من الكاش أولًا
            foreach (var id in agentIds)
            {
                // Each requested id is looked up on its own, so an id repeated in the input yields
                // the cached agent more than once.
                if (_memoryCache.TryGetValue($"Agent_{id}", out TbAgent? agent))
                {
                    result.Add(agent);
                }
                else
                {
                    idsToFetch.Add(id);
                }
            }
            
            // 2. إذا في عملاء غير موجودين بالكاش، جيبهم من الداتابيس
            if (idsToFetch.Any())
            {
                // Ids that match no agent are silently left out. The result lists cached agents
                // first, in request order, followed by agents loaded from the database.
                var agentsFromDb = await _commonUOW.AgentRepo
                    .GetAll(c => idsToFetch.Contains(c.AgentCode)).ToListAsync();

                foreach (var agent in agentsFromDb)
                {
                    // 3. خزّنهم في الكاش
                    _memoryCache.Set($"Agent_{agent.AgentCode}", agent, TimeSpan.FromMinutes(30));

                    result.Add(agent);
                }
            }

            return result;
        }
        public async Task<GeneralResponse> GetPLanStatusCount()
        {
            var plans =  _commonUOW.RepresentativeVisitPlanMasterRepo.GetAll(a => !a.IsDeleted);
            // Same creator restriction as Filter, so the counts match what the user can list.
            if (_iRolePermission.CheckRoleFound("visitPlan.viewByCreate"))
            {
                plans = plans.Where(a => a.CreatorId == _iCurrentUser.Id);
            }
            // Each count is a separate query over the same base query. Plans whose status is not
            // one of the three shown appear only in totalCount.
            var totalCount = await plans.CountAsync();
            var approvedCount  = await plans.CountAsync(v => v.Status == PlanStatus.Approved);
            var cancelCount = await plans.CountAsync(v => v.Status == PlanStatus.Cancelled);
            var newCount = await plans.CountAsync(v => v.Status == PlanStatus.Draft);
            var result = new
            {
                totalCount = totalCount,
                approvedCount = approvedCount,
                cancelCount = cancelCount,
                newCount = newCount,
            };
            return _iGeneralResponseMessageService.SuccessMessage(result);
        }
        /// <summary>
        /// Builds a new Draft plan with Id 0, so EF inserts it as a new row. Name and dates come
        /// from newDto, while the sales person and daily limit come from the source plan.
        /// </summary>
        public RepresentativeVisitPlanMaster MapObject(RepresentativeVisitPlanMaster dto , CopyPlan newDto)
        {
            var VisitPlan = new RepresentativeVisitPlanMaster();
            VisitPlan.Id = 0;
            VisitPlan.Name = newDto.Name;
            VisitPlan.DateFrom = newDto.DateFrom;
            VisitPlan.DateTo = newDto.DateTo;
            VisitPlan.SalesPersonId = dto.SalesPersonId;
            VisitPlan.TotalVisitDaily = dto.TotalVisitDaily ;
            VisitPlan.Status = PlanStatus.Draft;
            VisitPlan.CreationTime = _iClockService.Now;
            VisitPlan.CreatorId = _iCurrentUser.Id;
            VisitPlan.Visits = new List<RepresentativeVisitPlanDetail>();
            foreach (var visit in dto.Visits)
            {
                var newVisit = new RepresentativeVisitPlanDetail();
                newVisit.ClientId = visit.ClientId;
                // Each visit keeps its offset from the plan start. If the source starts on day 10
                // with a visit on day 12 and the copy starts on day 20, the shift is 10 days and
                // the visit lands on day 22.
                newVisit.Date = visit.Date.AddDays((newDto.DateFrom.Date - dto.DateFrom.Date).Days);
                newVisit.VisitTypeId = visit.VisitTypeId;
                // Copied visits are reset to Schedule. Note, sort order, type and objectives are
                // carried over, and each new row gets fresh audit values from the current user and
                // clock.
                newVisit.Status = VisitStatus.Schedule;
                newVisit.SalesPersonNote = visit.SalesPersonNote;
                newVisit.Sort = visit.Sort;
                newVisit.VisitObjectivePlans = new List<VisitObjectivePlan>();
                foreach (var vistObj in visit.VisitObjectivePlans)
                {
                    var newVisitObjective = new VisitObjectivePlan();
                    newVisitObjective.VisitObjectiveId = vistObj.VisitObjectiveId;

                    newVisitObjective.CreationTime = _iClockService.Now;
                    newVisitObjective.CreatorId = _iCurrentUser.Id;
                    newVisit.VisitObjectivePlans.Add(newVisitObjective);
                }
                newVisit.CreationTime = _iClockService.Now;
                newVisit.CreatorId = _iCurrentUser.Id;
                VisitPlan.Visits.Add(newVisit);
            }
            return VisitPlan;
        }
        /// <summary>
        /// Sets any status given, with no check on the plan's current status. That differs from
        /// ApprovePlan, which only moves Draft plans with at least one visit.
        /// </summary>
        public async Task<GeneralResponse> ChangeStatus(ChangeStatusVM dto)
        {
            var item = await _commonUOW.RepresentativeVisitPlanMasterRepo.GetByIdAsync(dto.Id);
            if (item == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"]);
            }
            item.Status = dto.Status;
            item.LastModifierId = _iCurrentUser.Id;
            item.LastModificationTime = _iClockService.Now;
            _commonUOW.RepresentativeVisitPlanMasterRepo.Update(item);

            // A save that affects no rows is reported as an error.
            if (await _commonUOW.SaveAllAsync() > 0)
            {
                return _iGeneralResponseMessageService.SuccessMessage();
            }
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["Common_Error"]);
        }
    }
}

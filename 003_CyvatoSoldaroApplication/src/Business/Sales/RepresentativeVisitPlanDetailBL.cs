/*
 * Manages the single visits inside a representative's visit plan: listing, fetching, creating,
 * editing, status changes, an attached file, comments, per-client financial figures, a sales-rep
 * dashboard and status counts. Visit rows go through the inherited _repo, while plans, invoices,
 * orders, collections and comments come from other repositories on the shared ICommonUOW. Paged
 * lists follow one path: build a query with includes, narrow it with Filter or UpcomingFilter,
 * order it with Sort, project it to DTOs with AutoMapper, then page it with PagedList. The
 * permissions "visits.viewByCreate" and "visits.viewByAssign" narrow the visits a user sees in
 * Filter and GetVisitCount. Visits whose status is Complete or Cancel are refused by the status,
 * cancel and reschedule methods, and writes stamp audit fields before saving.
 */
using Application.IBusiness.Common;
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Finance;
using Cyvato.Soldaro.Application.Dtos.Sales;
using Cyvato.Soldaro.Application.IBusiness.Sales;
using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Finance;
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;
using Cyvato.Soldaro.Core.Entities.Integration;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Core.IBusiness.Common;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Services;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Cyvato.Soldaro.Infrastructure.Services.Permission;
using LinqKit;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Cyvato.Soldaro.Application.Business.Sales
{
    /// <summary>
    /// The generic base supplies _repo (the visit repository handed to it below), _mapper,
    /// _localizer, _iCurrentUser, _iClockService and the response service. This class overrides
    /// listing, fetch by id, Register, Edit, Filter, Sort and both soft deletes with visit-specific
    /// rules.
    /// </summary>
    public class RepresentativeVisitPlanDetailBL : EntitiesBusinessCommon<RepresentativeVisitPlanDetail, RepresentativeVisitPlanDetailDto, EditRepresentativeVisitPlanDetailDto, RepresentativeVisitPlanDetailParam>, IEntitiesBusinessCommon<RepresentativeVisitPlanDetail, RepresentativeVisitPlanDetailDto, EditRepresentativeVisitPlanDetailDto, RepresentativeVisitPlanDetailParam>, IRepresentativeVisitPlanDetailBL
    {
        /// <summary>
        /// Gives access to the other repositories (plans, invoices, orders, collections, comments,
        /// agents) that visit queries need next to _repo.
        /// </summary>
        private readonly ICommonUOW _commonUOW;
        /// <summary>
        /// Answers whether the current user holds a named permission; Filter and GetVisitCount use
        /// it to limit visits to the user's own or assigned ones.
        /// </summary>
        private readonly IRolePermission _iRolePermission;
        private readonly INotificationRepo _notificationRepo;
        /// <summary>
        /// Stores an uploaded visit file and removes stored files; the returned location is kept in
        /// the visit's Path.
        /// </summary>
        private readonly IImageManager _imageManager;
        /// <summary>
        /// The visit repository taken from the unit of work becomes the base class's _repo, so
        /// _repo and _commonUOW.RepresentativeVisitPlanDetailRepo refer to the same repository.
        /// </summary>
        public RepresentativeVisitPlanDetailBL(ICommonUOW commonUOW, IMapper mapper, ICurrentUser accessor, ILogCustom logger, IStringLocalizerCustom localizer, IGeneralResponseMessageService iRepositoryMessage, IClockService iClockService, IRolePermission IRolePermission, ICurrentUser currentUser, INotificationRepo notificationRepo, IImageManager imageManager) : base(commonUOW.RepresentativeVisitPlanDetailRepo, mapper, accessor, logger, localizer, iRepositoryMessage, iClockService)
        {
            _commonUOW = commonUOW;
            _iRolePermission = IRolePermission;
            _notificationRepo = notificationRepo;
            _imageManager = imageManager;
        }
        /// <summary>
        /// Loads non-deleted visits with creator, modifier, client, visit type and both reason
        /// lookups, then Filter adds criteria and Sort orders them (by Date when no sort field is
        /// given). ProjectTo converts the query to DTOs before PagedList applies PageNumber and
        /// PageSize.
        /// </summary>
        public override async Task<GeneralResponsePagination> Get(RepresentativeVisitPlanDetailParam paginationParam)
        {
            var query = _repo.GetAll(a => !a.IsDeleted, t => t.Creator, m => m.LastModifier, c => c.Client, s => s.VisitType, c => c.VisitCancelReason, s => s.VisitRescheduleReason);
            Filter(ref query, paginationParam);
            Sort(ref query, paginationParam);
            var result = await PagedList<RepresentativeVisitPlanDetailDto>.CreateAsync(_mapper.ProjectTo<RepresentativeVisitPlanDetailDto>(query), paginationParam.PageNumber, paginationParam.PageSize);
            return _iGeneralResponseMessageService.SuccessMessagePagination(result, result.TotalItems, "DataFound");
        }
        public override async Task<GeneralResponse> GetByIdAsync(int id)
        {
            // String include paths allow nested navigations such as VisitComments.Creator in one
            // call. When no visit has this id the model is null, the mapped result is null and the
            // not-found error is returned.
            var model = await _repo.GetByIdWithIncludeAsync(a => a.Id == id, new[] { "RepresentativeVisitPlanMaster", "VisitObjectivePlans.VisitObjective", "Client", "VisitComments.Creator", "VisitComments.LastModifier", "VisitCancelReason", "VisitRescheduleReason" });
            var result = _mapper.Map<GetRepresentativeVisitPlanDetailByIdDto>(model);
            if (result == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], StatusCodes.Status400BadRequest);
            }
            return _iGeneralResponseMessageService.SuccessMessage(result);
        }
        public async Task<GeneralResponse> GetVisitView(int id)
        {
            // Same lookup as GetByIdAsync, but it also loads the client's city and the visit type,
            // which the view DTO needs.
            var model = await _repo.GetByIdWithIncludeAsync(a => a.Id == id, new[] { "Client.CityCodeNavigation", "RepresentativeVisitPlanMaster", "VisitType", "VisitObjectivePlans.VisitObjective", "Client", "VisitComments.Creator", "VisitComments.LastModifier", "VisitCancelReason", "VisitRescheduleReason" });
            var result = _mapper.Map<GetRepresentativeVisitPlanDetailViewDto>(model);
            if (result == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], StatusCodes.Status400BadRequest);
            }
            return _iGeneralResponseMessageService.SuccessMessage(result);
        }
        public async Task<GeneralResponse> GetVisitSummary(int id)
        {
            // The summary is built from the visit and its related data; the order and collection
            // counts are filled in only after the visit is found.
            var model = await _repo.GetByIdWithIncludeAsync(a => a.Id == id, new[] { "RepresentativeVisitPlanMaster", "VisitType", "VisitObjectivePlans.VisitObjective", "Client", "VisitComments.Creator", "VisitComments.LastModifier", "VisitCancelReason", "VisitRescheduleReason" });
            var result = _mapper.Map<GetVisitSummaryDto>(model);
            if (result == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], StatusCodes.Status400BadRequest);
            }
            // Counts offer orders whose VisitId is this visit; GetVisitAction counts sales
            // requests instead.
            result.OrdersCount = await _commonUOW.OfferOrderMasterRepo.CountAsync(o => o.VisitId == id);
            result.CollectionCount = await _commonUOW.ClientCollectionRepo.CountAsync(c => c.VisitId == id);
            return _iGeneralResponseMessageService.SuccessMessage(result);
        }
        public async Task<GeneralResponse> GetVisitAction(int id)
        {
            // The visit is loaded only to confirm it exists; the result holds nothing from it,
            // only three counts of records linked by VisitId.
            var plan = await _repo.GetByIdAsync(id);
            if (plan == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], StatusCodes.Status400BadRequest);
            }
            // Each count is a separate awaited query, run one after another in the order written.
            var result = new VisitActionDto
            {
                OrdersCount = await _commonUOW.SalesRequestMasterRepo.CountAsync(o => o.VisitId == id),
                NewCustomerCount = await _commonUOW.CustomerRequestRepo.CountAsync(o => o.VisitId == id),
                CollectionCount = await _commonUOW.ClientCollectionRepo.CountAsync(c => c.VisitId == id)
            };
            return _iGeneralResponseMessageService.SuccessMessage(result);
        }
        /// <summary>
        /// Joins the summary and the action counts into one anonymous object. A failed summary
        /// (visit not found) is returned as is, so the second lookup runs only for an existing
        /// visit.
        /// </summary>
        public async Task<GeneralResponse> VisitReport(int id)
        {
            var summary = await GetVisitSummary(id);
            if (!summary.Success)
            {
                return summary;
            }
            var actions = await GetVisitAction(id);
            // Actions takes the Data of the action response directly; its Success flag is not
            // read.
            return _iGeneralResponseMessageService.SuccessMessage(new { Visit = summary.Data, Actions = actions.Data });
        }
        public async Task<GeneralResponsePagination> GetVisitDetailsAsync(RepresentativeVisitPlanDetailParam param)
        {
            // Same paging path as Get, but it loads the master plan and comments instead of
            // creator and modifier.
            var query = _repo.GetAll(v => !v.IsDeleted, c => c.Client, ValueTask => ValueTask.VisitType, r => r.RepresentativeVisitPlanMaster, c => c.VisitComments, c => c.VisitCancelReason, s => s.VisitRescheduleReason);
            Filter(ref query, param);
            Sort(ref query, param);
            var pagedResult = await PagedList<RepresentativeVisitPlanDetailDto>.CreateAsync(_mapper.ProjectTo<RepresentativeVisitPlanDetailDto>(query), param.PageNumber, param.PageSize);
            return _iGeneralResponseMessageService.SuccessMessagePagination(pagedResult, pagedResult.TotalItems, "DataFound");
        }
        /// <summary>
        /// Creates one visit in an existing plan and returns the new visit's id.
        /// </summary>
        public override async Task<GeneralResponse> Register(EditRepresentativeVisitPlanDetailDto dto)
        {
            var plan = await _commonUOW.RepresentativeVisitPlanMasterRepo.GetByIdAsync(dto.RepresentativeVisitPlanMasterId);
            if (plan == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], StatusCodes.Status400BadRequest);
            }
            // Only a plan whose status is Approved accepts new visits; any other status is
            // refused.
            if (plan.Status != PlanStatus.Approved)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["CannotAddToApprovedPlan"], StatusCodes.Status400BadRequest);
            }
            // A sales person may have one visit per calendar day: visits are compared by date part
            // only, so a visit at 09:00 and a new one at 15:00 on the same day conflict. Excluding
            // dto.Id keeps a visit from conflicting with itself.
            if (await _repo.AnyAsync(v => v.RepresentativeVisitPlanMaster.SalesPersonId == plan.SalesPersonId && v.Date.Date == dto.Date.Date && v.Id != dto.Id))
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["ScheduleConflict"], StatusCodes.Status400BadRequest);
            }
            var visit = _mapper.Map<RepresentativeVisitPlanDetail>(dto);
            // New visits always start as Schedule, whatever status the DTO carried.
            visit.Status = VisitStatus.Schedule;
            // The visit argument resolves to the base class's audit overload, since the overloads
            // in this class take VisitComment.
            LogRowRegister(ref visit);
            _repo.Add(visit);
            await _repo.SaveAllAsync();
            // The id is read after SaveAllAsync, once the new row has been stored.
            return _iGeneralResponseMessageService.SuccessMessage(visit.Id);
        }
        /// <summary>
        /// Stores the uploaded file and points the visit's Path at it, returning the new path.
        /// </summary>
        public async Task<GeneralResponse> AddVisitFile(AddVisitFileDto dto)
        {
            var plan = await _repo.GetByIdAsync(dto.VisitId);
            if (plan == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], StatusCodes.Status400BadRequest);
            }
            // The path returned by CreateImage replaces whatever Path held.
            plan.Path = _imageManager.CreateImage(dto.File, Core.Dtos.Helper.ImageType.VisitDetail);
            _repo.Update(plan);
            LogRowEdit(ref plan);
            await _repo.SaveAllAsync();
            return _iGeneralResponseMessageService.SuccessMessage(plan.Path);
        }
        public async Task<GeneralResponse> GetVisitPath(int visitId)
        {
            var plan = await _repo.GetByIdAsync(visitId);
            if (plan == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], StatusCodes.Status400BadRequest);
            }
            var result = plan.Path;
            return _iGeneralResponseMessageService.SuccessMessage(result);
        }
        /// <summary>
        /// Detaches the file from a visit and removes the stored file.
        /// </summary>
        public async Task<GeneralResponse> DeleteImaegById(int id)
        {
            var plan = await _repo.GetByIdAsync(id);
            if (plan == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], StatusCodes.Status400BadRequest);
            }
            // The old path is captured before Path is cleared so the file can still be removed
            // afterwards.
            var oldpath = plan.Path;
            // A deleted visit keeps its Path on the record, but the file removal below runs in
            // both cases.
            if (!plan.IsDeleted)
            {
                plan.Path = null;
                LogRowEdit(ref plan);
                _repo.Update(plan);
                await _repo.SaveAllAsync();
            }
            _imageManager.RemoveFile(oldpath);
            return _iGeneralResponseMessageService.SuccessMessage(_localizer["successdelete"]);
        }
        /// <summary>
        /// Sets any status and the sales person's note on an open visit. The master plan and its
        /// sales person are loaded because a Delay status raises a notification carrying that sales
        /// person's employee code.
        /// </summary>
        public async Task<GeneralResponse> UpdateVisitStatus(UpdateVisitStatusDto dto)
        {
            var visit = await _repo.GetByIdWithIncludeAsync(i => i.Id == dto.Id, new[] { "RepresentativeVisitPlanMaster.SalesPerson" });
            if (visit == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], StatusCodes.Status400BadRequest);
            }
            // Complete and Cancel count as final here: every status change is refused once a visit
            // reaches either.
            if (visit.Status == VisitStatus.Complete || visit.Status == VisitStatus.Cancel)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["CannotModifyCompleted"], StatusCodes.Status400BadRequest);
            }
            visit.Status = dto.Status;
            visit.SalesPersonNote = dto.Note;
            // Saving comes before the notification, so the status is stored even if creating the
            // notification then fails.
            await _repo.SaveAllAsync();
            // The client's agent name is formatted into the localized description; the
            // null-conditional yields null when Client is not loaded.
            if (dto.Status == VisitStatus.Delay)
                await _notificationRepo.CreateNotification(_localizer["VisitPostponedTitle"], string.Format(_localizer["VisitPostponedDescription"], visit.Client?.AgentName), NotificationType.AdminAlert, visit.RepresentativeVisitPlanMaster.SalesPerson.EmployeeCode, null);
            return _iGeneralResponseMessageService.SuccessMessage();
        }
        /// <summary>
        /// Marks an open visit as cancelled, storing the reason id. The one note goes into both
        /// SalesPersonNote and CancelReasonNote.
        /// </summary>
        public async Task<GeneralResponse> CancelVisit(CancelVisitDto dto)
        {
            var visit = await _repo.GetByIdAsync(dto.Id);
            if (visit == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], StatusCodes.Status400BadRequest);
            }
            if (visit.Status == VisitStatus.Complete || visit.Status == VisitStatus.Cancel)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["CannotModifyCompleted"], StatusCodes.Status400BadRequest);
            }
            visit.Status = VisitStatus.Cancel;
            visit.SalesPersonNote = dto.Note;
            visit.VisitCancelReasonId = dto.CancelReasonId;
            visit.CancelReasonNote = dto.Note;
            await _repo.SaveAllAsync();
            return _iGeneralResponseMessageService.SuccessMessage();
        }
        /// <summary>
        /// Moves an open visit to a new date and sets it back to Schedule, storing the reason id;
        /// the note fills both SalesPersonNote and RescheduleReasonNote.
        /// </summary>
        public async Task<GeneralResponse> ReschadualVisit(ReSchadualVisitDto dto)
        {
            var visit = await _repo.GetByIdAsync(dto.Id);
            if (visit == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], StatusCodes.Status400BadRequest);
            }
            if (visit.Status == VisitStatus.Complete || visit.Status == VisitStatus.Cancel)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["CannotModifyCompleted"], StatusCodes.Status400BadRequest);
            }
            visit.Status = VisitStatus.Schedule;
            visit.SalesPersonNote = dto.Note;
            // The new date is stored as given; the same-day check that Register makes is not
            // repeated here.
            visit.Date = dto.Date;
            // Audit fields are set by hand here rather than through the base LogRowEdit call the
            // other edit methods use.
            visit.LastModifierId = _iCurrentUser.Id;
            visit.LastModificationTime = _iClockService.Now;
            visit.VisitRescheduleReasonId = dto.ReschadualReasonId;
            visit.RescheduleReasonNote = dto.Note; await _repo.SaveAllAsync();
            return _iGeneralResponseMessageService.SuccessMessage();
        }
        /// <summary>
        /// Sets the visit's Type field; unlike the status methods it applies no check on the
        /// current status.
        /// </summary>
        public async Task<GeneralResponse> SetVisitType(int id, TypeStatusVisit type)
        {
            var model = await _repo.GetByIdAsync(id);
            if (model == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], StatusCodes.Status400BadRequest);
            }
            model.Type = type;
            await _repo.SaveAllAsync();
            return _iGeneralResponseMessageService.SuccessMessage();
        }
        /// <summary>
        /// Adds a comment to a visit and marks it as main when the writer is the plan's sales
        /// person.
        /// </summary>
        public async Task<GeneralResponse> AddComment(AddVisitCommentDto commentDto)
        {
            try
            {
                // The master plan is included because its SalesPersonId decides IsMain; no
                // IsDeleted filter is applied to the visit.
                var visit = await _commonUOW.RepresentativeVisitPlanDetailRepo.GetAll(a => a.Id == commentDto.VisitId, s => s.RepresentativeVisitPlanMaster).FirstOrDefaultAsync();
                if (visit == null)
                {
                    return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], StatusCodes.Status400BadRequest);
                }
                var isMain = false;
                // Compares the user's employee id, not the user id, with the plan's sales person;
                // a user without an employee id gets false.
                if (_iCurrentUser.EmployeeId == visit.RepresentativeVisitPlanMaster.SalesPersonId)
                    isMain = true;

                var visitComment = new VisitComment
                {
                    VisitId = commentDto.VisitId,
                    Message = commentDto.Message,
                    IsMain = isMain
                };

                // Uses this class's VisitComment overload, which fills both creation and last-edit
                // audit fields.
                LogRowRegister(ref visitComment);
                _commonUOW.VisitCommentRepo.Add(visitComment);
                await _commonUOW.SaveAllAsync();
                return _iGeneralResponseMessageService.SuccessMessage();
            }
            catch (Exception ex)
            {
                _logger.GlobalError(ex.Message, StatusCodes.Status500InternalServerError);
                throw;
            }
        }
        /// <summary>
        /// Changes only the comment's Message and refreshes its last-edit audit fields; the IsMain
        /// flag and creator stay unchanged.
        /// </summary>
        public async Task<GeneralResponse> UpdateComment(EditVisitCommentDto commentDto)
        {
            try
            {
                var comment = await _commonUOW.VisitCommentRepo.GetByIdAsync(commentDto.Id);
                if (comment == null)
                {
                    return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], StatusCodes.Status400BadRequest);
                }
                comment.Message = commentDto.Message;
                LogRowEdit(ref comment);
                _commonUOW.VisitCommentRepo.Update(comment);
                await _commonUOW.SaveAllAsync();
                return _iGeneralResponseMessageService.SuccessMessage();
            }
            catch (Exception ex)
            {
                _logger.GlobalError(ex.Message, StatusCodes.Status500InternalServerError);
                throw;
            }
        }
        /// <summary>
        /// Soft delete: the row stays with IsDeleted set. A comment already deleted is found again
        /// and only gets its audit fields refreshed.
        /// </summary>
        public virtual async Task<GeneralResponse> DeleteCommentById(int id)
        {
            var entity = await _commonUOW.VisitCommentRepo.GetByIdAsync(id);
            if (entity == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], StatusCodes.Status400BadRequest);
            }
            entity.IsDeleted = true;
            LogRowEdit(ref entity);
            _commonUOW.VisitCommentRepo.Update(entity);
            await _commonUOW.VisitCommentRepo.SaveAllAsync();
            return _iGeneralResponseMessageService.SuccessMessage();
        }
        #region Sales Rep Visits Details
        /// <summary>
        /// Returns each matching visit with financial figures for its client. An empty match is
        /// reported as not found, and any exception becomes a generic Common_Error with status 400
        /// and is not logged.
        /// </summary>
        public async Task<GeneralResponse> GetSalesRepVisitsDetails(VisitDetailsFilterParam filter)
        {
            try
            {
                var visits = await GetFilteredVisits(filter);

                if (!visits.Any())
                {
                    return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], StatusCodes.Status400BadRequest);
                }
                var result = await ProcessVisits(visits);
                return _iGeneralResponseMessageService.SuccessMessage(result);
            }
            catch (Exception)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["Common_Error"], StatusCodes.Status400BadRequest);
            }
        }
        #region Visits Details  
        /// <summary>
        /// The query starts unfiltered with client and plan loaded; FilterVisits adds the IsDeleted
        /// rule. The whole result is loaded into memory, with no paging.
        /// </summary>
        private async Task<List<RepresentativeVisitPlanDetail>> GetFilteredVisits(VisitDetailsFilterParam filter)
        {
            var query = _repo.GetAll(c => c.Client, m => m.RepresentativeVisitPlanMaster);
            FilterVisits(ref query, filter);
            return await query.ToListAsync();
        }

        /// <summary>
        /// Financial figures are queried per visit, even when several visits share a client: five
        /// queries per visit, so 10 visits mean 50 queries, all awaited in sequence.
        /// </summary>
        private async Task<List<ClientVisitDetailsDto>> ProcessVisits(List<RepresentativeVisitPlanDetail> visits)
        {
            var result = new List<ClientVisitDetailsDto>();
            foreach (var visit in visits)
            {
                var financialData = await CalculateFinancialData(visit.ClientId);
                var dto = MapToDto(visit, financialData);
                result.Add(dto);
            }
            return result;
        }

        /// <summary>
        /// Each figure is awaited in turn, in the order listed.
        /// </summary>
        private async Task<FinancialData> CalculateFinancialData(int clientId)
        {
            return new FinancialData
            {
                CreditLimit = await GetClientCreditLimit(clientId),
                CurrentDebt = await CalculateCurrentDebt(clientId),
                DueInvoices = await CalculateDueInvoices(clientId),
                OverdueInvoices = await CalculateOverdueInvoices(clientId),
                LastPurchaseDate = await GetLastPurchaseDate(clientId)
            };
        }

        /// <summary>
        /// The client id is used as the key into the agent repository; a missing agent or a null
        /// limit gives 0.
        /// </summary>
        private async Task<decimal> GetClientCreditLimit(int clientId)
        {
            var agent = await _commonUOW.AgentRepo.GetByIdAsync(clientId);
            return (decimal)(agent?.CreditLimit ?? 0);
        }

        /// <summary>
        /// Sums Net minus PaidAmount over the client's unpaid invoices in memory and rounds to two
        /// places. Example: unpaid invoices 100 with 40 paid and 50 with 0 paid give 60 + 50 =
        /// 110.00.
        /// </summary>
        private async Task<decimal> CalculateCurrentDebt(int clientId)
        {
            var totals = await _commonUOW.InvoiceMasterRepo.GetAll(i => i.ClientId == clientId && i.Status == InvoiceStatus.Unpaid).Select(i => new { i.Net, i.PaidAmount }).ToListAsync();
            return Math.Round(totals.Sum(i => i.Net - i.PaidAmount), 2);
        }

        /// <summary>
        /// Sums the full Net of unpaid invoices created before now, not reduced by PaidAmount. With
        /// the example above this gives 150 while CurrentDebt gives 110.
        /// </summary>
        private async Task<decimal> CalculateDueInvoices(int clientId)
        {
            return await _commonUOW.InvoiceMasterRepo.SumAsync(
                i => i.ClientId == clientId &&
                     i.Status == InvoiceStatus.Unpaid &&
                     i.CreationTime < _iClockService.Now,
                i => i.Net);
        }

        /// <summary>
        /// Same sum limited to unpaid invoices created more than 30 days before now: one created 31
        /// days ago counts, one created 29 days ago does not.
        /// </summary>
        private async Task<decimal> CalculateOverdueInvoices(int clientId)
        {
            return await _commonUOW.InvoiceMasterRepo.SumAsync(
                i => i.ClientId == clientId &&
                     i.Status == InvoiceStatus.Unpaid &&
                     i.CreationTime < _iClockService.Now.AddDays(-30),
                i => i.Net);
        }

        /// <summary>
        /// Takes the creation time of the client's newest invoice of any status.
        /// </summary>
        private async Task<DateTime?> GetLastPurchaseDate(int clientId)
        {
            return await _commonUOW.InvoiceMasterRepo.GetAll(i => i.ClientId == clientId)
                .OrderByDescending(i => i.CreationTime)
                .Select(i => i.CreationTime)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Client must be loaded, as GetFilteredVisits does, because AgentName is read from it.
        /// </summary>
        private ClientVisitDetailsDto MapToDto(RepresentativeVisitPlanDetail visit, FinancialData financialData)
        {
            return new ClientVisitDetailsDto
            {
                VisitId = visit.Id,
                ClientName = visit.Client.AgentName,
                VisitDate = visit.Date,
                VisitStatus = visit.Status,
                VisitStatusValue = visit.Status.ToString(),
                CreditLimit = financialData.CreditLimit ?? 0,
                CurrentDebt = financialData.CurrentDebt,
                DueInvoices = financialData.DueInvoices,
                OverdueInvoices = financialData.OverdueInvoices,
                LastPurchaseDate = financialData.LastPurchaseDate
            };
        }

        /// <summary>
        /// All conditions are joined with AND; DateFrom and DateTo are both inclusive, and
        /// ClientName matches any part of the agent name.
        /// </summary>
        private void FilterVisits(ref IQueryable<RepresentativeVisitPlanDetail> query, VisitDetailsFilterParam filter)
        {
            var predicate = PredicateBuilder.New<RepresentativeVisitPlanDetail>(true);
            predicate = predicate.And(v => !v.IsDeleted);

            if (filter.Status.HasValue)
                predicate = predicate.And(v => v.Status == filter.Status.Value);

            if (filter.DateFrom.HasValue)
                predicate = predicate.And(v => v.Date >= filter.DateFrom.Value);

            if (filter.DateTo.HasValue)
                predicate = predicate.And(v => v.Date <= filter.DateTo.Value);

            if (!string.IsNullOrWhiteSpace(filter.ClientName))
                predicate = predicate.And(v => v.Client.AgentName.Contains(filter.ClientName));

            query = query.Where(predicate);
        }
        #endregion
        #endregion
        /// <summary>
        /// Builds the current sales rep's dashboard from three sections, each queried in turn.
        /// </summary>
        public async Task<GeneralResponse> GetSalesRepDashboardData()
        {
            try
            {
                // Reading .Value on an empty EmployeeId throws; the catch below turns that into a
                // generic Common_Error response.
                var currentUserId = _iCurrentUser.EmployeeId.Value;
                // Only the date part of the clock is used, so every comparison below works from
                // today's midnight.
                var currentDate = _iClockService.Now.Date;

                var result = new DashboardDto
                {
                    UserName = _iCurrentUser.Name,
                    Performance = await GetPerformanceData(currentUserId, currentDate),
                    TodayVisits = await GetTodayVisitStats(currentUserId, currentDate),
                    SalesPerformance = await GetSalesPerformance(currentUserId, currentDate)
                };

                return _iGeneralResponseMessageService.SuccessMessage(result);
            }
            catch (Exception)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["Common_Error"], StatusCodes.Status400BadRequest);
            }
        }

        #region Dashboard Data Methods
        /// <summary>
        /// Counts this month's completed visits for the sales person and expresses them against a
        /// fixed target of 25.
        /// </summary>
        private async Task<PerformanceDto> GetPerformanceData(int salesPersonId, DateTime currentDate)
        {
            var monthStart = new DateTime(currentDate.Year, currentDate.Month, 1);
            // For March, monthStart is 1 March 00:00 and monthEnd is 31 March 00:00, the midnight
            // that starts the month's last day.
            var monthEnd = monthStart.AddMonths(1).AddDays(-1);

            const int targetVisits = 25;
            var successfulVisits = await _commonUOW.RepresentativeVisitPlanDetailRepo.CountAsync(v =>
                v.RepresentativeVisitPlanMaster.SalesPersonId == salesPersonId &&
                v.Status == VisitStatus.Complete &&
                v.Date >= monthStart &&
                v.Date <= monthEnd);

            // Integer division drops the fraction: 12 visits give 1200 / 25 = 48, and 30 visits
            // give 120, so the value can pass 100.
            var targetPercentage = (successfulVisits * 100) / targetVisits;

            return new PerformanceDto
            {
                TargetPercentage = targetPercentage,
                SuccessfulVisits = successfulVisits
            };
        }

        /// <summary>
        /// Scheduled and Completed count today's visits by date part; Overdue counts Delay visits
        /// dated before today's midnight.
        /// </summary>
        private async Task<VisitStatsDto> GetTodayVisitStats(int salesPersonId, DateTime currentDate)
        {
            return new VisitStatsDto
            {
                Scheduled = await _commonUOW.RepresentativeVisitPlanDetailRepo.CountAsync(v =>
                    v.RepresentativeVisitPlanMaster.SalesPersonId == salesPersonId &&
                    v.Date.Date == currentDate &&
                    v.Status == VisitStatus.Schedule),

                Completed = await _commonUOW.RepresentativeVisitPlanDetailRepo.CountAsync(v =>
                    v.RepresentativeVisitPlanMaster.SalesPersonId == salesPersonId &&
                    v.Date.Date == currentDate &&
                    v.Status == VisitStatus.Complete),

                Overdue = await _commonUOW.RepresentativeVisitPlanDetailRepo.CountAsync(v =>
                    v.RepresentativeVisitPlanMaster.SalesPersonId == salesPersonId &&
                    v.Date < currentDate &&
                    v.Status == VisitStatus.Delay)
            };
        }

        /// <summary>
        /// Sums the Net of this month's invoices whose offer order belongs to the sales person.
        /// </summary>
        private async Task<SalesPerformanceDto> GetSalesPerformance(int salesPersonId, DateTime currentDate)
        {
            var monthStart = new DateTime(currentDate.Year, currentDate.Month, 1);
            // AddTicks(-1) ends the range at the month's last instant: for April, 1 April 00:00 up
            // to 30 April 23:59:59.9999999.
            var monthEnd = monthStart.AddMonths(1).AddTicks(-1);           
           var totalSales = await _commonUOW.InvoiceMasterRepo.SumAsync(
                i => i.CreationTime >= monthStart &&
                     i.CreationTime <= monthEnd &&
                     i.OfferOrder.SalsePersonId == salesPersonId,
                i => i.Net);
            return new SalesPerformanceDto
            {
                TotalSales = totalSales
            };
        }
        #endregion
        /// <summary>
        /// Pages upcoming visits with client and plan loaded, narrowed by UpcomingFilter and
        /// ordered by the UpcomingVisitsParam overload of Sort.
        /// </summary>
        public async Task<GeneralResponsePagination> GetUpcomingVisits(UpcomingVisitsParam paginationParam)
        {
            var residents = _commonUOW.RepresentativeVisitPlanDetailRepo.GetAll(m => m.RepresentativeVisitPlanMaster, v => v.Client);
            UpcomingFilter(ref residents, paginationParam);
            Sort(ref residents, paginationParam);
            var result = await PagedList<RepresentativeVisitPlanDetailDto>.CreateAsync(_mapper.ProjectTo<RepresentativeVisitPlanDetailDto>(residents), paginationParam.PageNumber, paginationParam.PageSize);
            return _iGeneralResponseMessageService.SuccessMessagePagination(result, result.TotalItems, "DataFound");
        }

        /// <summary>
        /// Narrows visits to those still to come, plus the optional filters in the parameters.
        /// </summary>
        private void UpcomingFilter(ref IQueryable<RepresentativeVisitPlanDetail> query, UpcomingVisitsParam filter)
        {
            var predicate = PredicateBuilder.New<RepresentativeVisitPlanDetail>(true);

            // Default to today or later dates
            predicate = predicate.And(x => !x.IsDeleted && x.Date >= DateTime.Today && x.Status == VisitStatus.Schedule);

            if (filter.ClientId.HasValue) predicate = predicate.And(x => x.ClientId == filter.ClientId.Value);

            // This is ANDed with the Schedule rule above, so any other status value gives an empty
            // result.
            if (filter.Status.HasValue) predicate = predicate.And(x => x.Status == filter.Status.Value);

            // DateFrom and DateTo are inclusive and can only narrow the today-onward range
            // further.
            if (filter.DateFrom.HasValue)
                predicate = predicate.And(x => x.Date >= filter.DateFrom.Value);
            if (filter.DateTo.HasValue)
                predicate = predicate.And(x => x.Date <= filter.DateTo.Value);

            query = query.Where(predicate);
        }
        /// <summary>
        /// Orders by the property named in FilterType. It builds x =&gt; x.Property and calls the
        /// two-argument Queryable.OrderBy or OrderByDescending through reflection. Any SortType
        /// other than "asc" sorts descending, and a name that is not a member of the visit makes
        /// PropertyOrField throw. Unlike the other overload, it leaves the order unchanged when
        /// either field is empty.
        /// </summary>
        private void Sort(ref IQueryable<RepresentativeVisitPlanDetail> entities, UpcomingVisitsParam paginationParam)
        {
            if (!string.IsNullOrEmpty(paginationParam.FilterType) && !string.IsNullOrEmpty(paginationParam.SortType))
            {
                var parameter = Expression.Parameter(typeof(RepresentativeVisitPlanDetail), "x");
                var memberExpression = Expression.PropertyOrField(parameter, paginationParam.FilterType);
                var lambda = Expression.Lambda(memberExpression, parameter);
                var methodOrder = paginationParam.SortType == "asc" ? "OrderBy" : "OrderByDescending";
                // Single with two parameters picks the overload without a comparer;
                // MakeGenericMethod uses the property's own type as the key type.
                var method = typeof(Queryable).GetMethods().Where(m => m.Name == methodOrder).Single(m => m.GetParameters().Length == 2).MakeGenericMethod(typeof(RepresentativeVisitPlanDetail), memberExpression.Type);
                entities = (IQueryable<RepresentativeVisitPlanDetail>)method.Invoke(null, new object[] { entities, lambda });
            }
        }
        /// <summary>
        /// Audit stamps for comments: the same IP, time and user go into both the creation and the
        /// last-edit fields.
        /// </summary>
        protected void LogRowRegister(ref VisitComment entity)
        {
            entity.IPDeviceCreaded = entity.IPDeviceLastEdit = _iCurrentUser.RemoteIpAddress;
            entity.CreationTime = entity.LastModificationTime = _iClockService.Now;
            entity.CreatorId = entity.LastModifierId = _iCurrentUser.Id;
        }
        /// <summary>
        /// Refreshes only the last-edit IP, time and user, leaving the creation stamps unchanged.
        /// </summary>
        protected void LogRowEdit(ref VisitComment entity)
        {
            entity.IPDeviceLastEdit = _iCurrentUser.RemoteIpAddress;
            entity.LastModificationTime = _iClockService.Now;
            entity.LastModifierId = _iCurrentUser.Id;
        }
        #region Stetstics
        /// <summary>
        /// Counts non-deleted visits in total and for each status value, within the visits the user
        /// may see.
        /// </summary>
        public async Task<GeneralResponse> GetVisitCount()
        {
            var visitsQ = _commonUOW.RepresentativeVisitPlanDetailRepo.GetAll(a => !a.IsDeleted);
            // Each permission narrows the query further; a user holding both sees only visits they
            // created that are also assigned to them.
            if (_iRolePermission.CheckRoleFound("visits.viewByCreate"))
            {
                visitsQ = visitsQ.Where(task => task.CreatorId == _iCurrentUser.Id);
            }
            if (_iRolePermission.CheckRoleFound("visits.viewByAssign"))
            {
                visitsQ = visitsQ.Where(task => task.RepresentativeVisitPlanMaster.SalesPersonId == _iCurrentUser.EmployeeId);
            }


            // Every count is its own query on the same narrowed base, so together they run as six
            // queries.
            var total = await visitsQ.CountAsync();
            var draftCount = await visitsQ.CountAsync(a => (int)a.Status == 10); // Has Status == Draft
            var confirmedCount = await visitsQ.CountAsync(a => (int)a.Status == 20); // Has Status == Confirmed
            var completedCount = await visitsQ.CountAsync(a => (int)a.Status == 30); // Has Status == Completed
            var cancelledCount = await visitsQ.CountAsync(a => (int)a.Status == 40); // Has Status == Canceled
            var postponedCount = await visitsQ.CountAsync(a => (int)a.Status == 100); // Has Status == Postponed

            var result = new
            {
                Total = total,
                Draft = draftCount,
                Confirmed = confirmedCount,
                Completed = completedCount,
                Canceled = cancelledCount,
                Postponed = postponedCount,
            };
            return _iGeneralResponseMessageService.SuccessMessage(result);
        }
        #endregion
        #region Base 
        /// <summary>
        /// Builds the list filter: every supplied parameter adds an AND condition, then the
        /// permission rules narrow the result to the current user.
        /// </summary>
        public override void Filter(ref IQueryable<RepresentativeVisitPlanDetail> entities, RepresentativeVisitPlanDetailParam paginationParam)
        {
            ExpressionStarter<RepresentativeVisitPlanDetail> predicate = PredicateBuilder.New<RepresentativeVisitPlanDetail>(true);
            predicate = predicate.And(task => !task.IsDeleted);
            // FilterValue and ClientName both match any part of the client's agent name, so
            // supplying both requires both to match.
            if (!string.IsNullOrWhiteSpace(paginationParam.FilterValue))
                predicate = predicate.And(task => task.Client.AgentName.Contains(paginationParam.FilterValue));
            if (!string.IsNullOrWhiteSpace(paginationParam.ClientName))
                predicate = predicate.And(task => task.Client.AgentName.Contains(paginationParam.ClientName));
            if (!string.IsNullOrWhiteSpace(paginationParam.VisitTypeNameEn))
                predicate = predicate.And(task => task.VisitType.NameEn.Contains(paginationParam.VisitTypeNameEn));
            if (!string.IsNullOrWhiteSpace(paginationParam.VisitTypeNameAr))
                predicate = predicate.And(task => task.VisitType.NameAr.Contains(paginationParam.VisitTypeNameAr));
            if (!string.IsNullOrWhiteSpace(paginationParam.SalesPersonNote))
                predicate = predicate.And(task => task.SalesPersonNote.Contains(paginationParam.SalesPersonNote));
            if (paginationParam.Status.HasValue)
            {
                predicate.And(task => (int)task.Status == (int)paginationParam.Status.Value);
            }
            if (paginationParam.DateFrom.HasValue)
            {
                predicate.And(task => task.Date >= paginationParam.DateFrom);
            }
            if (paginationParam.DateTo.HasValue)
            {
                predicate.And(task => task.Date <= paginationParam.DateTo);
            }
            if (paginationParam.Type.HasValue)
            {
                predicate.And(task => (int?)task.Type == (int)paginationParam.Type.Value);
            }
            if (paginationParam.ClientId.HasValue)
            {
                predicate.And(task => task.ClientId == paginationParam.ClientId.Value);
            }
            // ExceptId leaves out one visit, for example the one being edited.
            if (paginationParam.ExceptId.HasValue)
                predicate = predicate.And(task => task.Id != paginationParam.ExceptId);
            if (paginationParam.DaysSelected is not null && paginationParam.DaysSelected.Any())
            {
                // The visit's date part is compared with each selected day, so the selected dates
                // must carry no time part to match.
                predicate = predicate.And(task => paginationParam.DaysSelected.Contains(task.Date.Date));
            }
            // With "visits.viewByCreate" only visits this user created remain.
            if (_iRolePermission.CheckRoleFound("visits.viewByCreate"))
            {
                predicate = predicate.And(task => task.CreatorId == _iCurrentUser.Id);
            }
            // With "visits.viewByAssign" only visits in plans whose sales person is this user's
            // employee remain.
            if (_iRolePermission.CheckRoleFound("visits.viewByAssign"))
            {
                predicate = predicate.And(task => task.RepresentativeVisitPlanMaster.SalesPersonId == _iCurrentUser.EmployeeId);

            }
            entities = entities.Where(predicate);
        }
        /// <summary>
        /// Edit maps the DTO onto the tracked entity, so fields the map leaves out keep their
        /// stored values. No plan, status or same-day check is made here, unlike Register.
        /// </summary>
        public override async Task<GeneralResponse> Edit(int id, EditRepresentativeVisitPlanDetailDto entityEdit)
        {
            var entityFromDB = await _repo.SingleOrDefaultAsync(a => a.Id == id);
            if (entityFromDB == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], StatusCodes.Status400BadRequest);
            }
            // The two-argument Map writes into entityFromDB instead of creating a new object.
            var entity = _mapper.Map<EditRepresentativeVisitPlanDetailDto, RepresentativeVisitPlanDetail>(entityEdit, entityFromDB);
            LogRowEdit(ref entity);
            _repo.Update(entity);
            await _repo.SaveAllAsync();
            return _iGeneralResponseMessageService.SuccessMessage();
        }
        /// <summary>
        /// Orders by the property named in FilterType through reflection, like the
        /// UpcomingVisitsParam overload. When either field is empty it falls back to Date
        /// ascending.
        /// </summary>
        public override void Sort(ref IQueryable<RepresentativeVisitPlanDetail> entities, RepresentativeVisitPlanDetailParam paginationParam)
        {
            if (!string.IsNullOrEmpty(paginationParam.FilterType) && !string.IsNullOrEmpty(paginationParam.SortType))
            {
                var parameter = Expression.Parameter(typeof(RepresentativeVisitPlanDetail), "x");
                var memberExpression = Expression.PropertyOrField(parameter, paginationParam.FilterType);
                var lambda = Expression.Lambda(memberExpression, parameter);
                var methodOrder = paginationParam.SortType == "asc" ? "OrderBy" : "OrderByDescending";
                var method = typeof(Queryable).GetMethods().Where(m => m.Name == methodOrder)
                    .Single(m => m.GetParameters().Length == 2)
                    .MakeGenericMethod(typeof(RepresentativeVisitPlanDetail), memberExpression.Type);
                entities = (IQueryable<RepresentativeVisitPlanDetail>)method.Invoke(null, new object[] { entities, lambda });
            }
            else entities = entities.OrderBy(a => a.Date);
        }
        /// <summary>
        /// Soft-deletes a visit and removes its stored file. A visit already deleted is not saved
        /// again, but its file removal still runs.
        /// </summary>
        public override async Task<GeneralResponse> DeleteSoftById(int id)
        {
            var entity = await _repo.GetByIdAsync(id);
            if (entity == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], StatusCodes.Status400BadRequest);
            }
            if (!entity.IsDeleted)
            {
                entity.IsDeleted = true;
                LogRowEdit(ref entity);
                _repo.Update(entity);
                await _repo.SaveAllAsync();
            }
            _imageManager.RemoveFile(entity.Path);
            return _iGeneralResponseMessageService.SuccessMessage(_localizer["successdelete"]);
        }
        /// <summary>
        /// Soft-deletes several visits and saves once. Ids with no visit are skipped: for [3, 99]
        /// with no visit 99, only visit 3 is updated.
        /// </summary>
        public override async Task<GeneralResponse> DeleteRangeSoft(int[] arrayObjects)
        {
            List<RepresentativeVisitPlanDetail> entities = new List<RepresentativeVisitPlanDetail>();
            foreach (int item in arrayObjects)
            {
                var entity = await _repo.GetByIdAsync(item);
                if (entity != null)
                {
                    entity.IsDeleted = true;
                    // Each file is removed before the save, while the entity is still being
                    // collected.
                    _imageManager.RemoveFile(entity.Path);
                    LogRowEdit(ref entity);
                    entities.Add(entity);
                }
            }
            // The save runs only when at least one visit was found, and success is returned even
            // when none were.
            if (entities.Any())
            {
                _repo.UpdateRange(entities);
                await _repo.SaveAllAsync();
            }
            return _iGeneralResponseMessageService.SuccessMessage();
        }
        #endregion
    }
}

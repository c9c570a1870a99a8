/*
 * Manages approval requests and their approval steps. A request is created with either configured
 * steps or a chain of department heads, and the position that holds a step can then approve,
 * reject or roll it back, one step at a time. Each step moves between PreSteps,
 * WaitingForApproval, Approved and Rejected, and only a step in WaitingForApproval can be acted on
 * by its own position. Approving the last open step marks the whole request Approved and applies
 * its effect through the approval manager. The Back* methods write final outcomes back to the
 * source record named by Type and MasterId: a sales request, a customer limit request or a
 * customer account request. Listing, counting, lookup and report methods read the same tables,
 * with filters that depend on the current user's position and JobId, and audit fields are stamped
 * by LogRowRegister and LogRowEdit before adds and updates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Application.IBusiness.Common;
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Sales;
using Cyvato.Soldaro.Application.Dtos.Store;
using Cyvato.Soldaro.Application.IBusiness.CRM.Review;
using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Application.Mediator.Commands;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Core.Entities.Stores;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Cyvato.Soldaro.Infrastructure.Services.Permission;
using LinqKit;
using MediatR;
using Microsoft.AspNetCore.Hosting;
using Microsoft.EntityFrameworkCore;
using Microsoft.Reporting.NETCore;

namespace Cyvato.Soldaro.Application.Business.CRM.Review
{
    /// <summary>
    /// The base constructor receives the approval request repository, so _repo in this class always
    /// reads ApprovalRequest rows. Steps, positions, departments and source records are reached
    /// through _commonUOW instead.
    /// </summary>
    public class ApprovalRequestBL : EntitiesBusinessCommon<ApprovalRequest, ApprovalRequestDto,
        EditApprovalRequestDto, ApprovalRequestParam>, IApprovalRequestBL
    {
        #region fields

        /// <summary>
        /// Unit of work exposing every repository used here; SaveAllAsync is called after groups of
        /// changes rather than after each one, so several edits often commit together.
        /// </summary>
        private readonly ICommonUOW _commonUOW;
        /// <summary>
        /// Same accessor that is handed to the base class as the current user. ApproveAsync,
        /// RejectAsync and RollBackAsync read Id.Value from it, so those paths need a signed-in
        /// user with an id.
        /// </summary>
        private readonly ICurrentUser _currentUser;
        private readonly INotificationRepo _notificationRepo;
        private readonly IRolePermission _iRolePermission;
        /// <summary>
        /// Applies the business effect of a fully approved request; RequestEffectReferance chooses
        /// which of its methods to call.
        /// </summary>
        private readonly IApprovalRequestManager _iApprovalRequestManager;
        /// <summary>
        /// Publishes CreatorNotification and SalesOrderApprovedNotification. Every call site wraps
        /// Publish in a try, so a handler failure cannot undo an approval, rejection or rollback
        /// that is already saved.
        /// </summary>
        private readonly IMediator _mediator;

        /// <summary>
        /// Null unless supplied; only Report reads it, to find the reports folder under
        /// WebRootPath.
        /// </summary>
        private readonly IWebHostEnvironment _iWebHostEnvironment;
        private readonly IWhatsAppManager _whatsAppManager;

        #endregion fields

        #region Ctor

        /// <summary>
        /// IWebHostEnvironment and IWhatsAppManager default to null, so the class can be built
        /// without them. Printing a report, however, needs the environment to be supplied.
        /// </summary>
        public ApprovalRequestBL(ICommonUOW commonUOW, IMapper mapper, ICurrentUser accssor,
            ILogCustom logger, IStringLocalizerCustom localizer, INotificationRepo notificationRepo,
            IGeneralResponseMessageService iRepositoryMessage, IRolePermission IRolePermission, IClockService iClockService,
            IApprovalRequestManager IApprovalRequestManager, IMediator mediator, IWebHostEnvironment iWebHostEnvironment = null,
             IWhatsAppManager whatsAppManager = null)
            : base(commonUOW.ApprovalRequestRepo, mapper, accssor, logger, localizer, iRepositoryMessage, iClockService)
        {
            _commonUOW = commonUOW;
            _currentUser = accssor;
            _notificationRepo = notificationRepo;
            _iRolePermission = IRolePermission;
            _iApprovalRequestManager = IApprovalRequestManager;
            _mediator = mediator;
            _iWebHostEnvironment = iWebHostEnvironment;
            _whatsAppManager = whatsAppManager;
        }

        #endregion Ctor
        /// <summary>
        /// Projects straight from the query to ApprovalRequestDto with tracking off, so only mapped
        /// columns are read and nothing is attached to the context. A missing id gives a 400
        /// "notfound" response rather than a null result.
        /// </summary>
        public override async Task<GeneralResponse> GetByIdAsync(int id)
        {
            var query = _repo.GetAll(a => a.Id == id)
                .AsNoTracking();

            var entity = await _mapper.ProjectTo<ApprovalRequestDto>(query)
                                      .FirstOrDefaultAsync();

            if (entity == null)
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);

            return _iGeneralResponseMessageService.SuccessMessage(entity);
        }

        /// <summary>
        /// Creates a request and its steps in two saves. The request is saved first so that its
        /// generated Id can be written into each step, and the steps are saved after that. The
        /// transaction type must exist and be active and must have an ApprovalSetting; otherwise a
        /// 400 is returned and nothing is written.
        /// </summary>
        public async Task<GeneralResponse> CreateApprovalRequestAsync(EditApprovalRequestDto requestDto)
        {
            var approvalTransactionType = _commonUOW.ApprovalTransactionTypeRepo
                                        .GetById(t => t.Type == requestDto.Type
                                        && t.IsActive);
            if (approvalTransactionType == null)
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["ApprovalTransactionTypeNotFound"], 400);
            // The include path loads each setting step together with its ApprovalStep, which the
            // loop below needs in order to sort by ApprovalStep.Order.
            var approvalSetting = await _commonUOW.ApprovalSettingRepo
                    .GetByIdWithIncludeAsync(s => s.ApprovalTransactionTypeId == approvalTransactionType.Id,
                                                new string[] { "ApprovalSettingSteps.ApprovalStep" });

            if (approvalSetting == null)
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["ApprovalSettingNotFound"], 400);

            // The request as a whole starts in WaitingForApproval; the individual step statuses
            // decide whose turn it is.
            var approvalRequest = new ApprovalRequest
            {
                ApprovalTransactionTypeId = approvalTransactionType.Id,
                PositionId = requestDto.PositionId,
                Details = requestDto.Details,
                Status = ApprovalStatus.WaitingForApproval,
                Type = requestDto.Type
            };
            LogRowRegister(approvalRequest);
            _commonUOW.ApprovalRequestRepo.Add(approvalRequest);
            await _commonUOW.SaveAllAsync();

            // Counts the steps in ascending Order so that only the first one becomes
            // WaitingForApproval. Example: setting steps whose ApprovalStep.Order values are 2, 5
            // and 7 produce steps with statuses WaitingForApproval, PreSteps and PreSteps, in that
            // order.
            int order = 1;

            // A hierarchical setting takes its steps from the department heads alone.
            foreach (var settingStep in approvalSetting.ApprovalSettingSteps.Where(s => !approvalSetting.IsHierarchy).OrderBy(s => s.ApprovalStep.Order))
            {
                // RollBackAsync and SendToApproval pick steps by Id order, so the order in which
                // steps are added here matters to them.
                var requestStep = new ApprovalRequestStep
                {
                    ApprovalRequestId = approvalRequest.Id,
                    ApprovalStepId = settingStep.ApprovalStepId,
                    PositionId = settingStep.PositionId,
                    Notes = settingStep.Notes,
                    Status = order == 1 ? ApprovalStatus.WaitingForApproval : ApprovalStatus.PreSteps,
                };
                LogRowRegister(requestStep);
                _commonUOW.ApprovalRequestStepRepo.Add(requestStep);
                order++;
            }

            // Commits the steps. For a hierarchical setting nothing was added; the hierarchy steps
            // are created afterwards in ProcessHierarchicalApproval.
            await _commonUOW.SaveAllAsync();

            if (approvalSetting.IsHierarchy)
            {
                return await ProcessHierarchicalApproval(approvalRequest.Id);

            }
            else
            {
                return await ProcessStandardApproval(approvalRequest.Id);
            }
        }
        /// <summary>
        /// Finds the step just saved in WaitingForApproval and notifies the employee who holds its
        /// position. If no step or no position is found, no notification is sent, but success is
        /// still returned.
        /// </summary>
        private async Task<GeneralResponse> ProcessStandardApproval(int approvalRequestId)
        {
            var steps = await _commonUOW.ApprovalRequestStepRepo
                .GetAllAsync(r => r.ApprovalRequestId == approvalRequestId &&
                r.Status == ApprovalStatus.WaitingForApproval);

            // Standard creation leaves exactly one step in WaitingForApproval whenever the setting
            // has steps, so the first match is that step.
            var firstStep = steps.FirstOrDefault();
            if (firstStep != null)
            {
                // Only the audit fields change here, because the step status was already set at
                // creation.
                LogRowEdit(firstStep);
                _commonUOW.ApprovalRequestStepRepo.Update(firstStep);
                await _commonUOW.SaveAllAsync();
                // Loads the position with its Employee so the notification can be addressed by
                // EmployeeCode.
                var position = await _commonUOW.PositionRepo.GetByIdAsync(i => i.Id == firstStep.PositionId, s => s.Employee);
                if (position != null)
                {
                    await _notificationRepo.CreateNotificationAsync(_localizer["ApprovalStepNotification"], _localizer["ApprovalStepNotification"], position.Employee.EmployeeCode);
                }
            }

            return _iGeneralResponseMessageService.SuccessMessage(_localizer["RequestCreatedSuccessfully"]);
        }
        /// <summary>
        /// Builds the approval chain at run time from the department tree instead of from
        /// configured steps. The chain always starts at a department head: if the requester's
        /// position is not a head, the head position of the same department stands in for it. A
        /// missing request, a missing requester position or a missing head each return a 400, with
        /// no steps written.
        /// </summary>
        private async Task<GeneralResponse> ProcessHierarchicalApproval(int approvalRequestId)
        {
            var approvalRequest = await _commonUOW.ApprovalRequestRepo.GetByIdAsync(approvalRequestId);

            if (approvalRequest == null)
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["ApprovalSettingNotFound"], 400);
            // A request without a PositionId is looked up as position 0, through
            // GetValueOrDefault.
            var requesterPosition = await _commonUOW.PositionRepo.GetByIdAsync(approvalRequest.PositionId.GetValueOrDefault());
            if (requesterPosition == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["RequesterNotHeadOrNotFound"], 400);
            }
            if (!requesterPosition.IsHead)
            {
                // Deleted positions are skipped when looking for the department head.
                var departmentHead = await _commonUOW.PositionRepo.GetByIdAsync(p => p.DepartmentId == requesterPosition.DepartmentId && p.IsHead && !p.IsDeleted);
                if (departmentHead == null)
                {
                    return _iGeneralResponseMessageService.ErrorMessage(_localizer["HeadOfDepartmentNotFound"], 400);
                }
                requesterPosition = departmentHead;
            }

            // The original position and the substituted one share the same DepartmentId, so the
            // hierarchy always begins at the requester's own department.
            var hierarchySteps = await BuildApprovalHierarchy(requesterPosition, approvalRequestId);

            foreach (var step in hierarchySteps)
            {
                _commonUOW.ApprovalRequestStepRepo.Add(step);
                LogRowRegister(step);
            }

            // One save commits every hierarchy step. An empty hierarchy, where no department on
            // the path has a head, saves nothing and still reports success, with no notification.
            await _commonUOW.SaveAllAsync();
            var firstStep = hierarchySteps.FirstOrDefault();
            if (firstStep != null)
            {
                // Notifies the holder of the first chain step, which BuildApprovalHierarchy
                // created in WaitingForApproval.
                var position = await _commonUOW.PositionRepo.GetByIdAsync(i => i.Id == firstStep.PositionId, s => s.Employee);
                await _notificationRepo.CreateNotificationAsync(_localizer["ApprovalStepNotification"], _localizer["ApprovalStepNotification"], position.Employee.EmployeeCode);
            }

            return _iGeneralResponseMessageService.SuccessMessage(_localizer["RequestCreatedSuccessfully"]);
        }

        /// <summary>
        /// Walks up from the requester's department through ParentDepartmentId, adding one step for
        /// each department that has a HeadOfDepartment and skipping those that do not. Example:
        /// department A (head X), whose parent B has no head and whose grandparent C has head Y,
        /// gives two steps: X in WaitingForApproval and Y in PreSteps. The walk stops when a parent
        /// id matches no department in the preloaded list, and a null parent is one such case.
        /// These steps carry no ApprovalStepId and no Notes.
        /// </summary>
        private async Task<List<ApprovalRequestStep>> BuildApprovalHierarchy(Position requesterPosition, int approvalRequestId)
        {
            // Loads all departments with their heads once, so each move to a parent is an
            // in-memory lookup instead of a query.
            var departments = await _commonUOW.DepartmentRepo.GetAllAsync(p => p.HeadOfDepartment);
            var hierarchySteps = new List<ApprovalRequestStep>();
            int stepOrder = 1;
            // The starting department is fetched on its own; every later department comes from the
            // preloaded list.
            var currentDepartment = await _commonUOW.DepartmentRepo.GetByIdAsync(d => d.Id == requesterPosition.DepartmentId, p => p.HeadOfDepartment);
            while (currentDepartment != null)
            {
                var departmentHead = currentDepartment.HeadOfDepartment;

                if (departmentHead != null)
                {
                    hierarchySteps.Add(new ApprovalRequestStep
                    {
                        ApprovalRequestId = approvalRequestId,
                        PositionId = departmentHead.Id,
                        Status = stepOrder == 1 ? ApprovalStatus.WaitingForApproval : ApprovalStatus.PreSteps
                    });
                    stepOrder++;
                }

                currentDepartment = departments.FirstOrDefault(d => d.Id == currentDepartment.ParentDepartmentId);
            }
            return hierarchySteps;
        }



        /// <summary>
        /// Approves the caller's step, then either hands the request on to the next open step or,
        /// when none is left, completes the whole request. The step must have the given id, belong
        /// to the caller's position and be in WaitingForApproval; anything else returns a 400. Any
        /// exception not caught locally is logged and turned into a generic ErrorOccurred 400.
        /// </summary>
        public async Task<GeneralResponse> ApproveAsync(ApprovalRequestActionDto dto)
        {
            try
            {
                var positionId = _iCurrentUser.Positionid;
                // Matching on both the step id and the caller's position stops one position from
                // acting on a step held by another. The include brings in the requester's position
                // and employee, which the completion notification uses.
                var requestStep = await _commonUOW.ApprovalRequestStepRepo.GetByIdAsync(r =>
                r.Id == dto.RequestStepId &&
                r.PositionId == positionId,
                r => r.ApprovalRequest.Position.Employee);

                if (requestStep == null)
                    return _iGeneralResponseMessageService.ErrorMessage(_localizer["ApprovalStepNotFound"], 400);
                if (requestStep.Status != ApprovalStatus.WaitingForApproval)
                {
                    return _iGeneralResponseMessageService.ErrorMessage(_localizer["ApprovalStepAlreadyReviewed"], 400);
                }
                requestStep.Status = ApprovalStatus.Approved;
                requestStep.Notes = dto.Notes;
                requestStep.ApprovedAt = _iClockService.UtcNow;
                LogRowEdit(requestStep);
                _commonUOW.ApprovalRequestStepRepo.Update(requestStep);
                // The approval is saved before any notification or next-step work, so it stays
                // recorded even if what follows fails.
                await _commonUOW.SaveAllAsync();
                var notify = _currentUser.Id.Value;
                try
                {
                    // The two false flags set this approval notice apart from the reject and
                    // rollback notices, which pass true in the first and the second flag
                    // respectively. Errors from the handlers are ignored here.
                    await _mediator.Publish(new CreatorNotification(requestStep, notify, false, false, dto.RollbackReason));
                }
                catch (Exception)
                {
                }
                // The step just approved no longer matches, because it is already saved as
                // Approved. This therefore finds another step of the same request that is still
                // PreSteps or WaitingForApproval; finding none means the approved step was the
                // last one.
                var nextStep = await _commonUOW.ApprovalRequestStepRepo.GetByIdAsync(r =>
                r.ApprovalRequestId == requestStep.ApprovalRequestId &&
                (r.Status == ApprovalStatus.PreSteps || r.Status == ApprovalStatus.WaitingForApproval),
                p => p.Position,
                s => s.Position.Employee);

                if (nextStep != null)
                {
                    // Promotes the next step so its position can act on it, then tells that
                    // position's employee, quoting the request Details in the message.
                    nextStep.Status = ApprovalStatus.WaitingForApproval;
                    LogRowEdit(nextStep);
                    _commonUOW.ApprovalRequestStepRepo.Update(nextStep);
                    await _notificationRepo.CreateNotificationAsync(_localizer["NextStepNotificationTitle"],
                    string.Format(_localizer["NextStepNotificationDescription"], requestStep.ApprovalRequest.Details),
                                           nextStep.Position.Employee.EmployeeCode);

                }
                else
                {
                    // Final approval: the request itself becomes Approved and is saved before its
                    // effect is applied.
                    var approvalRequest = requestStep.ApprovalRequest;
                    approvalRequest.Status = ApprovalStatus.Approved;
                    LogRowEdit(approvalRequest);
                    _commonUOW.ApprovalRequestRepo.Update(approvalRequest);
                    await _commonUOW.SaveAllAsync();
                    // Applies the type-specific effect. If that fails, its response is returned as
                    // it is: the request keeps the Approved status saved just above, and
                    // BackToRequest and the notifications below do not run.
                    var effect = await RequestEffectReferance(approvalRequest);
                    if (!effect.Success)
                        return effect;
                    // Writes Approved back to the source record; for a sales request this sets
                    // SalesRequestStatus.Approved.
                    await BackToRequest(approvalRequest, ApprovalStatus.Approved);
                    if(approvalRequest.Type == RequestType.SalesRequest)
                    {
                        try
                        {
                            // MasterId names the sales request, and SalsePersonId.Value must be
                            // set on it. A missing value throws inside this try and is only
                            // logged.
                            var salesRequest = await _commonUOW.SalesRequestMasterRepo.GetByIdAsync(s => s.Id == approvalRequest.MasterId.Value);

                            await _mediator.Publish(new SalesOrderApprovedNotification(
                                salesRequest.Id,
                                approvalRequest.Id,
                                approvalRequest.CreatorId,
                                salesRequest.SalsePersonId.Value
                            ));
                        }
                        catch (Exception ex)
                        {
                            _logger.GlobalError($"WhatsApp sending failed for request {approvalRequest.Id}: {ex.Message}", 500);
                        }
                    }

                    try
                    {
                        // Informs the requester's employee, reached through the position included
                        // when the step was loaded. A failure is logged, and the approval still
                        // succeeds.
                        await _notificationRepo.CreateNotificationAsync(_localizer["ApprovalCompletedNotificationTitle"],
                     string.Format(_localizer["ApprovalCompletedNotificationDescription"], approvalRequest.Details), approvalRequest.Position.Employee.EmployeeCode);
                    }
                    catch (Exception ex)
                    {
                        _logger.GlobalError($"Notification sending failed for request {approvalRequest.Id}: {ex.Message}", 500);
                    }

                }

                return _iGeneralResponseMessageService.SuccessMessage(_localizer["ApprovalSettingApproved"]);

            }
            catch (Exception ex)
            {
                _logger.GlobalError(ex.Message, 500);
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["ErrorOccurred"], 400);
            }
        }
        /// <summary>
        /// Chooses the effect by Type and passes MasterId to the manager: approving a customer
        /// limit, opening a customer account, or copying a sales request to an offer order. Any
        /// other type needs no effect and returns plain success. For these three types,
        /// MasterId.Value throws when MasterId is null.
        /// </summary>
        public async Task<GeneralResponse> RequestEffectReferance(ApprovalRequest approvalRequest)
        {
            if (approvalRequest.Type == RequestType.CustomerLimitRequest)
            {
                return await _iApprovalRequestManager.ApproveCustomerLimit(approvalRequest.MasterId.Value);
            }
            else if (approvalRequest.Type == RequestType.OpenCustomerAccount)
            {
                return await _iApprovalRequestManager.OpenCustomerAccount(approvalRequest.MasterId.Value);
            }
            else if(approvalRequest.Type == RequestType.SalesRequest)
            {
                return await _iApprovalRequestManager.CopySalesRequestToOfferOrder(approvalRequest.MasterId.Value);
            }

            return _iGeneralResponseMessageService.SuccessMessage();
        }

        /// <summary>
        /// Rejects the caller's waiting step and ends the whole request at once. The step and the
        /// request are both set to Rejected in a single save, the source record is set back through
        /// BackToRequest, and every position named on any step is notified. The ownership and
        /// status checks are the same as in ApproveAsync, and errors are logged and returned as
        /// ErrorOccurred 400.
        /// </summary>
        public async Task<GeneralResponse> RejectAsync(ApprovalRequestActionDto dto)
        {
            try
            {
                var positionId = _iCurrentUser.Positionid;
                var requestStep = await _commonUOW.ApprovalRequestStepRepo.GetByIdAsync(r =>
                r.Id == dto.RequestStepId &&
                r.PositionId == positionId,
                r => r.ApprovalRequest);

                if (requestStep == null)
                    return _iGeneralResponseMessageService.ErrorMessage(_localizer["ApprovalStepNotFound"], 400);
                if (requestStep.Status != ApprovalStatus.WaitingForApproval)
                {
                    return _iGeneralResponseMessageService.ErrorMessage(_localizer["ApprovalStepAlreadyReviewed"], 400);
                }
                requestStep.Status = ApprovalStatus.Rejected;
                requestStep.Notes = dto.Notes;
                // ApprovedAt also records the time of a rejection.
                requestStep.ApprovedAt = _iClockService.UtcNow;
                LogRowEdit(requestStep);
                _commonUOW.ApprovalRequestStepRepo.Update(requestStep);

                var approvalRequest = requestStep.ApprovalRequest;
                approvalRequest.Status = ApprovalStatus.Rejected;
                LogRowEdit(approvalRequest);
                _commonUOW.ApprovalRequestRepo.Update(approvalRequest);
                await _commonUOW.SaveAllAsync();
                // Runs after the save, so the status change and the source record update commit
                // separately; BackToRequest saves on its own.
                await BackToRequest(approvalRequest, ApprovalStatus.Rejected);
                // Collected before notifying, so the rejection reaches every approver on the
                // chain, including the one who rejected.
                var approverEmployeeIds = await FetchApproverEmployeeIds(approvalRequest.Id);
                var notify = _currentUser.Id.Value;
                try
                {
                    await _mediator.Publish(new CreatorNotification(requestStep, notify, true, false, dto.RollbackReason));
                }
                catch (Exception)
                {
                }
                await _notificationRepo.CreateNotificationsForUsersAsync(
                    _localizer["RejectionNotificationTitle"],
                    string.Format(_localizer["RejectionNotificationDescription"], approvalRequest.Details, _iCurrentUser.Name),
                    approverEmployeeIds
                );
                await _commonUOW.SaveAllAsync();
                return _iGeneralResponseMessageService.SuccessMessage(_localizer["ApprovalSettingRejected"]);
            }
            catch (Exception ex)
            {
                _logger.GlobalError(ex.Message, 500);
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["ErrorOccurred"], 400);
            }
        }
        /// <summary>
        /// Returns the request from the caller's waiting step, either one step back or all the way
        /// to the requester. The ownership and status checks are the same as in ApproveAsync. The
        /// rollback reason is stored on the request first because BackToRequest reads it when a
        /// cancellation writes back to the source record.
        /// </summary>
        public async Task<GeneralResponse> RollBackAsync(ApprovalRequestActionDto dto)
        {
            try
            {
                var positionId = _iCurrentUser.Positionid;
                var requestStep = await _commonUOW.ApprovalRequestStepRepo.GetByIdAsync(r =>
                r.Id == dto.RequestStepId &&
                r.PositionId == positionId,
                s => s.ApprovalRequest);

                if (requestStep == null)
                    return _iGeneralResponseMessageService.ErrorMessage(_localizer["ApprovalStepNotFound"], 400);
                if (requestStep.Status != ApprovalStatus.WaitingForApproval)
                {
                    return _iGeneralResponseMessageService.ErrorMessage(_localizer["ApprovalStepAlreadyReviewed"], 400);
                }

                var approvalRequest = requestStep.ApprovalRequest;
                approvalRequest.RollbackReason = dto.RollbackReason;
                var notifications = new List<(string title, string description, int employeeCode)>();

                // GoBackOneStep reopens the closest earlier approved step. If there is none, for
                // example when the caller holds the first step, it falls back to CancelCompletely
                // below.
                if (dto.RejectAction == RejectAction.GoBackOneStep)
                {
                    // Earlier means a lower step Id, and the highest such Id that is Approved is
                    // taken. Example: with steps 10, 11 and 12, where 10 and 11 are Approved and
                    // 12 is waiting, rolling back from 12 reopens 11.
                    var previousStep = await _commonUOW.ApprovalRequestStepRepo.GetAll(
                        s => s.ApprovalRequestId == approvalRequest.Id &&
                             s.Id < requestStep.Id &&
                             s.Status == ApprovalStatus.Approved, p => p.Position.Employee)
                        .OrderByDescending(s => s.Id)
                        .FirstOrDefaultAsync();

                    // The caller's step goes back to PreSteps, so it becomes the next step again
                    // once the earlier one is re-approved.
                    requestStep.Status = ApprovalStatus.PreSteps;

                    if (previousStep != null)
                    {
                        previousStep.Status = ApprovalStatus.WaitingForApproval;
                        // Clearing ApprovedAt marks the reopened step as not yet decided.
                        previousStep.ApprovedAt = null;
                        LogRowEdit(previousStep);
                        _commonUOW.ApprovalRequestStepRepo.Update(previousStep);

                        notifications.Add((
                            _localizer["RequestReturnedNotificationTitle"],
                            string.Format(_localizer["RequestReturnedNotificationDescription"], approvalRequest.Id, _iCurrentUser.Name, dto.RollbackReason),
                            previousStep.Position.Employee.EmployeeCode
                        ));

                        int notify = _currentUser.Id.Value;
                        try
                        {
                            // True in the last flag marks this as a rollback notice.
                            await _mediator.Publish(new CreatorNotification(requestStep, notify, false, true, dto.RollbackReason));
                        }
                        catch (Exception)
                        {
                        }
                        // When it goes back one step, the request stays open rather than
                        // cancelled.
                        approvalRequest.Status = ApprovalStatus.WaitingForApproval;
                        foreach (var (title, description, empId) in notifications)
                        {
                            await _notificationRepo.CreateNotificationAsync(title, description, empId);
                        }
                    }
                    else
                    {
                        // Changing the DTO value lets the if below run the full cancellation
                        // within this same call.
                        dto.RejectAction = RejectAction.CancelCompletely;
                    }
                }
                // Full cancellation sets the source record to its returned state, for example a
                // sales request back to Draft, and soft-deletes the request. That removes the
                // request from Get and from GetApprovalRequestCount.
                if (dto.RejectAction == RejectAction.CancelCompletely)
                {
                    await BackToRequest(approvalRequest, ApprovalStatus.Cancelled);
                    await _commonUOW.ApprovalRequestStepRepo.GetAllAsync(r => r.ApprovalRequestId == approvalRequest.Id);
                    approvalRequest.IsDeleted = true;
                }
                // Both paths end here, so the request's audit fields, rollback reason and status
                // or deletion flag are saved in one commit.
                LogRowEdit(approvalRequest);
                _commonUOW.ApprovalRequestRepo.Update(approvalRequest);
                await _commonUOW.SaveAllAsync();

                return _iGeneralResponseMessageService.SuccessMessage(_localizer["ApprovalSettingRejected"]);
            }
            catch (Exception ex)
            {
                _logger.GlobalError(ex.Message, 500);
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["ErrorOccurred"], 400);
            }
        }
        /// <summary>
        /// Writes an approval outcome back to the record the request was raised for, chosen by
        /// Type, and then saves. For types other than the three listed, nothing is changed before
        /// the save. Callers pass Approved, Rejected or Cancelled.
        /// </summary>
        private async Task BackToRequest(ApprovalRequest approvalRequest, ApprovalStatus status)
        {
            if (approvalRequest.Type == RequestType.SalesRequest)
            {
                await BackSalesRequestAsync(approvalRequest, status);

            }
            if (approvalRequest.Type == RequestType.CustomerLimitRequest)
            {
                await BackCustomerLimitRequestAsync(approvalRequest, status);
            }
            if (approvalRequest.Type == RequestType.OpenCustomerAccount)
            {
                await BackOpenCustomerAccountAsync(approvalRequest, status);
            }
            await _commonUOW.SaveAllAsync();
        }
        /// <summary>
        /// Maps the outcome onto the sales request: Approved stays Approved and Rejected becomes
        /// Cancel. Cancelled returns it to Draft and stores the rollback reason in
        /// ChangeQuantityMessage.
        /// </summary>
        private async Task BackSalesRequestAsync(ApprovalRequest approvalRequest, ApprovalStatus status)
        {
            var salesRequest = await _commonUOW.SalesRequestMasterRepo.GetByIdAsync(approvalRequest.MasterId.Value);
            switch (status)
            {
                case ApprovalStatus.Approved:
                    salesRequest.SalesRequestStatus = SalesRequestStatus.Approved;
                    break;
                case ApprovalStatus.Cancelled:
                    salesRequest.SalesRequestStatus = SalesRequestStatus.Draft;
                    salesRequest.ChangeQuantityMessage = approvalRequest.RollbackReason;
                    break;
                case ApprovalStatus.Rejected:
                    salesRequest.SalesRequestStatus = SalesRequestStatus.Cancel;
                    break;
                default:
                    break;
            }
            _commonUOW.SalesRequestMasterRepo.Update(salesRequest);
        }

        /// <summary>
        /// Rejected sets the customer limit request to Rejected and Cancelled sets it to Return,
        /// while Approved leaves its status unchanged. In every case the rollback reason is
        /// appended to Notes with no separator, so a note "A" and a reason "B" become "AB".
        /// </summary>
        private async Task BackCustomerLimitRequestAsync(ApprovalRequest approvalRequest, ApprovalStatus status)
        {
            var customerRequest = await _commonUOW.RequestPersonSalesRepo.GetByIdAsync(approvalRequest.MasterId.Value);
            if (ApprovalStatus.Rejected == status)
            {
                customerRequest.RequestPersonStatus = RequestPersonStatus.Rejected;
            }
            if (ApprovalStatus.Cancelled == status)
            {
                customerRequest.RequestPersonStatus = RequestPersonStatus.Return;
            }
            customerRequest.Notes = customerRequest.Notes + approvalRequest.RollbackReason;
            _commonUOW.RequestPersonSalesRepo.Update(customerRequest);
        }

        /// <summary>
        /// The switch keeps the current status for any other value, so only Approved, Cancelled and
        /// Rejected change the account request.
        /// </summary>
        private async Task BackOpenCustomerAccountAsync(ApprovalRequest approvalRequest, ApprovalStatus status)
        {
            var customerRequest = await _commonUOW.CustomerRequestRepo.GetByIdAsync(approvalRequest.MasterId.Value);
            customerRequest.Status = status switch
            {
                ApprovalStatus.Approved => RequestPersonStatus.Approved,
                ApprovalStatus.Cancelled => RequestPersonStatus.Return,
                ApprovalStatus.Rejected => RequestPersonStatus.Rejected,
                _ => customerRequest.Status
            };
            _commonUOW.CustomerRequestRepo.Update(customerRequest);
        }

        /// <summary>
        /// Gathers the distinct positions on all steps of the request, loads them with their
        /// employees and returns each distinct EmployeeCode. Positions with no matching row are
        /// simply absent from the result.
        /// </summary>
        private async Task<List<int>> FetchApproverEmployeeIds(int approvalRequestId)
        {
            var requestSteps = await _commonUOW.ApprovalRequestStepRepo.GetAllAsync(
                r => r.ApprovalRequestId == approvalRequestId,
                a => a.ApprovalRequest.Position.Employee);

            var positionIds = requestSteps.Select(s => s.PositionId).Distinct().ToList();
            var positions = await _commonUOW.PositionRepo.GetAllAsync(
                p => positionIds.Contains(p.Id),
                s => s.Employee);

            return positions.Select(p => p.Employee.EmployeeCode).Distinct().ToList();
        }
        /// <summary>
        /// Builds the list query (non-deleted requests with position name and transaction type),
        /// narrows it with Filter, orders it with Sort, then counts and pages it. The count is
        /// taken before Skip and Take, so it totals all matching rows. With PageNumber 3 and
        /// PageSize 10, the query skips 20 rows and returns up to 10, while count still covers all
        /// of them.
        /// </summary>
        public override async Task<GeneralResponsePagination> Get(ApprovalRequestParam paginationParam)
        {
            var entities = _repo.GetAll(a => !a.IsDeleted, p => p.Position.PositionName, d => d.ApprovalTransactionType);
            Filter(ref entities, paginationParam);
            Sort(ref entities, paginationParam);
            var entitiesMapped = _mapper.ProjectTo<ApprovalRequestDto>(entities);
            int count = await entities.CountAsync();
            var data = await entitiesMapped.Skip((paginationParam.PageNumber - 1) * paginationParam.PageSize)
                .Take(paginationParam.PageSize).ToListAsync();
            // CheckStatus adjusts the page for the caller before it is returned.
            var tost = CheckStatus(data, paginationParam);
            return _iGeneralResponseMessageService.SuccessMessagePagination(tost, count, "DataFound", 200);
        }

        /// <summary>
        /// Outside history mode, shows each request from the caller's side. If one of its steps
        /// belongs to the caller's position, that step's status replaces the request status and
        /// IsHaveApprove is set. Example: a request still WaitingForApproval overall, whose step
        /// for this position is Approved, is listed as Approved. Requests with no step for the
        /// caller keep their own status.
        /// </summary>
        private List<ApprovalRequestDto> CheckStatus(List<ApprovalRequestDto> requests, ApprovalRequestParam paginationParam)
        {
            if (paginationParam.IsHistory) return requests;
            foreach (var request in requests)
            {
                // When several steps share the caller's position, the first one in the mapped list
                // wins.
                var filter = request.ApprovalRequestSteps.Where(a => a.PositionId == _iCurrentUser.Positionid).FirstOrDefault();
                if (filter != null)
                {
                    request.IsHaveApprove = true;
                    request.Status = filter.Status;
                    request.StatusName = filter.Status.ToString();
                }


            }
            return requests;
        }
        /// <summary>
        /// Unlike GetByIdAsync, this loads the entity with its steps, maps it to
        /// ApprovalRequestByIdDto, and then fills in step display data from separate queries.
        /// </summary>
        public GeneralResponse GetById(int id)
        {

            var approvalRequest = _repo.GetById(a => a.Id == id, a => a.ApprovalRequestSteps);

            if (approvalRequest == null)
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);

            var result = _mapper.Map<ApprovalRequestByIdDto>(approvalRequest);
            AppendPositionData(result);
            AppendStepOrderData(result);
            return _iGeneralResponseMessageService.SuccessMessage(result);
        }
        /// <summary>
        /// Looks up every ApprovalStep used by the steps in one query and copies its Order into
        /// StepOrder. A step whose ApprovalStepId matches no ApprovalStep keeps whatever StepOrder
        /// the mapping gave it.
        /// </summary>
        private void AppendStepOrderData(ApprovalRequestByIdDto approvalRequest)
        {
            var approvalStepIds = approvalRequest.ApprovalRequestSteps
                                          .Select(step => step.ApprovalStepId).ToList();

            var approvalSteps = _commonUOW.ApprovalStepRepo
                                          .GetAll(step => approvalStepIds.Contains(step.Id)).ToDictionary(step => step.Id, step => step.Order);

            foreach (var step in approvalRequest.ApprovalRequestSteps)
            {
                if (approvalSteps.ContainsKey(step.ApprovalStepId))
                {
                    step.StepOrder = approvalSteps[step.ApprovalStepId];
                }
            }
        }
        /// <summary>
        /// Loads the name and department of each distinct step position in one query, projecting
        /// only the needed columns; ToList runs the query before the in-memory dictionary is built.
        /// Steps whose position is not found keep whatever the mapping gave them.
        /// </summary>
        private void AppendPositionData(ApprovalRequestByIdDto approvalRequest)
        {

            var positionIds = approvalRequest.ApprovalRequestSteps.Select(step => step.PositionId).Distinct().ToList();

            var positions = _commonUOW.PositionRepo.GetAll(position => positionIds.Contains(position.Id), p => p.PositionName)
                .Select(p => new
                {
                    PositionId = p.Id,
                    PositionNameEn = p.PositionName.NameEn,
                    PositionNameAr = p.PositionName.NameAr,
                    DepartmentId = p.DepartmentId
                })
                .ToList()
                .ToDictionary(p => p.PositionId, p => new
                {
                    p.PositionNameEn,
                    p.PositionNameAr,
                    p.DepartmentId
                });
            foreach (var step in approvalRequest.ApprovalRequestSteps)
            {
                if (positions.ContainsKey(step.PositionId))
                {
                    step.NameEn = positions[step.PositionId].PositionNameEn;
                    step.NameAr = positions[step.PositionId].PositionNameAr;
                    step.DepartmentId = positions[step.PositionId].DepartmentId;
                }
            }
        }
        /// <summary>
        /// Returns every step of one request, whatever its status, with its status, notes, decision
        /// time and the name of the employee in the step's position. Errors are logged and returned
        /// as ErrorOccurred 400.
        /// </summary>
        public async Task<GeneralResponse> GetApprovalRequestStepsAsync(int approvalRequestId)
        {
            try
            {
                var approvalSteps = await _commonUOW.ApprovalRequestStepRepo.GetAllAsync(s => s.ApprovalRequestId == approvalRequestId,
                    a => a.ApprovalRequest, propa => propa.Position.Employee);

                var result = approvalSteps.Select(s => new ApprovalRequestStepDetailsDto
                {
                    RequestTitle = s.ApprovalRequest?.Details ?? "",
                    Status = s.Status,
                    StatusValue = s.Status.ToString(),
                    Notes = s.Notes,
                    ApprovedAt = s.ApprovedAt,
                    ActionByUserName = s.Position?.Employee.EmployeeName ?? ""
                }).ToList();

                return _iGeneralResponseMessageService.SuccessMessage(result);
            }
            catch (Exception ex)
            {
                _logger.GlobalError(ex.Message, 500);
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["ErrorOccurred"], 400);
            }
        }
        /// <summary>
        /// Lists the steps currently waiting on the caller. The position comes from the caller's
        /// employee record, not from the current-user Positionid used elsewhere, so EmployeeId and
        /// the employee's PositionId must both be set. If either is missing, the call throws and is
        /// reported as ErrorOccurred.
        /// </summary>
        public async Task<GeneralResponse> GetPendingApprovalStepsForUserAsync()
        {
            try
            {
                var positionId = _commonUOW.EmployeeRepo.GetById(_iCurrentUser.EmployeeId.Value).PositionId.Value;
                var pendingSteps = await _commonUOW.ApprovalRequestStepRepo.GetAllAsync(s =>
                    s.PositionId == positionId &&
                    s.Status == ApprovalStatus.WaitingForApproval, p => p.Position.Department, 
                    p=>p.Position.PositionName,
                    a => a.ApprovalRequest.ApprovalTransactionType,u=>u.ApprovalRequest.Creator);
                // PosiotionCode joins the two ids as text with no separator, so PositionId 12 and
                // DepartmentId 3 give "123". A request without CreationTime shows
                // DateTime.MinValue as CreatedAt.
                var result = pendingSteps.Select(s => new UserApprovalStepDto
                {
                    RequestStepId = s.Id,
                    ApprovalRequestId = s.ApprovalRequestId,
                    RequestTitle = s.ApprovalRequest?.Details ?? "",
                    EmployeeName = s.ApprovalRequest.Creator?.Name ?? "",
                    PositionNameAr = s.Position.PositionName.NameAr,
                    PositionNameEn = s.Position.PositionName.NameEn,
                    PosiotionCode = s.PositionId.ToString() + s.Position.DepartmentId.ToString(),
                    DepartmentNameAr = s.Position.Department.NameAr,
                    DepartmentNameEn = s.Position.Department.NameEn,
                    ApprovalTransactionTypeNameEn = s.ApprovalRequest?.ApprovalTransactionType?.NameEn ?? "",
                    ApprovalTransactionTypeNameAr = s.ApprovalRequest?.ApprovalTransactionType?.NameAr ?? "",
                    Notes = s.Notes,
                    CreatedAt = s.ApprovalRequest?.CreationTime.GetValueOrDefault() ?? DateTime.MinValue
                }).ToList();
                return _iGeneralResponseMessageService.SuccessMessage(result);
            }
            catch (Exception ex)
            {
                _logger.GlobalError(ex.Message, 500);
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["ErrorOccurred"], 400);
            }
        }
        /// <summary>
        /// Starts from an always-true LinqKit predicate and ANDs one condition for each filled
        /// parameter, then applies them all with a single Where. Text filters use Contains on the
        /// English or Arabic names. CreatorId is compared with the creator's EmployeeCode, not with
        /// the CreatorId column.
        /// </summary>
        public override void Filter(ref IQueryable<ApprovalRequest> entities, ApprovalRequestParam paginationParam)
        {
            var predicate = PredicateBuilder.New<ApprovalRequest>(true);
            if (!string.IsNullOrEmpty(paginationParam.ApprovalTransactionTypeNameEn))
            {
                predicate = predicate.And(a => a.ApprovalTransactionType.NameEn.Contains(paginationParam.ApprovalTransactionTypeNameEn));
            }
            if (!string.IsNullOrEmpty(paginationParam.ApprovalTransactionTypeNameAr))
            {
                predicate = predicate.And(a => a.ApprovalTransactionType.NameAr.Contains(paginationParam.ApprovalTransactionTypeNameAr));
            }
            if (!string.IsNullOrEmpty(paginationParam.PositionNameEn))
            {
                predicate = predicate.And(a => a.Position.PositionName.NameEn.Contains(paginationParam.PositionNameEn));
            }
            if (!string.IsNullOrEmpty(paginationParam.PositionNameAr))
            {
                predicate = predicate.And(a => a.Position.PositionName.NameAr.Contains(paginationParam.PositionNameAr));
            }
            if (paginationParam.ApprovalTransactionTypeId.HasValue)
            {
                predicate = predicate.And(a => a.ApprovalTransactionTypeId == paginationParam.ApprovalTransactionTypeId.Value);
            }
            if (paginationParam.PositionId.HasValue)
            {
                predicate = predicate.And(a => a.PositionId == paginationParam.PositionId.Value);
            }
            if (paginationParam.ApprovalTransactionTypeId.HasValue)
            {
                predicate = predicate.And(a => a.ApprovalTransactionTypeId == paginationParam.ApprovalTransactionTypeId.Value);
            }
            if (paginationParam.MasterId.HasValue)
            {
                predicate = predicate.And(a => a.MasterId == paginationParam.MasterId.Value);
            }
            if (paginationParam.CreatorId.HasValue)
            {
                predicate = predicate.And(a => a.Creator.EmployeeCode == paginationParam.CreatorId.Value);
            }
            // History mode filters on the request's own status: Cancelled is matched as it is, and
            // any other given status also excludes PreSteps.
            if (paginationParam.IsHistory)
            {
                if (paginationParam.Status.HasValue && paginationParam.Status == ApprovalStatus.Cancelled)
                {
                    predicate = predicate.And(a => a.Status == paginationParam.Status);
                }
                else
                if (paginationParam.Status.HasValue)
                {
                    predicate = predicate.And(a => a.Status == paginationParam.Status && a.Status != ApprovalStatus.PreSteps);
                }
                else
                {
                    predicate.And(a => a.ApprovalRequestSteps.Any(a => a.Status != ApprovalStatus.PreSteps));
                }

            }
            // Outside history mode, for users whose JobId is not 4, only requests with a step for
            // the caller's position that has left PreSteps are kept, optionally with that step in
            // the given status. A Cancelled filter matches the request status instead.
            if (!paginationParam.IsHistory)
            {
                if (_iCurrentUser.JobId != 4)
                {
                    if (paginationParam.Status.HasValue && paginationParam.Status == ApprovalStatus.Cancelled)
                    {
                        predicate = predicate.And(a => a.Status == paginationParam.Status);
                    }
                    else
                    if (paginationParam.Status.HasValue)
                    {
                        predicate = predicate.And(a => a.ApprovalRequestSteps.Any(a => a.PositionId == _iCurrentUser.Positionid
                                                              && a.Status == paginationParam.Status.Value
                                                              && a.Status != ApprovalStatus.PreSteps));
                    }
                    else
                    {
                        predicate = predicate.And(a => a.ApprovalRequestSteps.Any(a => a.PositionId == _iCurrentUser.Positionid
                                                              && a.Status != ApprovalStatus.PreSteps));
                    }
                }
            }


            // For users with JobId 4, when a status is given, requests are matched by their own
            // CreatorId and by the request status. This block runs in both history and non-history
            // modes, on top of the conditions above.
            if (_iCurrentUser.JobId == 4)
            {
                if (paginationParam.Status.HasValue)
                {
                    predicate = predicate.And(a => a.CreatorId == _iCurrentUser.Id
                                                      && a.Status == paginationParam.Status.Value);
                }
                else
                {
                    predicate.And(a => a.ApprovalRequestSteps.Any(a => a.CreatorId == _iCurrentUser.Id));
                }
            }

            entities = entities.Where(predicate);
        }
        /// <summary>
        /// Stamps a new step with the caller's IP address, the same local Now for both creation and
        /// last modification, and the caller as creator.
        /// </summary>
        private void LogRowRegister(ApprovalRequestStep entity)
        {
            entity.IPDeviceLastEdit = _iCurrentUser.RemoteIpAddress;
            entity.CreationTime = entity.LastModificationTime = _iClockService.Now;
            entity.CreatorId = _iCurrentUser.Id;
        }

        /// <summary>
        /// Request counterpart of the step registration stamp above.
        /// </summary>
        private void LogRowRegister(ApprovalRequest entity)
        {
            entity.IPDeviceLastEdit = _iCurrentUser.RemoteIpAddress;
            entity.CreationTime = entity.LastModificationTime = _iClockService.Now;
            entity.CreatorId = _iCurrentUser.Id;
        }
        /// <summary>
        /// Stamps an edited step; its creation fields are left unchanged.
        /// </summary>
        private void LogRowEdit(ApprovalRequestStep entity)
        {
            entity.IPDeviceLastEdit = _iCurrentUser.RemoteIpAddress;
            entity.LastModificationTime = _iClockService.Now;
            entity.LastModifierId = _iCurrentUser.Id;
        }
        /// <summary>
        /// Request counterpart of the step edit stamp. It uses _iClockService.Now, while step
        /// decisions record UtcNow in ApprovedAt.
        /// </summary>
        private void LogRowEdit(ApprovalRequest entity)
        {
            entity.IPDeviceLastEdit = _iCurrentUser.RemoteIpAddress;
            entity.LastModificationTime = _iClockService.Now;
            entity.LastModifierId = _iCurrentUser.Id;
        }
        /// <summary>
        /// Returns five counters, each of which can be filled by three blocks: the caller's own
        /// steps (not history, JobId not 4), the caller's created requests (JobId 4) and all
        /// non-deleted requests (history). The blocks run in that order and a later one overwrites
        /// earlier values, so when isHistory is true the all-requests counts win even for JobId 4.
        /// ByStatus1 counts Approved, ByStatus2 WaitingForApproval, ByStatus3 Rejected and
        /// ByStatus4 Cancelled, and History counts everything not in PreSteps; ByStatus4 stays 0 in
        /// the first block.
        /// </summary>
        public async Task<GeneralResponse> GetApprovalRequestCount(bool isHistory = false)
        {
            int history = 0;
            int byStatus1 = 0;
            int byStatus2 = 0;
            int byStatus3 = 0;
            int byStatus4 = 0;

            // Each CountAsync below runs its own query on this shared base query.
            var query = _commonUOW.ApprovalRequestRepo.GetAll(a => !a.IsDeleted, s => s.ApprovalRequestSteps);

            if (!isHistory && _iCurrentUser.JobId != 4)
            {
                history = await query.CountAsync(a => a.ApprovalRequestSteps
                    .Any(s => s.Status != ApprovalStatus.PreSteps &&
                              s.PositionId == _iCurrentUser.Positionid));

                byStatus1 = await query.CountAsync(a => a.ApprovalRequestSteps
                    .Any(s => s.PositionId == _iCurrentUser.Positionid &&
                              s.Status == ApprovalStatus.Approved));

                byStatus2 = await query.CountAsync(a => a.ApprovalRequestSteps
                    .Any(s => s.PositionId == _iCurrentUser.Positionid &&
                              s.Status == ApprovalStatus.WaitingForApproval));

                byStatus3 = await query.CountAsync(a => a.ApprovalRequestSteps
                    .Any(s => s.PositionId == _iCurrentUser.Positionid &&
                              s.Status == ApprovalStatus.Rejected));
            }

            if (_iCurrentUser.JobId == 4)
            {
                history = await query.CountAsync(a => a.CreatorId == _iCurrentUser.Id && a.Status != ApprovalStatus.PreSteps);

                byStatus1 = await query.CountAsync(a => a.CreatorId == _iCurrentUser.Id && a.Status == ApprovalStatus.Approved);

                byStatus2 = await query.CountAsync(a => a.CreatorId == _iCurrentUser.Id && a.Status == ApprovalStatus.WaitingForApproval);

                byStatus3 = await query.CountAsync(a => a.CreatorId == _iCurrentUser.Id && a.Status == ApprovalStatus.Rejected);

                byStatus4 = await query.CountAsync(a => a.CreatorId == _iCurrentUser.Id && a.Status == ApprovalStatus.Cancelled);
            }

            if (isHistory)
            {
                history = await query.CountAsync(a => a.Status != ApprovalStatus.PreSteps);

                byStatus1 = await query.CountAsync(a => a.Status == ApprovalStatus.Approved);

                byStatus2 = await query.CountAsync(a => a.Status == ApprovalStatus.WaitingForApproval);

                byStatus3 = await query.CountAsync(a => a.Status == ApprovalStatus.Rejected);

                byStatus4 = await query.CountAsync(a => a.Status == ApprovalStatus.Cancelled);
            }

            return _iGeneralResponseMessageService.SuccessMessage(new
            {
                ByStatus4 = byStatus4,
                History = history,
                ByStatus1 = byStatus1,
                ByStatus2 = byStatus2,
                ByStatus3 = byStatus3
            });
        }
        /// <summary>
        /// Loads the request with its steps and each step's employee, then renders
        /// ApprovalReport.rdlc from one row holding the id, the status, and each step's employee
        /// name and status. A missing request throws instead of returning a response, so callers
        /// must handle the exception.
        /// </summary>
        public async Task<byte[]> PrintApprovalReport(int id)
        {
            var approval = await _commonUOW.ApprovalRequestRepo.GetAll(a=>a.Id == id)
                .Include(a => a.Position)
                .Include(a => a.ApprovalTransactionType)
                .Include(a => a.ApprovalRequestSteps)
                .ThenInclude(s => s.Position)
                .ThenInclude(p => p.Employee)
                .FirstOrDefaultAsync();

            if (approval == null)
                throw new Exception("لم يتم العثور على طلب الموافقة");

            var data = new
            {
                Id = approval.Id,
                Status = approval.Status.ToString(),
                Steps = approval.ApprovalRequestSteps.Select(s => new
                {
                    EmployeeName = s.Position.Employee.EmployeeName,
                    Status = s.Status.ToString()
                })
            };

            return Report("ApprovalReport.rdlc", new List<object> { data });
        }

        /// <summary>
        /// Loads an RDLC definition from the reports folder under WebRootPath and binds the data to
        /// the data source named DsReport, which must match the name defined in the .rdlc file. It
        /// then applies any parameters and renders to the given format, PDF by default. The file
        /// stream stays open until the method returns, after rendering.
        /// </summary>
        private byte[] Report(
        string reportName
        , object dataset
        , List<ReportParameter> reportParams = null
        , string type = "PDF")
        {
            var report = new LocalReport();

            using var fs = new FileStream(Path.Combine(_iWebHostEnvironment.WebRootPath, "reports", reportName), FileMode.Open);

            report.LoadReportDefinition(fs);
            report.DataSources.Add(
                new ReportDataSource("DsReport", dataset));

            if (reportParams != null)
                report.SetParameters(reportParams);

            return report.Render(type);
        }
        /// <summary>
        /// When both FilterType and SortType are given, sorts by the property named in FilterType;
        /// otherwise sorts newest first by CreationTime. Example: FilterType "Status" with SortType
        /// "asc" builds x =&gt; x.Status and calls Queryable.OrderBy, while any SortType other than
        /// "asc" sorts descending.
        /// </summary>
        public override void Sort(ref IQueryable<ApprovalRequest> entities, ApprovalRequestParam paginationParam)
        {
            if (!string.IsNullOrEmpty(paginationParam.FilterType) && !string.IsNullOrEmpty(paginationParam.SortType))
            {
                var parameter = Expression.Parameter(typeof(ApprovalRequest), "x");
                // PropertyOrField throws when the name is not a member of ApprovalRequest, and
                // that exception is not caught here.
                var property = Expression.PropertyOrField(parameter, paginationParam.FilterType);
                var lambda = Expression.Lambda(property, parameter);
                var methodOrder = paginationParam.SortType == "asc" ? "OrderBy" : "OrderByDescending";
                // Picks the two-parameter overload (source and key selector) and closes it over
                // the entity type and the property's type, so the call works for a property of any
                // type.
                var method = typeof(Queryable).GetMethods()
                    .Where(m => m.Name == methodOrder)
                    .Where(m => m.GetParameters().Length == 2)
                    .Single()
                    .MakeGenericMethod(typeof(ApprovalRequest), property.Type);
                entities = (IQueryable<ApprovalRequest>)method.Invoke(null, new object[] { entities, lambda });
            }
            else
                entities = entities.OrderByDescending(a => a.CreationTime);
        }
        /// <summary>
        /// Reopens a request by setting both the request and its lowest-Id step to
        /// WaitingForApproval, then saving. Other steps are left as they are.
        /// </summary>
        public async Task<GeneralResponse> SendToApproval(int id)
        {
            var approvalRequest = await _repo.GetAll(a => a.Id == id, s => s.ApprovalRequestSteps).FirstOrDefaultAsync();
            if (approvalRequest == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
            }

            approvalRequest.Status = ApprovalStatus.WaitingForApproval;
            var firstStep = approvalRequest.ApprovalRequestSteps.OrderBy(s=>s.Id).FirstOrDefault();
            firstStep.Status = ApprovalStatus.WaitingForApproval;

            LogRowEdit(approvalRequest);
            _repo.Update(approvalRequest);
            await _commonUOW.SaveAllAsync();
            return _iGeneralResponseMessageService.SuccessMessage();
        }

        /// <summary>
        /// Returns lookup lists: every ApprovalStatus value as an id and name, except values 1 and
        /// 5, and each non-deleted transaction type with its Arabic name. On failure, the exception
        /// message itself is returned.
        /// </summary>
        public async Task<GeneralResponse> GetRequestLookups()
        {
            try
            {
                var status = Enum.GetValues(typeof(ApprovalStatus)).Cast<ApprovalStatus>()
                    .Select(e => new EnumDto { Id = (int)e, Name = e.ToString() }).ToList();

                var data = status.Where(a => a.Id != 1 && a.Id != 5).ToList();

                var types = await _commonUOW.ApprovalTransactionTypeRepo.GetAll(a => !a.IsDeleted)
                               .Select(a => new { id = a.Id, name = a.NameAr })
                               .ToListAsync();

                var result = new
                {
                    Status = data,
                    Types = types
                };
                return _iGeneralResponseMessageService.SuccessMessage(result);
            }
            catch (Exception ex)
            {
                return _iGeneralResponseMessageService.ErrorMessage(ex.Message, 400);
            }

        }
        /// <summary>
        /// Returns the decided or waiting steps of the request raised for one source record,
        /// matched by Type and MasterId, skipping PreSteps and deleted steps. Errors are logged and
        /// returned as ErrorOccurred 400.
        /// </summary>
        public async Task<GeneralResponse> GetApprovalStepsByMaster(ApprovalTrackDto approvalTrackDto)
        {
            try
            {
                var items = (await _commonUOW.ApprovalRequestStepRepo.GetAllAsync(s => !s.IsDeleted &&
                s.ApprovalRequest.Type == approvalTrackDto.Type &&
                s.ApprovalRequest.MasterId == approvalTrackDto.Id &&
                s.Status != ApprovalStatus.PreSteps, a=>a.ApprovalRequest, propa => propa.Position.Employee)).Select(s => new ApprovalRequestStepDetailsDto
                {
                    RequestTitle = s.ApprovalRequest?.Details ?? "",
                    Status = s.Status,
                    StatusValue = s.Status.ToString(),
                    Notes = s.Notes,
                    ApprovedAt = s.ApprovedAt,
                    ActionByUserName = s.Position?.Employee.EmployeeName ?? ""
                }).ToList();
               return _iGeneralResponseMessageService.SuccessMessage(items);
            }
            catch (Exception ex)
            {
                _logger.GlobalError(ex.Message, 500);
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["ErrorOccurred"], 400);
            }
        }
    }
}

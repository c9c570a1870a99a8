/*
 * Manages approval settings for transaction types: creating one per transaction type with its
 * steps, editing those steps, and reading a paged list or a single setting filled in with position
 * and step-order data. Create and Edit save each new ApprovalStep right away so that its generated
 * Id can link an ApprovalSettingStep to the setting. The base class holds the setting repository,
 * mapper, localizer, logger and audit helpers, and Get runs the Filter override and then Sort
 * before paging. Create and Edit catch any exception, log it and return a localized 400 error
 * response.
 */
using Application.IBusiness.Common;
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Store;
using Cyvato.Soldaro.Application.IBusiness.CRM.Review;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Stores;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Localization;
using System.Linq.Expressions;

namespace Cyvato.Soldaro.Application.Business.CRM.Review
{
    /// <summary>
    /// The constructor hands ApprovalSettingRepo to the generic base class, so _repo in Get and
    /// GetById refers to approval settings.
    /// </summary>
    public class ApprovalSettingBL(ICommonUOW commonUOW, IMapper mapper, ICurrentUser accssor, ILogCustom logger,
        IStringLocalizerCustom localizer, IGeneralResponseMessageService iRepositoryMessage, IClockService iClockService) : EntitiesBusinessCommon<ApprovalSetting,
        ApprovalSettingDto, EditApprovalSettingDto, ApprovalSettingParam>(commonUOW.ApprovalSettingRepo,
            mapper, accssor, logger, localizer, iRepositoryMessage, iClockService), IApprovalSettingBL
    {
        /// <summary>
        /// Kept so the methods can reach the transaction type, step, link and position
        /// repositories, which the base repository does not cover.
        /// </summary>
        private readonly ICommonUOW _unitOfWork = commonUOW;



        public async Task<GeneralResponse> CreateApprovalSettingAsync(CreateApprovalSettingDto requestDto)
        {
            try
            {
                var approvalTransactionType = await _unitOfWork.ApprovalTransactionTypeRepo.GetByIdAsync(requestDto.ApprovalTransactionTypeId);
                if (approvalTransactionType == null)
                {
                    return _iGeneralResponseMessageService.ErrorMessage(_localizer["ApprovalTransactionTypeNotFound"], 400, null);
                }

                // Only one setting that is not soft-deleted is allowed for each transaction type;
                // a deleted one does not block a new setting.
                var existingApprovalSetting = await _unitOfWork.ApprovalSettingRepo.GetByIdAsync(a => a.ApprovalTransactionTypeId == requestDto.ApprovalTransactionTypeId && !a.IsDeleted);

                if (existingApprovalSetting != null)
                {
                    return _iGeneralResponseMessageService.ErrorMessage(_localizer["ApprovalSettingAlreadyExists"], 400, null);
                }

                // A new setting always starts with the Approved status, whatever the request
                // holds.
                var approvalSetting = new ApprovalSetting
                {
                    ApprovalTransactionTypeId = requestDto.ApprovalTransactionTypeId,
                    Status = ApprovalStatus.Approved,
                    IsHierarchy = requestDto.IsHierarchy

                };
                LogRowRegister(ref approvalSetting);

                _unitOfWork.ApprovalSettingRepo.Add(approvalSetting);



                // This save runs before the steps are added so that approvalSetting.Id is filled
                // in for the ApprovalSettingStep links built below.
                await _unitOfWork.SaveAllAsync();


                // Hierarchy settings store no explicit steps, so any Steps sent with IsHierarchy
                // true are ignored.
                if (!requestDto.IsHierarchy)
                {
                    // Steps are inserted in StepOrder order; orders 2 and 1 in the request are
                    // stored as step 1 and then step 2.
                    foreach (var stepDto in requestDto.Steps.OrderBy(s => s.StepOrder))
                    {
                        // Create an approval step
                        var approvalStep = new ApprovalStep()
                        {
                            ApprovalTransactionTypeId = requestDto.ApprovalTransactionTypeId,
                            Order = stepDto.StepOrder,
                            PositionId = stepDto.PositionId

                        };
                        LogRowEdit(ref approvalStep);
                        _unitOfWork.ApprovalStepRepo.Add(approvalStep);
                        // Saving inside the loop gives this step its Id before the link row refers
                        // to it.
                        await _unitOfWork.SaveAllAsync();

                        // Link the step to the approval setting via ApprovalSettingStep
                        var approvalSettingStep = new ApprovalSettingStep()
                        {
                            ApprovalSettingId = approvalSetting.Id,
                            ApprovalStepId = approvalStep.Id,
                            PositionId = stepDto.PositionId,
                            Status = ApprovalStatus.Approved
                        };
                        LogRowEdit(approvalSettingStep);
                        _unitOfWork.ApprovalSettingStepRepo.Add(approvalSettingStep);
                    }
                }



                // Writes the ApprovalSettingStep links that were added in the loop.
                await _unitOfWork.SaveAllAsync();

                return _iGeneralResponseMessageService.SuccessMessage(_localizer["ApprovalSettingCreated"], "", 200);
            }
            catch (Exception ex)
            {
                _logger.GlobalError(ex.Message, 500);
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["ErrorOccurred"], 400, null);
            }

        }


        public async Task<GeneralResponse> EditApprovalSettingAsync(int id, EditApprovalSettingDto requestDto)
        {
            try
            {
                // The lookup is by id only; a soft-deleted setting is still found and edited.
                var approvalSetting = await _unitOfWork.ApprovalSettingRepo.GetByIdAsync(id);
                if (approvalSetting == null)
                {
                    return _iGeneralResponseMessageService.ErrorMessage(_localizer["ApprovalSettingNotFound"], 400, null);
                }

                approvalSetting.ApprovalTransactionTypeId = requestDto.ApprovalTransactionTypeId ;
                // A null IsHierarchy makes .Value throw, and the catch block turns that into the
                // generic error response.
                approvalSetting.IsHierarchy = requestDto.IsHierarchy.Value;
                LogRowEdit(ref approvalSetting);

                _unitOfWork.ApprovalSettingRepo.Update(approvalSetting);

                // The stored links are loaded once, before the loop, so links added in the loop
                // are not part of this list when removals are worked out below.
                var existingSteps = await _unitOfWork.ApprovalSettingStepRepo.GetAllAsync(a => a.ApprovalSettingId == approvalSetting.Id);


                foreach (var stepDto in requestDto.Steps)
                {
                    ApprovalStep approvalStep;
                    // A step without an ApprovalStepId is new. It is saved to get an Id, and that
                    // Id is written back into the request DTO for the removal check after the
                    // loop.
                    if (stepDto.ApprovalStepId == null)
                    {

                        approvalStep = new ApprovalStep()
                        {
                            ApprovalTransactionTypeId = requestDto.ApprovalTransactionTypeId,
                            Order = stepDto.StepOrder,
                            PositionId = stepDto.PositionId

                        };
                        LogRowEdit(ref approvalStep);
                        _unitOfWork.ApprovalStepRepo.Add(approvalStep);
                        await _unitOfWork.SaveAllAsync();
                        stepDto.ApprovalStepId = approvalStep.Id;

                    }
                    else
                    {
                        var approvalStepId = stepDto.ApprovalStepId.Value;
                        // If no step has this id, approvalStep is null, and reading
                        // approvalStep.Id below throws into the catch block.
                        approvalStep = await _unitOfWork.ApprovalStepRepo.GetByIdAsync(a => a.Id == approvalStepId);
                    }



                    // Links are matched by step id. A matching link gets new notes and position,
                    // and an unmatched step gets a new link with the Approved status.
                    var existingStep = existingSteps.FirstOrDefault(es => es.ApprovalStepId == approvalStep.Id);
                    if (existingStep != null)
                    {
                        existingStep.Notes = stepDto.Notes;
                        existingStep.PositionId = stepDto.PositionId;
                        LogRowEdit(existingStep);
                        _unitOfWork.ApprovalSettingStepRepo.Update(existingStep);
                    }
                    else
                    {
                        var newApprovalSettingStep = new ApprovalSettingStep()
                        {
                            ApprovalSettingId = approvalSetting.Id,
                            ApprovalStepId = approvalStep.Id,
                            PositionId = stepDto.PositionId,
                            Notes = stepDto.Notes,
                            Status = ApprovalStatus.Approved
                        };
                        LogRowEdit(newApprovalSettingStep);
                        _unitOfWork.ApprovalSettingStepRepo.Add(newApprovalSettingStep);

                    }


                }

                // Every request step has an ApprovalStepId by now, because new steps got one in
                // the loop, so .Value does not throw here.
                var updatedStepIds = requestDto.Steps.Select(s => s.ApprovalStepId.Value).ToList();
                // Any stored link whose step is not in the request is deleted. For stored steps 5
                // and 6 and a request with 5 plus a new step that gets Id 9, link 5 is updated, 9
                // is added and 6 is deleted.
                var stepsToRemove = existingSteps.Where(es => !updatedStepIds.Contains(es.ApprovalStepId));
                foreach (var step in stepsToRemove)
                {
                    _unitOfWork.ApprovalSettingStepRepo.Delete(step);
                }


                // A single save writes the setting update, the link updates and adds, and the
                // deletions.
                await _unitOfWork.SaveAllAsync();

                return _iGeneralResponseMessageService.SuccessMessage(_localizer["ApprovalSettingUpdated"], "", 200);
            }
            catch (Exception ex)
            {
                _logger.GlobalError(ex.Message, 500);
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["ErrorOccurred"], 400, null);
            }
        }


        public override async Task<GeneralResponsePagination> Get(ApprovalSettingParam paginationParam)
        {
            // Soft-deleted settings are excluded before any filter applies.
            var entities = _repo.GetAll(a => !a.IsDeleted);

            Filter(ref entities, paginationParam);
            Sort(ref entities, paginationParam);

            // ProjectTo runs the DTO mapping inside the query, and PagedList then fetches only the
            // requested page and the total count.
            var mappedEntities = await PagedList<ApprovalSettingDto>.CreateAsync(
                _mapper.ProjectTo<ApprovalSettingDto>(entities),
                paginationParam.PageNumber,
                paginationParam.PageSize
            );

            return _iGeneralResponseMessageService.SuccessMessagePagination(mappedEntities, mappedEntities.TotalItems, "DataFound");
        }


        public GeneralResponse GetById(int id)
        {
            // Loads the setting with its links and its transaction type included. There is no
            // IsDeleted check, so soft-deleted settings are returned too.
            var Entity = _repo.GetById(a => a.Id == id, s => s.ApprovalSettingSteps, async => async.ApprovalTransactionType);

            if (Entity == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400, null);
            }
            else
            {
                // The mapped DTO lacks position names and step orders, so the two helpers below
                // fill them in from separate queries.
                var EntityMapped = _mapper.Map<ApprovalSettingByIdDto>(Entity);
                AppendPositionData(EntityMapped);
                AppendStepOrderData(EntityMapped);

                return _iGeneralResponseMessageService.SuccessMessage(EntityMapped, "", 200);
            }
        }

        /// <summary>
        /// Runs one query for all linked steps and builds a dictionary from step Id to Order. A
        /// link whose step is not found keeps the default StepOrder.
        /// </summary>
        private void AppendStepOrderData(ApprovalSettingByIdDto ApprovalSetting)
        {
            var approvalStepIds = ApprovalSetting.ApprovalSettingSteps.Select(step => step.ApprovalStepId).ToList();

            var approvalSteps = _unitOfWork.ApprovalStepRepo
                .GetAll(step => approvalStepIds.Contains(step.Id))
                .ToDictionary(step => step.Id, step => step.Order);

            foreach (var step in ApprovalSetting.ApprovalSettingSteps)
            {
                if (approvalSteps.ContainsKey(step.ApprovalStepId))
                {
                    step.StepOrder = approvalSteps[step.ApprovalStepId];
                }
            }
        }

        private void AppendPositionData(ApprovalSettingByIdDto approvalSetting)
        {
            // Distinct removes repeated position ids, so a position used by several steps is
            // queried only once.
            var positionIds = approvalSetting.ApprovalSettingSteps
                .Select(step => step.PositionId)
                .Distinct()
                .ToList();

            // The projection runs in the database and reads the position and department names. The
            // results are then keyed by position Id for lookups per step.
            var positions = _unitOfWork.PositionRepo
                .GetAll(position => positionIds.Contains(position.Id), p => p.PositionName)
                .Select(p => new
                {
                    PositionId = p.Id,
                    PositionNameEn = p.PositionName.NameEn,
                    PositionNameAr = p.PositionName.NameAr,
                    DepartmentNameAr = p.Department.NameAr,
                    DepartmentNameEn = p.Department.NameEn,
                    p.DepartmentId
                })
                .ToList()
                .ToDictionary(p => p.PositionId, p => new
                {
                    p.PositionId,
                    p.PositionNameEn,
                    p.PositionNameAr,
                    DepartmentId=p.DepartmentId,
                    DepartmentNameEn= p.DepartmentNameEn,
                    DepartmentNameAr= p.DepartmentNameAr
                });

            foreach (var step in approvalSetting.ApprovalSettingSteps)
            {
                if (positions.ContainsKey(step.PositionId))
                {

                    // Display names are built as "id,department,position"; position 7 in the Sales
                    // department named Manager gives "7,Sales,Manager". Steps whose position is
                    // not found keep their mapped values.
                    step.NameEn =positions[step.PositionId].PositionId + ","+ positions[step.PositionId].DepartmentNameEn + "," + positions[step.PositionId].PositionNameEn;
                    step.NameAr = positions[step.PositionId].PositionId + "," + positions[step.PositionId].DepartmentNameAr + "," + positions[step.PositionId].PositionNameAr;
                    step.DepartmentId=positions[step.PositionId].DepartmentId;
                }
            }
        }

        public override void Filter(ref IQueryable<ApprovalSetting> entities, ApprovalSettingParam paginationParam)
        {
            // The predicate starts as always true, so with no criteria set every row passes. Each
            // criterion that is set is ANDed onto it.
            var predicate = PredicateBuilder.New<ApprovalSetting>(true);

            if (!string.IsNullOrEmpty(paginationParam.ApprovalTransactionTypeNameEn))
                predicate = predicate.And(a => a.ApprovalTransactionType.NameEn.Contains(paginationParam.ApprovalTransactionTypeNameEn));

            if (!string.IsNullOrEmpty(paginationParam.ApprovalTransactionTypeNameAr))
                predicate = predicate.And(a => a.ApprovalTransactionType.NameAr.Contains(paginationParam.ApprovalTransactionTypeNameAr));

            // Status is matched on the text of the enum name as a substring, so a partial name
            // such as "Appr" matches Approved.
            if (!string.IsNullOrEmpty(paginationParam.StatusName))
                predicate = predicate.And(a => a.Status.ToString().Contains(paginationParam.StatusName));

            // A transaction type id of zero or less means no filter on the id.
            if (paginationParam.ApprovalTransactionTypeId > 0)
                predicate = predicate.And(a => a.ApprovalTransactionTypeId == paginationParam.ApprovalTransactionTypeId);

            // Only the filter is added here; the query still runs later, in Get.
            entities = entities.Where(predicate);
        }



        /// <summary>
        /// Stamps the caller's IP address, the clock service time and the current user id onto a
        /// link row before it is added or updated.
        /// </summary>
        private void LogRowEdit(ApprovalSettingStep entity)
        {
            entity.IPDeviceLastEdit = _iCurrentUser.RemoteIpAddress;
            entity.LastModificationTime = _iClockService.Now;
            entity.LastModifierId = _iCurrentUser.Id;

        }
        /// <summary>
        /// Does the same stamping for an ApprovalStep. Because the fields are set on the object
        /// itself, passing it by ref does not change the outcome.
        /// </summary>
        private void LogRowEdit(ref ApprovalStep entity)
        {
            entity.IPDeviceLastEdit = _iCurrentUser.RemoteIpAddress;
            entity.LastModificationTime = _iClockService.Now;
            entity.LastModifierId = _iCurrentUser.Id;

        }
    }
}

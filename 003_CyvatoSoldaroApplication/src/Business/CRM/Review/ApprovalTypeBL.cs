/*
 * Handles approval-type business logic by passing the approval-type repository from the unit of
 * work to the generic entity base class. It overrides two things: the drop-down listing and the
 * paging filter built from ApprovalTypeParam.
 */
using Application.IBusiness.Common;
using AutoMapper;
using Core.Common.Dto;
using Cyvato.Soldaro.Application.Dtos.Store;
using Cyvato.Soldaro.Application.IBusiness.CRM.Review;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Store;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using LinqKit;

namespace Cyvato.Soldaro.Application.Business.CRM.Review;

public class ApprovalTypeBL : EntitiesBusinessCommon<ApprovalType, ApprovalTypeDto, EditApprovalTypeDto, ApprovalTypeParam>, IApprovalTypeBL
{
    public ApprovalTypeBL(
        ICommonUOW commonUOW,
        IMapper mapper,
        ICurrentUser accssor,
        ILogCustom logger,
        IStringLocalizerCustom localizer,
        IGeneralResponseMessageService iRepositoryMessage,
        IClockService iClockService)
        : base(commonUOW.ApprovalTypeRepo, mapper, accssor, logger, localizer, iRepositoryMessage, iClockService)
    { }


    /// <summary>
    /// Loads only types that are both active and not deleted, and keeps just the Id and the two
    /// names of each. If nothing matches, it still returns a success with an empty list.
    /// </summary>
    public override async Task<GeneralResponse> GetDropDown()
    {
        var items = (await _repo.GetAllAsync(at => at.IsActive && !at.IsDeleted))
            .Select(at => new BaseMainListDto
            {
                Id = at.Id,
                NameEn = at.NameEn,
                NameAR = at.NameAr
            }).ToList();

        return _iGeneralResponseMessageService.SuccessMessage(items, "", 200);
    }

    /// <summary>
    /// Narrows the query in place through ref. The predicate starts as true, so with no criteria
    /// every row passes, and each supplied criterion is ANDed on. For example, NameEn "Pur" with
    /// IsActive false keeps only inactive rows whose English name contains "Pur".
    /// </summary>
    public override void Filter(ref IQueryable<ApprovalType> entities, ApprovalTypeParam paginationParam)
    {
        var predicate = PredicateBuilder.New<ApprovalType>(true);

        // A null or empty name adds no condition, so an empty search box never filters anything
        // out.
        if (!string.IsNullOrEmpty(paginationParam.NameAr))
            predicate = predicate.And(a => a.NameAr.Contains(paginationParam.NameAr!));

        if (!string.IsNullOrEmpty(paginationParam.NameEn))
            predicate = predicate.And(a => a.NameEn.Contains(paginationParam.NameEn!));

        if (paginationParam.IsActive.HasValue)
            predicate = predicate.And(a => a.IsActive == paginationParam.IsActive.Value);

        entities = entities.Where(predicate);
    }


}

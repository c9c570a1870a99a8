/*
 * Serves paged, filtered reads, in-place edits and a flat active list for visit type records. Get
 * composes non-deleted rows with Filter and the inherited Sort into one query, projects it to
 * VisitTypeDto and pages it. Edit loads a row by id, maps the edit DTO onto it and saves.
 * VisitTypeList reads the same repository through the unit of work.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using Cyvato.Soldaro.Application.Dtos.Sales;
using Cyvato.Soldaro.Application.IBusiness.Sales;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Cyvato.Soldaro.Infrastructure.Services.Permission;
using LinqKit;
using Microsoft.EntityFrameworkCore;

namespace Cyvato.Soldaro.Application.Business.Sales;
public class VisitTypeBL : EntitiesBusinessCommon<VisitType, VisitTypeDto, EditVisitTypeDto, VisitTypeParam>, IVisitTypeBL

{
    private readonly ICommonUOW _commonUOW;
    public VisitTypeBL(ICommonUOW commonUOW, IMapper mapper, ICurrentUser accessor, ILogCustom logger, IStringLocalizerCustom localizer, global::Application.IBusiness.Common.IGeneralResponseMessageService iRepositoryMessage, IClockService iClockService, IRolePermission IRolePermission, ICurrentUser currentUser) : base(commonUOW.VisitTypeRepo, mapper, accessor, logger, localizer, iRepositoryMessage, iClockService)
    {
        _commonUOW = commonUOW;
    }

    public async override Task<GeneralResponsePagination> Get(VisitTypeParam paginationParam)
    {
        var query = _repo.GetAll(task => !task.IsDeleted, p => p.Creator, m => m.LastModifier);
        Filter(ref query, paginationParam);
        Sort(ref query, paginationParam);
        var data = await PagedList<VisitTypeDto>
            .CreateAsync(_mapper.ProjectTo<VisitTypeDto>(query), paginationParam.PageNumber, paginationParam.PageSize);

        return _iGeneralResponseMessageService.SuccessMessagePagination(data, data.TotalItems, "DataFound");
    }
    public async override Task<GeneralResponse> Edit(int id, EditVisitTypeDto entityEdit)
    {
        // Lookup is by id alone; a miss returns the localized not-found text with status 400.
        var entity = await _repo.SingleOrDefaultAsync(a => a.Id == id);
        if (entity == null)
        {
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
        }

        // Map(source, destination) fills the loaded entity from the DTO and returns it, so Update
        // acts on the row just read.
        var _mapping = _mapper.Map(entityEdit, entity);

        LogRowEdit(ref _mapping);
        _repo.Update(_mapping);
        await _repo.SaveAllAsync(false);
        return _iGeneralResponseMessageService.SuccessMessage(null, "", 200);
    }
    public async Task<GeneralResponse> VisitTypeList()
    {
        // All active, non-deleted types, unpaged, as anonymous objects holding only Id, NameAr and
        // NameEn.
        var entity = await _commonUOW.VisitTypeRepo.GetAll(a => !a.IsDeleted && a.IsActive).Select(a => new { a.Id, a.NameAr, a.NameEn }).ToListAsync();
        return _iGeneralResponseMessageService.SuccessMessage(entity, "", 200);
    }
    public override void Filter(ref IQueryable<VisitType> entities, VisitTypeParam paginationParam)
    {
        // The builder starts at true, so a parameter object with every criterion empty leaves only
        // the non-deleted condition; each And mutates the starter in place.
        var predicate = PredicateBuilder.New<VisitType>(true);
        predicate.And(task => !task.IsDeleted);

        if (!string.IsNullOrWhiteSpace(paginationParam.NameEn))
        {
            predicate.And(task => task.NameEn.Contains(paginationParam.NameEn));
        }
        if (!string.IsNullOrWhiteSpace(paginationParam.NameAr))
        {
            predicate.And(task => task.NameAr.Contains(paginationParam.NameAr));
        }

        // Color is matched as a substring like the names: a filter of "bl" keeps a row whose Color
        // is "blue", and a blank value adds no condition.
        if (!string.IsNullOrWhiteSpace(paginationParam.Color))
        {
            predicate.And(task => task.Color.Contains(paginationParam.Color));
        }
        // Null IsActive skips this condition; true or false keeps only rows with that state.
        if (paginationParam.IsActive != null)
        {
            predicate.And(task => task.IsActive == paginationParam.IsActive.Value);
        }

        entities = entities.Where(predicate);
    }
}

/*
 * Serves paged, filtered reads, in-place edits and a flat active list for visit objective records.
 * Get composes a query of non-deleted rows with Filter and the inherited Sort, then pages a DTO
 * projection of it. Edit loads one row by id, copies the edit DTO onto it and saves.
 * VisitObjectiveList reads the same repository directly through the unit of work.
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
using LinqKit;
using Microsoft.EntityFrameworkCore;

namespace Cyvato.Soldaro.Application.Business.Sales;
public class VisitObjectiveBL : EntitiesBusinessCommon<VisitObjective, VisitObjectiveDto, EditVisitObjectiveDto, VisitObjectiveParam>, IVisitObjectiveBL

{
    private readonly ICommonUOW _commonUOW;
    public VisitObjectiveBL(ICommonUOW commonUOW, IMapper mapper, ICurrentUser accessor, ILogCustom logger, IStringLocalizerCustom localizer, global::Application.IBusiness.Common.IGeneralResponseMessageService iRepositoryMessage, IClockService iClockService, ICurrentUser currentUser) : base(commonUOW.VisitObjectiveRepo, mapper, accessor, logger, localizer, iRepositoryMessage, iClockService)
    {
        _commonUOW = commonUOW;
    }

    public async override Task<GeneralResponsePagination> Get(VisitObjectiveParam paginationParam)
    {
        var query = _repo.GetAll(task => !task.IsDeleted, p => p.Creator, m => m.LastModifier);
        Filter(ref query, paginationParam);
        Sort(ref query, paginationParam);
        // Filtering, sorting and projection are all composed on the IQueryable, so they run in the
        // database before PagedList applies PageNumber and PageSize.
        var data = await PagedList<VisitObjectiveDto>
            .CreateAsync(_mapper.ProjectTo<VisitObjectiveDto>(query), paginationParam.PageNumber, paginationParam.PageSize);

        return _iGeneralResponseMessageService.SuccessMessagePagination(data, data.TotalItems, "DataFound");
    }
    public async override Task<GeneralResponse> Edit(int id, EditVisitObjectiveDto entityEdit)
    {
        var entity = await _repo.SingleOrDefaultAsync(a => a.Id == id);
        if (entity == null)
        {
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
        }

        // Map(source, destination) copies the edit DTO onto the loaded entity and returns that
        // same instance, so Update and the save act on the row just read.
        var _mapping = _mapper.Map(entityEdit, entity);

        LogRowEdit(ref _mapping);
        _repo.Update(_mapping);
        await _repo.SaveAllAsync(false);
        return _iGeneralResponseMessageService.SuccessMessage(null, "", 200);
    }
    public async Task<GeneralResponse> VisitObjectiveList()
    {
        // Returns every active, non-deleted row, unpaged, shaped into anonymous objects with only
        // Id, NameEn and NameAr.
        var entity = await _commonUOW.VisitObjectiveRepo.GetAll(a => !a.IsDeleted && a.IsActive).Select(a => new { a.Id, a.NameEn, a.NameAr}).ToListAsync();
        return _iGeneralResponseMessageService.SuccessMessage(entity, "", 200);
    }
    public override void Filter(ref IQueryable<VisitObjective> entities, VisitObjectiveParam paginationParam)
    {

        // Starting from true means that with no criteria the result keeps only the non-deleted
        // check; LinqKit's And updates the starter in place, so its return value need not be kept.
        var predicate = PredicateBuilder.New<VisitObjective>(true);
        predicate.And(task => !task.IsDeleted);

        if (!string.IsNullOrWhiteSpace(paginationParam.NameEn))
        {
            predicate.And(task => task.NameEn.Contains(paginationParam.NameEn));
        }
        if (!string.IsNullOrWhiteSpace(paginationParam.NameAr))
        {
            predicate.And(task => task.NameAr.Contains(paginationParam.NameAr));
        }

        // Null IsActive lets active and inactive rows both through; true or false keeps only
        // matching rows.
        if (paginationParam.IsActive != null)
        {
            predicate.And(task => task.IsActive == paginationParam.IsActive.Value);
        }


        entities = entities.Where(predicate);
    }
}

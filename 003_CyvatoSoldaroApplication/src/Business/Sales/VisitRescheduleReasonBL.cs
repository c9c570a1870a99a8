/*
 * Serves paged reads and in-place edits for visit reschedule reason records, using the repository
 * the unit of work hands to the base class. Get narrows non-deleted rows with the base class's
 * Filter and Sort, since neither is overridden here, then pages a DTO projection. Edit loads a row
 * by id, copies the edit DTO onto it and saves.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using Cyvato.Soldaro.Application.Dtos.Sales;
using Cyvato.Soldaro.Application.IBusiness.Sales;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Sales.Visit;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Cyvato.Soldaro.Infrastructure.Services.Permission;

namespace Cyvato.Soldaro.Application.Business.Sales;
public class VisitRescheduleReasonBL : EntitiesBusinessCommon<VisitRescheduleReason, VisitRescheduleReasonDto, VisitRescheduleReasonEditDto, global::Application.Common.Pagination.PaginationParam>, IVisitRescheduleReasonBL

{
    private readonly ICommonUOW _commonUOW;
    public VisitRescheduleReasonBL(ICommonUOW commonUOW, IMapper mapper, ICurrentUser accessor, ILogCustom logger, IStringLocalizerCustom localizer, global::Application.IBusiness.Common.IGeneralResponseMessageService iRepositoryMessage, IClockService iClockService, IRolePermission IRolePermission, ICurrentUser currentUser) : base(commonUOW.VisitRescheduleReasonRepo, mapper, accessor, logger, localizer, iRepositoryMessage, iClockService)
    {
        _commonUOW = commonUOW;
    }

    public async override Task<GeneralResponsePagination> Get(global::Application.Common.Pagination.PaginationParam paginationParam)
    {
        var query = _repo.GetAll(task => !task.IsDeleted, p => p.Creator, m => m.LastModifier);
        Filter(ref query, paginationParam);
        Sort(ref query, paginationParam);
        // The query is still an IQueryable here, so filter, sort and projection run in the
        // database before PagedList applies PageNumber and PageSize.
        var data = await PagedList<VisitRescheduleReasonDto>
            .CreateAsync(_mapper.ProjectTo<VisitRescheduleReasonDto>(query), paginationParam.PageNumber, paginationParam.PageSize);

        return _iGeneralResponseMessageService.SuccessMessagePagination(data, data.TotalItems, "DataFound");
    }
    public async override Task<GeneralResponse> Edit(int id, VisitRescheduleReasonEditDto entityEdit)
    {
        var entity = await _repo.SingleOrDefaultAsync(a => a.Id == id);
        if (entity == null)
        {
            // An unknown id returns a localized not-found message with status 400 instead of
            // throwing.
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
        }

        // AutoMapper writes the DTO onto the entity already loaded and returns it, so the update
        // targets that row; the success reply carries no data.
        var _mapping = _mapper.Map(entityEdit, entity);

        LogRowEdit(ref _mapping);
        _repo.Update(_mapping);
        await _repo.SaveAllAsync(false);
        return _iGeneralResponseMessageService.SuccessMessage(null, "", 200);
    }
}

/*
 * Serves region lookup data as paged, filtered and sorted listings, single lookups by id, and a
 * compact id and name list for drop-downs. The constructor passes the region repository from the
 * unit of work, plus shared services, to the common base class, which supplies Sort and the fields
 * used here. Each read is built as a no-tracking query, projected to RegionDto within the query,
 * and wrapped in a general response by the message service.
 */
using Application.Common.Pagination;
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Lookup;
using Cyvato.Soldaro.Application.IBusiness.Lookup;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Microsoft.EntityFrameworkCore;
using Application.IBusiness.Common;
using LinqKit;

namespace Cyvato.Soldaro.Application.Business.Lookup;

public class RegionBL : EntitiesBusinessCommon<Region, RegionDto, RegionEditDto, RegionParam>, IRegionBL
{
    public RegionBL(
        ICommonUOW commonUOW,
        IMapper mapper,
        ICurrentUser accssor,
        ILogCustom logger,
        IStringLocalizerCustom localizer,
        IGeneralResponseMessageService iRepositoryMessage,
        IClockService iClockService) : base(commonUOW.RegionRepo, mapper, accssor, logger, localizer, iRepositoryMessage, iClockService)
    {
    }

    public override async Task<GeneralResponsePagination> Get(RegionParam paginationParam)
    {
        var list = _repo.GetAll(a => !a.IsDeleted, c => c.Creator, l => l.LastModifier).AsNoTracking();
        // Filter and Sort replace the query through ref before paging, so the page and its
        // TotalItems are taken from the filtered, ordered query.
        Filter(ref list, paginationParam);
        Sort(ref list, paginationParam);
        var page = await PagedList<RegionDto>.CreateAsync(_mapper.ProjectTo<RegionDto>(list), paginationParam.PageNumber,
            paginationParam.PageSize);
        return _iGeneralResponseMessageService.SuccessMessagePagination(page, page.TotalItems, "DataFound", 200);
    }

    public override async Task<GeneralResponse> GetByIdAsync(int id)
    {
        var list = _repo.GetAll(a => a.Id == id).AsNoTracking();
        var result = await _mapper.ProjectTo<RegionDto>(list).FirstOrDefaultAsync();
        // A missing id gives an error response with the localized notfound text and status 400
        // rather than an exception.
        if (result == null)
        {
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400, null);
        }
        else
        {
            return _iGeneralResponseMessageService.SuccessMessage(result, "", 200);
        }
    }
    public override async Task<GeneralResponse> GetDropDown()
    {
        // Only Id and the Arabic name are selected, as anonymous objects with lowercase id and
        // name members.
        var entities = await _repo.GetAll(a => !a.IsDeleted).AsNoTracking().Select(a => new { id = a.Id, name = a.NameAr }).ToListAsync();
        return _iGeneralResponseMessageService.SuccessMessage(entities, "", 200);
    }


    public override void Filter(ref IQueryable<Region> entities, RegionParam paginationParam)
    {
        // Seeding the builder with true means the predicate matches every row when no criterion is
        // set, and each supplied criterion is ANDed on; for example, NameEn "North" with IsActive
        // false keeps only inactive rows whose English name contains North.
        ExpressionStarter<Region> predicate = PredicateBuilder.New<Region>(true);
        predicate.And(ex => !ex.IsDeleted);

        if (!string.IsNullOrEmpty(paginationParam.NameAr))
        {
            predicate = predicate.And(city => city.NameAr.Contains(paginationParam.NameAr));
        }
        if (!string.IsNullOrEmpty(paginationParam.NameEn))
        {
            predicate = predicate.And(city => city.NameEn.Contains(paginationParam.NameEn));
        }
        // IsActive is nullable, and null means no active-status filter.
        if (paginationParam.IsActive != null)
        {
            predicate = predicate.And(city => city.IsActive == paginationParam.IsActive);
        }
        entities = entities.Where(predicate);
    }
}

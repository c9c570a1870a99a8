/*
 * Serves the city lookup in three ways: reading one city with its region, paging cities with their
 * region, and listing code and name pairs for drop-downs. Paging builds a query that includes the
 * region and narrows it with the overridden filter. It then orders the query with the base sort,
 * projects it to city DTOs and lets the paged list run the count and the page fetch. Every read
 * leaves out soft-deleted cities.
 */
using AutoMapper;
using Core.Common.Dto;
using Cyvato.Soldaro.Application.Dtos.Lookup;
using Cyvato.Soldaro.Application.IBusiness.Lookup;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Application.Common.Pagination;
using Application.IBusiness.Common;
using LinqKit;
using Microsoft.EntityFrameworkCore;

namespace Cyvato.Soldaro.Application.Business.Lookup
{
    public class CityBL : LookUpBusinessCommon<TbCity,CityDto,CityEditDto, PaginationParam>,ICityBL
    {
        public CityBL(ICommonUOW commonUOW, 
            IMapper mapper, 
            IGeneralResponseMessageService responseMessageService, 
            IStringLocalizerCustom localizer, 
            ICurrentUser currentUser, 
            IClockService clockService) :
            base(commonUOW.CityRepo, mapper, responseMessageService, localizer, currentUser, clockService)
        {
        }
        /// <summary>
        /// Looks the city up by its CityCode and loads its Region along with it. An unknown code
        /// gives a localized not-found error with status 400 rather than an exception.
        /// </summary>
        public override async Task<GeneralResponse> GetByIdAsync(int id)
        {
            TbCity? city = await _repo.GetByIdAsync(i => i.CityCode == id,x=>x.Region!);
            if (city == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
            }

            var cityDto = _mapper.Map<CityDto>(city);
            return _iGeneralResponseMessageService.SuccessMessage(cityDto);
        }
        public override async Task<GeneralResponsePagination> Get(PaginationParam paginationParam)
        {
            var departmentQuery = _repo.GetAll(e => !e.IsDeleted,x=>x.Region!);
            // Filter and Sort both rewrite the query through ref, so each step builds on the
            // previous one. No rows are read until the paged list executes the query.
            Filter(ref departmentQuery, paginationParam);
            Sort(ref departmentQuery, paginationParam);

            var paginationResp = await PagedList<CityDto>.CreateAsync(
                _mapper.ProjectTo<CityDto>(departmentQuery),
                paginationParam.PageNumber,
                paginationParam.PageSize);

            // The total passed here counts every matching city, not only the rows on the requested
            // page.
            return _iGeneralResponseMessageService.SuccessMessagePagination(
                paginationResp,
                paginationResp.TotalItems
            );
        }
        public async Task<GeneralResponse> GetAllDropDown()
        {
            // Loads every row that is not soft-deleted into memory, then maps each to a code
            // and name pair.
            var record = (await _repo.GetAll().Where(e => !e.IsDeleted).ToListAsync()).Select(e => new BaseCodeListDto
            {
                Code = e.CityCode!,
                Name = e.CityName!,
            }).ToList();
            // An empty table gives a successful response holding an empty list.
            return _iGeneralResponseMessageService.SuccessMessage(record);
        }
        public override void Filter(ref IQueryable<TbCity> entities, PaginationParam paginationParam)
        {
            var filterQuery = PredicateBuilder.New<TbCity>(true);
            filterQuery.And(ex => !ex.IsDeleted);

            if (!string.IsNullOrEmpty(paginationParam.FilterValue))
            {
                // The name match is added only for a non-empty filter value. With no filter value,
                // every non-deleted city passes.
                filterQuery.And(city => city.CityName.Contains(paginationParam.FilterValue));
            }

            entities = entities.Where(filterQuery);
        }
    }
}

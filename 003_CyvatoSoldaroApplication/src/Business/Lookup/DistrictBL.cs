/*
 * Serves the district lookup on the shared lookup base class, using a parameter type that can
 * carry a city id. Paged queries drop soft-deleted districts and match a filter value against the
 * district name. When a city id is given, they keep only that city's districts. A separate query
 * returns id and name pairs for one city's active districts.
 */
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Lookup;
using Cyvato.Soldaro.Application.IBusiness.Lookup;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Application.IBusiness.Common;
using LinqKit;
using Microsoft.EntityFrameworkCore;

namespace Cyvato.Soldaro.Application.Business.Lookup
{
    public class DistrictBL : LookUpBusinessCommon<TbDistrict,DistrictDto, DistrictEditDto, DistrictParam>,IDistrictBL  
    {
        public DistrictBL(ICommonUOW commonUOW, 
            IMapper mapper, 
            IGeneralResponseMessageService responseMessageService, 
            IStringLocalizerCustom localizer, 
            ICurrentUser currentUser,
            IClockService clockService) :
            base(commonUOW.DistrictRepo, mapper, responseMessageService, localizer,currentUser, clockService)
        {
        }

        public override void Filter(ref IQueryable<TbDistrict> entities, DistrictParam paginationParam)
        {
            var filterQuery = PredicateBuilder.New<TbDistrict>(true);
            filterQuery.And(district => !district.IsDeleted);

            if (!string.IsNullOrEmpty(paginationParam.FilterValue))
            {
                filterQuery.And(district => district.DistrictName.Contains(paginationParam.FilterValue));
            }
            // A null CityId skips this condition. With both values set, for example CityId 5 and
            // filter "north", only city 5's districts whose names contain "north" remain.
            if (paginationParam.CityId.HasValue)
            {
                filterQuery.And(district => district.CityCode == paginationParam.CityId);
            }

            entities = entities.Where(filterQuery);
        }
        /// <summary>
        /// Returns active, non-deleted districts of a city, each with its DistrictCode as id.
        /// </summary>
        public async Task<GeneralResponse> GtByCityId(int id)
        {
            // The projection runs in the database, so only the code and name are read. An unknown
            // city id gives an empty list, not an error.
            var record = await _repo.GetAll(a => !a.IsDeleted && a.IsActive && a.CityCode == id)
                .Select(e => new
                {
                    id = e.DistrictCode,
                    name = e.DistrictName
                }).ToListAsync();
            return _iGeneralResponseMessageService.SuccessMessage(record);
        }
    }
}

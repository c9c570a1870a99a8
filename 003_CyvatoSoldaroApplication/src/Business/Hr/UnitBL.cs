/*
 * Serves Unit records: a short id and name list of usable units, and the filter applied to paged
 * unit queries. The rest is inherited from the generic base, which is built on the unit
 * repository.
 */
using Application.IBusiness.Common;
using AutoMapper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Stores;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using LinqKit;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Application.IBusiness.Hr;
using Cyvato.Soldaro.Application.IUOW;
using Microsoft.EntityFrameworkCore;

namespace Cyvato.Soldaro.Application.Business.Hr
{
    public class UnitBL : EntitiesBusinessCommon<Unit, UnitDto, EditUnitDto, UnitParam>, IUnitBL
    {
        private readonly ICommonUOW _commonUOW;

        public UnitBL(ICommonUOW commonUOW, IMapper mapper, ICurrentUser accessor, ILogCustom logger, IStringLocalizerCustom localizer, IGeneralResponseMessageService iRepositoryMessage, IClockService iClockService)
            : base(commonUOW.UnitRepo, mapper, accessor, logger, localizer, iRepositoryMessage, iClockService)
        {
            _commonUOW = commonUOW;

        }
        /// <summary>
        /// Returns units that are not deleted and are active, as id and name pairs. The name always
        /// comes from NameAr, and NameEn is not included.
        /// </summary>
        public async Task<GeneralResponse> UnitList()
        {
            var x = await _commonUOW.UnitRepo.GetAll(a => !a.IsDeleted && a.IsActive).Select(a => new { id = a.Id, name = a.NameAr }).ToListAsync();
            return _iGeneralResponseMessageService.SuccessMessage(x, "", 200);
        }
        public override void Filter(ref IQueryable<Unit> entities, UnitParam paginationParam)
        {
            var aFilter = PredicateBuilder.New<Unit>(true);
            // Soft-deleted units are excluded in every case, so a paged query never shows them.
            aFilter.And(task => !task.IsDeleted);
            // Blank or whitespace-only names are ignored, and any other name is matched as a
            // substring of its column. For example, NameEn "box" with NameAr empty filters on
            // NameEn alone.
            if (!String.IsNullOrWhiteSpace(paginationParam.NameEn))
            {
                aFilter.And(task => task.NameEn.Contains(paginationParam.NameEn));
            }
            if (!String.IsNullOrWhiteSpace(paginationParam.NameAr))
            {
                aFilter.And(task => task.NameAr.Contains(paginationParam.NameAr));
            }
            // A null IsActive leaves both active and inactive units in the result.
            if (paginationParam.IsActive != null)
            {
                aFilter.And(task => task.IsActive == paginationParam.IsActive);
            }


            entities = entities.Where(aFilter);
        }
    }

}

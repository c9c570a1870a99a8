/*
 * Provides the business logic for position names on top of the shared generic entity base, which
 * gets the position-name repository from the unit of work. It adds a lightweight list of active,
 * non-deleted names for lookups and replaces the base query filter with one built from the
 * pagination parameters.
 */
using AutoMapper;
using Cyvato.Soldaro.Application.Business.Lookup;
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Application.IBusiness.Hr;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.IBusiness.Common;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Data;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Application.IBusiness.Common;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Cyvato.Soldaro.Application.Business.Hr
{
    public class PositionNameBL : EntitiesBusinessCommon<PositionName, PositionNameDto, EditPositionNameDto, PositionNameParam>,
                                         IPositionNameBL
    {

        /// <summary>
        /// Kept for the lookup list, which queries the position-name repository through the unit of
        /// work rather than the base repository field.
        /// </summary>
        private readonly ICommonUOW _commonUOW;
        public PositionNameBL(ICommonUOW commonUOW, IMapper mapper, ICurrentUser accessor, ILogCustom logger, IStringLocalizerCustom localizer, IGeneralResponseMessageService iRepositoryMessage, IClockService iClockService) : base(commonUOW.PositionNameRepo, mapper, accessor, logger, localizer, iRepositoryMessage, iClockService)
        {
            _commonUOW = commonUOW;
        }
        public async Task<GeneralResponse> PositionNamesList()
        {
            // Only rows that are both not deleted and active are listed, projected to the id and
            // the English and Arabic names so that no other columns are loaded.
            var entities = await _commonUOW.PositionNameRepo.GetAll(a => !a.IsDeleted && a.IsActive).Select(a => new { a.Id, a.NameEn, a.NameAr }).ToListAsync();
            return _iGeneralResponseMessageService.SuccessMessage(entities);
        }
        public override void Filter(ref IQueryable<PositionName> entities, PositionNameParam paginationParam)
        {
            // The predicate starts as true and each supplied parameter is ANDed on, so omitted or
            // blank filters add nothing. For example, NameEn "Man" with IsActive false keeps only
            // non-deleted, inactive rows whose English name contains "Man".
            var predicate = PredicateBuilder.New<PositionName>(true);
            predicate = predicate.And(task => !task.IsDeleted);

            if (!string.IsNullOrWhiteSpace(paginationParam.NameEn)) { predicate = predicate.And(task => task.NameEn.Contains(paginationParam.NameEn)); }
            if (!string.IsNullOrWhiteSpace(paginationParam.NameAr)) { predicate = predicate.And(task => task.NameAr.Contains(paginationParam.NameAr)); }
            if (paginationParam.IsActive.HasValue) { predicate = predicate.And(task => task.IsActive == paginationParam.IsActive.Value); }

            entities = entities.Where(predicate);
        }

    }
}

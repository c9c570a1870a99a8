/*
 * Serves team-employee assignment lookups on top of the shared lookup base class and overrides two
 * of its steps. GetByIdAsync fetches one assignment by its code, loads the related employee and
 * team with it, and maps it to the DTO. Filter narrows the query the base passes in by building
 * one AND-combined predicate from whichever filter fields are set.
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
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;
using Application.IBusiness.Common;
using LinqKit;


namespace Cyvato.Soldaro.Application.Business.Lookup
{
    public class TeamEmployeeBL : LookUpBusinessCommon<TbTeamEmployee, TeamEmployeeDto, TeamEmployeeEditDto, TeamEmployeeParam>, ITeamEmployeeBL
    {
        /// <summary>
        /// Kept so that GetByIdAsync can query the team-employee repository directly with its
        /// related entities.
        /// </summary>
        private readonly ICommonUOW _commonUOW;

        public TeamEmployeeBL(ICommonUOW commonUOW, IMapper mapper, IGeneralResponseMessageService responseMessageService, IStringLocalizerCustom localizer, ICurrentUser currentUser, IClockService clockService)
            : base(commonUOW.TeamEmployeeRepo, mapper, responseMessageService, localizer, currentUser, clockService)
        {
            _commonUOW = commonUOW;
        }

        public override async Task<GeneralResponse> GetByIdAsync(int id)
        {
            // Matches on TeamEmployeeCode and loads the employee and team navigations with the
            // row, so the mapping has them available.
            var entity = await _commonUOW.TeamEmployeeRepo.GetByIdAsync(i => i.TeamEmployeeCode == id, x => x.EmployeeCodeNavigation, t => t.TeamCodeNavigation);
            // An unknown code returns a localized not-found error with status 400 and no payload
            // instead of throwing.
            if (entity == null) { return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400, null); }

            var _dto = _mapper.Map<TeamEmployeeDto>(entity);
            return _iGeneralResponseMessageService.SuccessMessage(_dto);
        }
        /// <summary>
        /// Replaces the caller's query through ref. Fields left null or empty add no condition, so
        /// an empty parameter object returns every row.
        /// </summary>
        public override void Filter(ref IQueryable<TbTeamEmployee> entities, TeamEmployeeParam filterParam)
        {
            // The predicate starts as true, so it accepts every row until a condition is added.
            var expr = PredicateBuilder.New<TbTeamEmployee>(true);

            if (filterParam.TeamCode.HasValue)
            {

                expr = expr.And(e => e.TeamCode == filterParam.TeamCode);
            }

            if (filterParam.EmployeeCode.HasValue)
            {

                expr = expr.And(e => e.EmployeeCode == filterParam.EmployeeCode);
            }

            if (!string.IsNullOrEmpty(filterParam.TeamName))
            {
                // Does a substring match on the related team's name, not on a column of the
                // assignment itself.
                expr = expr.And(e => e.TeamCodeNavigation.TeamName.Contains(filterParam.TeamName));
            }

            if (!string.IsNullOrEmpty(filterParam.EmployeeName))
            {
                expr = expr.And(e => e.EmployeeCodeNavigation.EmployeeName.Contains(filterParam.EmployeeName));
            }

            if (filterParam.IsResponsible.HasValue)
            {
                expr = expr.And(e => e.IsResponsible == filterParam.IsResponsible);
            }

            // Applies only when both bounds are given, and keeps assignments whose whole period
            // lies inside them. With bounds of day 1 to day 30, an assignment from day 5 to day 20
            // passes, while one from day 25 to day 35 does not.
            if (filterParam.DateFrom.HasValue && filterParam.DateTo.HasValue)
            {
                expr = expr.And(e => e.DateTo <= filterParam.DateTo.Value && e.DateFrom >= filterParam.DateFrom.Value);
            }

            if (filterParam.IsActive.HasValue)
            {
                expr = expr.And(e => e.IsActive == filterParam.IsActive);
            }

            entities = entities.Where(expr);

        }
    }
}

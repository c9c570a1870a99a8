/*
 * Manages team targets and enforces at most one target per team for any period. Register and Edit
 * both confirm the team exists through the unit of work's team repository. They then reject the
 * request if another target of that team overlaps the new dates, and only after that map the DTO
 * onto an entity and save it. Filter narrows a team-target query, including by the team's name
 * through the Team navigation, and Sort orders it by a member named at runtime.
 */
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Application.IBusiness.CRM.Review;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Exceptions;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using LinqKit;
using Microsoft.AspNetCore.Http;
using System;
using Microsoft.EntityFrameworkCore;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;

namespace Cyvato.Soldaro.Application.Business.CRM.Review
{
    public class TeamTargetBL : EntitiesBusinessCommon<TeamTarget, TeamTargetDto, TeamTargetEditDto, TeamTargetParam>
               , ITeamTargetBL
    {
        /// <summary>
        /// Kept alongside the base repository because validation needs TeamRepo as well as
        /// TeamTargetRepo.
        /// </summary>
        private readonly ICommonUOW _commonUOW;

        public TeamTargetBL(ICommonUOW commonUOW /* Your Direct Dependencies */,
                                          AutoMapper.IMapper mapper, ICurrentUser accssor, ILogCustom logger, IStringLocalizerCustom localizer, global::Application.IBusiness.Common.IGeneralResponseMessageService iRepositoryMessage, IClockService iClockService) :
                                          base(commonUOW.TeamTargetRepo /* Initialization of base entity object*/,
                                                mapper, accssor, logger, localizer, iRepositoryMessage, iClockService)
        {
            _commonUOW = commonUOW;
        }
        /// <summary>
        /// Every failure comes back as a 400 response rather than an exception: a missing team, an
        /// overlapping target, or any exception thrown while checking or saving, whose message is
        /// returned as is.
        /// </summary>
        public override async Task<GeneralResponse> Register(TeamTargetEditDto TRegister)
        {
            try
            {

                var team = _commonUOW.TeamRepo.GetById(TRegister.TeamId);
                if (team == null)
                {
                    return _iGeneralResponseMessageService.ErrorMessage(_localizer["teamNotFound"], StatusCodes.Status400BadRequest);
                }

                // A clash is any existing target for the same team whose period overlaps the
                // new period, compared by date with time ignored. Example: a new target for 1–31
                // Mar is rejected if an existing one covers 5–10 Mar, and also if one covers 25 Feb–5
                // Mar.
                TeamTarget? exist = await _commonUOW.TeamTargetRepo.GetByIdAsync(a => a.TeamId == TRegister.TeamId && a.DateFrom.Date <= TRegister.DateTo.Date
                && a.DateTo.Date >= TRegister.DateFrom.Date);
                if (exist != null)
                {
                    return _iGeneralResponseMessageService.ErrorMessage(_localizer["teamHasTargetInSamePeriod"], StatusCodes.Status400BadRequest);
                }
                // Reached only once both checks pass; the entity is handed to LogRowRegister by
                // reference before it is added, and nothing is written until SaveAllAsync.
                var entity = _mapper.Map<TeamTarget>(TRegister);

                LogRowRegister(ref entity);
                _repo.Add(entity);
                await _repo.SaveAllAsync();
                return _iGeneralResponseMessageService.SuccessMessage();
            }
            catch (Exception EX)
            {
                return _iGeneralResponseMessageService.ErrorMessage(EX.Message, StatusCodes.Status400BadRequest);
            }
        }

        /// <summary>
        /// Unlike Register, Edit has no try/catch, so exceptions from the lookups or the save reach
        /// the caller instead of becoming a 400 response.
        /// </summary>
        public override async Task<GeneralResponse> Edit(int id, TeamTargetEditDto entityEdit)
        {
            TeamTarget entity = await _repo.GetByIdAsync(id);

            if (entity == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], StatusCodes.Status400BadRequest);
            }
            var team = _commonUOW.TeamRepo.GetById(entityEdit.TeamId);
            if (team == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["teamNotFound"], StatusCodes.Status400BadRequest);
            }

            // Same overlap rule as Register, but the row being edited is excluded by id, so it
            // never clashes with itself. Example: moving target 7 from 1–31 Mar to 1–15 Mar passes
            // even though the stored row still covers 1–31 Mar.
            TeamTarget? exist = await _commonUOW.TeamTargetRepo.GetAll(a => a.Id != id && a.TeamId == entityEdit.TeamId && a.DateFrom.Date <= entityEdit.DateTo.Date
                && a.DateTo.Date >= entityEdit.DateFrom.Date).FirstOrDefaultAsync();
            if (exist != null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["teamHasTargetInSamePeriod"], StatusCodes.Status400BadRequest);
            }
            // This Map overload writes the DTO values into the already loaded entity instead of
            // creating a new one, so the tracked instance is the one Update and SaveAllAsync
            // persist.
            var target = _mapper.Map(entityEdit, entity);
            LogRowEdit(ref target);
            _repo.Update(target);
            await _repo.SaveAllAsync();
            return _iGeneralResponseMessageService.SuccessMessage();
        }
        public override void Filter(ref IQueryable<TeamTarget> entities, TeamTargetParam paginationParam)
        {
            ExpressionStarter<TeamTarget> predicate = PredicateBuilder.New<TeamTarget>(true);

            if (!string.IsNullOrEmpty(paginationParam.TeamName))
            {
                predicate = predicate.And(t => t.Team.TeamName.Contains(paginationParam.TeamName));
            }

            // A nullable criterion counts only when it is neither null nor default. The dates keep
            // targets whose period overlaps the window: with DateTo 20 Mar, a target starting 25
            // Mar is dropped and one starting 18 Mar stays.
            if (paginationParam.DateFrom != null)
            {
                if (paginationParam.DateFrom != default)
                {
                    predicate = predicate.And(t => t.DateTo >= paginationParam.DateFrom);
                }
            }
            if (paginationParam.DateTo != null)
            {
                if (paginationParam.DateTo != default)
                {
                    predicate = predicate.And(t => t.DateFrom <= paginationParam.DateTo);
                }
            }
            // Only a positive cost filters, and it must match exactly.
            if (paginationParam.Cost != null)
            {
                if (paginationParam.Cost > 0)
                {
                    predicate = predicate.And(t => t.Cost == paginationParam.Cost);
                }
            }
            if (!string.IsNullOrEmpty(paginationParam.Note))
            {
                predicate = predicate.And(t => t.Note.Contains(paginationParam.Note));
            }

            entities = entities.Where(predicate);
        }
        /// <summary>
        /// Sorts only when both FilterType and SortType are set; "asc" in any case sorts ascending,
        /// and any other value sorts descending. FilterType must name a member of TeamTarget such
        /// as DateFrom, or PropertyOrField throws. The generic method is closed over TeamTarget and
        /// that member's type, for example DateTime for DateFrom.
        /// </summary>
        public override void Sort(ref IQueryable<TeamTarget> entities, TeamTargetParam paginationParam)
        {
            if (!string.IsNullOrEmpty(paginationParam.FilterType) && !string.IsNullOrEmpty(paginationParam.SortType))
            {
                // Create parameter expression
                var parameter = Expression.Parameter(typeof(TeamTarget), "x");

                // Create member expression for the sorting property
                var memberExpression = Expression.PropertyOrField(parameter, paginationParam.FilterType);

                // Create lambda expression
                var lambda = Expression.Lambda(memberExpression, parameter);

                // Dynamically call the appropriate OrderBy or OrderByDescending method
                string methodOrder = paginationParam.SortType.ToLower() == "asc" ? "OrderBy" : "OrderByDescending";

                // We use reflection to get the generic OrderBy or OrderByDescending method
                var method = typeof(Queryable).GetMethods()
                    .Where(m => m.Name == methodOrder && m.GetParameters().Length == 2)
                    .Single()
                    .MakeGenericMethod(typeof(TeamTarget), memberExpression.Type);

                // Invoke the method dynamically
                entities = (IQueryable<TeamTarget>)method.Invoke(null, new object[] { entities, lambda });
            }
        }
    }
}

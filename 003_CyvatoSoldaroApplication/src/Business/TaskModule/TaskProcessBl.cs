/*
 * Provides TaskProcess business operations by inheriting the generic entity logic of its base and
 * handing it the TaskProcess repository from the unit of work. The only customization is the query
 * filter, which keeps rows that are not soft-deleted and, when a search term is given, rows whose
 * names, colors or icon contain it.
 */
using Application.Common;
using Application.Common.Pagination;
using Application.IBusiness.Common;
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Job;
using Cyvato.Soldaro.Application.IBusiness.Job;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using LinqKit;

namespace Cyvato.Soldaro.Application.Business.TaskModule
{
    public class TaskProcessBL : EntitiesBusinessCommon<TaskProcess, TaskProcessGetDto, TaskProcessEditDto, PaginationParam>, ITaskProcessBL
    {
        public TaskProcessBL(ICommonUOW commonUOW, IMapper mapper, ICurrentUser accssor, ILogCustom logger, IStringLocalizerCustom localizer,
          IGeneralResponseMessageService iRepositoryMessage, IClockService iClockService) : base(commonUOW.TaskProcessRepo, mapper, accssor, logger, localizer, iRepositoryMessage, iClockService)
        {
        }
        public override void Filter(ref IQueryable<TaskProcess> entities, PaginationParam paginationParam)
        {


            // Starting the predicate as true lets each And call narrow it instead of rejecting
            // every row.
            var predicate = PredicateBuilder.New<TaskProcess>(true);
            predicate.And(ex => !ex.IsDeleted);
            // With a null or empty term, only the soft-delete condition applies.
            if (!string.IsNullOrEmpty(paginationParam.FilterValue))
            {
                // A row matches if any of the five text fields contains the term, e.g. "red"
                // matches Color "dark red".
                predicate.And(taskProcess => taskProcess.ArabicName.Contains(paginationParam.FilterValue) ||
                taskProcess.EnglishName.Contains(paginationParam.FilterValue) || taskProcess.ClassColor.Contains(paginationParam.FilterValue)
                || taskProcess.Icon.Contains(paginationParam.FilterValue)|| taskProcess.Color.Contains(paginationParam.FilterValue));
            }

            // Reassigning through ref hands the caller the narrowed query.
            entities = entities.Where(predicate);
        }
      

    }
}

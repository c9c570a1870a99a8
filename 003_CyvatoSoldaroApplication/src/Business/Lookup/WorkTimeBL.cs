/*
 * Provides work-time lookups on the shared lookup base class and overrides only the filter step,
 * which uses the generic pagination parameters.
 */
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Lookup;
using Cyvato.Soldaro.Application.IBusiness.Lookup;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Application.IBusiness.Common;
using Application.Common.Pagination;


namespace Cyvato.Soldaro.Application.Business.Lookup
{
    public class WorkTimeBL : LookUpBusinessCommon<TbWorkTime, WorkTimeDto, WorkTimeEditDto, PaginationParam>, IWorkTimeBL
    {
        public WorkTimeBL(ICommonUOW commonUOW, IMapper mapper, IGeneralResponseMessageService responseMessageService, IStringLocalizerCustom localizer, ICurrentUser currentUser, IClockService clockService)
            : base(commonUOW.WorkTimeRepo, mapper, responseMessageService, localizer, currentUser, clockService)
        {
        }

        public override void Filter(ref IQueryable<TbWorkTime> entities, PaginationParam paginationParam)
        {

            // Starts as always-true, so each condition added below can only narrow the result.
            var expr = LinqKit.PredicateBuilder.New<TbWorkTime>(true);

            // Deleted work times are excluded on every call, whether or not a filter value is
            // given.
            expr.And(workTime => !workTime.IsDeleted);

            if (!string.IsNullOrEmpty(paginationParam.FilterValue))
            {
                // Only the search text is trimmed, so " 8-4 " matches a stored value containing
                // "8-4". The stored WorkTime value is compared as it is.
                expr = expr.And(workTime => workTime.WorkTime.Contains(paginationParam.FilterValue.Trim()));
            }

            // Overwrites the caller's query through ref.
            entities = entities.Where(expr);
        }
    }
}

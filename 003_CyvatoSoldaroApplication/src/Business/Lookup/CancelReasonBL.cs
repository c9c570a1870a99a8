/*
 * Supplies the business logic for the cancel-reason lookup. It ties the shared lookup base class
 * to the cancel-reason repository and DTOs, and overrides only the filtering step for paged
 * queries. The filter always hides soft-deleted rows. When a filter value is given, it keeps only
 * rows whose name contains that value.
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
    public class CancelReasonBL : LookUpBusinessCommon<TbCancelReason, CancelReasonDto,CancelReasonEditDto, PaginationParam>, ICancelReasonBL
    {
        public CancelReasonBL(ICommonUOW commonUOW, IMapper mapper,
            IGeneralResponseMessageService responseMessageService, IStringLocalizerCustom localizer,
            ICurrentUser currentUser, IClockService clockService) :
            base(commonUOW.CancelReasonRepo, mapper, responseMessageService, localizer,currentUser, clockService)
        {
        }

        /// <summary>
        /// Narrows the query through the ref parameter, so the caller's variable is replaced by the
        /// filtered query. Nothing is sent to the database here.
        /// </summary>
        public override void Filter(ref IQueryable<TbCancelReason> entities, PaginationParam paginationParam)
        {
            var filterQuery = PredicateBuilder.New<TbCancelReason>(true);
            // LinqKit's And updates the builder in place, so its return value need not be kept.
            filterQuery.And(cr => !cr.IsDeleted);

            if (!string.IsNullOrEmpty(paginationParam.FilterValue))
            {
                filterQuery.And(cr => cr.CancelReasonName.Contains(paginationParam.FilterValue));
            }

            entities = entities.Where(filterQuery);
        }
    }
}

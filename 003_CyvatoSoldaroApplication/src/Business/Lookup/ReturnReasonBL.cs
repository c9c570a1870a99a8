/*
 * Holds the business logic for return-reason lookups on top of the shared lookup base class,
 * handing it the return-reason repository from the unit of work. Its override narrows a query to
 * rows not marked deleted and, when a filter value is given, to rows whose ReturnReasonName
 * contains that value.
 */
using Application.Common.Pagination;
using Application.IBusiness.Common;
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Lookup;
using Cyvato.Soldaro.Application.IBusiness.Lookup;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using LinqKit;

namespace Cyvato.Soldaro.Application.Business.Lookup;

public class ReturnReasonBL : LookUpBusinessCommon<TbReturnReason, ReturnReasonDto, ReturnReasonEditDto, PaginationParam>, IReturnReasonBL
{
    public ReturnReasonBL(ICommonUOW commonUOW, IMapper mapper, IGeneralResponseMessageService responseMessageService, IStringLocalizerCustom localizer, ICurrentUser currentUser, IClockService clockService) 
        : base(commonUOW.ReturnReasonRepo, mapper, responseMessageService, localizer, currentUser, clockService)
    {
    }

    public override void Filter(ref IQueryable<TbReturnReason> entities, PaginationParam paginationParam)
    {
        // The true seed keeps every row that passes the other conditions when no filter value is
        // supplied.
        ExpressionStarter<TbReturnReason> predicate = PredicateBuilder.New<TbReturnReason>(true);
        predicate.And(returnReason => !returnReason.IsDeleted);

        if (!string.IsNullOrEmpty(paginationParam.FilterValue))
        {
            predicate = predicate.And(returnReason => returnReason.ReturnReasonName.Contains(paginationParam.FilterValue));
        }

        // The caller's query is replaced through ref rather than returned.
        entities = entities.Where(predicate);
    }
}

/*
 * Visit cancel reason contract that adds no members and takes every IEntitiesBusinessCommon
 * member, paged with PaginationParam.
 */
using Application.Common.Pagination;
using Cyvato.Soldaro.Application.Dtos.Sales;
using Cyvato.Soldaro.Core.Entities.Sales.Visit;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Application.IBusiness.Sales
{
    public interface IVisitCancelReasonBL : IEntitiesBusinessCommon<VisitCancelReason, VisitCancelReasonDto, VisitCancelReasonEditDto, PaginationParam>
    {
    }
}

/*
 * Order target contract that adds no members and takes all of IEntitiesBusinessCommon for the
 * OrderTarget entity.
 */
using Cyvato.Soldaro.Application.Dtos.Order;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Application.IBusiness.CRM.Review
{
    public interface IOrderTargetBL : IEntitiesBusinessCommon<OrderTarget, OrderTargetDto, OrderTargetEditDto, OrderTargetParam>
    {
    }
}

/*
 * Store item unit contract that adds no members and inherits IEntitiesBusinessCommon for the
 * StoreItemUnit entity.
 */
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Core.Entities.Stores;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Application.IBusiness.Hr
{
    public interface IStoreItemUnitBL : IEntitiesBusinessCommon<StoreItemUnit, StoreItemUnitDto, EditStoreItemUnitDto, StoreItemUnitParam>
    {
    }
}

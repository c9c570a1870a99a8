/*
 * Store contract that adds no members and inherits the IEntitiesBusinessCommon members for the
 * Store entity.
 */
using Cyvato.Soldaro.Application.Dtos.Store;
using Cyvato.Soldaro.Core.Entities.Stores;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Application.IBusiness.CRM.Review
{
    public interface IStoreBL : IEntitiesBusinessCommon<Store, StoreDto, EditStoreDto, StoreParam>
    {
    }
}

/*
 * Store item contract over the shared entity operations, plus a synchronous, parameterless
 * StoreItemList query.
 */
using Cyvato.Soldaro.Application.Dtos.Store;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Stores;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Application.IBusiness.CRM.Review
{
    public interface IStoreItemBL : IEntitiesBusinessCommon<StoreItem, StoreItemDto, EditStoreItemDto, StoreItemParam>
    {
        GeneralResponse StoreItemList();
    }
}

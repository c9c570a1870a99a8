/*
 * Price list contract adding units looked up by order id, an item unit update by list id, and a
 * batch edit of detail rows.
 */
using Cyvato.Soldaro.Application.Dtos.Finance;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Application.IBusiness.Finance
{
    public interface IPriceListMasterBL : IEntitiesBusinessCommon<PriceListMaster, PriceListMasterGetDto, PriceListMasterEditDto, PriceListMasterParam>
    {
        Task<GeneralResponse> GetPriceListWithUnits(int orderId);
        Task<GeneralResponse> UpdatePriceListItemUnit(int listId);
        /// <summary>
        /// Takes a list, so several detail rows go in one call.
        /// </summary>
        Task<GeneralResponse> EditPriceListItem(List<PriceListDetailEditDto> priceListDetailEditDto);
    }
}

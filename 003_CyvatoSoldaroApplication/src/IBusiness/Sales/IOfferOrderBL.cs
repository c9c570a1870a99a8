/*
 * Extends the common entity contract for OfferOrderMaster with cancel, status change, quantity and
 * truck updates, history, lookups, counts and printing. The lookup methods turn group, client and
 * item-group selections into the next list, and history and lookups are synchronous. Printing
 * returns raw report bytes rather than a response wrapper.
 */
using Cyvato.Soldaro.Application.Dtos.Sales;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Application.IBusiness.Sales
{
    public interface IOfferOrderBL : IEntitiesBusinessCommon<OfferOrderMaster, OfferOrderDto, EditOfferOrderDto, OfferOrderParam>
    {
        Task<GeneralResponse> CancelOrderAsync(CancelOfferOrderDto dto);
        Task<GeneralResponse> ChangeStatus(ChangeStatusDto dto);
        GeneralResponse GetHistoryByOfferOrderId(int offerOrderId);
        GeneralResponse OfferOrderLookups();
        /// <summary>
        /// Each of these three takes a list of ids, so several selections are resolved in one call.
        /// </summary>
        GeneralResponse GetClientsBasedGroup(List<int> groupIds);
        GeneralResponse GetClientLocationBasedOnClient(List<int> clientIds);
        GeneralResponse GetItemBasedOnItemGroup(List<int> itemGroupIds);
        Task<GeneralResponse> SaveQuantity(UpdateQuantityDto dto);
        Task<GeneralResponse> OfferOrderCount();
        Task<GeneralResponse> UpdateTruck(UpdateTruckDto dto);
        Task<GeneralResponse> GetTrucks(TruckGetParam param);
        Task<GeneralResponse> GetAssignSalesOrder();
        Task<GeneralResponse> GetOrderDetail(int id);
        Task<GeneralResponse> GetOfferOrderStoreCount();
        Task<GeneralResponse> RequestChangeQuantity(RequestChangeQuantityDto dto);
        Task<byte[]> PrintSalesOrder(int id);
        Task<byte[]> PrintStoreReport(int id);
    }
}

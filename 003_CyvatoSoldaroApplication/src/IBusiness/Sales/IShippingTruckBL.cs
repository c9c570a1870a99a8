/*
 * Extends the common entity contract for ShippingTruck, with its DTO, edit DTO and param types, by
 * adding one extra call that lists trucks.
 */
using Cyvato.Soldaro.Application.Dtos.Sales;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Application.IBusiness.Sales
{
    public interface IShippingTruckBL : IEntitiesBusinessCommon<ShippingTruck, ShippingTruckDto, EditShippingTruckDto, ShippingTruckParam>
    {
        Task<GeneralResponse> ShippingTruckList();
    }
}

/*
 * Declares order-assignment queries with no shared base. The paged calls take OrderAssignedParam,
 * and single-order calls take OrderTrackerParam.
 */
using Cyvato.Soldaro.Application.Dtos.Order;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using Cyvato.Soldaro.Core.IBusiness.Common;
using System.Threading.Tasks;

namespace Cyvato.Soldaro.Application.IBusiness.Order;

public interface IOrderAssignBL 
{
    Task<GeneralResponsePagination> Get(OrderAssignedParam paginationParam);
    Task<GeneralResponse> GetById(OrderTrackerParam dto);
    Task<GeneralResponsePagination> GetMappAsignedOrder(OrderAssignedParam paginationParam);
    Task<GeneralResponse> GetOrderLocation(OrderTrackerParam dto);
}

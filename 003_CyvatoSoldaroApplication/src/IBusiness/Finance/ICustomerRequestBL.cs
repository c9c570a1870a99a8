/*
 * Customer request contract extending the shared entity operations with parameterless activation,
 * lookup and count calls and a Send call keyed by id.
 */
using Cyvato.Soldaro.Application.Dtos.CustomerRequest;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Customers;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Application.IBusiness.Finance
{
    public interface ICustomerRequestBL : IEntitiesBusinessCommon<CustomerRequest, CustomerRequestGetDto, CustomerRequestEditDto, CustomerRequestParam>
    {
        Task<GeneralResponse> ActivatePendingAgents();
        Task<GeneralResponse> GetLookups();
        Task<GeneralResponse> Send(int id);
        Task<GeneralResponse> GetRequestCount();
    }
}

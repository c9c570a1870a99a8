/*
 * Extends the common entity contract for RequestPersonSales with lookups, a limit update, a count,
 * a detail view and Send by id. GetRequestLookups is the only synchronous addition.
 */
using Cyvato.Soldaro.Application.Dtos.Sales;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Core.IBusiness.Common;


namespace Cyvato.Soldaro.Application.IBusiness.Sales
{
    public interface IRequestPersonSalesBL : IEntitiesBusinessCommon<RequestPersonSales, RequestPersonSalesGetDto, RequestPersonSalesEditDto, RequestPersonSalesParam>
    {
        GeneralResponse GetRequestLookups();
        Task<GeneralResponse> UpdateLimitDto(UpdateLimitDto UpdateLimitDto);
        Task<GeneralResponse> GetRequestCount();
        Task<GeneralResponse> ViewRequest(int id);
        Task<GeneralResponse> Send(int id);
    }
}

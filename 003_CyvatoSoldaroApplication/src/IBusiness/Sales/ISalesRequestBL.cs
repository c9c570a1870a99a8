/*
 * Extends the common entity contract for SalesRequestMaster with a count, lookups, a status
 * change, order detail, Send by id and a printed report returned as raw bytes. Only the lookups
 * call is synchronous.
 */
using Cyvato.Soldaro.Application.Dtos.Sales;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Application.IBusiness.Sales
{
    public interface ISalesRequestBL : IEntitiesBusinessCommon<SalesRequestMaster, SalesRequestDto, EditSalesRequestDto, SalesRequestParam>
    {
        Task<GeneralResponse> SalesRequestCount();
        GeneralResponse SalesRequestLookups();
        Task<byte[]> PrintReport(int id);
        Task<GeneralResponse> ChangeStatus(ChangeRequestStatusDto dto);
        Task<GeneralResponse> GetOrderDetail(int id);
        Task<GeneralResponse> Send(int id);
    }
}

/*
 * Extends the common entity contract for SalesOrderReceivedMaster with a paged truck-assignment
 * listing, a status change through ChangeTrunckStatusDto, and printing by id that returns report
 * bytes.
 */
using Cyvato.Soldaro.Application.Dtos.Sales;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Application.IBusiness.Sales
{
    public interface IOrderReceivedBL : IEntitiesBusinessCommon<SalesOrderReceivedMaster, GetSalesOrderReceivedMasterDto, EditSalesOrderReceivedMasterDto, OrderReceivedMasterParam>
    {
        Task<GeneralResponsePagination> OrderAssignTrunk(OrderReceivedMasterParam dto);
        Task<GeneralResponse> ChangeStatus(ChangeTrunckStatusDto dto);
        Task<byte[]> PrintOrderReceived(int id);



    }
}

/*
 * Stocking contract built on StockingMaster operations; detail rows are added in a batch under a
 * master chosen by id.
 */
using Cyvato.Soldaro.Application.Dtos.Store;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Stores;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Application.IBusiness.CRM.Review
{
    public interface IStockBL : IEntitiesBusinessCommon<StockingMaster, StockingMasterDto, StockingMasterEditDto, StockParam>
    {
        Task<GeneralResponse> AddDetailsToMaster(int stockingMasterId, List<StockingDetailEditDto> detailDto);
        /// <summary>
        /// Details of one master are paged through StockDetailParam.
        /// </summary>
        Task<GeneralResponsePagination> GetByIdAsync(int id, StockDetailParam paginationParam);
    }
}

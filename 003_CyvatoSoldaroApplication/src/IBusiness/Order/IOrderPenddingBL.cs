/*
 * Declares queries over pending orders: a call history by id, a count, and paged listings of
 * pending and recall-pending orders that share the OrderPendingParam filter.
 */
using Cyvato.Soldaro.Application.Dtos.Order;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.IBusiness.Common;




namespace Cyvato.Soldaro.Application.IBusiness.Order
{
    public interface IOrderPenddingBL
    {
        Task<GeneralResponse> GetCallHistory(int Id);
        Task<GeneralResponsePagination> GetPendingOrder(OrderPendingParam paginationParam);
        Task<GeneralResponsePagination> GetPendingRecallOrder(OrderPendingParam paginationParam);
        Task<GeneralResponse> GetCountPending();
    }
}

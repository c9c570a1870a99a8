/*
 * Declares the order business contract: registering and updating pending and regular orders,
 * lifecycle steps (SureOrder, AssignOrder, RemoveAssign, ReopenOrder, CancelOrder, GoLead,
 * SaveNoAnswer), lookups, timelines and dashboard chart queries. Most members are asynchronous and
 * wrap results in GeneralResponse, while paged listings return GeneralResponsePagination. A few
 * members are synchronous, and GetChartData and GetCityWithOrdersAndTeams return their own types
 * instead of a wrapper.
 */
using Cyvato.Soldaro.Application.Dtos.Order;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.IBusiness.Common;




namespace Cyvato.Soldaro.Application.IBusiness.Order
{
    public interface IOrderBL
    {
        /// <summary>
        /// Only this registration path is asynchronous and takes PendingEditDto; RegisterNewOrder
        /// and UpdateOrder are synchronous and share OrderEditDto.
        /// </summary>
        Task<GeneralResponse> RegisterPendingOrder(PendingEditDto TRegister);
        GeneralResponse RegisterNewOrder(OrderEditDto TRegister);
        GeneralResponse UpdateOrder(OrderEditDto TUpdate);
        Task<GeneralResponse> ChangeTeamStatus(ChangeTeamStatusDto entityEdit);
        Task<GeneralResponse> GetOrderTimeline(int id);
        Task<GeneralResponse> GetById(int id);
        Task<GeneralResponse> GetOrderDetailsAsync(int orderCode);
        Task<GeneralResponse> OrderLookUp();
        GeneralResponse GetDistrictByCity(int cityCode);
        DailyOrderChart GetChartData(OrderStatisticFilterParams filterParams);
        Task<GeneralResponse> UpdateCallCounterAsync(int pendingCode);
        Task<GeneralResponsePagination> Get(OrderParam paginationParam);
        GeneralResponse GetServicesByCategory(List<int> serviceCategoryCodes);
        Task<GeneralResponsePagination> GetOrdersByReview(ReviewFilterParam reviewFilterParam);
        Task<GeneralResponse> GetAvailableTime(AvailableTimeParam availableTimeParam);
        Task<GeneralResponsePagination> GetAfterSale(OrderParam paginationParam);
        Task<GeneralResponse> GetTotalOrderSummaryChart(OrderStatisticFilterParams filterParams);
        Task<GeneralResponse> GetTotalOrderTableSummaryChart(OrderStatisticFilterParams filterParams);
        Task<GeneralResponse> GetChartLookup();
        Task<GeneralResponse> GetTimeAvailableLookup();
        /// <summary>
        /// SureOrder and AssignOrder each have a RollBack counterpart that takes the same kind of
        /// int id.
        /// </summary>
        Task<GeneralResponse> SureOrder(int id);
        Task<GeneralResponse> SureOrderRollBack(int id);
        Task<GeneralResponse> AssignOrder(int id);
        Task<GeneralResponse> RemoveAssign(int id);
        Task<GeneralResponse> AssignOrderRollBack(int id);
        Task<GeneralResponse> ReopenOrder(ReopenOrderDto reopenOrderDto);
        Task<GeneralResponse> CancelOrder(CancelOrderDto reopenOrderDto);
        Task<GeneralResponse> GoLead(int id);
        Task<GeneralResponse> SaveNoAnswer(int id);
        Task<GeneralResponse> SaveLocationAsync(OrderLocationDto dto);
        /// <summary>
        /// Returns object, so callers must know the runtime shape of the result; the only filter is
        /// a single DateTime.
        /// </summary>
        object GetCityWithOrdersAndTeams(DateTime CreatedDate);
        Task<GeneralResponse> OrderCount();
    }
}

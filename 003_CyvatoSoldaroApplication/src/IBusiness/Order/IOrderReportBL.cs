/*
 * Declares order reporting queries: cities with orders and teams for invoicing, filtered by
 * OrderFilterParams, and lookup data for a daily view.
 */
using Cyvato.Soldaro.Application.Dtos.Order;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.IBusiness.Common;




namespace Cyvato.Soldaro.Application.IBusiness.Order
{
    public interface IOrderReportBL
    {
        Task<GeneralResponse> GetCityWithOrdersAndTeamsInvoiceAsync(OrderFilterParams filterParams);
        Task<GeneralResponse> DailyLookups();
    }
}

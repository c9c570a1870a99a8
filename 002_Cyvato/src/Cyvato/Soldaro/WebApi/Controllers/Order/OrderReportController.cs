/*
 * Provides two order report endpoints under api/OrderReport that forward to the order report
 * service and return its result in a 200 OK.
 */
using Cyvato.Soldaro.Application.Dtos.Order;
using Cyvato.Soldaro.Application.IBusiness.Order;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Cyvato.Soldaro.WebApi.Controllers.Order
{
    [Route("api/[controller]")]
    [ApiController]
    public class OrderReportController : ControllerBase
    {
        private readonly IOrderReportBL _orderBL;

        public OrderReportController(IOrderReportBL orderBL)
        {  
            _orderBL = orderBL;
        }

        /// <summary>
        /// The route name differs from the service call: GetTeamByCity runs
        /// GetCityWithOrdersAndTeamsInvoiceAsync, with OrderFilterParams read from the POST body.
        /// </summary>
        [HttpPost("GetTeamByCity")]
        public async Task<IActionResult> GetTeamByCity(OrderFilterParams param)
        {
            var response = await _orderBL.GetCityWithOrdersAndTeamsInvoiceAsync(param);
            return Ok(response);
        }

        [HttpGet("DailyLookups")]
        public async Task<IActionResult> DailyLookups()
        {
            var response = await _orderBL.DailyLookups();
            return Ok(response);
        }
    }
}

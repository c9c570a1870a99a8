/*
 * Exposes sales dashboard figures over HTTP under api/SalesStatistics. Each action passes its
 * request straight to the injected sales statistics business service and returns the result with
 * status 200. The five POST actions share one request type, which the ApiController attribute
 * binds from the JSON body, so a single filter payload drives the dashboard, ranking and product
 * list queries. The two GET actions take no input and return monthly figures against targets. No
 * action validates or reshapes data, so any change to results belongs in the service.
 */
using Cyvato.Soldaro.Application.Dtos.Sales;
using Cyvato.Soldaro.Application.IBusiness.Sales;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;

namespace Cyvato.Soldaro.WebApi.Controllers.Sales
{
    [Route("api/[controller]")]
    [ApiController]
    public class SalesStatisticsController : ControllerBase
    {
        /// <summary>
        /// Supplied by dependency injection; every action relies on it, and the controller keeps no
        /// other state.
        /// </summary>
        private readonly ISalesStatisticBL _salesStatisticBL;

        public SalesStatisticsController(ISalesStatisticBL salesStatisticBL)
        {
            _salesStatisticBL = salesStatisticBL;
        }


        [HttpPost("dashboard-stats")]
        public async Task<ActionResult<DashboardStatsResponse>> GetDashboardStats(DashboardStatsRequest dto)
        {
            var result = await _salesStatisticBL.GetDashboardStats(dto);

            return Ok(result);
        }

        [HttpPost("top-customers")]
        public async Task<ActionResult<DashboardStatsResponse>> GetTopCustomers(DashboardStatsRequest dto)
        {
            var result = await _salesStatisticBL.GetTopCustomers(dto);

            return Ok(result);
        }

        [HttpPost("top-products")]
        public async Task<ActionResult<DashboardStatsResponse>> GetTopProducts(DashboardStatsRequest dto)
        {

            var result = await _salesStatisticBL.GetTopProducts(dto);

            return Ok(result);
        }
        [HttpPost("all-products")]
        public async Task<ActionResult<DashboardStatsResponse>> GetAllProducts(DashboardStatsRequest dto)
        {

            var result = await _salesStatisticBL.GetAllProducts(dto);

            return Ok(result);
        }
        [HttpPost("top-sales-persons")]
        public async Task<ActionResult<DashboardStatsResponse>> GetTopSalesPersons(DashboardStatsRequest dto)
        {
            var result = await _salesStatisticBL.GetTopSalesPersons(dto);

            return Ok(result);
        }

        /// <summary>
        /// These GET routes use literal method names rather than the kebab-case of the POST routes,
        /// so clients call api/SalesStatistics/GetMonthlySalesAndTargets.
        /// </summary>
        [HttpGet("GetMonthlySalesAndTargets")]
        public async Task<IActionResult> GetMonthlySalesAndTargets()
        {
            var result = await _salesStatisticBL.GetMonthlySalesAndTargets();

            return Ok(result);
        }
        [HttpGet("GetMonthlyCollectionAndTargets")]
        public async Task<IActionResult> GetMonthlyCollectionAndTargets()
        {
            var result = await _salesStatisticBL.GetMonthlyCollectionAndTargets();

            return Ok(result);
        }
    }
}

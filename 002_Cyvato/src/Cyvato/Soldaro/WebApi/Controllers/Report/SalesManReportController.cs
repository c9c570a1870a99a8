/*
 * Serves salesman report data under api/SalesManReport. Each GET action reads an optional date
 * range, an employee id list and a city id list from the query string and passes them unchanged to
 * the injected ISalesManReportBl. The two chart actions also take a period filter. Results come
 * back as 200 OK with whatever the business layer returns, and the controller adds no defaults,
 * filtering or checks of its own.
 */
using Cyvato.Soldaro.Application.IBusiness.Report;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.AspNetCore.Hosting;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Cyvato.Soldaro.Core.Entities;

namespace Cyvato.Soldaro.WebApi.Controllers.Report
{
    [Route("api/[controller]")]
    [ApiController]
    
    public class SalesManReportController : ControllerBase
    {
        /// <summary>
        /// Only dependency; each action makes exactly one call on it.
        /// </summary>
        private readonly ISalesManReportBl _SalesManReportBl;

        public SalesManReportController(ISalesManReportBl SalesManReportBl)
        {
            _SalesManReportBl = SalesManReportBl;
        }
        /// <summary>
        /// Route and method names differ, so GET api/SalesManReport/GetTargetSales reaches
        /// GetDropDown; dateFrom and dateTo are nullable, so omitting either passes null onward.
        /// </summary>
        [HttpGet("GetTargetSales")]

        public async Task<IActionResult> GetDropDown([FromQuery] DateTime? dateFrom, [FromQuery] DateTime? dateTo, [FromQuery] List<int> employeeIds,
            [FromQuery] List<int> cityId)
        {
            // Lists bind from repeated query keys; for example
            // ?employeeIds=3&employeeIds=7&cityId=1 gives employeeIds holding 3 and 7 and cityId
            // holding 1.
            var result = await _SalesManReportBl.GetTargetSales(dateFrom, dateTo, employeeIds, cityId);
            return Ok(result);
        }
        /// <summary>
        /// The route keeps the method's Async suffix; periodFilter is read from the query key of
        /// the same name and forwarded to GetTargetSalesWithPeriodAsync, a differently named
        /// business-layer method.
        /// </summary>
        [HttpGet("GetTargetSalesAchievementChartAsync")]

        public async Task<IActionResult> GetTargetSalesAchievementChartAsync([FromQuery] DateTime? dateFrom, [FromQuery] DateTime? dateTo, [FromQuery] List<int> employeeIds,
            [FromQuery] List<int> cityId, [FromQuery] PeriodFilter periodFilter)
        {
            var result = await _SalesManReportBl.GetTargetSalesWithPeriodAsync(dateFrom, dateTo, employeeIds, cityId, periodFilter);
            return Ok(result);
        }

        /// <summary>
        /// The same four filters feed the collection figures instead of the sales figures.
        /// </summary>
        [HttpGet("GetTargetCollection")]

        public async Task<IActionResult> GetTargetCollection([FromQuery] DateTime? dateFrom, [FromQuery] DateTime? dateTo, [FromQuery] List<int> employeeIds,
           [FromQuery] List<int> cityId)
        {
            var result = await _SalesManReportBl.GetTargetCollection(dateFrom, dateTo, employeeIds , cityId);
            return Ok(result);
        }


        /// <summary>
        /// Takes the same parameters as the sales chart above but calls
        /// GetTargetAchievementChartAsync.
        /// </summary>
        [HttpGet("GetTargetAchievementChartAsync")]
        public async Task<IActionResult> GetTargetAchievementChartAsync([FromQuery] DateTime? dateFrom, [FromQuery] DateTime? dateTo, [FromQuery] List<int> employeeIds,
            [FromQuery] List<int> cityId, [FromQuery] PeriodFilter periodFilter)
        {
            var result = await _SalesManReportBl.GetTargetAchievementChartAsync(dateFrom, dateTo, employeeIds, cityId, periodFilter);
            return Ok(result);
        }

        /// <summary>
        /// The route GetStatusClient maps to StatusClient; likewise GetInvoiceDue reaches
        /// InvoiceDue and GetVisitCount reaches VisitCount.
        /// </summary>
        [HttpGet("GetStatusClient")]

        public async Task<IActionResult> StatusClient([FromQuery] DateTime? dateFrom, [FromQuery] DateTime? dateTo, [FromQuery] List<int> employeeIds,
           [FromQuery] List<int> cityId)
        {
            var result = await _SalesManReportBl.StatusClient(dateFrom, dateTo, employeeIds, cityId);
            return Ok(result);
        }
        [HttpGet("GetInvoiceDue")]
        public async Task<IActionResult> InvoiceDue([FromQuery] DateTime? dateFrom, [FromQuery] DateTime? dateTo, [FromQuery] List<int> employeeIds,
           [FromQuery] List<int> cityId)
        {
            var result = await _SalesManReportBl.InvoiceDue(dateFrom, dateTo, employeeIds, cityId);
            return Ok(result);
        }
        [HttpGet("GetVisitCount")]

        public async Task<IActionResult> VisitCount([FromQuery] DateTime? dateFrom, [FromQuery] DateTime? dateTo, [FromQuery] List<int> employeeIds,
      [FromQuery] List<int> cityId)
        {
            var result = await _SalesManReportBl.VisitCount(dateFrom, dateTo, employeeIds, cityId);
            return Ok(result);
        }


        [HttpGet("GetNewCustomerTarget")]

        public async Task<IActionResult> GetNewCustomerTarget([FromQuery] DateTime? dateFrom, [FromQuery] DateTime? dateTo, [FromQuery] List<int> employeeIds,
[FromQuery] List<int> cityId)
        {
            var result = await _SalesManReportBl.GetNewCustomerTarget(dateFrom, dateTo, employeeIds, cityId);
            return Ok(result);
        }

        /// <summary>
        /// MainVision takes the same four filters and returns the business-layer result unchanged.
        /// </summary>
        [HttpGet("MainVision")]
        public async Task<IActionResult> MainVision([FromQuery] DateTime? dateFrom, [FromQuery] DateTime? dateTo, [FromQuery] List<int> employeeIds,
[FromQuery] List<int> cityId)
        {
            var result = await _SalesManReportBl.MainVision(dateFrom, dateTo, employeeIds, cityId);
            return Ok(result);
        }

    }
}

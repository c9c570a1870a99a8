/*
 * Routes order operations under api/Order to the injected IOrderBL. These cover listing, detail
 * and timeline lookups, and city, district and service lookups. They also cover dashboard charts,
 * pending and new order registration, editing, and transitions such as SureOrder, AssignOrder,
 * ReopenOrder and CancelOrder with their rollbacks. Each action makes exactly one business-layer
 * call and wraps its result in Ok, so the HTTP status is 200 whenever that call returns, and any
 * outcome the business layer reports travels in the body. The class-level order.view policy
 * applies to every action, and actions marked with ServiceFilter run ValidationFilterAttribute,
 * resolved from dependency injection, after binding and before the action body.
 */
using Cyvato.Soldaro.Application.Dtos.Order;
using Cyvato.Soldaro.Application.IBusiness.Order;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;
using Cyvato.Soldaro.CoreWebApi.ActionFilters;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.AspNetCore.Hosting;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Cyvato.Soldaro.Core.Entities;

namespace Cyvato.Soldaro.WebApi.Controllers.Order
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize(Policy = "order.view")]
    public class OrderController : ControllerBase
    {
        /// <summary>
        /// Single business-layer dependency; every action delegates to it, so the controller keeps
        /// no per-request state of its own.
        /// </summary>
        private readonly IOrderBL _orderBL;
        public OrderController(IOrderBL orderBL)
        {
            _orderBL = orderBL;
        }

        /// <summary>
        /// The bare HttpPost maps to POST api/Order; filters and paging arrive as JSON, and
        /// ValidationFilterAttribute runs on the bound model before Get is called.
        /// </summary>
        [HttpPost]
        [ServiceFilter(typeof(ValidationFilterAttribute))]
        public async Task<IActionResult> GetAll([FromBody] OrderParam paginationParam)
        {
            var list = await _orderBL.Get(paginationParam);
            return Ok(list);
        }

        /// <summary>
        /// orderCode is bound from the path as an int; a segment such as abc fails binding, and
        /// [ApiController] answers 400 before GetOrderDetailsAsync is reached.
        /// </summary>
        [HttpGet("GetOrderDetails/{orderCode}")]
        public async Task<IActionResult> GetOrderDetails(int orderCode)
        {
            var response = await _orderBL.GetOrderDetailsAsync(orderCode);
            return Ok(response);
        }

        [HttpGet("GetOrderTimeLine/{code}")]
        public async Task<IActionResult> GetOrderTimeLine(int code)
        {
            var response = await _orderBL.GetOrderTimeline(code);
            return Ok(response);
        }

        [HttpPost("GetAfterSale")]
        public async Task<IActionResult> GetAfterSale([FromBody] OrderParam paginationParam)
        {
            var list = await _orderBL.GetAfterSale(paginationParam);
            return Ok(list);
        }

        [HttpPost("GetOrdersByReview")]
        public async Task<IActionResult> GetOrdersByReview([FromBody] ReviewFilterParam paginationParam)
        {
            var list = await _orderBL.GetOrdersByReview(paginationParam);
            return Ok(list);
        }

        /// <summary>
        /// Routing follows the attribute, so this LeadsLookUp method is reached as GET
        /// api/Order/OrderLookUp.
        /// </summary>
        [HttpGet("OrderLookUp")]
        public async Task<IActionResult> LeadsLookUp()
        {
            var result = await _orderBL.OrderLookUp();
            return Ok(result);
        }

        /// <summary>
        /// The call is not awaited; whatever GetDistrictByCity returns is placed in the response
        /// body as is.
        /// </summary>
        [HttpGet("districtsByCity/{cityCode}")]
        public IActionResult GetDistrictsByCity(int cityCode)
        {
            var districts = _orderBL.GetDistrictByCity(cityCode);
            return Ok(districts);
        }

        /// <summary>
        /// The body is a bare JSON array of category codes; for example [2,5] binds to a
        /// List&lt;int&gt; holding 2 and 5, which is passed straight to GetServicesByCategory.
        /// </summary>
        [HttpPost("servicesByCategory")]
        public IActionResult GetServicesByCategory([FromBody] List<int> serviceCategoryCodes)
        {
            var services = _orderBL.GetServicesByCategory(serviceCategoryCodes);
            return Ok(services);
        }

        [HttpPost("GetDailySummary")]
        public IActionResult GetDailySummary([FromBody] OrderStatisticFilterParams filterParams)
        {
            var chart = _orderBL.GetChartData(filterParams);
            return Ok(chart);
        }

        /// <summary>
        /// VisitDate is taken from the path segment and parsed as a DateTime; a value that cannot
        /// be parsed fails binding and yields 400 under [ApiController].
        /// </summary>
        [HttpGet("GetCityWithOrdersAndTeams/{VisitDate}")]
        public IActionResult GetCityWithOrdersAndTeams(DateTime VisitDate)
        {
            var list = _orderBL.GetCityWithOrdersAndTeams(VisitDate);
            return Ok(list);
        }

        /// <summary>
        /// Each PUT forwards the pending code to UpdateCallCounterAsync, and repeated requests each
        /// reach it again.
        /// </summary>
        [HttpPut("updateCallCounter/{pendingCode}")]
        public async Task<IActionResult> UpdateCallCounter(int pendingCode)
        {
            var response = await _orderBL.UpdateCallCounterAsync(pendingCode);
            return Ok(response);
        }

        [HttpPost("RegisterPendingOrder")]
        public async Task<IActionResult> RegisterPendingOrder([FromBody] PendingEditDto pendingEditDto)
        {
         var response= await _orderBL.RegisterPendingOrder(pendingEditDto);
            return Ok(response);
        }
        
        /// <summary>
        /// [FromForm] binds form-encoded or multipart fields rather than JSON, so clients must post
        /// form fields; the same OrderEditDto shape also serves EditOrder.
        /// </summary>
        [HttpPost("RegisterNewOrder")]
        [ServiceFilter(typeof(ValidationFilterAttribute))]
        public IActionResult RegisterNewOrder([FromForm] OrderEditDto dto)
        {
            var response = _orderBL.RegisterNewOrder(dto);
            return Ok(response);
        }

        /// <summary>
        /// This Edit and the ChangeTeamStatus Edit share a name as C# overloads; requests are told
        /// apart by HTTP verb and route template, not by parameter type.
        /// </summary>
        [HttpPost("EditOrder")]
        [ServiceFilter(typeof(ValidationFilterAttribute))]
        public IActionResult Edit([FromForm] OrderEditDto dto)
        {
            var response = _orderBL.UpdateOrder(dto);
            return Ok(response);
        }

        /// <summary>
        /// No binding attribute is given, but under [ApiController] a complex parameter such as
        /// ChangeTeamStatusDto is inferred as [FromBody], so a JSON body is expected.
        /// </summary>
        [HttpPut("ChangeTeamStatus")]
        public async Task<IActionResult> Edit(ChangeTeamStatusDto entityEdit)
        {
            var response = await _orderBL.ChangeTeamStatus(entityEdit);
            return Ok(response);
        }

        /// <summary>
        /// The same inference reads AvailableTimeParam from the JSON body, and the validation
        /// filter runs after that binding.
        /// </summary>
        [HttpPost("GetAvailableTime")]
        [ServiceFilter(typeof(ValidationFilterAttribute))]
        public async Task<IActionResult> GetAvailableTime(AvailableTimeParam availableTimeParam)
        {
            var result = await _orderBL.GetAvailableTime(availableTimeParam);
            return Ok(result);
        }

        /// <summary>
        /// This action and the table variant below take identical filter parameters and differ only
        /// in which business-layer method they call.
        /// </summary>
        [HttpPost("GetTotalOrderSummaryChart")]
        [ServiceFilter(typeof(ValidationFilterAttribute))]
        public async Task<IActionResult> GetTotalOrderSummaryChart(OrderStatisticFilterParams filterParams)
        {
            var result = await _orderBL.GetTotalOrderSummaryChart(filterParams);
            return Ok(result);
        }

        [HttpPost("GetTotalOrderTableSummaryChart")]
        [ServiceFilter(typeof(ValidationFilterAttribute))]
        public async Task<IActionResult> GetTotalOrderTableSummaryChart(OrderStatisticFilterParams filterParams)
        {
            var result = await _orderBL.GetTotalOrderTableSummaryChart(filterParams);
            return Ok(result);
        }

        [HttpGet("GetChartLookup")]
        public async Task<IActionResult> GetChartLookup()
        {
            var result = await _orderBL.GetChartLookup();
            return Ok(result);
        }

        [HttpGet("GetTimeAvailableLookup")]
        public async Task<IActionResult> GetTimeAvailableLookup()
        {
            var result = await _orderBL.GetTimeAvailableLookup();
            return Ok(result);
        }

        /// <summary>
        /// SureOrder, SureOrderRollBack, AssignOrder, RemoveAssign and AssignOrderRollBack take
        /// only the route id, and a non-integer id fails binding with 400.
        /// </summary>
        [HttpPut("SureOrder/{id}")]
        [ServiceFilter(typeof(ValidationFilterAttribute))]
        public async Task<IActionResult> SureOrder(int id)
        {
            var result = await _orderBL.SureOrder(id);
            return Ok(result);
        }

        [HttpPut("SureOrderRollBack/{id}")]
        [ServiceFilter(typeof(ValidationFilterAttribute))]
        public async Task<IActionResult> SureOrderRollBack(int id)
        {
            var result = await _orderBL.SureOrderRollBack(id);
            return Ok(result);
        }

        [HttpPut("AssignOrder/{id}")]
        [ServiceFilter(typeof(ValidationFilterAttribute))]
        public async Task<IActionResult> AssignOrder(int id)
        {
            var result = await _orderBL.AssignOrder(id);
            return Ok(result);
        }

        [HttpPut("RemoveAssign/{id}")]
        [ServiceFilter(typeof(ValidationFilterAttribute))]
        public async Task<IActionResult> RemoveAssign(int id)
        {
            var result = await _orderBL.RemoveAssign(id);
            return Ok(result);
        }

        [HttpPut("AssignOrderRollBack/{id}")]
        [ServiceFilter(typeof(ValidationFilterAttribute))]
        public async Task<IActionResult> AssignOrderRollBack(int id)
        {
            var result = await _orderBL.AssignOrderRollBack(id);
            return Ok(result);
        }

        /// <summary>
        /// ReopenOrder and CancelOrder carry their details in a JSON body, inferred under
        /// [ApiController], rather than a route id.
        /// </summary>
        [HttpPut("ReopenOrder")]
        [ServiceFilter(typeof(ValidationFilterAttribute))]
        public async Task<IActionResult> ReopenOrder(ReopenOrderDto reopenOrderDto)
        {
            var result = await _orderBL.ReopenOrder(reopenOrderDto);
            return Ok(result);
        }

        [HttpPut("CancelOrder")]
        [ServiceFilter(typeof(ValidationFilterAttribute))]
        public async Task<IActionResult> CancelOrder(CancelOrderDto cancelOrderDto)
        {
            var result = await _orderBL.CancelOrder(cancelOrderDto);
            return Ok(result);
        }

        [HttpGet("GetById/{id}")]
        public async Task<IActionResult> GetById(int id)
        {
            var result = await _orderBL.GetById(id);
            return Ok(result);
        }

        [HttpGet("GoLead/{id}")]
        public async Task<IActionResult> GoLead(int id)
        {
            var result = await _orderBL.GoLead(id);
            return Ok(result);
        }

        /// <summary>
        /// Reached with GET and the id in the path; no body is read.
        /// </summary>
        [HttpGet("SaveNoAnswer/{id}")]
        public async Task<IActionResult> SaveNoAnswer(int id)
        {
            var result = await _orderBL.SaveNoAnswer(id);
            return Ok(result);
        }

        [HttpGet("OrderCount")]
        public async Task<IActionResult> OrderCount()
        {
            var result = await _orderBL.OrderCount();
            return Ok(result);
        }
    }
}

/*
 * Exposes read-only order assignment queries over HTTP under api/OrderAssign. Each action takes a
 * JSON body, forwards it unchanged to the injected IOrderAssignBL and returns the result as 200
 * OK. The class-level order.view policy guards every action, and the controller holds no state
 * beyond the business-layer reference.
 */
using Cyvato.Soldaro.Application.Dtos.Order;
using Cyvato.Soldaro.Application.IBusiness.Order;
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;
using Cyvato.Soldaro.CoreWebApi.ActionFilters;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.AspNetCore.Hosting;
using System;
using System.Threading.Tasks;
using Cyvato.Soldaro.Core.Entities;

namespace Cyvato.Soldaro.WebApi.Controllers.Order
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize(Policy = "order.view")]
    public class OrderAssignController : ControllerBase
    {
        private readonly IOrderAssignBL _orderBL;
        public OrderAssignController(IOrderAssignBL orderBL)
        {
            _orderBL = orderBL;
        }

        /// <summary>
        /// With no route template this answers POST on the bare controller route, so the filter and
        /// paging parameters arrive in the JSON body rather than the query string.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> GetAll([FromBody] OrderAssignedParam paginationParam)
        {
            var list = await _orderBL.Get(paginationParam);
            return Ok(list);
        }

        [HttpPost("GetMappAssignedAll")]
        public async Task<IActionResult> GetMappAssignedAll([FromBody] OrderAssignedParam paginationParam)
        {
            var list = await _orderBL.GetMappAsignedOrder(paginationParam);
            return Ok(list);
        }

        /// <summary>
        /// Routing follows the attribute rather than the method name, so clients reach GetById as
        /// POST api/OrderAssign/GetOrderDetails.
        /// </summary>
        [HttpPost("GetOrderDetails")]
        public async Task<IActionResult> GetById( [FromBody] OrderTrackerParam dto)
        {
            var response = await _orderBL.GetById(dto);
            return Ok(response);
        }

        /// <summary>
        /// Takes the same OrderTrackerParam shape as GetOrderDetails but asks the business layer
        /// for locations instead.
        /// </summary>
        [HttpPost("GetOrderLocations")]
        public async Task<IActionResult> GetOrderLocations( [FromBody] OrderTrackerParam dto)
        {
            var response = await _orderBL.GetOrderLocation(dto);
            return Ok(response);
        }
    }
}

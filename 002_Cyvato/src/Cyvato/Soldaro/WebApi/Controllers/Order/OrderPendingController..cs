/*
 * Exposes read-only queries for pending and recall orders under the api/OrderPending route,
 * handing each request to the injected business layer and returning its result unchanged in an OK
 * response. Access is controlled per action by named authorization policies.
 */
using Cyvato.Soldaro.Application.Dtos.Order;
using Cyvato.Soldaro.Application.IBusiness.Order;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Cyvato.Soldaro.WebApi.Controllers.Order
{
    [Route("api/[controller]")]
    [ApiController]
    public class OrderPendingController : ControllerBase
    {
        private readonly IOrderPenddingBL _iOrderPenddingBL;

        public OrderPendingController(IOrderPenddingBL IOrderPenddingBL)
        {
            _iOrderPenddingBL = IOrderPenddingBL;
        }

        /// <summary>
        /// Both policies must succeed, because stacked Authorize attributes are combined, so a
        /// caller holding only one of pending.view or recall.view is refused.
        /// </summary>
        [HttpGet("GetCallHistory/{id}")]
        [Authorize(Policy = "pending.view")]
        [Authorize(Policy = "recall.view")]
        public async Task<IActionResult> GetCallHistory(int id)
        {
            var response = await _iOrderPenddingBL.GetCallHistory(id);
            return Ok(response);
        }
        
        /// <summary>
        /// POST is used so the paging and filter parameters travel in the request body.
        /// </summary>
        [HttpPost("GetAllPendingOrder")]
        [Authorize(Policy = "pending.view")]
        public async Task<IActionResult> GetAllPendingOrder([FromBody] OrderPendingParam paginationParam)
        {
            var response = await _iOrderPenddingBL.GetPendingOrder(paginationParam);
            return Ok(response);
        }

        [HttpPost("GetAllRecallOrder")]
        [Authorize(Policy = "recall.view")]
        public async Task<IActionResult> GetAllRecallOrder([FromBody] OrderPendingParam paginationParam)
        {
            // Shares the parameter type with the pending list but is answered by a separate recall
            // query.
            var response = await _iOrderPenddingBL.GetPendingRecallOrder(paginationParam);
            return Ok(response);
        }

        [HttpGet("GetCountPending")]
        [Authorize(Policy = "pending.view")]
        public async Task<IActionResult> GetCountPending()
        {
            var response = await _iOrderPenddingBL.GetCountPending();
            return Ok(response);
        }
    }
}

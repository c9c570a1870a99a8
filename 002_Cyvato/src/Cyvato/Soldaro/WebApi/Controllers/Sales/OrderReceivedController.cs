/*
 * Exposes received-order operations under api/OrderReceived. Each request goes to the injected
 * IOrderReceivedBL, and its result returns with 200 OK whatever it reports. Register and Edit pass
 * through ValidationFilterAttribute first, only OrderAssignTrunk carries an authorization policy,
 * and PrintOrderReceived returns the service's bytes as a PDF.
 */
using Cyvato.Soldaro.Application.Dtos.Sales;
using Cyvato.Soldaro.Application.IBusiness.Sales;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.CoreWebApi.ActionFilters;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Cyvato.Soldaro.WebApi.Controllers.Sales
{


    [Route("api/[controller]")]
    [ApiController]
    public class OrderReceivedController : ControllerBase
    {

        private readonly IOrderReceivedBL _OrderReceivedService;


        public OrderReceivedController(IOrderReceivedBL OrderReceivedService)
        {
            this._OrderReceivedService = OrderReceivedService;
        }
        [HttpPost("Register")]
        [ServiceFilter(typeof(ValidationFilterAttribute))]
        public IActionResult Register([FromBody] EditSalesOrderReceivedMasterDto OrderReceivedEditDto)
        {
            // Register calls the service's synchronous RegisterNoAsync, so the request thread
            // blocks until it returns, while Edit awaits the asynchronous Edit.
            GeneralResponse OrderReceivedDetailed = _OrderReceivedService.RegisterNoAsync(OrderReceivedEditDto);

            return Ok(OrderReceivedDetailed);
        }

        [HttpGet("{id}")]

        public async Task<IActionResult> GetById(int id)
        {
            GeneralResponse OrderReceived = await _OrderReceivedService.GetByIdAsync(id);

            return Ok(OrderReceived);

        }

        /// <summary>
        /// Bare POST on the base route; [ApiController] binds the paging parameter from the body
        /// even without [FromBody].
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> GetAll(OrderReceivedMasterParam paginationParam)
        {
            GeneralResponsePagination OrderReceived = await _OrderReceivedService.Get(paginationParam);

            return Ok(OrderReceived);
        }
        /// <summary>
        /// Here Edit is a PUT, with the id from the route and the fields from the body.
        /// </summary>
        [HttpPut("Edit/{id}")]

        [ServiceFilter(typeof(ValidationFilterAttribute))]

        public async Task<IActionResult> Edit(int id, [FromBody] EditSalesOrderReceivedMasterDto OrderReceivedEditDto)
        {
            GeneralResponse OrderReceived = await _OrderReceivedService.Edit(id, OrderReceivedEditDto);

            return Ok(OrderReceived);
        }

        [HttpDelete("SoftDelete/{id}")]

        public async Task<IActionResult> SoftDelete(int id)
        {
            GeneralResponse OrderReceiveddeleted = await _OrderReceivedService.DeleteSoftById(id);

            return Ok(OrderReceiveddeleted);
        }

        /// <summary>
        /// Takes the same OrderReceivedMasterParam as GetAll but goes to a separate service method.
        /// It is also gated by the assignTruckOrder.view policy, which GetAll lacks.
        /// </summary>
        [HttpPost("OrderAssignTrunk")]
        [Authorize(Policy = "assignTruckOrder.view")]

        public async Task<IActionResult> OrderAssignTrunk(OrderReceivedMasterParam dto)
        {
            GeneralResponsePagination orders = await _OrderReceivedService.OrderAssignTrunk(dto);
            return Ok(orders);
        }

        /// <summary>
        /// Unlike the other handlers in this controller, ChangeStatus uses POST, and it takes its
        /// own ChangeTrunckStatusDto.
        /// </summary>
        [HttpPost("ChangeStatus")]
        public async Task<IActionResult> ChangeStatus(ChangeTrunckStatusDto dto)
        {
            GeneralResponse res = await _OrderReceivedService.ChangeStatus(dto);
            return Ok(res);

        }

        [HttpGet("PrintOrderReceived/{id}")]
        public async Task<IActionResult> PrintOrderReceived(int id)
        {
            var byteArray = await _OrderReceivedService.PrintOrderReceived(id);
            return File(byteArray, "application/Pdf");
        }
    }
}

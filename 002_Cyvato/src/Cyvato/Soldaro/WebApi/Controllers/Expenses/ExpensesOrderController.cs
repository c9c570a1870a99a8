/*
 * Manages expense orders under api/ExpensesOrder by handing each request to IExpensesOrderBL and
 * returning the service's response inside Ok. Every action requires the expensesOrders.view policy
 * from the class attribute. Create and edit bind ExpensesOrderEditDto from form fields, which
 * allows multipart data. Listing takes an ExpensesOrderParam from a JSON body.
 */
using Cyvato.Soldaro.Application.Dtos.Expenses;
using Cyvato.Soldaro.Application.IBusiness.Expenses;
using Cyvato.Soldaro.Core.Common.Response;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Cyvato.Soldaro.WebApi.Controllers.Expenses
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize(Policy = "expensesOrders.view")]
    public class ExpensesOrderController : ControllerBase
    {
        private readonly IExpensesOrderBL _ExpensesOrderService;
        public ExpensesOrderController(IExpensesOrderBL ExpensesOrder)
        {
            _ExpensesOrderService = ExpensesOrder;
        }

        /// <summary>
        /// Creation is synchronous via RegisterLookupNoAsync, while Edit is awaited. Both bind the
        /// same DTO type from form fields.
        /// </summary>
        [HttpPost("Register")]
        public IActionResult Register([FromForm] ExpensesOrderEditDto ChannelEditDto)
        {
            GeneralResponse response = _ExpensesOrderService.RegisterLookupNoAsync(ChannelEditDto);
            return Ok(response);
        }

        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(int id)
        {
            GeneralResponse response = await _ExpensesOrderService.GetByIdAsync(id);
            return Ok(response);
        }

        [HttpPost]
        public async Task<IActionResult> GetAll([FromBody] ExpensesOrderParam paginationParam)
        {
            GeneralResponsePagination response = await _ExpensesOrderService.Get(paginationParam);
            return Ok(response);
        }


        [HttpPut("Edit/{id}")]
        public async Task<IActionResult> Edit(int id, [FromForm] ExpensesOrderEditDto ChannelEditDto)
        {
            GeneralResponse response = await _ExpensesOrderService.Edit(id, ChannelEditDto);
            return Ok(response);
        }


        /// <summary>
        /// Deletion goes through DeleteSoftById. An id that is not an integer is rejected with 400
        /// before the service is called.
        /// </summary>
        [HttpDelete("Delete/{id}")]
        public async Task<IActionResult> SoftDelete(int id)
        {
            GeneralResponse response = await _ExpensesOrderService.DeleteSoftById(id);
            return Ok(response);
        }



    }

}

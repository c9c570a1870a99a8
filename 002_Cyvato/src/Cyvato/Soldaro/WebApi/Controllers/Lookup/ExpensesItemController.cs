/*
 * Handles expense item records under api/ExpensesItem, although its DTO and IExpensesItemBL come
 * from the Expenses namespaces rather than Lookup. Every action forwards its input to the service
 * and returns the result with status 200. Of all the actions here, only GetAll carries an
 * authorization policy, so listing needs "expensesItems.view", while reading by id, the drop-down,
 * editing and deleting have no attribute at this level.
 */
using Application.Common.Pagination;
using Cyvato.Soldaro.Application.Dtos.Expenses;
using Cyvato.Soldaro.Application.IBusiness.Expenses;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Cyvato.Soldaro.WebApi.Controllers.Lookup
{
    [Route("api/[controller]")]
    [ApiController]
    public class ExpensesItemController : ControllerBase
    {
        private readonly IExpensesItemBL _expensesItemService;

        public ExpensesItemController(IExpensesItemBL ExpensesItemService)
        {
            _expensesItemService = ExpensesItemService;
        }

        /// <summary>
        /// The service is called synchronously, and its result is returned unchanged in the 200
        /// body.
        /// </summary>
        [HttpPost("Register")]
        public IActionResult Register([FromBody] ExpensesItemEditDto ExpensesItemEditDto)
        {
            var response = _expensesItemService.RegisterLookupNoAsync(ExpensesItemEditDto);
            return Ok(response);
        }

        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(int id)
        {
            var response = await _expensesItemService.GetByIdAsync(id);
            return Ok(response);
        }
        /// <summary>
        /// A caller who does not meet the "expensesItems.view" policy is rejected by authorization
        /// before the service runs. The paging object comes from the JSON body of a POST to
        /// api/ExpensesItem.
        /// </summary>
        [HttpPost]
        [Authorize(Policy = "expensesItems.view")]
        public async Task<IActionResult> GetAll(PaginationParam paginationParam)
        {
            var response = await _expensesItemService.Get(paginationParam);
            return Ok(response);
        }
        [HttpGet("GetDropDown")]
        public async Task<IActionResult> GetDropDown()
        {
            var response = await _expensesItemService.GetDropDown();
            return Ok(response);
        }
        /// <summary>
        /// The route id and the body travel separately to the service; no match between them is
        /// checked here.
        /// </summary>
        [HttpPut("Edit/{id}")]
        public async Task<IActionResult> Edit(int id, [FromBody] ExpensesItemEditDto ExpensesItemEditDto)
        {
            var response = await _expensesItemService.Edit(id, ExpensesItemEditDto);
            return Ok(response);
        }

        [HttpDelete("Delete/{id}")]
        public async Task<IActionResult> SoftDelete(int id)
        {
            var response = await _expensesItemService.DeleteSoftById(id);
            return Ok(response);
        }

        /// <summary>
        /// Expects a JSON array of ids such as [1, 9], passed to DeleteRangeSoft without any
        /// filtering.
        /// </summary>
        [HttpPost("DeleteRange")]
        public async Task<IActionResult> DeleteRange([FromBody] params int[] arrayObject)
        {
            var response = await _expensesItemService.DeleteRangeSoft(arrayObject);
            return Ok(response);
        }
    }
}

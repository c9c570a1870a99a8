/*
 * Exposes return-reason lookup records over HTTP under api/ReturnReason and passes each request
 * straight to the injected IReturnReasonBL. No action inspects the business result; each one wraps
 * it in Ok, so callers get status 200 whenever the call returns and must read success or failure
 * from the response body. Register is the only synchronous action, and unlike the other lookup
 * controllers it takes its DTO as JSON rather than form fields.
 */
using Application.Common.Pagination;
using Cyvato.Soldaro.Application.Dtos.Lookup;
using Cyvato.Soldaro.Application.IBusiness.Lookup;
using Cyvato.Soldaro.Core.Common.Response;
using Microsoft.AspNetCore.Mvc;

namespace Cyvato.Soldaro.WebApi.Controllers.Lookup
{
    [Route("api/[controller]")]
    [ApiController]
    public class ReturnReasonController : ControllerBase
    {
        private readonly IReturnReasonBL _returnReasonService;
        public ReturnReasonController(IReturnReasonBL returnReasonService)
        {
            _returnReasonService = returnReasonService;
        }
        [HttpPost("Register")]
        public IActionResult Register([FromBody] ReturnReasonEditDto ReturnReasonEditDto)
        {
            var response = _returnReasonService.RegisterLookupNoAsync(ReturnReasonEditDto);
            return Ok(response);
        }
        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(int id)
        {
            GeneralResponse response;
            var data = await _returnReasonService.GetByIdAsync(id);
            response = data;
            return Ok(response);
        }
        /// <summary>
        /// This action answers a POST to the bare controller route. Under [ApiController] the
        /// complex PaginationParam is bound from the JSON body, so paging settings travel in the
        /// body rather than the query string.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> GetAll(PaginationParam paginationParam)
        {
            GeneralResponsePagination response;
            var data = await _returnReasonService.Get(paginationParam);
            response = data;
            return Ok(response);
        }

        [HttpGet("GetDropDown")]
        public async Task<IActionResult> GetDropDown()
        {
            GeneralResponse response;
            var data = await _returnReasonService.GetDropDown();
            response = data;
            return Ok(response);
        }
        [HttpPut("Edit/{id}")]
        public async Task<IActionResult> Edit(int id, [FromBody] ReturnReasonEditDto ReturnReasonEditDto)
        {
            GeneralResponse response;
            var data = await _returnReasonService.Edit(id, ReturnReasonEditDto);
            response = data;
            return Ok(response);
        }
        [HttpDelete("Delete/{id}")]

        public async Task<IActionResult> SoftDelete(int id)
        {
            GeneralResponse response;
            var data = await _returnReasonService.DeleteSoftById(id);
            response = data;
            return Ok(response);
        }
        /// <summary>
        /// The body is a JSON array of ids, for example [3, 7], and the whole array is handed to
        /// DeleteRangeSoft.
        /// </summary>
        [HttpPost("DeleteRange")]
        public async Task<IActionResult> DeleteRange([FromBody] params int[] arrayObject)
        {
            GeneralResponse response;
            var data = await _returnReasonService.DeleteRangeSoft(arrayObject);
            response = data;
            return Ok(response);
        }
    }
}

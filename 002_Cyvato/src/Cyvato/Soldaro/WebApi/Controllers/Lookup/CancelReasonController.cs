/*
 * Exposes cancel-reason lookup records over HTTP under api/CancelReason. Each action hands its
 * bound input straight to the injected ICancelReasonBL and returns the result with Ok. The service
 * is the controller's only state, so actions are independent and need no call order. Errors the
 * service reports inside its result still come back with status 200.
 */
using Application.Common.Pagination;
using Cyvato.Soldaro.Application.Dtos.Lookup;
using Cyvato.Soldaro.Application.IBusiness.Lookup;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Cyvato.Soldaro.WebApi.Controllers.Lookup
{
    [Route("api/[controller]")]
    [ApiController]
    public class CancelReasonController : ControllerBase
    {
        private readonly ICancelReasonBL _cancelReasonService;

        public CancelReasonController(ICancelReasonBL cancelReasonService)
        {
            _cancelReasonService = cancelReasonService;
        }

        /// <summary>
        /// Unlike the other actions, this one calls the service synchronously; whatever the service
        /// returns becomes the response body.
        /// </summary>
        [HttpPost("Register")]
        public IActionResult Register([FromBody] CancelReasonEditDto CancelReasonEditDto)
        {
            var response = _cancelReasonService.RegisterLookupNoAsync(CancelReasonEditDto);
            return Ok(response);
        }

        /// <summary>
        /// GET api/CancelReason/GetDropDown does not clash with this route because routing prefers
        /// the literal segment. A non-integer id fails binding, and [ApiController] answers 400.
        /// </summary>
        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(int id)
        {
            var response = await _cancelReasonService.GetByIdAsync(id);
            return Ok(response);
        }
        /// <summary>
        /// This POST has no template, so paged listing is posted to api/CancelReason itself.
        /// [ApiController] binds PaginationParam from the JSON body.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> GetAll(PaginationParam paginationParam)
        {
            var response = await _cancelReasonService.Get(paginationParam);
            return Ok(response);
        }
        [HttpGet("GetDropDown")]
        public async Task<IActionResult> GetDropDown()
        {
            var response = await _cancelReasonService.GetDropDown();
            return Ok(response);
        }
        [HttpPut("Edit/{id}")]
        public async Task<IActionResult> Edit(int id, [FromBody] CancelReasonEditDto CancelReasonEditDto)
        {
            var response = await _cancelReasonService.Edit(id, CancelReasonEditDto);
            return Ok(response);
        }

        [HttpDelete("Delete/{id}")]
        public async Task<IActionResult> SoftDelete(int id)
        {
            var response = await _cancelReasonService.DeleteSoftById(id);
            return Ok(response);
        }

        /// <summary>
        /// The body is a JSON array of ids such as [3, 7]; params has no effect on binding.
        /// </summary>
        [HttpPost("DeleteRange")]
        public async Task<IActionResult> DeleteRange([FromBody] params int[] arrayObject)
        {
            var response = await _cancelReasonService.DeleteRangeSoft(arrayObject);
            return Ok(response);
        }

    }
}

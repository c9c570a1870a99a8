/*
 * Serves the work-time lookup under api/WorkTime, passing each request to the injected
 * IWorkTimeBL. It returns that layer's GeneralResponse or GeneralResponsePagination in a 200 OK.
 * Only Register is synchronous. Success or failure is carried in the body, not the HTTP status.
 */
using Cyvato.Soldaro.Application.Dtos.Lookup;
using Cyvato.Soldaro.Application.IBusiness.Lookup;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Cyvato.Soldaro.WebApi.Controllers.Lookup
{
    [Route("api/[controller]")]
    [ApiController]
    public class WorkTimeController : ControllerBase
    {
        /// <summary>
        /// Assigned once from the constructor and only read by the actions of this controller
        /// instance.
        /// </summary>
        private readonly IWorkTimeBL _workTimeBL;
        public WorkTimeController(IWorkTimeBL workTimeBL)
        {
            _workTimeBL = workTimeBL;
        }


        #region GeneralLookUp

        [HttpPost("Register")]
        public IActionResult Register([FromBody] WorkTimeEditDto workTimeEditDto)
        {
            GeneralResponse generalResponse = _workTimeBL.RegisterLookupNoAsync(workTimeEditDto);
            return Ok(generalResponse);
        }

        /// <summary>
        /// A non-integer id fails model binding, and [ApiController] answers 400 before the action
        /// runs.
        /// </summary>
        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(int id)
        {
            GeneralResponse generalResponse = await _workTimeBL.GetByIdAsync(id);
            return Ok(generalResponse);
        }

        /// <summary>
        /// POST to the bare route, with the paging parameters in the body.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> GetAll(global::Application.Common.Pagination.PaginationParam paginationParam)
        {
            GeneralResponsePagination generalResponsePagination = await _workTimeBL.Get(paginationParam);
            return Ok(generalResponsePagination);
        }


        [HttpGet("GetDropDown")]
        public async Task<IActionResult> GetDropDown()
        {
            GeneralResponse generalResponse = await _workTimeBL.GetDropDown();
            return Ok(generalResponse);
        }

        [HttpPut("Edit/{id}")]
        public async Task<IActionResult> Edit(int id, [FromBody] WorkTimeEditDto workTimeEditDto)
        {

            GeneralResponse generalResponse = await _workTimeBL.Edit(id, workTimeEditDto);
            return Ok(generalResponse);
        }

        /// <summary>
        /// The Delete route maps to DeleteSoftById, a soft delete.
        /// </summary>
        [HttpDelete("Delete/{id}")]
        public async Task<IActionResult> SoftDelete(int id)
        {
            GeneralResponse generalResponse = await _workTimeBL.DeleteSoftById(id);
            return Ok(generalResponse);
        }

        /// <summary>
        /// Expects a JSON array of ids, e.g. [1, 6]; params does not change HTTP binding.
        /// </summary>
        [HttpPost("DeleteRange")]
        public async Task<IActionResult> DeleteRange([FromBody] params int[] arrayObject)
        {
            GeneralResponse generalResponse = await _workTimeBL.DeleteRangeSoft(arrayObject);
            return Ok(generalResponse);
        }

        #endregion
    }
}

/*
 * Handles employee shift-change records at api/EmployeeChangeShift by delegating to
 * IEmployeeChangeShiftBL, whose interface sits in the Job business namespace. Each action makes
 * one service call and returns the response inside Ok, so callers read the outcome from the body
 * rather than from the status code. Listing takes the shared PaginationParam instead of an
 * entity-specific parameter type.
 */
using Application.Common.Pagination;
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Application.IBusiness.Job;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.IBusiness.Common;
using Microsoft.AspNetCore.Mvc;

namespace Cyvato.Soldaro.WebApi.Controllers.Hr
{
    [Route("api/[controller]")]
    [ApiController]
    public class EmployeeChangeShiftController : ControllerBase
    {
        private readonly IEmployeeChangeShiftBL _EmployeeChangeShiftService;
        public EmployeeChangeShiftController(IEmployeeChangeShiftBL EmployeeChangeShiftService)
        {
            _EmployeeChangeShiftService = EmployeeChangeShiftService;
        }
        #region Crud Operation
        /// <summary>
        /// Registration goes through RegisterLookupNoAsync synchronously, which blocks the request
        /// thread until the service returns.
        /// </summary>
        [HttpPost("Register")]
        public IActionResult Register([FromBody] EmployeeChangeShiftEditDto EmployeeChangeShiftEditDto)
        {
            GeneralResponse response = _EmployeeChangeShiftService.RegisterLookupNoAsync(EmployeeChangeShiftEditDto);
            return Ok(response);
        }
        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(int id)
        {
            GeneralResponse response = await _EmployeeChangeShiftService.GetByIdAsync(id);
            return Ok(response);
        }
        /// <summary>
        /// PaginationParam is bound from the JSON body, because [ApiController] infers that source
        /// for complex types.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> GetAll(PaginationParam paginationParam)
        {
            GeneralResponsePagination response = await _EmployeeChangeShiftService.Get(paginationParam);
            return Ok(response);
        }
        /// <summary>
        /// Both this route and GetEmployeeChangeShiftLookup are literal GET segments, so they take
        /// precedence over the {id} template and never reach GetById.
        /// </summary>
        [HttpGet("GetDropDown")]
        public async Task<IActionResult> GetDropDown()
        {
            GeneralResponse response = await _EmployeeChangeShiftService.GetDropDown();
            return Ok(response);
        }
        [HttpPost("Edit/{id}")]
        public async Task<IActionResult> Edit(int id, [FromBody] EmployeeChangeShiftEditDto EmployeeChangeShiftEditDto)
        {
            GeneralResponse response = await _EmployeeChangeShiftService.Edit(id, EmployeeChangeShiftEditDto);
            return Ok(response);
        }
        /// <summary>
        /// Soft delete is the only delete route this controller exposes.
        /// </summary>
        [HttpDelete("SoftDelete/{id}")]
        public async Task<IActionResult> SoftDelete(int id)
        {
            GeneralResponse response = await _EmployeeChangeShiftService.DeleteSoftById(id);
            return Ok(response);
        }
        #endregion

        /// <summary>
        /// GET api/EmployeeChangeShift/GetEmployeeChangeShiftLookup takes no input and returns
        /// whatever the service's lookup method builds.
        /// </summary>
        [HttpGet("GetEmployeeChangeShiftLookup")]
        public async Task<IActionResult> GetEmployeeChangeShiftLookup()
        {
            GeneralResponse response = await _EmployeeChangeShiftService.GetEmployeeChangeShiftLookup();
            return Ok(response);
        }
    }






}

/*
 * Manages employee holiday records at api/EmployeeHoliday through IEmployeeHolidayBL, and each
 * action is a single service call whose response is returned in Ok. It is the one controller here
 * with two delete routes, Delete and SoftDelete, and it also offers an employee lookup.
 */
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
    public class EmployeeHolidayController : ControllerBase
    {
        private readonly IEmployeeHolidayBL _EmployeeHolidayService;
        public EmployeeHolidayController(IEmployeeHolidayBL EmployeeHolidayService)
        {
            _EmployeeHolidayService = EmployeeHolidayService;
        }
        #region Crud Operation
        /// <summary>
        /// Runs synchronously through RegisterLookupNoAsync, so the thread is held until the
        /// service returns.
        /// </summary>
        [HttpPost("Register")]
        public IActionResult Register([FromBody] EmployeeHolidayEditDto EmployeeHolidayEditDto)
        {
            GeneralResponse response = _EmployeeHolidayService.RegisterLookupNoAsync(EmployeeHolidayEditDto);
            return Ok(response);
        }
        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(int id)
        {
            GeneralResponse response = await _EmployeeHolidayService.GetByIdAsync(id);
            return Ok(response);
        }
        /// <summary>
        /// EmployeeHolidayParam arrives in the JSON body, because [ApiController] infers body
        /// binding for complex types.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> GetAll(EmployeeHolidayParam paginationParam)
        {
            GeneralResponsePagination response = await _EmployeeHolidayService.Get(paginationParam);
            return Ok(response);
        }
        [HttpGet("GetDropDown")]
        public async Task<IActionResult> GetDropDown()
        {
            GeneralResponse response = await _EmployeeHolidayService.GetDropDown();
            return Ok(response);
        }
        /// <summary>
        /// Edit is POST here. The id comes from the route and the DTO from the body.
        /// </summary>
        [HttpPost("Edit/{id}")]
        public async Task<IActionResult> Edit(int id, [FromBody] EmployeeHolidayEditDto EmployeeHolidayEditDto)
        {
            GeneralResponse response = await _EmployeeHolidayService.Edit(id, EmployeeHolidayEditDto);
            return Ok(response);
        }
        /// <summary>
        /// DELETE api/EmployeeHoliday/Delete/5 calls DeleteById, while DELETE
        /// api/EmployeeHoliday/SoftDelete/5 calls DeleteSoftById, so the client picks the behaviour
        /// by the route it uses.
        /// </summary>
        [HttpDelete("Delete/{id}")]
        public async Task<IActionResult> DeleteById(int id)
        {
            GeneralResponse response = await _EmployeeHolidayService.DeleteById(id);
            return Ok(response);
        }
        [HttpDelete("SoftDelete/{id}")]
        public async Task<IActionResult> SoftDelete(int id)
        {
            GeneralResponse response = await _EmployeeHolidayService.DeleteSoftById(id);
            return Ok(response);
        }
        #endregion

        /// <summary>
        /// GetEmployeeLookup is a literal route segment, so it outranks the {id} template and is
        /// never parsed as an id.
        /// </summary>
        [HttpGet("GetEmployeeLookup")]
        public async Task<IActionResult> GetEmployeeLookup()
        {
            GeneralResponse response = await _EmployeeHolidayService.GetEmployeeLookup();
            return Ok(response);
        }

    }






}

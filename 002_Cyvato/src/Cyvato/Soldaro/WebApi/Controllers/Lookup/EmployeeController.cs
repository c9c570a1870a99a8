/*
 * Serves employee lookup records under api/Employee by forwarding each action's input to the
 * injected employee business service and returning the result in a 200 response. Besides register,
 * read, list, edit and delete, it offers two drop-down lists, a lookup list fetched synchronously,
 * and a listing filtered by a UserType value taken from the route. The controller holds no state
 * beyond the service reference.
 */
using Cyvato.Soldaro.Application.Dtos.Lookup;
using Cyvato.Soldaro.Application.IBusiness.Lookup;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Enums;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace Cyvato.Soldaro.WebApi.Controllers.Lookup
{
    [Route("api/[controller]")]
    [ApiController]
    public class EmployeeController : ControllerBase
    {
        private readonly IEmployeeBL _employeeService;

        public EmployeeController(IEmployeeBL employee)
        {
            _employeeService = employee;
        }

        /// <summary>
        /// Uses the service's synchronous register method, which blocks the request thread until it
        /// finishes.
        /// </summary>
        [HttpPost()]
        [Route("Register")]
        public IActionResult Register([FromBody] EmployeeEditDto EmployeeEditDto)
        {
            var result = _employeeService.RegisterLookupNoAsync(EmployeeEditDto);
            return Ok(result);
        }

        [HttpGet()]
        [Route("{id}")]
        public async Task<IActionResult> GetById(int id) 
        {
            var result =  await _employeeService.GetByIdAsync(id);
            return Ok(result);
        }

        [HttpPost()]
        public async Task<IActionResult> GetAll([FromBody] EmployeeParam paginationParam)
        {
            var result =  await _employeeService.Get(paginationParam);
            return Ok(result);
        }

        [HttpGet()]
        [Route("GetDropDown")]
        public async Task<IActionResult> GetDropDown() 
        {
            var result =  await _employeeService.GetDropDown();
            return Ok(result);
        }
        [HttpGet()]
        [Route("GetAllDropDown")]
        public async Task<IActionResult> GetAllDropDown() 
        {
            var result =  await _employeeService.GetAllDropDown();
            return Ok(result);
        }

        /// <summary>
        /// Edit is bound to POST here, so clients post the changed employee to
        /// api/Employee/Edit/{id}.
        /// </summary>
        [HttpPost()]
        [Route("Edit/{id}")]
        public async Task<IActionResult> Edit(int id, [FromBody] EmployeeEditDto EmployeeEditDto)
        {
            var result =  await _employeeService.Edit(id, EmployeeEditDto);
            return Ok(result);
        }

        /// <summary>
        /// The Delete/{id} route calls the service's soft delete.
        /// </summary>
        [HttpDelete()]
        [Route("Delete/{id}")]
        public async Task<IActionResult> SoftDelete(int id)
        {
            var result =  await _employeeService.DeleteSoftById(id);
            return Ok(result);

        } 

        /// <summary>
        /// The body must be a JSON array of employee ids, such as [12, 15].
        /// </summary>
        [HttpPost("DeleteRange")]
        public async Task<IActionResult> DeleteRange([FromBody] params int[] arrayObject)
        {
            var result = await _employeeService.DeleteRangeSoft(arrayObject);
            return Ok(result);
        }

        /// <summary>
        /// The service call is synchronous, so this action returns a plain IActionResult and awaits
        /// nothing.
        /// </summary>
        [HttpGet()]
        [Route("GetEmployeeLookup")]
        public IActionResult GetEmployeeLookup() 
        {
            var result =  _employeeService.GetEmployeeLookup();
            return Ok(result);
        }

        /// <summary>
        /// The {type} segment binds to the UserType enum and accepts either a member name or its
        /// numeric value.
        /// </summary>
        [HttpGet()]
        [Route("GetAllByType/{type}")]
        public async Task<IActionResult> GetAllByType(UserType type) 
        {
            var result =  await _employeeService.GetAllByType(type);
            return Ok(result);
        }

    }
}

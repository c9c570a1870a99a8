/*
 * Maintains units under api/Unit, covering registration, lookup by id, paged listing, a dropdown
 * list, editing and soft deletion. Each action delegates to IUnitBL and wraps the result in Ok.
 * Here create and edit take EditUnitDto as a JSON body rather than form fields. The class declares
 * no authorization attribute of its own.
 */
using Cyvato.Soldaro.Application.IBusiness.Hr;
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Stores;
using Microsoft.AspNetCore.Mvc;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.WebApi.Controllers.Hr
{
    [Route("api/[controller]")]
    [ApiController]
    public class UnitController : ControllerBase
    {

        private readonly IUnitBL _UnitService;
        public UnitController(IUnitBL UnitService)
        {
            _UnitService = UnitService;
        }

        [HttpPost("Register")]
        public IActionResult Register([FromBody] EditUnitDto UnitEditDto)
        {
            // RegisterNoAsync returns the response directly, so registration completes without
            // awaiting.
            GeneralResponse response = _UnitService.RegisterNoAsync(UnitEditDto);
            return Ok(response);
        }

        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(int id)
        {
            GeneralResponse response = await _UnitService.GetByIdAsync(id);
            return Ok(response);
        }

        /// <summary>
        /// UnitParam has no binding attribute, so ApiController reads it from the request body.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> GetAll(UnitParam paginationParam)
        {
            GeneralResponsePagination response = await _UnitService.Get(paginationParam);
            return Ok(response);
        }

        /// <summary>
        /// The route is GetDropDown regardless of the method name. That literal segment outranks
        /// the {id} template, so GET api/Unit/GetDropDown reaches this action, and UnitList is
        /// called without any department filter.
        /// </summary>
        [HttpGet("GetDropDown")]
        public async Task<IActionResult> GetUnitsByDepartment()
        {
            GeneralResponse response = await _UnitService.UnitList();
            return Ok(response);
        }


        [HttpPut("Edit/{id}")]
        public async Task<IActionResult> Edit(int id, [FromBody] EditUnitDto UnitEditDto)
        {
            GeneralResponse response = await _UnitService.Edit(id, UnitEditDto);
            return Ok(response);
        }


        [HttpDelete("SoftDelete/{id}")]
        public async Task<IActionResult> SoftDelete(int id)
        {
            GeneralResponse response = await _UnitService.DeleteSoftById(id);
            return Ok(response);
        }

    }

}

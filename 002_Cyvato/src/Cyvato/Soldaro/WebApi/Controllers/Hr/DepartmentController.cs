/*
 * Serves department records at api/Department by forwarding every call to IDepartmentBL and
 * returning its response wrapped in Ok. It has the same set of CRUD actions as the client-group
 * controller and adds a read of the organizational structure. Any building of that structure
 * happens in the service, not in this controller.
 */
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Application.IBusiness.Hr;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.IBusiness.Common;
using Microsoft.AspNetCore.Mvc;

namespace Cyvato.Soldaro.WebApi.Controllers.Hr
{
    [Route("api/[controller]")]
    [ApiController]
    public class DepartmentController : ControllerBase
    {
        private readonly IDepartmentBL _DepartmentService;
        public DepartmentController(IDepartmentBL DepartmentService)
        {
            _DepartmentService = DepartmentService;
        }
        #region Crud Operation
        /// <summary>
        /// Calls the service's Register synchronously, so the request thread is held until it
        /// returns.
        /// </summary>
        [HttpPost("Register")]
        public IActionResult Register([FromBody] EditDepartmentDto DepartmentEditDto)
        {
            GeneralResponse response = _DepartmentService.Register(DepartmentEditDto);
            return Ok(response);
        }
        /// <summary>
        /// An id that is not an integer, such as abc, fails binding, and [ApiController] answers
        /// 400 before this method body runs.
        /// </summary>
        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(int id)
        {
            GeneralResponse response = await _DepartmentService.GetByIdAsync(id);
            return Ok(response);
        }
        [HttpPost]
        public async Task<IActionResult> GetAll(DepartmentParam paginationParam)
        {
            // The DepartmentParam is read from the JSON body, and the service result comes back as
            // a GeneralResponsePagination rather than a plain GeneralResponse.
            GeneralResponsePagination response = await _DepartmentService.Get(paginationParam);
            return Ok(response);
        }
        [HttpGet("GetDropDown")]
        public async Task<IActionResult> GetDropDown()
        {
            GeneralResponse response = await _DepartmentService.DepartmentLookUps();
            return Ok(response);
        }
        /// <summary>
        /// Takes no parameters, so the scope and shape of the returned structure come entirely from
        /// GetOrganizationalStructureAsync.
        /// </summary>
        [HttpGet("GetOrganizationalStructure")]
        public async Task<IActionResult> GetOrganizationalStructure()
        {
            GeneralResponse response = await _DepartmentService.GetOrganizationalStructureAsync();
            return Ok(response);
        }
        /// <summary>
        /// Edit is routed as POST here, not PUT. The route id and the body DTO reach the service as
        /// separate arguments.
        /// </summary>
        [HttpPost("Edit/{id}")]
        public async Task<IActionResult> Edit(int id, [FromBody] EditDepartmentDto DepartmentEditDto)
        {
            GeneralResponse response = await _DepartmentService.Edit(id, DepartmentEditDto);
            return Ok(response);
        }
        [HttpDelete("SoftDelete/{id}")]
        public async Task<IActionResult> SoftDelete(int id)
        {
            GeneralResponse response = await _DepartmentService.DeleteSoftById(id);
            return Ok(response);
        }
        #endregion
    }
}

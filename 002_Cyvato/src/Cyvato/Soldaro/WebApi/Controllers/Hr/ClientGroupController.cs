/*
 * Exposes client-group records at api/ClientGroup by passing each request straight to the injected
 * IClientGroupBL. No action checks input or keeps state of its own. Each one wraps the service's
 * response in Ok, so the HTTP status is 200 whenever the service returns, and the outcome travels
 * in the body.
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
    public class ClientGroupController : ControllerBase
    {
        private readonly IClientGroupBL _ClientGroupService;
        public ClientGroupController(IClientGroupBL ClientGroupService)
        {
            _ClientGroupService = ClientGroupService;
        }
        #region Crud Operation
        /// <summary>
        /// Runs synchronously through RegisterNoAsync, so the request thread waits until the
        /// service finishes.
        /// </summary>
        [HttpPost("Register")]
        public IActionResult Register([FromBody] EditClientGroupDto ClientGroupEditDto)
        {
            GeneralResponse response = _ClientGroupService.RegisterNoAsync(ClientGroupEditDto);
            return Ok(response);
        }
        /// <summary>
        /// Attribute routing ranks literal segments above parameters, so GET
        /// api/ClientGroup/GetDropDown reaches the dropdown action and is never bound here as an
        /// id.
        /// </summary>
        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(int id)
        {
            GeneralResponse response = await _ClientGroupService.GetByIdAsync(id);
            return Ok(response);
        }
        /// <summary>
        /// There is no FromBody attribute, but [ApiController] still binds the complex
        /// ClientGroupParam from the request body, which is why listing uses POST.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> GetAll(ClientGroupParam paginationParam)
        {
            GeneralResponsePagination response = await _ClientGroupService.Get(paginationParam);
            return Ok(response);
        }
        [HttpGet("GetDropDown")]
        public async Task<IActionResult> GetClientGroupsByDepartment()
        {
            GeneralResponse response = await _ClientGroupService.ClientGroupList();
            return Ok(response);
        }
        /// <summary>
        /// This Edit answers PUT, while the Edit actions in the other controllers here take POST.
        /// The id comes from the route and the DTO from the body, and the two are passed
        /// separately.
        /// </summary>
        [HttpPut("Edit/{id}")]
        public async Task<IActionResult> Edit(int id, [FromBody] EditClientGroupDto ClientGroupEditDto)
        {
            GeneralResponse response = await _ClientGroupService.Edit(id, ClientGroupEditDto);
            return Ok(response);
        }
        [HttpDelete("SoftDelete/{id}")]
        public async Task<IActionResult> SoftDelete(int id)
        {
            GeneralResponse response = await _ClientGroupService.DeleteSoftById(id);
            return Ok(response);
        }
        #endregion
    }
}

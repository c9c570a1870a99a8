/*
 * Serves position-name records at api/PositionName by forwarding each request to the injected
 * IPositionNameBL and returning its result in a 200 OK. Creation goes through the service's
 * synchronous RegisterNoAsync, while reads, the paged POST list, edits and soft deletes are
 * awaited. Its verbs differ from the neighbouring controllers: edits take PUT Edit/{id}, and soft
 * deletes take DELETE on the bare {id} route.
 */
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Application.IBusiness.Hr;
using Cyvato.Soldaro.Core.Common.Response;
using Microsoft.AspNetCore.Mvc;

namespace Cyvato.Soldaro.WebApi.Controllers.Hr
{
    [Route("api/[controller]")]
    [ApiController]
    public class PositionNameController : ControllerBase
    {
        #region Properties

        private readonly IPositionNameBL _PositionNameService;

        #endregion Properties

        #region Construct

        public PositionNameController(IPositionNameBL PositionNameService)
        {
            _PositionNameService = PositionNameService;
        }

        #endregion Construct

        #region Create

        [HttpPost("Register")]
        public IActionResult Register([FromBody] EditPositionNameDto PositionNameEditDto)
        {
            var response = _PositionNameService.RegisterNoAsync(PositionNameEditDto);
            return Ok(response);
        }

        #endregion Create

        #region Read

        /// <summary>
        /// GET and DELETE share the {id} template here, so the HTTP method alone decides between
        /// GetById and SoftDelete.
        /// </summary>
        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(int id)
        {
            GeneralResponse response = await _PositionNameService.GetByIdAsync(id);
            return Ok(response);
        }

        [HttpPost]
        public async Task<IActionResult> GetAll(PositionNameParam paginationParam)
        {
            GeneralResponsePagination response = await _PositionNameService.Get(paginationParam);
            return Ok(response);
        }

        /// <summary>
        /// The literal GetDropDown segment wins over {id}, so this request never reaches GetById,
        /// and no department value is passed to the service.
        /// </summary>
        [HttpGet("GetDropDown")]
        public async Task<IActionResult> GetPositionNamesByDepartment()
        {
            GeneralResponse response = await _PositionNameService.PositionNamesList();
            return Ok(response);
        }

        #endregion Read

        #region Update

        /// <summary>
        /// This controller takes PUT for edits, not POST.
        /// </summary>
        [HttpPut("Edit/{id}")]
        public async Task<IActionResult> Edit(int id, [FromBody] EditPositionNameDto PositionNameEditDto)
        {
            GeneralResponse response = await _PositionNameService.Edit(id, PositionNameEditDto);
            return Ok(response);
        }

        #endregion Update

        #region Delete

        /// <summary>
        /// Despite the action name, the route is api/PositionName/{id} with DELETE, not
        /// SoftDelete/{id}, and the id goes to DeleteSoftById.
        /// </summary>
        [HttpDelete("{id}")]
        public async Task<IActionResult> SoftDelete(int id)
        {
            GeneralResponse response = await _PositionNameService.DeleteSoftById(id);
            return Ok(response);
        }

        #endregion Delete
    }
}

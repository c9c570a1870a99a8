/*
 * Routes position requests under api/Position to the injected IPositionBL and wraps each service
 * result unchanged in a 200 OK. Alongside the create, read, paged-list, edit and soft-delete
 * actions, it adds two dropdown feeds and a management-chain lookup keyed by a position id.
 * Register and GetPositionHeads call the service synchronously, and the other actions await it.
 */
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Application.IBusiness.Hr;
using Cyvato.Soldaro.Core.Common.Response;
using Microsoft.AspNetCore.Mvc;

namespace Cyvato.Soldaro.WebApi.Controllers.Hr
{
    [Route("api/[controller]")]
    [ApiController]
    public class PositionController : ControllerBase
    {
        #region Properties

        /// <summary>
        /// Set once by dependency injection through the constructor and used by every action of the
        /// controller instance that the framework creates for the request.
        /// </summary>
        private readonly IPositionBL _PositionService;

        #endregion Properties

        #region Construct

        public PositionController(IPositionBL PositionService)
        {
            _PositionService = PositionService;
        }

        #endregion Construct

        #region Create

        [HttpPost("Register")]
        public IActionResult Register([FromBody] EditPositionDto PositionEditDto)
        {
            var response = _PositionService.Register(PositionEditDto);
            return Ok(response);
        }

        #endregion Create

        #region Read

        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(int id)
        {
            GeneralResponse response = await _PositionService.GetByIdAsync(id);
            return Ok(response);
        }

        /// <summary>
        /// With no binding attribute, the complex PositionParam comes from the request body under
        /// [ApiController], so paging values are POSTed to api/Position.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> GetAll(PositionParam paginationParam)
        {
            GeneralResponsePagination response = await _PositionService.Get(paginationParam);
            return Ok(response);
        }

        [HttpGet("GetDropDown")]
        public async Task<IActionResult> GetPositionsByDepartment()
        {
            GeneralResponse response = await _PositionService.Positions();
            return Ok(response);
        }

        /// <summary>
        /// PositionHeads is called without awaiting, as a plain synchronous method, and this action
        /// takes no input.
        /// </summary>
        [HttpGet("GetHeadDropDown")]
        public IActionResult GetPositionHeads()
        {
            var response = _PositionService.PositionHeads();
            return Ok(response);
        }

        /// <summary>
        /// The route keeps the literal segment GetManagementChainAsync, so a call looks like GET
        /// api/Position/GetManagementChainAsync/12, and 12 binds to positionId by name.
        /// </summary>
        [HttpGet("GetManagementChainAsync/{positionId}")]
        public async Task<IActionResult> GetManagementChainAsync(int positionId)
        {
            var response = await _PositionService.GetManagementChainAsync(positionId);
            return Ok(response);
        }

        #endregion Read

        #region Update

        /// <summary>
        /// Edits are POSTed, with the target id in the path and the new values in the body.
        /// </summary>
        [HttpPost("Edit/{id}")]
        public async Task<IActionResult> Edit(int id, [FromBody] EditPositionDto PositionEditDto)
        {
            GeneralResponse response = await _PositionService.Edit(id, PositionEditDto);
            return Ok(response);
        }

        #endregion Update

        #region Delete

        [HttpDelete("SoftDelete/{id}")]
        public async Task<IActionResult> SoftDelete(int id)
        {
            GeneralResponse response = await _PositionService.DeleteSoftById(id);
            return Ok(response);
        }

        #endregion Delete
    }
}

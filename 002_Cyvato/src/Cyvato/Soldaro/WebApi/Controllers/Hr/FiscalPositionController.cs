/*
 * Exposes fiscal positions at api/FiscalPosition by forwarding each request to IFiscalPositionBL
 * and returning its response in Ok. The flow is the same as in the sibling controllers: bind the
 * input, call one service method, wrap the result. Unlike them, its registration is awaited.
 */
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Application.IBusiness.Hr;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.IBusiness.Common;
using Microsoft.AspNetCore.Mvc;

namespace Cyvato.Soldaro.WebApi.Controllers.Hr
{
    [Route("api/[controller]")]
    [ApiController]
    public class FiscalPositionController : ControllerBase
    {
        private readonly IFiscalPositionBL _fiscalPositionService;
        public FiscalPositionController(IFiscalPositionBL FiscalPositionService)
        {
            _fiscalPositionService = FiscalPositionService;
        }
        #region Crud Operation
        /// <summary>
        /// This is the only awaited Register among these controllers, so the request thread is
        /// freed while the service works.
        /// </summary>
        [HttpPost("Register")]
        public async Task<IActionResult> Register([FromBody] EditFiscalPositionDto FiscalPositionEditDto)
        {
            GeneralResponse response = await _fiscalPositionService.Register(FiscalPositionEditDto);
            return Ok(response);
        }
        /// <summary>
        /// Ids that are not integers are rejected with 400 by [ApiController] before the service is
        /// called.
        /// </summary>
        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(int id)
        {
            GeneralResponse response = await _fiscalPositionService.GetByIdAsync(id);
            return Ok(response);
        }
        [HttpPost]
        public async Task<IActionResult> GetAll(FiscalPositionParam paginationParam)
        {
            GeneralResponsePagination response = await _fiscalPositionService.Get(paginationParam);
            return Ok(response);
        }
        /// <summary>
        /// Clients reach this action through GET api/FiscalPosition/GetDropDown; the route, not the
        /// method name, is what they call.
        /// </summary>
        [HttpGet("GetDropDown")]
        public async Task<IActionResult> GetFiscalPositionsByDepartment()
        {
            GeneralResponse response = await _fiscalPositionService.FiscalPositions();
            return Ok(response);
        }
        /// <summary>
        /// Uses POST, not PUT. The route id and the body DTO are handed to Edit as separate
        /// arguments.
        /// </summary>
        [HttpPost("Edit/{id}")]
        public async Task<IActionResult> Edit(int id, [FromBody] EditFiscalPositionDto FiscalPositionEditDto)
        {
            GeneralResponse response = await _fiscalPositionService.Edit(id, FiscalPositionEditDto);
            return Ok(response);
        }
        /// <summary>
        /// Calls DeleteSoftById, and no other delete route exists in this controller.
        /// </summary>
        [HttpDelete("SoftDelete/{id}")]
        public async Task<IActionResult> SoftDelete(int id)
        {
            GeneralResponse response = await _fiscalPositionService.DeleteSoftById(id);
            return Ok(response);
        }
        #endregion
    }
}

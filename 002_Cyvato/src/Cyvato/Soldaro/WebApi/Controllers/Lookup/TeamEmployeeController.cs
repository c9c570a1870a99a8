/*
 * Exposes team-employee records under api/TeamEmployee. Each action forwards its input to the
 * injected ITeamEmployeeBL and returns the response in a 200 OK, whatever the business outcome.
 * Register runs synchronously and blocks the request thread. All other actions await the business
 * layer.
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
    public class TeamEmployeeController : ControllerBase
    {

        /// <summary>
        /// Supplied by the container through the constructor and read by every action.
        /// </summary>
        private readonly ITeamEmployeeBL _TeamEmployeeService;

        public TeamEmployeeController(ITeamEmployeeBL TeamEmployee)
        {
            _TeamEmployeeService = TeamEmployee;
        }

        #region GeneralLookUp

        [HttpPost("Register")]
        public IActionResult Register([FromBody] TeamEmployeeEditDto TeamEmployeeEditDto)
        {
            GeneralResponse generalResponse = _TeamEmployeeService.RegisterLookupNoAsync(TeamEmployeeEditDto);
            return Ok(generalResponse);
        }

        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(int id)
        {
            GeneralResponse generalResponse = await _TeamEmployeeService.GetByIdAsync(id);
            return Ok(generalResponse);
        }

        /// <summary>
        /// Uses TeamEmployeeParam instead of the shared PaginationParam, marked explicitly as
        /// coming from the body.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> GetAll([FromBody] TeamEmployeeParam paginationParam)
        {
            GeneralResponsePagination generalResponsePagination = await _TeamEmployeeService.Get(paginationParam);
            return Ok(generalResponsePagination);
        }

        [HttpGet("GetDropDown")]
        public async Task<IActionResult> GetDropDown()
        {
            GeneralResponse generalResponse = await _TeamEmployeeService.GetDropDown();
            return Ok(generalResponse);
        }

        /// <summary>
        /// Edit is bound to POST here, where the ServiceType, Team and WorkTime controllers use
        /// PUT, so clients must POST to Edit/{id}.
        /// </summary>
        [HttpPost("Edit/{id}")]
        public async Task<IActionResult> Edit(int id, [FromBody] TeamEmployeeEditDto TeamEmployeeEditDto)
        {

            GeneralResponse generalResponse = await _TeamEmployeeService.Edit(id, TeamEmployeeEditDto);
            return Ok(generalResponse);
        }

        /// <summary>
        /// Despite the Delete route, this performs a soft delete through DeleteSoftById.
        /// </summary>
        [HttpDelete("Delete/{id}")]
        public async Task<IActionResult> SoftDelete(int id)
        {
            GeneralResponse generalResponse = await _TeamEmployeeService.DeleteSoftById(id);
            return Ok(generalResponse);
        }

        /// <summary>
        /// The body is a JSON array of ids such as [3, 8]; an empty array reaches DeleteRangeSoft
        /// unchanged.
        /// </summary>
        [HttpPost("DeleteRange")]
        public async Task<IActionResult> DeleteRange([FromBody] params int[] arrayObject)
        {
            GeneralResponse generalResponse = await _TeamEmployeeService.DeleteRangeSoft(arrayObject);
            return Ok(generalResponse);
        }

        #endregion
    }
}

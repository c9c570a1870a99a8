/*
 * Serves the team lookup under api/Team by delegating each action to the injected ITeamBL and
 * returning its result in a 200 OK. Register, GetAll, GetDropDown, GetAllDropDown and Edit call
 * the business layer synchronously. GetById, the two deletes and TeamLookUp await it. The outcome
 * of each operation is reported only in the response body.
 */
using Cyvato.Soldaro.Application.Dtos.Lookup;
using Cyvato.Soldaro.Application.IBusiness.Lookup;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Microsoft.AspNetCore.Mvc;

namespace Cyvato.Soldaro.WebApi.Controllers.Lookup
{
    [Route("api/[controller]")]
    [ApiController]
    public class TeamController : ControllerBase
    {
        private readonly ITeamBL _teamService;

        public TeamController(ITeamBL teamService)
        {
            _teamService = teamService;
        }


        #region GeneralLookUp

        [HttpPost("Register")]
        public IActionResult Register([FromBody] TeamEditDto TeamEditDto)
        {
            // Blocks the request thread until the business layer returns.
            GeneralResponse generalResponse = _teamService.RegisterLookupNoAsync(TeamEditDto);
            return Ok(generalResponse);
        }

        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(int id)
        {
            GeneralResponse generalResponse = await _teamService.GetByIdAsync(id);
            return Ok(generalResponse);
        }

        /// <summary>
        /// POST on the root route, so paging parameters travel in the body rather than the query
        /// string.
        /// </summary>
        [HttpPost]
        public IActionResult GetAll(global::Application.Common.Pagination.PaginationParam paginationParam)
        {
            GeneralResponsePagination generalResponsePagination = _teamService.Get(paginationParam);
            return Ok(generalResponsePagination);
        }

        [HttpGet("GetDropDown")]
        public IActionResult GetDropDown()
        {
            GeneralResponse generalResponse = _teamService.GetDropDown();
            return Ok(generalResponse);
        } [HttpGet("GetAllDropDown")]
        public IActionResult GetAllDropDown()
        {
            // Passes the business layer's value through without the GeneralResponse variable the
            // other actions use. Its JSON shape is whatever GetAllDropDown returns.
            return Ok(_teamService.GetAllDropDown());
        }

        [HttpPut("Edit/{id}")]
        public IActionResult Edit(int id, [FromBody] TeamEditDto TeamEditDto)
        {

            GeneralResponse generalResponse = _teamService.Edit(id, TeamEditDto);
            return Ok(generalResponse);
        }

        /// <summary>
        /// Although the route is Delete, this calls DeleteSoftById; this controller exposes no hard
        /// delete.
        /// </summary>
        [HttpDelete("Delete/{id}")]
        public async Task<IActionResult> SoftDelete(int id)
        {
            GeneralResponse generalResponse = await _teamService.DeleteSoftById(id);
            return Ok(generalResponse);
        }
        /// <summary>
        /// Expects a JSON array of ids in the body, e.g. [2, 5]; params has no effect on HTTP
        /// binding.
        /// </summary>
        [HttpPost("DeleteRange")]
        public async Task<IActionResult> DeleteRange([FromBody] params int[] arrayObject)
        {
            GeneralResponse generalResponse = await _teamService.DeleteRangeSoft(arrayObject);
            return Ok(generalResponse);
        }

        /// <summary>
        /// A separate lookup from GetDropDown and GetAllDropDown; TeamLookUp in the business layer
        /// decides what it contains.
        /// </summary>
        [HttpGet("TeamLookUp")]
        public async Task<IActionResult> TeamLookUp()
        {
            GeneralResponse generalResponse = await _teamService.TeamLookUp();
            return Ok(generalResponse);
        }
        #endregion
    }
}

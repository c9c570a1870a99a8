/*
 * Serves team targets over HTTP under api/TeamTarget, passing each request to the ITeamTargetBL in
 * _repo with a single awaited call and replying 200 with whatever that call returns. Create goes
 * to register, update to PUT Edit/{id}, single removal to DELETE {id} and bulk removal to POST
 * DeleteRange.
 */
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Application.IBusiness.CRM.Review;
using Cyvato.Soldaro.Core.IBusiness.Common;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace WebApi.Controllers.Management
{
    [ApiController]
    [Route("api/[controller]")]
    public class TeamTargetController : ControllerBase
    {
        private readonly ITeamTargetBL _repo;
        public TeamTargetController(ITeamTargetBL Repo)
        {
            _repo = Repo;
        }
        [HttpPost]
        public async Task<IActionResult> Get(TeamTargetParam paginationParam, CancellationToken cancellationToken)
        {
            var response = await _repo.Get(paginationParam);
            return Ok(response);
        }
        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(int id)
        {
            var response = await _repo.GetByIdAsync(id);
            return Ok(response);
        }
        [HttpPost("register")]
        public async Task<IActionResult> Register(TeamTargetEditDto registerDto)
        {
            var response = await _repo.Register(registerDto);
            return Ok(response);
        }
        /// <summary>
        /// The record id comes from the route and the new values from the JSON body, and both reach
        /// Edit unchanged.
        /// </summary>
        [HttpPut("Edit/{id}")]
        public async Task<IActionResult> Edit(int id, TeamTargetEditDto entityEdit)
        {
            var response = await _repo.Edit(id, entityEdit);
            return Ok(response);
        }
        [HttpDelete("{id}")]
        public async Task<IActionResult> DeleteById(int id)
        {
            var response = await _repo.DeleteSoftById(id);
            return Ok(response);
        }
        /// <summary>
        /// Bulk removal uses POST because the id list is sent as a JSON array body, for example [1,
        /// 5].
        /// </summary>
        [HttpPost("DeleteRange")]
        public async Task<IActionResult> DeleteRange([FromBody] params int[] arrayObject)
        {
            var response = await _repo.DeleteRangeSoft(arrayObject);
            return Ok(response);
        }
    }
}

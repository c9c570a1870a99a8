/*
 * Serves projects over HTTP under api/Project, forwarding each request to the IProjectBL in _repo
 * with one awaited call and returning its result in a 200 response. Route ids bind as int, so
 * ApiController rejects a non-numeric segment with 400 before any action runs.
 */
using Cyvato.Soldaro.Application.Dtos.Job;
using Cyvato.Soldaro.Application.IBusiness.CRM.Review;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using Cyvato.Soldaro.Core.IBusiness.Common;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace WebApi.Controllers.Management
{
    [ApiController]
    [Route("api/[controller]")]
    public class ProjectController : ControllerBase
    {
        private readonly IProjectBL _repo;
        public ProjectController(IProjectBL Repo)
        {
            _repo = Repo;
        }
        /// <summary>
        /// POST with a body, because the paging and filter parameter is a complex type bound from
        /// JSON.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> Get(ProjectParam paginationParam, CancellationToken cancellationToken)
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
        /// <summary>
        /// The literal segment outranks the {id} template, so GET api/Project/GetDropDown reaches
        /// this action rather than GetById.
        /// </summary>
        [HttpGet("GetDropDown")]
        public async Task<IActionResult> GetDropDown()
        {
            var response = await _repo.GetDropDown();
            return Ok(response);
        }
        [HttpPost("register")]
        public async Task<IActionResult> Register(EditProjectDto registerDto)
        {
            var response = await _repo.Register(registerDto);
            return Ok(response);
        }
        /// <summary>
        /// The id comes from the route and the replacement values from the JSON body, and both go
        /// to the business call unchanged.
        /// </summary>
        [HttpPut("Edit/{id}")]
        public async Task<IActionResult> Edit(int id, EditProjectDto entityEdit)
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
        [HttpPost("DeleteRange")]
        public async Task<IActionResult> DeleteRange([FromBody] params int[] arrayObject)
        {
            var response = await _repo.DeleteRangeSoft(arrayObject);
            return Ok(response);
        }
    }
}

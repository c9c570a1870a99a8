/*
 * Provides create, read, list, edit and delete endpoints for task process records under
 * api/TaskProcess. Each action passes its input to the injected ITaskProcessBL and returns the
 * business result as 200 unchanged. Delete and SoftDelete are separate routes calling different
 * business methods.
 */
using Application.Common.Pagination;
using Cyvato.Soldaro.Application.Dtos.Job;
using Cyvato.Soldaro.Application.IBusiness.Job;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using Microsoft.AspNetCore.Mvc;

namespace Cyvato.Soldaro.WebApi.Controllers.Job
{
    [Route("api/[controller]")]
    [ApiController]
    public class TaskProcessController : ControllerBase
    {
        private readonly ITaskProcessBL _TaskProcessService;

        public TaskProcessController(ITaskProcessBL TaskProcessService)
        {
            _TaskProcessService = TaskProcessService;
        }

        [HttpPost("Register")]
        public IActionResult Register([FromBody] TaskProcessEditDto TaskProcessEditDto)
        {
            // This is the only action that calls the business layer synchronously. Its return
            // value is passed to Ok exactly as returned.
            var response = _TaskProcessService.RegisterLookupNoAsync(TaskProcessEditDto);
            return Ok(response);
        }

        [HttpGet("GetById/{id}")]
        public async Task<IActionResult> GetById(int id)
        {
            var response = await _TaskProcessService.GetByIdAsync(id);
            return Ok(response);
        }

        /// <summary>
        /// PaginationParam binds from the JSON body because of [ApiController].
        /// </summary>
        [HttpPost("GetAll")]
        public async Task<IActionResult> GetAll(PaginationParam paginationParam)
        {
            var response = await _TaskProcessService.Get(paginationParam);

            return Ok(response);
        }

        /// <summary>
        /// The id comes from the route and the edited values from the JSON body, and both go to
        /// Edit together.
        /// </summary>
        [HttpPut("Edit/{id}")]
        public async Task<IActionResult> Edit(int id, [FromBody] TaskProcessEditDto TaskProcessEditDto)
        {
            var response = await _TaskProcessService.Edit(id, TaskProcessEditDto);
            return Ok(response);
        }

        [HttpDelete("Delete/{id}")]
        public async Task<IActionResult> DeleteById(int id)
        {
            var response = await _TaskProcessService.DeleteById(id);
            return Ok(response);
        }


        [HttpDelete("SoftDelete/{id}")]
        public async Task<IActionResult> SoftDelete(int id)
        {
            var response = await _TaskProcessService.DeleteSoftById(id);
            return Ok(response);
        }
    }
}

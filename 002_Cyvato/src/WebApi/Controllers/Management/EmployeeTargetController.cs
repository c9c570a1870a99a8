/*
 * Serves employee targets over HTTP under api/EmployeeTarget by handing each request to the
 * IEmployeeTargetBL kept in _repo. Every action makes one awaited call on it and wraps the result
 * in a 200 response, so the status code does not show success or failure. An exception from the
 * call reaches the framework instead.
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
    public class EmployeeTargetController : ControllerBase
    {
        private readonly IEmployeeTargetBL _repo;
        public EmployeeTargetController(IEmployeeTargetBL Repo)
        {
            _repo = Repo;
        }
        /// <summary>
        /// Listing uses POST on the bare route so the filter and paging object can arrive in the
        /// JSON body.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> Get(EmployeeTargetParam paginationParam, CancellationToken cancellationToken)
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
        public async Task<IActionResult> Register(EmployeeTargetEditDto registerDto)
        {
            var response = await _repo.Register(registerDto);
            return Ok(response);
        }
        /// <summary>
        /// Unlike the Edit actions in the other controllers, this one answers POST, not PUT.
        /// </summary>
        [HttpPost("Edit/{id}")]
        public async Task<IActionResult> Edit(int id, EmployeeTargetEditDto entityEdit)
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
        /// Expects a bare JSON array body such as [3, 7]; params has no effect on how it binds.
        /// </summary>
        [HttpPost("DeleteRange")]
        public async Task<IActionResult> DeleteRange([FromBody] params int[] arrayObject)
        {
            var response = await _repo.DeleteRangeSoft(arrayObject);
            return Ok(response);
        }

        [HttpGet("GetOrderVisitTarget/{id}")]
        public async Task<IActionResult> GetOrderVisitTarget(int id)
        {
            var response = await _repo.GetOrderVisitTarget(id);
            return Ok(response);
        }
    }
}

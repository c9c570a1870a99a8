/*
 * Exposes job schedule operations over HTTP. Each action passes its route or body values to the
 * injected IJobScheduleService and wraps the awaited result in a 200 response. The controller
 * keeps no state beyond that service, so validation, persistence and scheduling all happen behind
 * it. The class-level Authorize attribute requires an authenticated caller on every route.
 */
using Cyvato.Soldaro.Core.Common.Dto;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.IBusiness.Common;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Serilog;

namespace Cyvato.Soldaro.WebApi.Controllers.BasicData
{
    [Route("api/[controller]")]
    [Authorize]
    public class JobScheduleController : ControllerBase
    {
        private readonly IJobScheduleService _jobSchedualeBL;

        public JobScheduleController(IJobScheduleService jobSchedualeBL)
        {
            _jobSchedualeBL = jobSchedualeBL;
        }

        /// <summary>
        /// Listing uses POST so the JobScheduleParam filter and paging values arrive in the request
        /// body rather than the query string.
        /// </summary>
        [HttpPost]
    
        public async Task<IActionResult> GetAllListAsync([FromBody] JobScheduleParam paginationParam)
        {
            var jobs = await _jobSchedualeBL.Get(paginationParam);
            return Ok(jobs);
        }
        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(int id)
        {
            var jobs = await _jobSchedualeBL.GetByIdAsync(id);
            return Ok(jobs);
        }
        #region Add - Update - Delete

        /// <summary>
        /// ServiceFilter resolves ValidationFilterAttribute from the dependency injection
        /// container, so that filter must be registered there or the request fails before Register
        /// runs.
        /// </summary>
        [HttpPost("register")]
        [ServiceFilter(typeof(CoreWebApi.ActionFilters.ValidationFilterAttribute))]
        public async Task<IActionResult> Register([FromBody] AddJobScheduleDto registerDto)
        {
            var response = await _jobSchedualeBL.Register(registerDto);
            return Ok(response);
        }

        [HttpPost("Edit/{id}")]
        public async Task<IActionResult> Edit(int id, [FromBody] AddJobScheduleDto entityEdit)
        {
            var response = await _jobSchedualeBL.Edit(id, entityEdit);
            return Ok(response);
        }

        [HttpDelete("{id}")]
        public async Task<IActionResult> DeleteSoftById(int id)
        {
            var response = await _jobSchedualeBL.DeleteSoftById(id);
            return Ok(response);
        }

        /// <summary>
        /// The ids come from the JSON body as an array, for example [3, 7], and are passed
        /// unchanged to DeleteRangeSoft.
        /// </summary>
        [HttpPost("DeleteRange")]
        public async Task<IActionResult> DeleteRange([FromBody] params int[] arrayObject)
        {
            var response = await _jobSchedualeBL.DeleteRangeSoft(arrayObject);
            return Ok(response);
        }

        #endregion

        [HttpGet("GetJobScheduleLookup")]
        public async Task<IActionResult> GetJobScheduleLookup()
        {
            var response = await _jobSchedualeBL.GetJobScheduleLookup();
            return Ok(response);
        }

        /// <summary>
        /// Returns an empty 200 because ToggleScheduleActive yields no value to send back.
        /// </summary>
        [HttpPost("{jobId}/toggleActivate")]
        public async Task<IActionResult> ActivateJob(int jobId)
        {
            await _jobSchedualeBL.ToggleScheduleActive(jobId);
            return Ok();
        }

        [HttpGet("UpdateActive/{id}")]
        public async Task<IActionResult> UpdateActive(int id)
        {
            var response = await _jobSchedualeBL.UpdateActive(id);
            return Ok(response);
        }

        /// <summary>
        /// The job is chosen by the name segment of the URL, for example ExecuteJob/Cleanup passes
        /// "Cleanup", and an empty 200 follows once ExecuteJob completes.
        /// </summary>
        [HttpGet("ExecuteJob/{name}")]
        public async Task<IActionResult> ExecuteJob(string name)
        {
            await _jobSchedualeBL.ExecuteJob(name);
            return Ok();
        }

    }
}

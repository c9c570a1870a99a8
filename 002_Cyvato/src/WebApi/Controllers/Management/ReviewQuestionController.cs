/*
 * Serves review questions over HTTP under api/ReviewQuestion by handing each request to the
 * IReviewQuestionBL in _repo, awaiting one call and returning its result with status 200. Because
 * every action uses Ok, callers must read the body, not the status code, to learn how a write
 * turned out. Exceptions from the business call propagate instead.
 */
using Cyvato.Soldaro.Application.Dtos.CRM.Review;
using Cyvato.Soldaro.Application.IBusiness.CRM.Review;
using Cyvato.Soldaro.Core.IBusiness.Common;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace WebApi.Controllers.Management
{
    [ApiController]
    [Route("api/[controller]")]
    public class ReviewQuestionController : ControllerBase
    {
        private readonly IReviewQuestionBL _repo;
        public ReviewQuestionController(IReviewQuestionBL Repo)
        {
            _repo = Repo;
        }
        /// <summary>
        /// POST on the bare route lets the paging and filter object travel in the JSON body rather
        /// than the query string.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> Get(ReviewQuestionParam paginationParam, CancellationToken cancellationToken)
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
        public async Task<IActionResult> Register(ReviewQuestionEditDto registerDto)
        {
            var result = await _repo.Register(registerDto);
            var response = result;
            return Ok(response);
        }
        [HttpPut("Edit/{id}")]
        public async Task<IActionResult> Edit(int id, ReviewQuestionEditDto entityEdit)
        {
            var result = await _repo.Edit(id, entityEdit);
            var response = result;
            return Ok(response);
        }
        /// <summary>
        /// Maps to DELETE api/ReviewQuestion/{id}, and the int id goes to DeleteSoftById unchanged.
        /// </summary>
        [HttpDelete("{id}")]
        public async Task<IActionResult> DeleteById(int id)
        {
            var result = await _repo.DeleteSoftById(id);
            var response = result;
            return Ok(response);
        }
        [HttpPost("DeleteRange")]
        public async Task<IActionResult> DeleteRange([FromBody] params int[] arrayObject)
        {
            var result = await _repo.DeleteRangeSoft(arrayObject);
            var response = result;
            return Ok(response);
        }
    }
}

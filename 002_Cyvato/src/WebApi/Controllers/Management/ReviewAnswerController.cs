/*
 * Serves review answers over HTTP under api/ReviewAnswer, forwarding each request to the
 * IReviewAnswerBL in _repo and returning its result in a 200 response. Most actions await one
 * business call, while GetAnswerTypes calls synchronously. In the write actions the result and
 * response variables hold the same reference, so the body is exactly what the business call
 * returned.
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
    public class ReviewAnswerController : ControllerBase
    {
        private readonly IReviewAnswerBL _repo;
        public ReviewAnswerController(IReviewAnswerBL Repo)
        {
            _repo = Repo;
        }
        [HttpPost]
        public async Task<IActionResult> Get(ReviewAnswerParam paginationParam, CancellationToken cancellationToken)
        {
            var response = await _repo.Get(paginationParam);
            return Ok(response);
        }
        /// <summary>
        /// The route id binds as int, and a non-numeric segment gets a 400 from ApiController
        /// before this body runs.
        /// </summary>
        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(int id)
        {
            var response = await _repo.GetByIdAsync(id);
            return Ok(response);
        }
        /// <summary>
        /// Synchronous, so whatever GetAnswerTypes returns is serialized as is, with no await.
        /// </summary>
        [HttpGet("GetAnswerTypes")]
        public IActionResult GetAnswerTypes()
        {
            return Ok(_repo.GetAnswerTypes());

        }
        [HttpPost("register")]
        public async Task<IActionResult> Register(ReviewAnswerEditDto registerDto)
        {
            var result = await _repo.Register(registerDto);
            var response = result;
            return Ok(response);
        }
        [HttpPut("Edit/{id}")]
        public async Task<IActionResult> Edit(int id, ReviewAnswerEditDto entityEdit)
        {
            var result = await _repo.Edit(id, entityEdit);
            var response = result;
            return Ok(response);
        }
        [HttpDelete("{id}")]
        public async Task<IActionResult> DeleteById(int id)
        {
            var result = await _repo.DeleteSoftById(id);
            var response = result;
            return Ok(response);
        }
        /// <summary>
        /// The id list must be a JSON array body such as [4, 9]; an empty array is passed to
        /// DeleteRangeSoft unchanged.
        /// </summary>
        [HttpPost("DeleteRange")]
        public async Task<IActionResult> DeleteRange([FromBody] params int[] arrayObject)
        {
            var result = await _repo.DeleteRangeSoft(arrayObject);
            var response = result;
            return Ok(response);
        }
    }
}

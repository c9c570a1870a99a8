/*
 * Routes create, read, edit and delete calls for approval settings under api/ApprovalSetting to
 * the injected IApprovalSettingBL and wraps each business result in a 200 response. Create takes
 * CreateApprovalSettingDto, while edit takes EditApprovalSettingDto together with the route id.
 * Both deletes call DeleteById and DeleteRange rather than soft-delete methods.
 */
using System.Threading;
using System.Threading.Tasks;
using Application.Common.Pagination;
using Cyvato.Soldaro.Application.Dtos.Store;
using Cyvato.Soldaro.Application.IBusiness.CRM.Review;
using Microsoft.AspNetCore.Mvc;

namespace WebApi.Controllers.Management
{
    [ApiController]
    [Route("api/[controller]")]
    public class ApprovalSettingController : ControllerBase
    {
        private readonly IApprovalSettingBL _repo;

        public ApprovalSettingController(IApprovalSettingBL Repo)
        {
            _repo = Repo;
        }

        [HttpPost("Get")]
        public async Task<IActionResult> Get([FromBody] ApprovalSettingParam paginationParam, CancellationToken cancellationToken)
        {
            var result = await _repo.Get(paginationParam);
            return Ok(result);
        }

        /// <summary>
        /// Unlike the other actions, this one is synchronous: GetById is called directly and its
        /// return value is passed to Ok as it is.
        /// </summary>
        [HttpGet("{id}")]
        public  ActionResult GetById(int id)
        {
            return Ok(_repo.GetById(id));
        }

        [HttpPost("Register")]
        public async Task<IActionResult> Register([FromBody] CreateApprovalSettingDto registerDto)
        {
            var response = await _repo.CreateApprovalSettingAsync(registerDto);
            return Ok(response);
        }

        /// <summary>
        /// The id comes from the route and the new values come from the body, and both go to the
        /// business layer together.
        /// </summary>
        [HttpPut("Edit/{id}")]
        public async Task<IActionResult> Edit(int id, [FromBody] EditApprovalSettingDto editDto)
        {
            var response = await _repo.EditApprovalSettingAsync(id, editDto);
            return Ok(response);
        }

        [HttpDelete("{id}")]
        public async Task<IActionResult> DeleteById(int id)
        {
            var response = await _repo.DeleteById(id);
            return Ok(response);
        }

        /// <summary>
        /// The body must be a JSON array of ids, such as [1, 2].
        /// </summary>
        [HttpPost("DeleteRange")]
        public async Task<IActionResult> DeleteRange([FromBody] params int[] arrayObject)
        {
            var response = await _repo.DeleteRange(arrayObject);
            return Ok(response);
        }
    }
}

/*
 * Exposes HTTP endpoints for ClientReviewActionDoing records under api/ClientReviewActionDoing.
 * Each action forwards its bound input to the injected IClientReviewActionDoingBL and wraps the
 * returned response object in a 200 result. No state is kept between requests beyond the injected
 * business object, so the actions can be called in any order. Success or failure travels inside
 * the GeneralResponse payload, not in the HTTP status.
 */
using System.Threading.Tasks;
using Cyvato.Soldaro.Application.Dtos.CRM.Review;
using Cyvato.Soldaro.Application.IBusiness.CRM.Review;
using Cyvato.Soldaro.Core.Common.Response;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace WebApi.Controllers.Management
{
    [ApiController]
    [Route("api/[controller]")]
    public class ClientReviewActionDoingController : ControllerBase
    {
        private readonly IClientReviewActionDoingBL _repo;
        public ClientReviewActionDoingController(IClientReviewActionDoingBL Repo)
        {
            _repo = Repo;
        }


        /// <summary>
        /// Listing uses POST so the paging and filter parameters arrive in the JSON body, which
        /// [ApiController] binds by default for complex types.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> Get(ClientReviewActionDoingParam paginationParam, System.Threading.CancellationToken cancellationToken)
        {
            GeneralResponsePagination response = await _repo.Get(paginationParam);
            return Ok(response);
        }

        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(int id)
        {
            GeneralResponse response = await _repo.GetByIdAsync(id);
            return Ok(response);
        }

        [HttpPost("register")]
        public async Task<IActionResult> Register(ClientReviewActionDoingEditDto registerDto)
        {
            GeneralResponse response = await _repo.Register(registerDto);
            return Ok(response);
        }

        [HttpPut("Edit/{id}")]
        public async Task<IActionResult> Edit(int id,ClientReviewActionDoingEditDto entityEdit)
        {
            GeneralResponse response = await _repo.Edit(id,entityEdit);
            return Ok(response);
        }

        [HttpDelete("{id}")]
        public async Task<IActionResult> DeleteById(int id)
        {
            GeneralResponse response = await _repo.DeleteSoftById(id);
            return Ok(response);
        }

        /// <summary>
        /// Expects a bare JSON array body such as [3, 7, 9]; an empty array is passed to the
        /// business layer unchanged.
        /// </summary>
        [HttpPost("DeleteRange")]
        public async Task<IActionResult> DeleteRange([FromBody] params int[] arrayObject)
        {
            GeneralResponse response = await _repo.DeleteRangeSoft(arrayObject);
            return Ok(response);
        }


    }


}

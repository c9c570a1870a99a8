/*
 * Serves channel lookup records under api/Channel, passing each request to IChannelBL and
 * returning the result with status 200. The endpoints match the cancel-reason controller one for
 * one, and no state is kept between calls.
 */
using Application.Common.Pagination;
using Cyvato.Soldaro.Application.Dtos.Lookup;
using Cyvato.Soldaro.Application.IBusiness.Lookup;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;

namespace Cyvato.Soldaro.WebApi.Controllers.Lookup
{
    [Route("api/[controller]")]
    [ApiController]
    public class ChannelController : ControllerBase
    {
        private readonly IChannelBL _channelService;

        public ChannelController(IChannelBL channel)
        {
            _channelService = channel;
        }

        /// <summary>
        /// There is no [FromBody] here, yet [ApiController] still infers the request body as the
        /// source for this complex type.
        /// </summary>
        [HttpPost("Register")]
        public IActionResult Register(ChannelEditDto ChannelEditDto)
        {
            var response = _channelService.RegisterLookupNoAsync(ChannelEditDto);
            return Ok(response);
        }

        /// <summary>
        /// The id must parse as an integer, or [ApiController] returns 400 before the service is
        /// called.
        /// </summary>
        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(int id)
        {
            var response = await _channelService.GetByIdAsync(id);
            return Ok(response);
        }
        /// <summary>
        /// A POST to api/Channel with a JSON paging object lands here.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> GetAll(PaginationParam paginationParam)
        {
            var response = await _channelService.Get(paginationParam);
            return Ok(response);
        }
        [HttpGet("GetDropDown")]
        public async Task<IActionResult> GetDropDown()
        {
            var response = await _channelService.GetDropDown();
            return Ok(response);
        }
        /// <summary>
        /// This action does not compare the route id with any id in the body; both are handed to
        /// the service as they arrive.
        /// </summary>
        [HttpPut("Edit/{id}")]
        public async Task<IActionResult> Edit(int id, [FromBody] ChannelEditDto ChannelEditDto)
        {
            var response = await _channelService.Edit(id, ChannelEditDto);
            return Ok(response);
        }

        /// <summary>
        /// For example, DELETE api/Channel/Delete/5 calls DeleteSoftById with 5.
        /// </summary>
        [HttpDelete("Delete/{id}")]
        public async Task<IActionResult> SoftDelete(int id)
        {
            var response = await _channelService.DeleteSoftById(id);
            return Ok(response);
        }

        /// <summary>
        /// Expects a JSON array of integer ids in the body, for example [2, 4].
        /// </summary>
        [HttpPost("DeleteRange")]
        public async Task<IActionResult> DeleteRange([FromBody] params int[] arrayObject)
        {
            var response = await _channelService.DeleteRangeSoft(arrayObject);
            return Ok(response);
        }

    }
}

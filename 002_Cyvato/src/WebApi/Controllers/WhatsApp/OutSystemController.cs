/*
 * Authenticated endpoints for the out-system integration setting; each action forwards its input
 * to the out-system business layer and returns the result with 200. Register creates a setting
 * from the edit DTO, Edit applies the same DTO to the record named by the route id, and Delete
 * soft-deletes by id.
 */
using Cyvato.Soldaro.Integration.Dto.OutSystem;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Integration.IBusiness.Integration;

namespace WebApi.Controllers.WhatsApp
{
    [ApiController]
    [Route("api/[controller]")]
    [Authorize]

    public class OutSystemController : ControllerBase
    {
        private readonly IOutSystemBL _OutSystem;
        public OutSystemController(IOutSystemBL OutSystem)
        {
            _OutSystem = OutSystem;
        }

        [HttpPost("Register")]
        public async Task<IActionResult> Register([FromBody] OutSystemEditDto dto)
        {
            var result = await _OutSystem.Register(dto);
            return Ok(result);
        }

        [HttpGet("GetWhatsAppSetting")]
        public async Task<IActionResult> GetGetWhatsApp()
        {
            var result = await _OutSystem.GetOutSystem();
            return Ok(result);
        }


        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(int id)
        {
            var obj = await _OutSystem.GetByIdAsync(id);
            return Ok(obj);
        }

        /// <summary>
        /// Returns whatever GetOutSystem gives, the same call GetWhatsAppSetting makes.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> GetAll(Application.Common.Pagination.PaginationParam paginationParam)
        {
            var obj = await _OutSystem.GetOutSystem();
            return Ok(obj);
        }

        [HttpPost("Edit/{id}")]
        public async Task<IActionResult> Edit(int id, [FromBody] OutSystemEditDto dto)
        {
            var obj = await _OutSystem.Edit(id, dto);
            return Ok(obj);
        }

        [HttpDelete("Delete/{id}")]
        public async Task<IActionResult> SoftDelete(int id)
        {
            // The business layer's delete result is sent back in the body with 200 rather than
            // 204.
            var obj = await _OutSystem.DeleteSoftById(id);
            return Ok(obj);
        }
    }
}

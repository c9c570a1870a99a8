/*
 * Authenticated endpoints for the WhatsApp setting that follow the same shape as the out-system
 * controller: each action forwards its input to the WhatsApp business layer and returns the result
 * with 200. Register and Edit take the same edit DTO, Edit adding the target id from the route,
 * and Delete soft-deletes by id. GetLocationFromClient looks up a location for the mobile number
 * given in the route.
 */
using Application.Common.Pagination;
using Cyvato.Soldaro.Core.Common.Response;
using Integration.Dto.WhatsApp;
using Integration.IBusiness.Integration;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace WebApi.Controllers.WhatsApp
{
    [ApiController]
    [Route("api/[controller]")]
    [Authorize]
    public class WhatsAppController : ControllerBase
    {
        private readonly IWhatsAppBusiness _whatsAppBusiness;

        public WhatsAppController(IWhatsAppBusiness WhatsAppBusiness)
        {
            _whatsAppBusiness = WhatsAppBusiness;
        }

        [HttpPost("Register")]
        public async Task<IActionResult> Register([FromBody] WhatsAppEditDto CancelReasonEditDto)
        {
            var result = await _whatsAppBusiness.Register(CancelReasonEditDto);
            return Ok(result);
        }

        [HttpGet("GetWhatsAppSetting")]
        public async Task<IActionResult> GetGetWhatsApp()
        {
            var result = await _whatsAppBusiness.GetWhatsApp();
            return Ok(result);
        }


        /// <summary>
        /// A non-numeric id fails model binding, and ApiController then answers 400 before the
        /// action runs.
        /// </summary>
        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(int id)
        {
            var obj = await _whatsAppBusiness.GetByIdAsync(id);
            return Ok(obj);
        }

        /// <summary>
        /// Pagination parameters bind from the body, but the result is what GetWhatsApp returns,
        /// the same as GetWhatsAppSetting.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> GetAll(PaginationParam paginationParam)
        {
            var obj = await _whatsAppBusiness.GetWhatsApp();
            return Ok(obj);
        }

        [HttpPost("Edit/{id}")]
        public async Task<IActionResult> Edit(int id, [FromBody] WhatsAppEditDto CancelReasonEditDto)
        {
            var obj = await _whatsAppBusiness.Edit(id, CancelReasonEditDto);
            return Ok(obj);
        }

        [HttpDelete("Delete/{id}")]
        public async Task<IActionResult> SoftDelete(int id)
        {
            var obj = await _whatsAppBusiness.DeleteSoftById(id);
            return Ok(obj);
        }


        /// <summary>
        /// The mobile number arrives as a raw route segment and is passed on unchanged.
        /// </summary>
        [HttpGet("GetLocationFromClient/{mobile}")]
        public async Task<IActionResult> GetLocationFromClient(string mobile)
        {
            var dato =await _whatsAppBusiness.GetLocationFromClient(mobile);

            return Ok(dato);
        }
    }
}

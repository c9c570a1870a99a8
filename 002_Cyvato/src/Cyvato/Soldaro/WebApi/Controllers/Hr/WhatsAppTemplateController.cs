/*
 * Exposes WhatsApp templates at api/WhatsAppTemplate, using DTOs and the IWhatsAppTemplateBL
 * service from the Lookup namespaces, though the controller sits with the Hr ones. Each action
 * forwards to the service and returns its result in a 200 OK. It offers create, single read, paged
 * list, edit and soft delete, with no dropdown endpoint.
 */
using Cyvato.Soldaro.Application.Dtos.Lookup;
using Cyvato.Soldaro.Application.IBusiness.Lookup;
using Cyvato.Soldaro.Core.Common.Response;
using Microsoft.AspNetCore.Mvc;

namespace Cyvato.Soldaro.WebApi.Controllers.Hr
{
    [Route("api/[controller]")]
    [ApiController]
    public class WhatsAppTemplateController : ControllerBase
    {
        #region Properties

        private readonly IWhatsAppTemplateBL _WhatsAppTemplateService;

        #endregion Properties

        #region Construct

        public WhatsAppTemplateController(IWhatsAppTemplateBL WhatsAppTemplateService)
        {
            _WhatsAppTemplateService = WhatsAppTemplateService;
        }

        #endregion Construct

        #region Create

        [HttpPost("Register")]
        public IActionResult Register([FromBody] WhatsAppTemplateEditDto WhatsAppTemplateEditDto)
        {
            // Creation uses the service's synchronous RegisterLookupNoAsync, and its result is
            // returned as it is.
            var response = _WhatsAppTemplateService.RegisterLookupNoAsync(WhatsAppTemplateEditDto);
            return Ok(response);
        }

        #endregion Create

        #region Read

        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(int id)
        {
            GeneralResponse response = await _WhatsAppTemplateService.GetByIdAsync(id);
            return Ok(response);
        }

        /// <summary>
        /// WhatsAppParam is bound from the JSON body, because [ApiController] infers [FromBody] for
        /// complex parameters, so clients POST it to api/WhatsAppTemplate.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> GetAll(WhatsAppParam paginationParam)
        {
            GeneralResponsePagination response = await _WhatsAppTemplateService.Get(paginationParam);
            return Ok(response);
        }

        #endregion Read

        #region Update

        /// <summary>
        /// Both the path id and the body DTO go to Edit, and the service decides how they are
        /// reconciled.
        /// </summary>
        [HttpPost("Edit/{id}")]
        public async Task<IActionResult> Edit(int id, [FromBody] WhatsAppTemplateEditDto WhatsAppTemplateEditDto)
        {
            GeneralResponse response = await _WhatsAppTemplateService.Edit(id, WhatsAppTemplateEditDto);
            return Ok(response);
        }

        #endregion Update

        #region Delete

        /// <summary>
        /// The id comes from the path, so DELETE api/WhatsAppTemplate/SoftDelete/7 passes 7 to
        /// DeleteSoftById.
        /// </summary>
        [HttpDelete("SoftDelete/{id}")]
        public async Task<IActionResult> SoftDelete(int id)
        {
            GeneralResponse response = await _WhatsAppTemplateService.DeleteSoftById(id);
            return Ok(response);
        }

        #endregion Delete
    }
}

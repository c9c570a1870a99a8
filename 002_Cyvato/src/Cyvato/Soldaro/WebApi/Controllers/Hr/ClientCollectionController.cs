/*
 * Exposes client collection records under api/ClientCollection by forwarding each request to the
 * injected IClientCollectionBL and returning its result in a 200 response, or as a PDF file for
 * Print. The class-level policy applies to every action. Register, the list endpoint and Edit
 * first pass through ValidationFilterAttribute, which ServiceFilter resolves from dependency
 * injection, so it must be registered there. Register and Edit bind form data, while the list
 * reads its parameters from the request body.
 */
using Cyvato.Soldaro.Application.Dtos.Finance;
using Cyvato.Soldaro.Application.IBusiness.Finance;
using Cyvato.Soldaro.CoreWebApi.ActionFilters;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Cyvato.Soldaro.WebApi.Controllers.Hr
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize(Policy = "clientCollection.view")]
    public class ClientCollectionController : ControllerBase
    {
        private readonly IClientCollectionBL _ClientCollectionService;

        public ClientCollectionController(IClientCollectionBL ClientCollectionService)
        {
            _ClientCollectionService = ClientCollectionService;
        }

        /// <summary>
        /// Calls the service's synchronous RegisterNoAsync, so nothing is awaited here, unlike the
        /// other actions.
        /// </summary>
        [HttpPost("Register")]
        [ServiceFilter(typeof(ValidationFilterAttribute))]
        public IActionResult Register([FromForm]ClientCollectionEditDto ClientCollectionEditDto)
        {
            var result = _ClientCollectionService.RegisterNoAsync(ClientCollectionEditDto);
            return Ok(result);
        }

        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(int id)
        {
            var result = await _ClientCollectionService.GetByIdAsync(id);
            return Ok(result);
        }

        /// <summary>
        /// A POST to the bare route api/ClientCollection returns the list, and ApiController
        /// conventions bind the complex parameter from the body.
        /// </summary>
        [HttpPost]
        [ServiceFilter(typeof(ValidationFilterAttribute))]
        public async Task<IActionResult> GetAll(ClientCollectionParam paginationParam)
        {
            var result = await _ClientCollectionService.Get(paginationParam);
            return Ok(result);
        }

        [HttpPut("Edit/{id}")]
        [ServiceFilter(typeof(ValidationFilterAttribute))]
        public async Task<IActionResult> Edit(int id, [FromForm]ClientCollectionEditDto ClientCollectionEditDto)
        {
            var result = await _ClientCollectionService.Edit(id, ClientCollectionEditDto);
            return Ok(result);
        }

        [HttpDelete("SoftDelete/{id}")]
        public async Task<IActionResult> SoftDelete(int id)
        {
            var result = await _ClientCollectionService.DeleteSoftById(id);
            return Ok(result);
        }

        [HttpGet("Print/{id}")]
        public async Task<IActionResult> Print(int id)
        {
            var result = await _ClientCollectionService.Print(id);
            // The service result becomes the response content with the given content type, so a
            // GET to api/ClientCollection/Print/5 returns the document for record 5 rather than
            // JSON.
            return File(result, "application/Pdf");
        }
    }
}

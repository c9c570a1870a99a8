/*
 * Provides create, read, list, edit and delete endpoints for product offers under
 * api/ProductOffer. Each endpoint forwards to the product offer service and returns its result in
 * a 200 OK. Register and Edit run ValidationFilterAttribute before the action, and the other
 * actions have no such filter.
 */
using Cyvato.Soldaro.Application.Dtos.Marketing;
using Cyvato.Soldaro.Application.IBusiness.Marketing;
using Cyvato.Soldaro.CoreWebApi.ActionFilters;
using Microsoft.AspNetCore.Mvc;

namespace Cyvato.Soldaro.WebApi.Controllers.Marketing
{
    [Route("api/[controller]")]
    [ApiController]
    public class ProductOfferController : ControllerBase
    {
        private readonly IProductOfferBL _ProductOfferService;

        public ProductOfferController(IProductOfferBL ProductOfferService)
        {
            _ProductOfferService = ProductOfferService;
        }

        [HttpPost("Register")]
        [ServiceFilter(typeof(ValidationFilterAttribute))]
        public async Task<IActionResult> Register([FromBody] EditProductOfferDto ProductOfferEditDto)
        {
            var response = await _ProductOfferService.Register(ProductOfferEditDto);
            return Ok(response);
        }

        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(int id)
        {
            var response = await _ProductOfferService.GetByIdAsync(id);
            return Ok(response);
        }

        /// <summary>
        /// Listing is a POST to the bare route, with ProductOfferParam read from the JSON body
        /// rather than the query string.
        /// </summary>
        [HttpPost()]
        public async Task<IActionResult> GetAll(ProductOfferParam paginationParam)
        {
            var response = await _ProductOfferService.Get(paginationParam);
            return Ok(response);
        }

        [HttpPut("Edit/{id}")]
        [ServiceFilter(typeof(ValidationFilterAttribute))]
        public async Task<IActionResult> Edit(int id, [FromBody] EditProductOfferDto ProductOfferEditDto)
        {
            var response = await _ProductOfferService.Edit(id, ProductOfferEditDto);
            return Ok(response);
        }

        /// <summary>
        /// The id comes from the route, the service's DeleteSoftById does the work, and its result
        /// is returned unchanged.
        /// </summary>
        [HttpDelete("Delete/{id}")]
        public async Task<IActionResult> SoftDelete(int id)
        {

            var response = await _ProductOfferService.DeleteSoftById(id);
            return Ok(response);
        }

        [HttpGet("GetLookups")]
        public async Task<IActionResult> GetLookups()
        { 
            var response = await _ProductOfferService.GetLookups();
            return Ok(response);
        }

        [HttpGet("GetActiveOffer")]
        public async Task<IActionResult> GetActiveOffer()
        {
            var response = await _ProductOfferService.GetActiveOffer();
            return Ok(response);
        }
    }
}

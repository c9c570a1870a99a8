/*
 * Provides city lookup records under api/City by delegating every action to ICityBL and wrapping
 * the result in Ok. It offers both GetDropDown and GetAllDropDown, which call two separate service
 * methods; how their results differ is decided in the service. No state is shared between requests
 * apart from the injected service.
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
    public class CityController : ControllerBase
    {
        private readonly ICityBL _cityService;

        public CityController(ICityBL cityService)
        {
            _cityService = cityService;
        }

        /// <summary>
        /// The blank line after the attribute does not detach it, so the attribute still applies to
        /// Register, which calls the service synchronously.
        /// </summary>
        [HttpPost("Register")]

        public IActionResult Register([FromBody] CityEditDto cityEditDto)
        {
            var response = _cityService.RegisterLookupNoAsync(cityEditDto);
            return Ok(response);
        }

        /// <summary>
        /// Literal routes such as GetDropDown and GetAllDropDown take precedence over this
        /// parameter route, and a non-integer id gets a 400.
        /// </summary>
        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(int id)
        {
            var response = await _cityService.GetByIdAsync(id);
            return Ok(response);
        }
        /// <summary>
        /// Paged listing is a POST to api/City with the paging object in the JSON body.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> GetAll(PaginationParam paginationParam)
        {
            var response = await _cityService.Get(paginationParam);
            return Ok(response);
        }
        [HttpGet("GetDropDown")]
        public async Task<IActionResult> GetDropDown()
        {
            var response = await _cityService.GetDropDown();
            return Ok(response);
        }
        /// <summary>
        /// This endpoint is separate from GetDropDown; the action passes no arguments and returns
        /// whatever the service method yields.
        /// </summary>
        [HttpGet("GetAllDropDown")]
        public async Task<IActionResult> GetAllDropDown()
        {
            var response = await _cityService.GetAllDropDown();
            return Ok(response);
        }

        /// <summary>
        /// The route id and the body are passed separately, and this action does not check that
        /// they agree.
        /// </summary>
        [HttpPut("Edit/{id}")]
        public async Task<IActionResult> Edit(int id, [FromBody] CityEditDto cityEditDto)
        {
            var response = await _cityService.Edit(id, cityEditDto);
            return Ok(response);
        }

        [HttpDelete("Delete/{id}")]
        public async Task<IActionResult> SoftDelete(int id)
        {
            var response = await _cityService.DeleteSoftById(id);
            return Ok(response);
        }

        /// <summary>
        /// The body must be a JSON array of ids; an empty array is passed through as is.
        /// </summary>
        [HttpPost("DeleteRange")]
        public async Task<IActionResult> DeleteRange([FromBody] params int[] arrayObject)
        {
            var response = await _cityService.DeleteRangeSoft(arrayObject);
            return Ok(response);
        }

    }
}

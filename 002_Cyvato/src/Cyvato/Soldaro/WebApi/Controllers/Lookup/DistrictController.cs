/*
 * Serves district lookup records under api/District by passing each request to the injected
 * district business service and returning its result in a 200 response. The controller keeps
 * nothing but that service reference, so the service supplies all validation and error reporting.
 * Districts can also be listed for a single city through GetByCityId.
 */
using Cyvato.Soldaro.Application.Dtos.Lookup;
using Cyvato.Soldaro.Application.IBusiness.Lookup;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace Cyvato.Soldaro.WebApi.Controllers.Lookup
{
    [Route("api/[controller]")]
    [ApiController]
    public class DistrictController : ControllerBase
    {
        private readonly IDistrictBL _districtService;

        public DistrictController(IDistrictBL districtService)
        {
            _districtService = districtService;
        }


        /// <summary>
        /// Calls the service's synchronous register method, so the request thread stays blocked
        /// until it returns.
        /// </summary>
        [HttpPost()]
        [Route("Register")]
        public IActionResult Register([FromBody] DistrictEditDto DistrictEditDto)
        {
            var result = _districtService.RegisterLookupNoAsync(DistrictEditDto);
            return Ok(result);
        }

        /// <summary>
        /// GET api/District/GetDropDown does not reach this action because a literal route segment
        /// wins over the {id} template. A non-numeric id fails binding, and [ApiController] then
        /// answers 400.
        /// </summary>
        [HttpGet()]
        [Route("{id}")]
        public async Task<IActionResult> GetById(int id) 
        {
            var result =  await _districtService.GetByIdAsync(id);
            return Ok(result);
        }

        /// <summary>
        /// This action is posted to the controller root. [ApiController] reads the complex filter
        /// parameter from the JSON body even though it has no [FromBody] attribute.
        /// </summary>
        [HttpPost()]
        public async Task<IActionResult> GetAll(DistrictParam paginationParam)
        {
            var result =  await _districtService.Get(paginationParam);
            return Ok(result);
        }

        [HttpGet()]
        [Route("GetDropDown")]
        public async Task<IActionResult> GetDropDown() 
        {
            var result =  await _districtService.GetDropDown();
            return Ok(result);
        }
         /// <summary>
         /// The id comes from the route and the changes come from the body, and both go to the
         /// service together.
         /// </summary>
         [HttpPut()]
        [Route("Edit/{id}")]
        public async Task<IActionResult> Edit(int id, [FromBody] DistrictEditDto DistrictEditDto)
        {
            var result =  await _districtService.Edit(id, DistrictEditDto);
            return Ok(result);
        }

        [HttpDelete()]
        [Route("Delete/{id}")]
        public async Task<IActionResult> SoftDelete(int id)
        {
            var result =  await _districtService.DeleteSoftById(id);
            return Ok(result);

        } 

        /// <summary>
        /// Expects a JSON array of ids as the body, for example [4, 9], and passes it unchanged to
        /// the range soft delete.
        /// </summary>
        [HttpPost("DeleteRange")]
        public async Task<IActionResult> DeleteRange([FromBody] params int[] arrayObject)
        {
            var result = await _districtService.DeleteRangeSoft(arrayObject);
            return Ok(result);
        }

        [HttpGet()]
        [Route("GetByCityId/{id}")]
        public async Task<IActionResult> GetByCityId(int id) 
        {
            var result =  await _districtService.GtByCityId(id);
            return Ok(result);
        }

    }
}

/*
 * Serves region lookups under api/Region by passing each request to the injected region service
 * and returning the result in a 200 response. Registration awaits the service's asynchronous
 * Register, and edits arrive as a POST to Edit/{id}. Single and range deletes both go through the
 * service's soft-delete methods.
 */
using System.Text.Json;
using Cyvato.Soldaro.Application.Dtos.Lookup;
using Cyvato.Soldaro.Application.IBusiness.Lookup;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Enums;
using Cyvato.Soldaro.Core.IBusiness.Common;
using Hangfire;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace Cyvato.Soldaro.WebApi.Controllers.Lookup
{
    [Route("api/[controller]")]
    [ApiController]
    public class RegionController : ControllerBase
    {
        private readonly IRegionBL _RegionService;

        public RegionController(IRegionBL RegionService)
        {
            _RegionService = RegionService;
        }


        /// <summary>
        /// Register is awaited here, so the request thread is released while the service works.
        /// </summary>
        [HttpPost()]
        [Route("Register")]
        public async Task<IActionResult> Register([FromBody] RegionEditDto RegionEditDto)
        {
            var result = await _RegionService.Register(RegionEditDto);
            return Ok(result);
        }

        /// <summary>
        /// The literal GetDropDown route takes precedence over this {id} template, and a
        /// non-numeric id is rejected with 400.
        /// </summary>
        [HttpGet()]
        [Route("{id}")]
        public async Task<IActionResult> GetById(int id) 
        {
            var result =  await _RegionService.GetByIdAsync(id);
            return Ok(result);
        }

        [HttpPost()]
        public async Task<IActionResult> GetAll(RegionParam paginationParam)
        {
            var result =  await _RegionService.Get(paginationParam);
            return Ok(result);
        }

        [HttpGet()]
        [Route("GetDropDown")]
        public async Task<IActionResult> GetDropDown() 
        {
            var result =  await _RegionService.GetDropDown();
            return Ok(result);
        }
         /// <summary>
         /// The id comes from the route and the changes from the JSON body.
         /// </summary>
         [HttpPost()]
        [Route("Edit/{id}")]
        public async Task<IActionResult> Edit(int id, [FromBody] RegionEditDto RegionEditDto)
        {
            var result =  await _RegionService.Edit(id, RegionEditDto);
            return Ok(result);
        }

        [HttpDelete()]
        [Route("Delete/{id}")]
        public async Task<IActionResult> SoftDelete(int id)
        {
            var result =  await _RegionService.DeleteSoftById(id);
            return Ok(result);

        } 

        /// <summary>
        /// The body is a JSON array of region ids, for example [1, 6].
        /// </summary>
        [HttpPost("DeleteRange")]
        public async Task<IActionResult> DeleteRange([FromBody] params int[] arrayObject)
        {
            var result = await _RegionService.DeleteRangeSoft(arrayObject);
            return Ok(result);
        }


    }
}

/*
 * Exposes the service-type lookup under api/ServiceType. Each action hands its bound input
 * straight to the injected IServiceTypeBL and wraps whatever comes back in a 200 OK. No action
 * inspects that result, so callers learn whether an operation succeeded only from the
 * GeneralResponse body. Register is the one synchronous call; every other action awaits the
 * business layer.
 */
using Cyvato.Soldaro.Application.Dtos.Lookup;
using Cyvato.Soldaro.Application.IBusiness.Lookup;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Cyvato.Soldaro.WebApi.Controllers.Lookup
{
    [Route("api/[controller]")]
    [ApiController]
    public class ServiceTypeController : ControllerBase
    {
        /// <summary>
        /// Set once in the constructor from the dependency-injection container and only read
        /// afterwards by every action.
        /// </summary>
        private readonly IServiceTypeBL _serviceTypeService;

        public ServiceTypeController(IServiceTypeBL serviceTypeService)
        {
            _serviceTypeService = serviceTypeService;
        }


        #region GeneralLookUp

        [HttpPost("Register")]
        public IActionResult Register([FromBody] ServiceTypeEditDto ServiceTypeEditDto)
        {
            // Synchronous, so the request thread blocks until registration finishes.
            GeneralResponse generalResponse = _serviceTypeService.RegisterWithOutSetNextCodeNoAsync(ServiceTypeEditDto);
            return Ok(generalResponse);
        }

        /// <summary>
        /// The literal GetDropDown route outranks this parameter segment, so GET
        /// api/ServiceType/GetDropDown never lands here.
        /// </summary>
        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(int id)
        {
            GeneralResponse generalResponse =  await _serviceTypeService.GetByIdAsync(id);
            return Ok(generalResponse);
        }

        /// <summary>
        /// POST on the bare controller route, with the paging parameters read from the request
        /// body.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> GetAll(global::Application.Common.Pagination.PaginationParam paginationParam)
        {
            GeneralResponsePagination generalResponsePagination = await _serviceTypeService.Get(paginationParam);
            return Ok(generalResponsePagination);
        }


        [HttpGet("GetDropDown")]
        public async Task<IActionResult> GetDropDown()
        {
            GeneralResponse generalResponse = await _serviceTypeService.GetDropDown();
            return Ok(generalResponse);
        }

        [HttpPut("Edit/{id}")]
        public async Task<IActionResult> Edit(int id, [FromBody] ServiceTypeEditDto ServiceTypeEditDto)
        {

            GeneralResponse generalResponse =  await _serviceTypeService.Edit(id, ServiceTypeEditDto);
            return Ok(generalResponse);
        }
        
        /// <summary>
        /// Hard delete through DeleteById, unlike SoftDelete below, which calls DeleteSoftById.
        /// </summary>
        [HttpDelete("Delete/{id}")]
        public async Task<IActionResult> DeleteById(int id)
        {
            GeneralResponse generalResponse = await _serviceTypeService.DeleteById(id);
            return Ok(generalResponse);
        }

        [HttpDelete("SoftDelete/{id}")]
        public async Task<IActionResult> SoftDelete(int id)
        {
            GeneralResponse generalResponse = await _serviceTypeService.DeleteSoftById(id);
            return Ok(generalResponse);
        }

        /// <summary>
        /// The body must be a JSON array of ids, e.g. [4, 7, 9]; params only affects direct C#
        /// calls, and an empty array is passed on unchanged.
        /// </summary>
        [HttpPost("DeleteRange")]
        public async Task<IActionResult> DeleteRange([FromBody] params int[] arrayObject)
        {
            GeneralResponse generalResponse = await _serviceTypeService.DeleteRangeSoft(arrayObject);
            return Ok(generalResponse);
        }
        

        #endregion

    }
}

/*
 * Serves service-category lookup records over HTTP under api/ServiceCategory and hands each
 * request to the injected IServiceCategoryBL. Each result is wrapped in Ok, so the status is 200
 * whenever the call returns and outcomes are read from the body. Register and Edit take form data
 * and pass through a validation filter before the action runs. The other write actions take ids
 * from the route or a JSON id array.
 */
using Application.Common.Pagination;
using Cyvato.Soldaro.Application.Dtos.Lookup;
using Cyvato.Soldaro.Application.IBusiness.Lookup;
using Cyvato.Soldaro.Core.Common.Response;
using Microsoft.AspNetCore.Mvc;

namespace Cyvato.Soldaro.WebApi.Controllers.Lookup
{
    [Route("api/[controller]")]
    [ApiController]
    public class ServiceCategoryController : ControllerBase
    {
        private readonly IServiceCategoryBL _serviceCategoryService;

        public ServiceCategoryController(IServiceCategoryBL serviceCategory)
        {
            _serviceCategoryService = serviceCategory;
        }

        /// <summary>
        /// simple register service category
        /// </summary>
        [HttpPost("Register")]
        [ServiceFilter(typeof(CoreWebApi.ActionFilters.ValidationFilterAttribute))]
        public IActionResult Register([FromForm] ServiceCategoryEditDto serviceCategoryEditDto)
        {
            // The ValidationFilterAttribute is applied through ServiceFilter, so it is resolved
            // from dependency injection and must be registered there. The DTO arrives as form
            // fields, and the synchronous RegisterLookupNoAsync result is returned as is.
            var response = _serviceCategoryService.RegisterLookupNoAsync(serviceCategoryEditDto);

            return Ok(response);
        }

        /// <summary>
        /// GEt Service Category BY Id
        /// </summary>
        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(int id)
        {
            GeneralResponse response;
            var data = await _serviceCategoryService.GetByIdAsync(id);
            response = data;
            return Ok(response);
        }

        /// <summary>
        /// Get paged service categories
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> GetAll(ServiceDtoParam paginationParam)
        {
            // This action takes ServiceDtoParam rather than PaginationParam, bound from the POST
            // body by [ApiController] inference. It returns the paged GeneralResponsePagination
            // shape.
            GeneralResponsePagination response;
            var data = await _serviceCategoryService.Get(paginationParam);
            response = data;
            return Ok(response);
        }
        /// <summary>
        /// Get service category drop down
        /// </summary>
        [HttpGet("GetDropDown")]
        public async Task<IActionResult> GetDropDown()
        {

            GeneralResponse response;
            var data = await _serviceCategoryService.GetDropDown();
            response = data;
            return Ok(response);
        }
        [HttpGet("ServiceCategoryLookUp")]
        public async Task<IActionResult> ServiceCategoryLookUp()
        {
            // The result is not typed as GeneralResponse here, so whatever ServiceCategoryLookUp
            // returns is serialized directly.
            var response = await _serviceCategoryService.ServiceCategoryLookUp();
            return Ok(response);
        }
        /// <summary>
        /// Edit Service Category
        /// </summary>
        [HttpPost("Edit/{id}")]
        [ServiceFilter(typeof(CoreWebApi.ActionFilters.ValidationFilterAttribute))]
        public async Task<IActionResult> Edit(int id, [FromForm] ServiceCategoryEditDto serviceCategoryEditDto)
        {
            // Edit is a POST here, with the same form binding and validation filter as Register.
            // Clients must not send PUT, as they do for the ReturnReason and Service edits.
            GeneralResponse response;
            var data = await _serviceCategoryService.Edit(id, serviceCategoryEditDto);
            response = data;
            return Ok(response);
        }

        /// <summary>
        /// Delete  category
        /// </summary>
        [HttpDelete("Delete/{id}")]

        public async Task<IActionResult> SoftDelete(int id)
        {
            GeneralResponse response;
            var data = await _serviceCategoryService.DeleteSoftById(id);
            response = data;
            return Ok(response);
        }
        /// <summary>
        /// Delete  categories
        /// </summary>
        [HttpPost("DeleteRange")]
        public async Task<IActionResult> DeleteRange([FromBody] params int[] arrayObject)
        {
            GeneralResponse response;
            var data = await _serviceCategoryService.DeleteRangeSoft(arrayObject);
            response = data;
            return Ok(response);
        }

        /// <summary>
        /// type is a required route segment parsed as bool, for example
        /// GetServiceCategoryByType/false. A segment that is not true or false fails binding, and
        /// [ApiController] answers 400 before the action runs.
        /// </summary>
        [HttpGet("GetServiceCategoryByType/{type}")]
        public async Task<IActionResult> GetServiceCategoryByType(bool type=true)
        {
            GeneralResponse response;
            var data = await _serviceCategoryService.GetServiceCategoryByType(type);
            response = data;
            return Ok(response);
        }

    }
}

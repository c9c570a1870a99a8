/*
 * Serves service records over HTTP under api/Service and forwards each request to the injected
 * IServiceBL. Most actions wrap the business result in Ok, which gives status 200 whenever the
 * call returns, with success or failure carried in the body. Besides create, read, edit and soft
 * delete, the controller removes images and units by id, deletes images by path, offers lookups
 * and filtered lists, and triggers SyncOdoo. DeleteImagesByPaths is the one action that maps its
 * result to distinct status codes.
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
    public class ServiceController : ControllerBase
    {
        private readonly IServiceBL _serviceService;

        public ServiceController(IServiceBL service)
        {
            _serviceService = service;
        }

        /// <summary>
        /// simple register service
        /// </summary>
        [HttpPost("Register")]
        public IActionResult Register([FromForm] ServiceEditDto serviceEditDto)
        {
            // This runs synchronously and reads ServiceEditDto from form fields. Unlike
            // ServiceCategoryController, no validation filter is attached, so only the automatic
            // [ApiController] model-state check precedes the business call.
            var response = _serviceService.RegisterLookupNoAsync(serviceEditDto);

            return Ok(response);
        }

        /// <summary>
        /// GEt Service BY Id
        /// </summary>
        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(int id)
        {
            GeneralResponse response;
            var data = await _serviceService.GetByIdAsync(id);
            response = data;
            return Ok(response);
        }

        /// <summary>
        /// Get paged services
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> GetAll(ServiceParam paginationParam)
        {
            // ServiceParam is bound from the POST body by [ApiController] inference and passed
            // whole to Get, which returns the paged response shape.
            GeneralResponsePagination response;
            var data = await _serviceService.Get(paginationParam);
            response = data;
            return Ok(response);
        }
        /// <summary>
        /// Get service drop down
        /// </summary>
        [HttpGet("GetDropDown")]
        public async Task<IActionResult> GetDropDown()
        {
            GeneralResponse response;
            var data = await _serviceService.GetDropDown();
            response = data;
            return Ok(response);
        }

        /// <summary>
        /// Edit Service
        /// </summary>
        [HttpPut("Edit/{id}")]
        public async Task<IActionResult> Edit(int id, [FromForm] ServiceEditDto serviceEditDto)
        {
            GeneralResponse response;
            var data = await _serviceService.Edit(id, serviceEditDto);
            response = data;
            return Ok(response);
        }

        /// <summary>
        /// Delete  service
        /// </summary>
        [HttpDelete("Delete/{id}")]

        public async Task<IActionResult> SoftDelete(int id)
        {
            GeneralResponse response;
            var data = await _serviceService.DeleteSoftById(id);
            response = data;
            return Ok(response);
        }

        /// <summary>
        /// Delete  service image
        /// </summary>
        [HttpDelete("DeleteImage/{id}")]

        public async Task<IActionResult> SoftDDeleteImageelete(int id)
        {
            // This removes one image by its own id, apart from deleting the service itself.
            // DeleteUnit below does the same for a unit id.
            GeneralResponse response;
            var data = await _serviceService.DeleteImage(id);
            response = data;
            return Ok(response);
        }
        [HttpDelete("DeleteUnit/{id}")]

        public async Task<IActionResult> DeleteUnit(int id)
        {
            GeneralResponse response;
            var data = await _serviceService.DeleteUnit(id);
            response = data;
            return Ok(response);
        }
        /// <summary>
        /// Delete  services
        /// </summary>
        [HttpPost("DeleteRange")]
        public async Task<IActionResult> DeleteRange([FromBody] params int[] arrayObject)
        {
            // The body is a JSON array of service ids, for example [4, 9], and the whole array is
            // passed to DeleteRangeSoft.
            GeneralResponse response;
            var data = await _serviceService.DeleteRangeSoft(arrayObject);
            response = data;
            return Ok(response);
        }

        [HttpDelete("DeleeServiceimageByPath")]
        public async Task<IActionResult> DeleteImagesByPaths([FromQuery] List<string> imagePaths)
        {
            // An absent or empty imagePaths list is rejected with 400 before any business call is
            // made. Paths are sent as repeated query keys, for example
            // ?imagePaths=a.png&imagePaths=b.png.
            if (imagePaths == null || !imagePaths.Any())
            {
                return BadRequest();
            }


            // A true result returns 200 with no body and a false result returns 404. Unlike the
            // other actions, the outcome is carried in the status code rather than in a
            // GeneralResponse.
            bool deleted = await _serviceService.DeleteImageAndRecordAsync(imagePaths);

            if (deleted)
            {
                return Ok();
            }
            return NotFound();

        }

        [HttpGet("GetServiceLookup")]
        public async Task<IActionResult> GetServiceLookup()
        {
            GeneralResponse response;
            var data = await _serviceService.GetServiceLookup();
            response = data;
            return Ok(response);
        }

        [HttpGet("GetItemDropDown")]
        public async Task<IActionResult> GetItemDropDown()
        {

            GeneralResponse response;
            var data = await _serviceService.GetItemDropDown();
            response = data;
            return Ok(response);
        }

        [HttpPost("servicesByCategory")]
        public async Task<IActionResult> GetServicesByCategory([FromBody] ServiceParamDto param)
        {

            GeneralResponse response;
            // The ServiceParamDto filter comes from the JSON body and is passed unchanged to
            // GetServicesByCategoryStore.
            var data = await _serviceService.GetServicesByCategoryStore(param);
            response = data;
            return Ok(response);
        }

        [HttpGet("GetServiceList/{priceId}/{groupId}")]
        public async Task<IActionResult> GetServiceList(int priceId, int groupId)
        {
            GeneralResponse response;
            // The route gives priceId before groupId, but GetServiceList takes groupId first. Keep
            // this mapping in step if either signature changes.
            var data = await _serviceService.GetServiceList(groupId, priceId);
            response = data;
            return Ok(response);
        }


        [HttpPost("SyncOdoo")]
        public async Task<IActionResult> SyncOdoo(SyncDto dto)
        {
            GeneralResponse response;
            // SyncDto is bound from the POST body by [ApiController] inference, and the action
            // only relays the SyncOdoo result.
            var data = await _serviceService.SyncOdoo(dto);
            response = data;
            return Ok(response);
        }



    }
}

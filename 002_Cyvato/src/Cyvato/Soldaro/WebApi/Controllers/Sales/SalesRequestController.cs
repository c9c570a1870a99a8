/*
 * Exposes sales requests over HTTP under api/SalesRequest, delegating each action to the injected
 * ISalesRequestBL. Every action returns the service result as 200 OK, except PrintReport, which
 * returns a PDF file. Register and Edit run ValidationFilterAttribute on the EditSalesRequestDto
 * before the action executes. The salesRequest.view policy guards editing, sending, soft-deleting,
 * listing and counting. Lookups, single reads, status changes, order detail and the GetOrderStore
 * listing carry no policy attribute here. The controller keeps no state beyond the service
 * reference.
 */
using Cyvato.Soldaro.Application.Dtos.Sales;
using Cyvato.Soldaro.Application.IBusiness.Sales;
using Cyvato.Soldaro.CoreWebApi.ActionFilters;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;

namespace Cyvato.Soldaro.WebApi.Controllers.Sales
{
    [Route("api/[controller]")]
    [ApiController]
    public class SalesRequestController : ControllerBase
    {
        /// <summary>
        /// Injected business service; the controller does no data access itself and holds nothing
        /// between requests.
        /// </summary>
        private readonly ISalesRequestBL _SalesRequestService;
        public SalesRequestController(ISalesRequestBL SalesRequestService)
        {
            _SalesRequestService = SalesRequestService;
        }
        [HttpPost("Register")]
        [ServiceFilter(typeof(ValidationFilterAttribute))]
        public async Task<IActionResult> Register([FromBody] EditSalesRequestDto dto)
        {
            var response = await _SalesRequestService.Register(dto);
            return Ok(response);
        }
        /// <summary>
        /// Edit is mapped to POST here, so clients must post rather than put to Edit/{id}; the id
        /// from the route and the body are passed to the service together.
        /// </summary>
        [HttpPost("Edit/{id}")]
        [Authorize(Policy = "salesRequest.view")]
        [ServiceFilter(typeof(ValidationFilterAttribute))]
        public async Task<IActionResult> Edit(int id, [FromBody] EditSalesRequestDto dto)
        {
            var response = await _SalesRequestService.Edit(id,dto);
            return Ok(response);
        }

        [HttpPut("Send/{id}")]
        [Authorize(Policy = "salesRequest.view")]
        public async Task<IActionResult> Send(int id)
        {
            var response = await _SalesRequestService.Send(id);
            return Ok(response);
        }

        /// <summary>
        /// Served at SoftDelete/{id}; the removal itself is carried out by the service's
        /// DeleteById.
        /// </summary>
        [HttpDelete("SoftDelete/{id}")]
        [Authorize(Policy = "salesRequest.view")]
        public async Task<IActionResult> SoftDelete(int id)
        {
            var response = await _SalesRequestService.DeleteById(id);
            return Ok(response);
        }
        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(int id)
        {
            var response = await _SalesRequestService.GetByIdAsync(id);
            return Ok(response);
        }

        [HttpPost]
        [Authorize(Policy = "salesRequest.view")]
        public async Task<IActionResult> GetAll([FromBody] SalesRequestParam param)
        {
            var response = await _SalesRequestService.Get(param);
            return Ok(response);
        }
        /// <summary>
        /// Makes the same Get call as GetAll with the same parameter type; only the route and the
        /// absence of a policy attribute differ.
        /// </summary>
        [HttpPost("GetOrderStore")]
        public async Task<IActionResult> GetStore([FromBody] SalesRequestParam param)
        {
            var response = await _SalesRequestService.Get(param);
            return Ok(response);
        }

        [HttpGet("Lookups")]
        public IActionResult GetLookups()
        {
            var response = _SalesRequestService.SalesRequestLookups();
            return Ok(response);
        }
        /// <summary>
        /// The service result is sent through File with the application/Pdf content type, so the
        /// response is a file body rather than JSON.
        /// </summary>
        [HttpGet("PrintReport/{id}")]
        public async Task<IActionResult> PrintReport(int id)
        {
            var response = await _SalesRequestService.PrintReport(id);
            return File(response, "application/Pdf");
        } 
        
        [HttpGet("SalesRequestCount")]
        [Authorize(Policy = "salesRequest.view")]
        public async Task<IActionResult> SalesRequestCount()
        {
            var response = await _SalesRequestService.SalesRequestCount();
            return Ok(response);
        } 
        
        /// <summary>
        /// The route has no id, so everything the service needs to change the status comes from the
        /// body DTO.
        /// </summary>
        [HttpPut("ChangeStatus")]
        public async Task<IActionResult> ChangeStatusAsync([FromBody] ChangeRequestStatusDto dto)
        {
            var response = await _SalesRequestService.ChangeStatus(dto);
            return Ok(response);
        }

        [HttpGet("GetOrderDetail/{id}")]
        public async Task<IActionResult> GetOrderDetail(int id)
        {
            var response = await _SalesRequestService.GetOrderDetail(id);
            return Ok(response);
        }

    }
}

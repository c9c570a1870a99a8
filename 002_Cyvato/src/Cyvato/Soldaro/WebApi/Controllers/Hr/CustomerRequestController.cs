/*
 * Exposes customer request operations over HTTP under api/CustomerRequest. Each action passes its
 * bound input straight to the injected ICustomerRequestBL and returns the awaited result as a 200
 * response without inspecting it, so other status codes come only from model binding, filters or
 * authorization. Registration and editing take multipart form data, and most other actions require
 * the customerRequest.view policy.
 */
using Cyvato.Soldaro.Application.Dtos.CustomerRequest;
using Cyvato.Soldaro.Application.IBusiness.Finance;
using Cyvato.Soldaro.CoreWebApi.ActionFilters;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Cyvato.Soldaro.WebApi.Controllers.Hr
{
    [Route("api/[controller]")]
    [ApiController]
    public class CustomerRequestController : ControllerBase
    {
        /// <summary>
        /// Set once by the DI container; the controller keeps no other state, so every action
        /// depends only on this service.
        /// </summary>
        private readonly ICustomerRequestBL _customerRequestService;

        public CustomerRequestController(ICustomerRequestBL customerRequestService)
        {
            _customerRequestService = customerRequestService;
        }

        /// <summary>
        /// Register carries no Authorize attribute. RequestSizeLimit raises the body cap to
        /// 100,000,000 bytes for uploaded form content, and ServiceFilter resolves
        /// ValidationFilterAttribute from the DI container, so that filter must be registered as a
        /// service or the request fails.
        /// </summary>
        [HttpPost("Register")]
        [RequestSizeLimit(100000000)]
        [ServiceFilter(typeof(ValidationFilterAttribute))]
        public async Task<IActionResult> Register([FromForm] CustomerRequestEditDto CustomerRequestEditDto)
        {
            var result = await _customerRequestService.Register(CustomerRequestEditDto);
            return Ok(result);
        }

        [HttpPost("ActivatePendingAgents")]
        [Authorize(Policy = "customerRequest.view")]
        public async Task<IActionResult> ActivatePendingAgents()
        {
            var result = await _customerRequestService.ActivatePendingAgents();
            return Ok(result);
        }

        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(int id)
        {
            var result = await _customerRequestService.GetByIdAsync(id);
            return Ok(result);
        }

        /// <summary>
        /// GetAll is a POST on the bare controller route so that filtering and paging arguments
        /// travel in the request body; ApiController infers body binding for this complex
        /// parameter.
        /// </summary>
        [HttpPost]
        [Authorize(Policy = "customerRequest.view")]
        public async Task<IActionResult> GetAll(CustomerRequestParam paginationParam)
        {
            var result = await _customerRequestService.Get(paginationParam);
            return Ok(result);
        }

        [HttpPost("Edit/{id}")]
        [Authorize(Policy = "customerRequest.view")]
        public async Task<IActionResult> Edit(int id, [FromForm] CustomerRequestEditDto CustomerRequestEditDto)
        {
            var result = await _customerRequestService.Edit(id, CustomerRequestEditDto);
            return Ok(result);
        }

        [HttpPut("Send/{id}")]
        [Authorize(Policy = "customerRequest.view")]
        public async Task<IActionResult> Send(int id)
        {
            var result = await _customerRequestService.Send(id);
            return Ok(result);
        }

        [HttpDelete("Delete/{id}")]
        [Authorize(Policy = "customerRequest.view")]
        public async Task<IActionResult> SoftDelete(int id)
        {
            var result = await _customerRequestService.DeleteSoftById(id);
            return Ok(result);
        }

        [HttpGet("GetLookups")]
        public async Task<IActionResult> GetLookups()
        {
            var result = await _customerRequestService.GetLookups();
            return Ok(result);
        }

        [HttpGet("GetRequestCount")]
        [Authorize(Policy = "customerRequest.view")]
        public async Task<IActionResult> GetRequestCount()
        {
            var result = await _customerRequestService.GetRequestCount();
            return Ok(result);
        }
    }
}

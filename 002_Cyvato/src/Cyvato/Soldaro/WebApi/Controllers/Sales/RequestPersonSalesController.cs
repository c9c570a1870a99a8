/*
 * Exposes the person-sales request workflow over HTTP under api/RequestPersonSales. Each action
 * passes its input straight to the injected IRequestPersonSalesBL and wraps whatever comes back in
 * a 200 OK. The controller holds no state of its own beyond that service, so registering, editing,
 * sending, soft-deleting, listing, counting and viewing requests are all decided in the business
 * layer. Bodies for Register and Edit are checked by ValidationFilterAttribute before the action
 * runs, and several actions also require the requestPersonSales.view authorization policy.
 */
using Cyvato.Soldaro.Application.Dtos.Sales;
using Cyvato.Soldaro.Application.IBusiness.Sales;
using Cyvato.Soldaro.CoreWebApi.ActionFilters;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;

namespace Cyvato.Soldaro.WebApi.Controllers.Sales
{
    [Route("api/[controller]")]
    [ApiController]
    public class RequestPersonSalesController : ControllerBase
    {
        /// <summary>
        /// Business-layer service supplied by dependency injection; every action delegates to it,
        /// so the controller performs no data access itself.
        /// </summary>
        private readonly IRequestPersonSalesBL _RequestPersonSalesService;
        public RequestPersonSalesController(IRequestPersonSalesBL RequestPersonSalesService)
        {
            _RequestPersonSalesService = RequestPersonSalesService;
        }
        /// <summary>
        /// ServiceFilter resolves ValidationFilterAttribute from the service container, so it must
        /// be registered there or the request fails before reaching this action.
        /// </summary>
        [HttpPost("Register")]
        [ServiceFilter(typeof(ValidationFilterAttribute))]
        public async Task<IActionResult> Register([FromBody] RequestPersonSalesEditDto RequestPersonSalesEditDto)
        {

            var response = await _RequestPersonSalesService.Register(RequestPersonSalesEditDto);
   
            return Ok(response);
        }
        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(int id)
        {
            var response = await _RequestPersonSalesService.GetByIdAsync(id);
            return Ok(response);
        }

        /// <summary>
        /// Posting to the bare controller route returns the filtered list; under [ApiController],
        /// the complex paginationParam is bound from the request body even without [FromBody].
        /// </summary>
        [HttpPost]
        
        [Authorize(Policy = "requestPersonSales.view")]

        public async Task<IActionResult> GetAll(RequestPersonSalesParam paginationParam)
        {
            var response = await _RequestPersonSalesService.Get(paginationParam);
            return Ok(response);
        }
        [HttpPut("Edit/{id}")]
        [Authorize(Policy = "requestPersonSales.view")]
        [ServiceFilter(typeof(ValidationFilterAttribute))]
        public async Task<IActionResult> Edit(int id, [FromBody] RequestPersonSalesEditDto RequestPersonSalesEditDto)
        {
            var response = await _RequestPersonSalesService.Edit(id, RequestPersonSalesEditDto);
            return Ok(response);
        }

        /// <summary>
        /// Only the id is sent; the state change it triggers is decided entirely by the service.
        /// </summary>
        [HttpPut("Send/{id}")]
        [Authorize(Policy = "requestPersonSales.view")]
        public async Task<IActionResult> Send(int id)
        {

            var response = await _RequestPersonSalesService.Send(id);

            return Ok(response);
        }

        [HttpDelete("SoftDelete/{id}")]
        [Authorize(Policy = "requestPersonSales.view")]
        public async Task<IActionResult> SoftDelete(int id)
        {
            var response = await _RequestPersonSalesService.DeleteSoftById(id);
            return Ok(response);
        }
        /// <summary>
        /// Synchronous, unlike the other actions, because the service hands back its lookups
        /// directly rather than as a task.
        /// </summary>
        [HttpGet("GetRequestLookups")]
        public IActionResult GetRequestLookups()
        {
            var response = _RequestPersonSalesService.GetRequestLookups();
            return Ok(response);
        }
        [HttpPost("UpdateLimit")]
        public async Task<IActionResult> UpdateLimit([FromBody] UpdateLimitDto updateLimitDto)
        {
            var result = await _RequestPersonSalesService.UpdateLimitDto(updateLimitDto);
            return Ok(result);
        }

        /// <summary>
        /// Takes no input, so any scoping of the count comes from the service and not from the
        /// request.
        /// </summary>
        [HttpGet("GetRequestCount")]
        [Authorize(Policy = "requestPersonSales.view")]
        public async Task<IActionResult> GetRequestCount()
        {
            var result = await _RequestPersonSalesService.GetRequestCount();
            return Ok(result);
        }

        [HttpGet("ViewRequest/{id}")]
        public async Task<IActionResult> ViewRequest(int id)
        {
            var result = await _RequestPersonSalesService.ViewRequest(id);
            return Ok(result);
        }
    }
}

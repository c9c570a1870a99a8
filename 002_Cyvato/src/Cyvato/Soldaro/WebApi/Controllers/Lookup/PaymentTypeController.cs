/*
 * Serves payment type lookups under api/PaymentType by forwarding each request to the injected
 * payment type service and returning its result in a 200 response. This controller exposes two
 * single-record deletes. Delete/{id} calls the service's DeleteById, while SoftDelete/{id} calls
 * DeleteSoftById. The range delete uses the soft variant, and listing takes the shared
 * PaginationParam instead of a type-specific filter.
 */
using Cyvato.Soldaro.Application.Dtos.Lookup;
using Cyvato.Soldaro.Application.IBusiness.Lookup;
using Application.Common.Pagination;
using Cyvato.Soldaro.Core.Entities.Order;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace Cyvato.Soldaro.WebApi.Controllers.Lookup
{
    [Route("api/[controller]")]
    [ApiController]
    public class PaymentTypeController : ControllerBase
    {
        private readonly IPaymentTypeBL _paymentTypeService;

        public PaymentTypeController(IPaymentTypeBL paymentTypeService)
        {
            _paymentTypeService = paymentTypeService;
        }


        /// <summary>
        /// Calls the service's synchronous register method, so the request waits on it directly.
        /// </summary>
        [HttpPost()]
        [Route("Register")]
        public IActionResult Register([FromBody] PaymentTypeEditDto PaymentTypeEditDto)
        {
            var result = _paymentTypeService.RegisterLookupNoAsync(PaymentTypeEditDto);
            return Ok(result);
        }

        [HttpGet()]
        [Route("{id}")]
        public async Task<IActionResult> GetById(int id) 
        {
            var result =  await _paymentTypeService.GetByIdAsync(id);
            return Ok(result);
        }

        /// <summary>
        /// [ApiController] binds PaginationParam from the JSON body of a POST to the controller
        /// root.
        /// </summary>
        [HttpPost()]
        public async Task<IActionResult> GetAll(PaginationParam paginationParam)
        {
            var result =  await _paymentTypeService.Get(paginationParam);
            return Ok(result);
        }

        [HttpGet()]
        [Route("GetDropDown")]
        public async Task<IActionResult> GetDropDown() 
        {
            var result =  await _paymentTypeService.GetDropDown();
            return Ok(result);
        }
         [HttpPut()]
        [Route("Edit/{id}")]
        public async Task<IActionResult> Edit(int id, [FromBody] PaymentTypeEditDto PaymentTypeEditDto)
        {
            var result =  await _paymentTypeService.Edit(id, PaymentTypeEditDto);
            return Ok(result);
        }

        /// <summary>
        /// DeleteById is a separate service call from DeleteSoftById, so clients must pick the
        /// route that matches the deletion they want.
        /// </summary>
        [HttpDelete()]
        [Route("Delete/{id}")]
        public async Task<IActionResult> DeleteById(int id)
        {
            var result =  await _paymentTypeService.DeleteById(id);
            return Ok(result);

        } 
        /// <summary>
        /// The soft delete lives on its own SoftDelete/{id} path so that it does not clash with
        /// Delete/{id}.
        /// </summary>
        [HttpDelete()]
        [Route("SoftDelete/{id}")]
        public async Task<IActionResult> SoftDelete(int id)
        {
            var result =  await _paymentTypeService.DeleteSoftById(id);
            return Ok(result);

        } 

        /// <summary>
        /// Expects a JSON array of ids such as [2, 3] and sends it to the soft range delete.
        /// </summary>
        [HttpPost("DeleteRange")]
        public async Task<IActionResult> DeleteRange([FromBody] params int[] arrayObject)
        {
            var result = await _paymentTypeService.DeleteRangeSoft(arrayObject);
            return Ok(result);
        }


    }
}

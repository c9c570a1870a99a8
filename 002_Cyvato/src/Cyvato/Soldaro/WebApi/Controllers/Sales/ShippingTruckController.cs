/*
 * Provides register, read, list, drop-down, edit and soft-delete endpoints for shipping trucks
 * under api/ShippingTruck, each forwarding its input to the injected shipping truck business
 * service. Each action wraps the service's reply in a 200 response. An outcome such as an unknown
 * id therefore shows only in that reply's content or as an exception thrown by the service.
 */
using Cyvato.Soldaro.Application.Dtos.Sales;
using Cyvato.Soldaro.Application.IBusiness.Sales;
using Cyvato.Soldaro.Core.Entities.Sales;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using Cyvato.Soldaro.CoreWebApi.ActionFilters;
namespace Cyvato.Soldaro.WebApi.Controllers.Sales
{
    [Route("api/[controller]")]
    [ApiController]
    public class ShippingTruckController : ControllerBase
    {
        private readonly IShippingTruckBL _ShippingTruckService;
        public ShippingTruckController(IShippingTruckBL ShippingTruckService)
        {
            _ShippingTruckService = ShippingTruckService;
        }
        [HttpPost("Register")]
        public IActionResult Register([FromBody] EditShippingTruckDto ShippingTruckEditDto)
        {
            // Unlike the other actions, this one calls the service synchronously and holds the
            // request thread until registration finishes.
            var response = _ShippingTruckService.RegisterNoAsync(ShippingTruckEditDto);
            return Ok(response);
        }

        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(int id)
        {
            var response = await _ShippingTruckService.GetByIdAsync(id);
            return Ok(response);
        }

        /// <summary>
        /// Listing uses POST on the bare controller route so that paging and filter values arrive
        /// as a JSON body.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> GetAll(ShippingTruckParam paginationParam)
        {
            var response = await _ShippingTruckService.Get(paginationParam);
            return Ok(response);
        }

        [HttpGet("GetDropDown")]
        public async Task<IActionResult> GetShippingTrucksByDepartment()
        {
            var response = await _ShippingTruckService.ShippingTruckList();
            return Ok(response);
        }

        [HttpPut("Edit/{id}")]
        public async Task<IActionResult> Edit(int id, [FromBody] EditShippingTruckDto ShippingTruckEditDto)
        {
            var response = await _ShippingTruckService.Edit(id, ShippingTruckEditDto);
            return Ok(response);
        }

        [HttpDelete("SoftDelete/{id}")]
        public async Task<IActionResult> SoftDelete(int id)
        {
            var response = await _ShippingTruckService.DeleteSoftById(id);
            return Ok(response);
        }
        /// <summary>
        /// Expects a JSON array of ids in the body, for example [3, 7], and hands it to the
        /// service's bulk soft delete as one array.
        /// </summary>
        [HttpPost("DeleteRange")]
        public async Task<IActionResult> DeleteRange([FromBody] params int[] arrayObject)
        {
            var response  = await _ShippingTruckService.DeleteRangeSoft(arrayObject);
            return Ok(response);
        }

    }
}

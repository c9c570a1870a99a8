/*
 * Serves the public landing page under api/Landing, with no authentication required. Order
 * submissions, meaning a pending order sent as form data and a saved location, go to the order
 * service. Agent, banner, city and service lookups go to the landing service. Each action awaits
 * its single service call and wraps whatever comes back in a 200 OK, so an error reported inside
 * that object still reaches the client with status 200.
 */
using Cyvato.Soldaro.Application.Dtos.Order;
using Cyvato.Soldaro.Application.IBusiness.Landing;
using Cyvato.Soldaro.Application.IBusiness.Order;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.CoreWebApi.ActionFilters;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Cyvato.Soldaro.WebApi.Controllers.Landing
{
    /// <summary>
    /// [controller] resolves to Landing, and ApiController makes a route or body value that fails
    /// to bind return an automatic 400 before the action runs.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    [AllowAnonymous]
    public class LandingController : ControllerBase
    {
        private readonly IOrderBL _orderBL;
        private readonly ILandingBL _iLandingBL;

        public LandingController(IOrderBL orderBL, ILandingBL iLandingBL)
        {
            _orderBL = orderBL;
            _iLandingBL = iLandingBL;
        }

        [HttpPost("RegisterPendingOrder")]
        public async Task<IActionResult> RegisterPendingOrder([FromForm] PendingEditDto pendingEditDto)
        {
            var response = await _orderBL.RegisterPendingOrder(pendingEditDto);
            return Ok(response);
        }

        [HttpPost("SaveLocation")]
        public async Task<IActionResult> SaveLocation([FromBody] OrderLocationDto dto)
        {
            var response = await _orderBL.SaveLocationAsync(dto);
            return Ok(response);
        }

        [HttpGet("GetAgentByMobile/{mobile}")]
        public async Task<IActionResult> GetAgentByMobile(string mobile)
        {
            var response = await _iLandingBL.GetAgentByMobile(mobile);
            return Ok(response);
        }

        [HttpGet("GetBanners")]
        public async Task<IActionResult> GetBanners()
        {
            var response = await _iLandingBL.GetBanners();
            return Ok(response);
        }

        [HttpGet("GetServiceIsMostWanted")]
        public async Task<IActionResult> GetServiceIsMostWanted()
        {
            var response = await _iLandingBL.GetServiceIsMostWanted();
            return Ok(response);
        }

        /// <summary>
        /// lat and lng are parsed from the path as decimals, e.g. GetCityByLocation/24.71/46.67,
        /// and a non-numeric segment fails binding.
        /// </summary>
        [HttpGet("GetCityByLocation/{lat}/{lng}")]
        public async Task<IActionResult> GetCityByLocationAsync(decimal lat, decimal lng)
        {
            var response = await _iLandingBL.GetCityByLocationAsync(lat, lng);
            return Ok(response);
        }

        [HttpGet("GetServiceCategory")]
        public async Task<IActionResult> GetServiceCategory()
        {
            var response = await _iLandingBL.GetServiceCategory();
            return Ok(response);
        }

        /// <summary>
        /// The two GetServiceByCategory overloads share a method name and are told apart only by
        /// their route templates: this one takes just the category id, and the one below adds a
        /// name segment.
        /// </summary>
        [HttpGet("GetServiceByCategoryId/{id}")]
        public async Task<IActionResult> GetServiceByCategory(int id)
        {
            var response = await _iLandingBL.GetServiceByCategory(id);
            return Ok(response);
        }

        [HttpGet("GetServiceByName/{name}")]
        public async Task<IActionResult> GetServiceByName(string name)
        {
            var response = await _iLandingBL.GetServiceByName(name);
            return Ok(response);
        }
        [HttpGet("GetServiceByCategory/{id}/{name}")]
        public async Task<IActionResult> GetServiceByCategory(int id,string name)
        {
            var response = await _iLandingBL.GetServiceByCategory(id, name);
            return Ok(response);
        }
    }
}

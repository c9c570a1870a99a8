/*
 * Offers a platform-scoped set of the landing lookups under api/V1/{platform}/PlatformLanding,
 * open to anonymous callers and backed by one landing service. Every action except AvailableTime
 * calls the service without awaiting and passes its return value straight to Ok, while
 * AvailableTime awaits an async call. The {platform} segment must be present for a route to match,
 * but no action binds it, so its value is not passed to the service.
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
    [Route("api/V1/{platform}/[controller]")]
    [ApiController]
    [AllowAnonymous]
    public class PlatformLandingController : ControllerBase
    {
        private readonly IPlatformLandingBL _platformLandingBL;

        public PlatformLandingController(IPlatformLandingBL platformLandingBL)
        {
            _platformLandingBL = platformLandingBL; 
        }

        [HttpGet("GetBanners")]
        public IActionResult GetBanners()
        {
            var response = _platformLandingBL.GetBanners();
            return Ok(response);
        }

        [HttpGet("GetServiceIsMostWanted")]
        public IActionResult GetServiceIsMostWanted()
        {
            var response = _platformLandingBL.GetServiceIsMostWanted();
            return Ok(response);
        }

        [HttpGet("GetCityByLocation/{lat}/{lng}")]
        public IActionResult GetCityByLocationAsync(decimal lat, decimal lng)
        {
            var response = _platformLandingBL.GetCityByLocationAsync(lat, lng);
            return Ok(response);
        }

        [HttpGet("GetServiceCategory")]
        public IActionResult GetServiceCategory()
        {
            var response = _platformLandingBL.GetServiceCategory();
            return Ok(response);
        }

        /// <summary>
        /// As in the landing controller, the two GetServiceByCategory overloads differ only in
        /// route: this one takes the id alone, and the one below takes the id plus a name.
        /// </summary>
        [HttpGet("GetServiceByCategoryId/{id}")]
        public IActionResult GetServiceByCategory(int id)
        {
            var response = _platformLandingBL.GetServiceByCategory(id);
            return Ok(response);
        }

        [HttpGet("GetServiceByName/{name}")]
        public IActionResult GetServiceByName(string name)
        {
            var response = _platformLandingBL.GetServiceByName(name);
            return Ok(response);
        }

        [HttpGet("GetServiceByCategory/{id}/{name}")]
        public IActionResult GetServiceByCategory(int id, string name)
        {
            var response = _platformLandingBL.GetServiceByCategory(id, name);
            return Ok(response);
        }

        [HttpPost]
        [Route("AvailableTime")]
        public async Task<IActionResult> GetAvailableTime(AvailableTimeParam data)
        {
            var response = await _platformLandingBL.GetAvailableTimeAsync(data);
            return Ok(response);
        }
    }
}

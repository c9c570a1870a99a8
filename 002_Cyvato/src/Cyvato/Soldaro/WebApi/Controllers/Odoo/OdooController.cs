/*
 * Exposes one GET endpoint, api/Odoo/GetAuthTokenAsync, which returns the Odoo service's auth
 * token result in a 200 OK.
 */
using Cyvato.Soldaro.Application.Dtos.Odoo;
using Cyvato.Soldaro.Application.IBusiness.Odoo;
using Cyvato.Soldaro.Application.IBusiness.Order;
using Microsoft.AspNetCore.Mvc;

namespace Cyvato.Soldaro.WebApi.Controllers.Odoo
{
    [Route("api/[controller]")]
    [ApiController]
    public class OdooController : ControllerBase
    {
        private readonly IOdooApiService _odooApi;
        /// <summary>
        /// The null default lets the controller be created when no IOdooApiService is registered,
        /// and the action then throws on the null field.
        /// </summary>
        public OdooController(IOdooApiService odooApi = null)
        {
            _odooApi = odooApi;
        }

        [HttpGet("GetAuthTokenAsync")]
        public async Task<IActionResult> GetAuthTokenAsync()
        {
            var response = await _odooApi.GetAuthTokenAsync();
            return Ok(response);
        }
    }
}

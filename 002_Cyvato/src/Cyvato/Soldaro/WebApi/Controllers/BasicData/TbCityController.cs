/*
 * Returns a paginated city list to anonymous callers. It passes the posted PaginationParam to
 * ITbCityBL.Get and wraps the result in Ok.
 */
using Cyvato.Soldaro.Application.IBusiness.BasicData;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.BasicData;
using Application.Common.Pagination;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Cyvato.Soldaro.WebApi.Controllers.BasicData
{
    [Route("api/[controller]")]
    [ApiController]
    [AllowAnonymous]

    public class TbCityController : ControllerBase
    {

        private readonly ITbCityBL _iTbCityBL;
        public TbCityController(ITbCityBL TbCityBL)
        {
            _iTbCityBL = TbCityBL;
        }
        



        /// <summary>
        /// With ApiController, this unattributed complex parameter is bound from the request body,
        /// so the paging options arrive as a JSON POST body.
        /// </summary>
        [HttpPost]

        public async Task<IActionResult> Get(PaginationParam paginationParam)
        {

            GeneralResponsePagination response = await _iTbCityBL.Get(paginationParam);

            return Ok(response);
        }







    }
}

/*
 * Lists job slot tasks for anonymous callers: a GET to api/Job calls IJobBL.GetSlotTasks and
 * returns its paginated response in Ok.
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

    public class JobController : ControllerBase
    {

        private readonly IJobBL _iJobBL;
        public JobController(IJobBL TbCityBL)
        {
            _iJobBL = TbCityBL;
        }
        



        /// <summary>
        /// The action takes no paging parameters, so page size and position come entirely from
        /// GetSlotTasks.
        /// </summary>
        [HttpGet]

        public async Task<IActionResult> Get()
        {

            GeneralResponsePagination response = await _iJobBL.GetSlotTasks();

            return Ok(response);
        }







    }
}

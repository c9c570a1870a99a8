/*
 * Serves general settings under api/GeneralSetting. Every action delegates to IGeneralSettingBL
 * and returns its GeneralResponse in an Ok result. The three read actions allow anonymous callers.
 * Edit has no such exemption and passes through a validation filter before the service is reached.
 */
using Cyvato.Soldaro.Application.Dtos.BasicData;
using Cyvato.Soldaro.Application.Dtos.Lookup;
using Cyvato.Soldaro.Application.IBusiness.BasicData;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.BasicData;
using Cyvato.Soldaro.CoreWebApi.ActionFilters;
using Application.Common.Pagination;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Cyvato.Soldaro.WebApi.Controllers.BasicData
{
    [ApiController]
    [Route("api/[controller]")]

    public class GeneralSettingController : ControllerBase
    {

        private readonly IGeneralSettingBL _iGeneralSettingBL;
        public GeneralSettingController(IGeneralSettingBL generalSettingBL)
        {
            _iGeneralSettingBL = generalSettingBL;
        }



        /// <summary>
        /// GetSetting is a POST on the bare route with no body or parameters. It is the only action
        /// mapped there, so an empty POST to api/GeneralSetting reaches it.
        /// </summary>
        [HttpPost]
        [AllowAnonymous]
        public async Task<IActionResult> GetSetting()
        {
            GeneralResponse response = await _iGeneralSettingBL.GetSetting();

            return Ok(response);
        }


        [HttpGet("GetSettingTask")]
        [AllowAnonymous]
        public async Task<IActionResult> GetSettingTask()
        {
            GeneralResponse response = await _iGeneralSettingBL.GetSettingTask();

            return Ok(response);
        }

        [HttpGet("GetSpecificSetting")]
        [AllowAnonymous]
        public async Task<IActionResult> GetSpecificSetting()
        {
            GeneralResponse response = await _iGeneralSettingBL.GetSpecificSetting();

            return Ok(response);
        }

        /// <summary>
        /// ServiceFilter resolves ValidationFilterAttribute from the dependency-injection
        /// container. That type must be registered as a service, or the request fails when the
        /// filter is created.
        /// </summary>
        [HttpPost("Edit/{id}")]
        [ServiceFilter(typeof(ValidationFilterAttribute))]
        public async Task<IActionResult> Edit(int id, [FromBody] GeneralSettingEditDto dto)
        {

            GeneralResponse response = await _iGeneralSettingBL.Edit(id, dto);

            return Ok(response);
        }






    }
}

/*
 * Exposes banner records under api/Banner. Each action passes its input to the injected IBannerBL
 * and returns the service's GeneralResponse or GeneralResponsePagination inside Ok. Create and
 * edit bind BannerEditDto from form fields, which allows multipart data. Listing reads its paging
 * options from a JSON body. The status is 200 whenever an action returns, so success or failure
 * shows only inside the response object.
 */
using Cyvato.Soldaro.Application.Dtos.Lookup;
using Cyvato.Soldaro.Application.IBusiness.BasicData;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.BasicData;
using Application.Common.Pagination;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace Cyvato.Soldaro.WebApi.Controllers.BasicData
{

    [Route("api/[controller]")]
    [ApiController]

    public class BannerController : ControllerBase
    {
        private readonly IBannerBL _bannerService;
        public BannerController(IBannerBL banner)
        {
            _bannerService = banner;
        }


        /// <summary>
        /// تسجيل عنصر جديد
        /// </summary>
        [HttpPost("Register")]
        public IActionResult Register([FromForm] BannerEditDto ChannelEditDto)
        {
            // RegisterLookupNoAsync returns a GeneralResponse directly rather than a Task, so this
            // action runs synchronously.
            GeneralResponse response = _bannerService.RegisterLookupNoAsync(ChannelEditDto);
            return Ok(response);
        }

        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(int id)
        {
            GeneralResponse response = await _bannerService.GetByIdAsync(id);

            return Ok(response);
        }

        /// <summary>
        /// Listing is a POST on the bare route, so the PaginationParam can travel as a JSON body
        /// instead of query values.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> GetAll(
        [FromBody] PaginationParam paginationParam)   // << هيندنج من الـ Body
        {
            GeneralResponsePagination response = await _bannerService.Get(paginationParam);
            return Ok(response);
        }


        [HttpPost("Edit/{id}")]
        public async Task<IActionResult> Edit(int id, [FromForm] BannerEditDto ChannelEditDto)
        {
            GeneralResponse response = await _bannerService.Edit(id, ChannelEditDto);
            return Ok(response);
        }


        [HttpDelete("Delete/{id}")]
        public async Task<IActionResult> SoftDelete(int id)
        {
            GeneralResponse response = await _bannerService.DeleteSoftById(id);
            return Ok(response);
        }



    }



}

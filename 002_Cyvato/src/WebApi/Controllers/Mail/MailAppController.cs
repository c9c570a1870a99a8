/*
 * HTTP endpoints for mail messages that pass each request to the mail business layer and turn its
 * result into an HTTP response. Listing, unread queries, marking read, registering and deleting
 * all happen in that layer; the controller only binds inputs and picks the status code. With
 * ApiController, complex parameters such as the pagination object bind from the JSON body, which
 * is why listing uses POST.
 */
using Cyvato.Soldaro.Core.Entities.Integration;
using Integration.Dto.MailApp;
using Integration.IBusiness.MailApp;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Text.Json;

namespace WebApi.Controllers.Mail
{
    [ApiController]
    [Route("api/[controller]")]
    public class MailAppController : ControllerBase
    {
        private readonly IMailBusiness _business;

        public MailAppController(IMailBusiness MailBusiness)
        {
            _business = MailBusiness;
        }

        [HttpPost]
        public async Task<IActionResult> Get(MailAppPaginationParam paginationParam)
        {
            var obj = await _business.Get(paginationParam);

            return Ok(obj);
        }

        [HttpPost("GetMailUnread")]
        public async Task<IActionResult> GetMailUnread(MailAppPaginationParam paginationParam, CancellationToken cancellationToken)
        {
            // Unlike the other actions, this one also hands the current HTTP Response to the
            // business layer along with the paging parameters.
            var client = await _business.GetMailUnread(Response, paginationParam);
            return Ok(client);
        }

        [HttpGet("GetUnreadMailForUser")]
        public async Task<IActionResult> GetUnreadMailForUser(int userId)
        {
            var num = await _business.GetUnreadMailForUser(userId);
            return Ok(num);
        }


        [HttpPost("MarkeRead")]
        public async Task<IActionResult> MarkeRead(MailMarkReadDto MailMarkReadDto)
        {
            await _business.MarkeRead(MailMarkReadDto);
            return NoContent();
        }

        /// <summary>
        /// Binds from form data rather than JSON, and lifts the server's request size limit for
        /// this action only.
        /// </summary>
        [HttpPost("RegisterOne")]
        [DisableRequestSizeLimit]
        public async Task<IActionResult> RegisterOne([FromForm] MailRegisterDto MailRegisterDto)
        {
            var num = await _business.RegisterOne(MailRegisterDto);
            return Ok(num);
        }




        /// <summary>
        /// Soft-deletes one message by route id and answers 204 with no body.
        /// </summary>
        [HttpDelete("DeleteSoft/{id}")]
        public async Task<IActionResult> DeleteSoftById(int id)
        {
            await _business.DeleteSoftById(id);
            return NoContent();
        }


        /// <summary>
        /// Expects a JSON array of ids in the body, such as [3, 7], and soft-deletes them together.
        /// </summary>
        [HttpPost("DeleteRangeSoft")]
        public async Task<IActionResult> DeleteRangeSoft([FromBody] params int[] arrayObject)
        {
            await _business.DeleteRangeSoft(arrayObject);
            return NoContent();
        }

        /// <summary>
        /// Same body shape as DeleteRangeSoft, but calls the business layer's DeleteRange instead
        /// of the soft variant.
        /// </summary>
        [HttpPost("DeleteRange")]
        public async Task<IActionResult> DeleteRange([FromBody] params int[] arrayObject)
        {
            await _business.DeleteRange(arrayObject);
            return NoContent();
        }
    }
}

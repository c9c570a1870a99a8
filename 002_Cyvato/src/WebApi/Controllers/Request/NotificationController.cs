/*
 * ASP.NET Core endpoints for notifications under api/Notification, open only to authenticated
 * callers; each action hands straight off to the injected INotificationBL and returns 200 OK with
 * whatever it yields.
 */
using Application.Common.Pagination;
using Application.IBusiness.Integration;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using WebApi.Resources;

namespace WebApi.Controllers.Request
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class NotificationController : ControllerBase
    {
        private readonly INotificationBL _iNotificationBL;

        public NotificationController(INotificationBL iNotificationBL)
        {
            _iNotificationBL = iNotificationBL;
        }

        /// <summary>
        /// POST is used for the paged list so that [ApiController] binds the complex
        /// PaginationParam from the request body.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> Get(PaginationParam paginationParam)
        {
            var get = await _iNotificationBL.GetNotifications(paginationParam);
            return Ok(get);
        }
        
        /// <summary>
        /// No user is passed in; selection is left entirely to GetUserNotifications.
        /// </summary>
        [HttpGet("GetUserNotifications")]
        public async Task<IActionResult> GetUserNotifications()
        {
            var get = await _iNotificationBL.GetUserNotifications();
            return Ok(get);
        }
        
        /// <summary>
        /// A non-integer notificationId fails model binding, and [ApiController] then answers 400
        /// before this runs.
        /// </summary>
        [HttpPut("MarkAsRead/{notificationId}")]
        public async Task<IActionResult> MarkNotificationAsRead(int notificationId)
        {
            await _iNotificationBL.MarkNotificationAsReadAsync(notificationId);
            return Ok();
        }

        /// <summary>
        /// Returns an empty 200 once the business call completes.
        /// </summary>
        [HttpPut("MarkAsReadAll")]
        public async Task<IActionResult> MarkAsReadAll()
        {
            await _iNotificationBL.MarkAsReadAll();
            return Ok();
        }
    }
}

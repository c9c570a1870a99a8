/*
 * Declares notification operations: a paged listing taking PaginationParam, a parameterless
 * listing, and two mark-as-read calls.
 */
using Application.Common.Pagination;
using Cyvato.Soldaro.Core.Common.Response;

namespace Application.IBusiness.Integration
{
    public interface INotificationBL
    {
        Task<GeneralResponsePagination> GetNotifications(PaginationParam paginationParam);
        Task<GeneralResponse> GetUserNotifications();
        /// <summary>
        /// Returns a bare Task, so callers get no GeneralResponse to inspect.
        /// </summary>
        Task MarkNotificationAsReadAsync(int notificationId);
        Task<GeneralResponse> MarkAsReadAll();
    }
}

/*
 * Extends the generic Notification repository with creation helpers for one recipient, several
 * employees or users, and automatic batches built from NotificationTaskDto items.
 */
using Cyvato.Soldaro.Core.Common.Dto;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Entities.Integration;

namespace Cyvato.Soldaro.Application.IManager
{
    public interface INotificationRepo : IRepositoryApp<Notification>
    {
        Task NotificationTaskManual(string title, string description, int employee);
        Task CreateNotificationForMultiUsers(string title, string description, List<int> employees);
        Task CreateNotificationForMultiUsersAuto(List<NotificationTaskDto> tasks);
        /// <summary>
        /// The employee and user ids are optional, so one call can target either kind of recipient,
        /// tagged with a NotificationType.
        /// </summary>
        Task CreateNotification(string title, string description, NotificationType type, int? employeeId = null, int? userId = null);

        Task CreateNotificationAsync(string title, string description, int userId);

        /// <summary>
        /// This overload carries an employee id and the current user alongside the target user id.
        /// </summary>
        Task CreateNotificationAsync(string title, string description, int userId, int employeeId, int currentUser);

        Task CreateNotificationsForUsersAsync(string title, string description, List<int> userIds);
    }
}

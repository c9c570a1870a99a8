/*
 * Creates notification rows and pushes each one live over SignalR as a "ReceiveNotification"
 * message with title and description. The message goes to the hub user whose identifier is the
 * recipient's id as text. Single-row methods save first and push after, while the multi-recipient
 * task methods push inside the loop and save all rows in one call at the end. Audit fields come
 * from LogRowRegister, which needs the current HTTP request, from LogRowRegisterNew, which does
 * not, or are set inline from the current user or a passed creator id.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Cyvato.Soldaro.Application.Hubs;
using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Core.Common.Dto;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Entities.Integration;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Data;
using Cyvato.Soldaro.Infrastructure.Repository;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.SignalR;

namespace Application.Services.Integration
{
    public class NotificationRepo : RepositoryApp<Notification>, INotificationRepo
    {
        protected readonly IClockService _iClockService;
        private readonly IHttpContextAccessor _accssor;
        protected readonly IStringLocalizerCustom _localizer;
        private readonly ICurrentUser _iCurrentUser;
        private readonly IHubContext<NotificationHub> _hubContext;
        public NotificationRepo(AppDbContext _db, ILogCustom ILogCustom, IClockService iClockService, IHttpContextAccessor accssor
            , IStringLocalizerCustom localizer, ICurrentUser ICurrentUser,  IHubContext<NotificationHub> hubContext
            ) : base(_db, ILogCustom)
        {
            _iClockService = iClockService;
            _accssor = accssor;
            _localizer = localizer;
            _iCurrentUser = ICurrentUser;
            _hubContext = hubContext;
        }
        /// <summary>
        /// Creates a Task notification addressed by employee id only, leaving UserId null.
        /// </summary>
        public async Task NotificationTaskManual(string title ,string description ,int employee)
        {
            await CreateNotification(title, description, NotificationType.Task,employee);
        }
        /// <summary>
        /// LogRowRegister also writes EmployeeId and UserId from the current user, so the two
        /// assignments after it must stay after it: they replace those values with the arguments,
        /// nulls included. The push goes to userId when given, else to employeeId; for example,
        /// userId null and employeeId 7 pushes to "7".
        /// </summary>
        public async Task CreateNotification(string title ,string description ,NotificationType type, int? employeeId = null, int? userId = null )
        {
            var entity = new Notification();
            LogRowRegister(ref entity);
            entity.EmployeeId = employeeId;
            entity.UserId = userId;
            entity.Title=title;
            entity.Type=type;
            entity.Description=description;
            _db.Add(entity);
            await SaveAllAsync();
            await _hubContext.Clients.User((userId ?? employeeId).ToString()).SendAsync("ReceiveNotification", title, description);
        }
        /// <summary>
        /// Stamps the creation and last-edit IP, times and user on the row. The IP is read from the
        /// active request's connection, so this only fits calls made while serving a request.
        /// </summary>
        protected void LogRowRegister(ref Notification entity)
        {
            entity.IPDeviceCreaded = entity.IPDeviceLastEdit = _accssor.HttpContext.Connection.RemoteIpAddress.ToString();
            entity.LastModificationTime=entity.CreationTime=_iClockService.Now;
            entity.CreatorId = entity.LastModifierId = _iCurrentUser.Id;
            entity.EmployeeId=_iCurrentUser.EmployeeId;
            entity.UserId=_iCurrentUser.Id;
        }
        /// <summary>
        /// Sets the times and a fixed CreatorId of 1 without touching the request or the current
        /// user, which lets the bulk methods run outside a request.
        /// </summary>
        protected void LogRowRegisterNew(ref Notification entity)
        {
            entity.LastModificationTime=entity.CreationTime=_iClockService.Now;
            entity.CreatorId = 1;
        }
        /// <summary>
        /// Each id in employees becomes one Task row addressed by EmployeeId, so duplicate ids give
        /// duplicate rows and pushes. Pushes are awaited one by one as rows are built, before the
        /// single save.
        /// </summary>
        public async Task CreateNotificationForMultiUsers(string title, string description,  List<int> employees)
        {
            var notifications = new List<Notification>();

            foreach (var userId in employees)
            {
                var notification = new Notification();
                LogRowRegisterNew(ref notification);
                notification.EmployeeId = userId;
                notification.UserId = null;
                notification.Title = title;
                notification.Type = NotificationType.Task;
                notification.Description = description;
                notifications.Add(notification);
                await _hubContext.Clients.User(userId.ToString()).SendAsync("ReceiveNotification", title, description);
            }

            _db.AddRange(notifications);
            await SaveAllAsync();

        }
        /// <summary>
        /// Follows the same flow, driven by NotificationTaskDto items: every row gets the fixed
        /// title set below, and each description comes from its task.
        /// </summary>
        public async Task CreateNotificationForMultiUsersAuto(List<NotificationTaskDto> tasks)
        {
            var notifications = new List<Notification>();

            foreach (var task in tasks)  
            {
                var notification = new Notification();
                LogRowRegisterNew(ref notification);
                notification.EmployeeId = task.EmployeeId;
                notification.UserId = null;
                notification.Title = "مهمه جديده";
                notification.Type = NotificationType.Task;
                notification.Description = task.Description;
                notifications.Add(notification);
                
                await _hubContext.Clients.User(task.EmployeeId.ToString()).SendAsync("ReceiveNotification", notification.Title, task.Description);

            }
            _db.AddRange(notifications);
            await SaveAllAsync();

        }
        /// <summary>
        /// Creates an Info notification that stores userId as EmployeeId and also uses it as the
        /// push target; UserId stays unset and no IP is recorded.
        /// </summary>
        public async Task CreateNotificationAsync(string title, string description, int userId)
        {

            var notification = new Notification
            {
                Title = title,
                Description = description,
                Type = NotificationType.Info,
                EmployeeId =userId,
                CreationTime=_iClockService.Now,
                CreatorId=_iCurrentUser.Id,
                LastModificationTime=_iClockService.Now,
                LastModifierId=_iCurrentUser.Id
            };

            _db.Add(notification);
            await SaveAllAsync();

            await _hubContext.Clients.User(userId.ToString()).SendAsync("ReceiveNotification", title, description);
        }
        /// <summary>
        /// Stores both ids and takes the creator explicitly, so it can be called without a current
        /// user. The push goes to userId, not employeeId.
        /// </summary>
        public async Task CreateNotificationAsync(string title, string description, int userId,int employeeId, int currentUser)
        {

            var notification = new Notification
            {
                Title = title,
                Description = description,
                Type = NotificationType.Info,
                EmployeeId =employeeId,
                UserId =userId,
                CreationTime=_iClockService.Now,
                CreatorId=currentUser,
                LastModificationTime=_iClockService.Now,
                LastModifierId=currentUser
            };

            _db.Add(notification);
            await SaveAllAsync();
            await _hubContext.Clients.User(userId.ToString()).SendAsync("ReceiveNotification", title, description);
        }
        /// <summary>
        /// Builds one Info row per id, stored as EmployeeId, saves them all, then pushes to each id
        /// in order. An empty list adds no rows and sends nothing.
        /// </summary>
        public async Task CreateNotificationsForUsersAsync(string title, string description, List<int> userIds)
        {
            var notifications = userIds.Select(userId =>  new Notification
            {
                Title = title,
                Description = description,
                Type = NotificationType.Info,
                EmployeeId = userId,
                 CreationTime=_iClockService.Now,
                CreatorId=_iCurrentUser.Id,
                LastModificationTime=_iClockService.Now,
                LastModifierId=_iCurrentUser.Id
           }).ToList();

            _db.AddRange(notifications);
            await SaveAllAsync();


            foreach (var userId in userIds)
            {
                await _hubContext.Clients.User(userId.ToString()).SendAsync("ReceiveNotification", title, description);
            }
        }
    }
}

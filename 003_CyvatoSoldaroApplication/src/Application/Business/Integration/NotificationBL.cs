/*
 * Serves the notification screens: a paged list filtered by title and sorted by a property the
 * caller names, an unread feed for the current caller split into two type groups, and marking one
 * or all notifications as read. Queries stay IQueryable and are projected to NotificationGetDto
 * with AutoMapper, so filtering, sorting and paging run in the database. The current caller is
 * matched by EmployeeId first, falling back to the user Id, and a caller with neither gets
 * nothing. Writes go through the shared repository and are persisted by SaveAllAsync.
 */
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Threading.Tasks;
using AutoMapper;
using Application.Common.Pagination;
using Application.IBusiness.Common;
using Application.IBusiness.Integration;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Integration;
using Application.Dtos.Integration;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;

namespace Application.Business.Integration
{
    public class NotificationBL : INotificationBL
    {
        private readonly IRepositoryApp<Notification> _repo;
        private readonly IMapper _iMapper;
        private readonly ICurrentUser _iCurrentUser;
        private readonly IGeneralResponseMessageService _iGeneralResponseMessageService;
        private readonly IClockService _iClockService;
        private readonly IStringLocalizerCustom _localizer;

        public NotificationBL(IRepositoryApp<Notification> Repo, IMapper IMapper,  IHttpContextAccessor accssor,  ICurrentUser ICurrentUser , IGeneralResponseMessageService responseMessageService ,IClockService iClockService
            , IStringLocalizerCustom localizer)
        {
            _repo = Repo;
            _iMapper = IMapper;
            _iCurrentUser = ICurrentUser;
            _iGeneralResponseMessageService = responseMessageService;
            _iClockService = iClockService;
            _localizer = localizer;
        }
        
        /// <summary>
        /// Filter and Sort replace the query through ref before projection, so both work on
        /// Notification columns; the projected query is then paged and returned with its total item
        /// count.
        /// </summary>
        public async Task<GeneralResponsePagination> GetNotifications(PaginationParam paginationParam)
        {

            var entities = _repo.GetAll();
            Filter(ref entities, paginationParam);
            Sort(ref entities, paginationParam);
            var entitiesMapped = _iMapper.ProjectTo<NotificationGetDto>(entities);
            var tasks = await PagedList<NotificationGetDto>.CreateAsync(entitiesMapped, paginationParam.PageNumber, paginationParam.PageSize);

            var response = _iGeneralResponseMessageService.SuccessMessagePagination(tasks, tasks.TotalItems, "DataFound", (short)HttpStatusCode.OK);

            return response;
        }
        /// <summary>
        /// Keeps only rows whose Title contains FilterValue; it is virtual, so a subclass can
        /// replace the predicate.
        /// </summary>
        public virtual void Filter(ref IQueryable<Notification> entities, PaginationParam paginationParam)
        {
            entities = entities.Where(a => a.Title.Contains(paginationParam.FilterValue));
        }
        /// <summary>
        /// Builds the sort key at runtime from two inputs: FilterType names a Notification property
        /// and SortType picks the direction. For example, "Title" and "asc" become OrderBy(x =&gt;
        /// x.Title), and any SortType other than "asc" sorts descending. If either input is empty,
        /// the query keeps its order.
        /// </summary>
        public virtual void Sort(ref IQueryable<Notification> entities, PaginationParam paginationParam)
        {
            if (!string.IsNullOrEmpty(paginationParam.FilterType) && !string.IsNullOrEmpty(paginationParam.SortType))
            {
                var parameter = Expression.Parameter(typeof(Notification), "x");
                // A name that is not a property or field of Notification makes this throw
                // ArgumentException.
                var property = Expression.PropertyOrField(parameter, paginationParam.FilterType);
                var lambda = Expression.Lambda(property, parameter);

                var methodOrder = paginationParam.SortType == "asc" ? "OrderBy" : "OrderByDescending";

                // Queryable has two OrderBy overloads, and the two-parameter one is the one
                // without a comparer; it is then closed over Notification and the property's type.
                var method = typeof(Queryable).GetMethods().Where(m => m.Name == methodOrder).Single(m => m.GetParameters().Length == 2)
                    .MakeGenericMethod(typeof(Notification), property.Type);

                entities = (IQueryable<Notification>)method.Invoke(null, new object[] { entities, lambda });
            }
        }
        
        /// <summary>
        /// Returns up to 50 unread Info items under the key tasks and up to 50 unread Task or Error
        /// items under taskManual, each newest first by LastModificationTime.
        /// </summary>
        public async Task<GeneralResponse> GetUserNotifications()
        {


            // Get unread notifications
            var unreadNotifications = _repo.GetAll(a=>!a.IsRead);

            // EmployeeId wins over the user Id. With neither positive, the always-false filter
            // returns an empty result rather than every unread row.
            if (_iCurrentUser.EmployeeId>0)
            {
                unreadNotifications = unreadNotifications.Where(a => a.EmployeeId == _iCurrentUser.EmployeeId);
                
            }
            else if (_iCurrentUser.Id>0)
            {
                unreadNotifications = unreadNotifications.Where(a=>a.UserId==_iCurrentUser.Id);
            }
            else
            {
                unreadNotifications = unreadNotifications.Where(a => false);
            }

            unreadNotifications=unreadNotifications.OrderByDescending(a=>a.LastModificationTime);


            var entitiesMapped = _iMapper.ProjectTo<NotificationGetDto>(unreadNotifications);

            // The two groups run as separate queries on the same projected query, so each gets its
            // own limit of 50.
            var tasks= await entitiesMapped.Where(a => a.Type == NotificationType.Task || a.Type == NotificationType.Error).Skip(0).Take(50).ToListAsync();
            var lessPriorityUnread = await entitiesMapped.Where(a => a.Type == NotificationType.Info).Skip(0).Take(50).ToListAsync();

            return _iGeneralResponseMessageService.SuccessMessage(new { tasks = lessPriorityUnread , taskManual=tasks}, "");
        }
                
        /// <summary>
        /// Unknown ids and already read notifications are left alone and nothing is saved, so
        /// DateView keeps the time of the first view.
        /// </summary>
        public async Task MarkNotificationAsReadAsync(int notificationId)
        {

            var notification = await _repo.GetByIdAsync(notificationId);
            if (notification != null && !notification.IsRead)
            {
                notification.IsRead = true;
                notification.DateView = _iClockService.Now;
                await _repo.SaveAllAsync();
            }

        }

        /// <summary>
        /// Loads every unread, undeleted row of the current caller, flags each as read and saves
        /// once. It returns success with null data even when nothing matched.
        /// </summary>
        public async Task<GeneralResponse> MarkAsReadAll()
        {

            // Get unread notifications
            var unreadNotifications = _repo.GetAll(a=>!a.IsRead && !a.IsDeleted);
            
            if (_iCurrentUser.EmployeeId>0)
            {
                unreadNotifications = unreadNotifications.Where(a => a.EmployeeId == _iCurrentUser.EmployeeId);
                
            }
            else if (_iCurrentUser.Id>0)
            {
                unreadNotifications = unreadNotifications.Where(a=>a.UserId==_iCurrentUser.Id);
            }
            else
            {
                unreadNotifications = unreadNotifications.Where(a => false);
            }

            var notifications = await unreadNotifications.ToListAsync();
            
            foreach (var notification in notifications)
            {
                notification.IsRead = true;
            }

            _repo.UpdateRange(notifications);
            
            await _repo.SaveAllAsync();
            
            return _iGeneralResponseMessageService.SuccessMessage(null,"");

        }
    }
}

/*
 * Builds daily work lists for staff and runs timed messaging and order jobs. AssignTasks reads a
 * shift to get its work times, assigned users and followers. It lists the free team slots per
 * active city between two dates and drops users on holiday or on their day off. It then gives each
 * remaining user a task master, deals the slots round-robin across them, saves, and writes
 * notifications for assignees and followers. AssignPendingTasks does the same for pending records
 * on the second unit of work, giving them all to one user. The campaign, review and visit jobs
 * read due rows and enqueue WhatsApp sends through Hangfire, while AssignOrderJob marks today's
 * unassigned orders as assigned.
 */
using Cyvato.Soldaro.Application.Dtos.Job;
using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Dto;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Entities.BasicData;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Entities.Marketing;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using Cyvato.Soldaro.Core.Enums;
using Hangfire;
using AutoMapper;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Infrastructure.Helper.EncryptionHelper;
using Cyvato.Soldaro.Infrastructure.Helper.ExtentionMethod;
using Cyvato.Soldaro.Integration.Interfaces;
using Integration.Dto.WhatsApp;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;

namespace Cyvato.Soldaro.Application.Manager
{

    /// <summary>
    /// Keeps no state between calls beyond its injected services. The slot DTO passed into
    /// AssignTasks is filled in place by GetEmptyTasks and then read by the later steps.
    /// </summary>
    public class JobManager : IJobManager
    {
        /// <summary>
        /// Unit of work for the shift and slot path and for the campaign, review, visit and order
        /// jobs. AssignTasks saves its task masters through it.
        /// </summary>
        private readonly IJobUOW _iJobUOW;

        /// <summary>
        /// Second unit of work, used by the pending-task path and for reading WhatsApp templates.
        /// Task masters from AssignPendingTasks are saved here, not through _iJobUOW.
        /// </summary>
        private readonly ICommonUOW _commonUOW;

        /// <summary>
        /// Supplies Now and UtcNow for creation times and default slot dates. Some steps read
        /// DateTime directly instead, so both clocks feed the date logic.
        /// </summary>
        private readonly IClockService _iClockService;
        /// <summary>
        /// Persists the notification lists built by both assignment paths.
        /// </summary>
        private readonly INotificationRepo _iNotificationRepo;
        private readonly IWhatsAppService _whats;
        private readonly ILogCustom _logger;

        public JobManager(IJobUOW IJobUOW, ICommonUOW commonUOW, IClockService IClockService, INotificationRepo INotificationRepo,
         IWhatsAppService whats, ILogCustom logger)
        {
            _iJobUOW = IJobUOW;
            _commonUOW = commonUOW;
            _iClockService = IClockService;
            _iNotificationRepo = INotificationRepo;
            _whats = whats;
            _logger = logger;
        }

        /// <summary>
        /// Order matters: GetEmptyTasks fills DateFrom, DateTo, Times, AssignUsers and
        /// AssignFollwers on the passed DTO, and the later steps read those fields. Task masters
        /// are saved before notifications are written, so a failure while notifying returns the
        /// error response with the task masters already stored. Any exception, including a shift
        /// that is not found, becomes the ErrorAssigningTasks response with status 400.
        /// </summary>
        public async Task<GeneralResponse> AssignTasks(SlotTaskDto slotTaskDto)
        {
            var now = DateTime.UtcNow;
            _logger.AppStartClose("AssignTasks started", true);
            try
            {
                // Step 1: Fetch Empty Tasks
                var emptyTasks = await GetEmptyTasks(slotTaskDto);

                // Step 2: Fetch Holidays
                var holidays = await GetHolidays(slotTaskDto);

                // Step 3: Fetch Available Users
                var availableUsers = await GetAvailableUsers(slotTaskDto, holidays);
                // Checked before any task master exists. This also keeps DistributeTasks from
                // taking a remainder by zero task masters.
                if (!availableUsers.Any())
                {
                    return GeneralMessage.Error("UsersNotFound", "", 400);
                }

                // Step 4: Create Task Masters
                var taskMasters = CreateTaskMasters(slotTaskDto, availableUsers);

                // Step 5: Initialize Notifications
                var notificationTasks = InitializeNotifications(taskMasters, availableUsers);

                // Step 6: Distribute Tasks to Task Masters
                DistributeTasks(emptyTasks, slotTaskDto, taskMasters);

                // Step 7: Save Task Masters to Database
                _iJobUOW.TaskMasterRepo.AddRange(taskMasters);
                await _iJobUOW.SaveAllAsync();

                // Step 8: Add Notifications for Followers
                await NotifyFollowers(slotTaskDto, taskMasters, notificationTasks);

                // Step 9: Save Notifications
                await _iNotificationRepo.CreateNotificationForMultiUsersAuto(notificationTasks);


                return GeneralMessage.Ok(taskMasters, "", 200);
            }
            catch (Exception ex)
            {
                _logger.GlobalError($"Error in AssignTasks: {ex.Message}", 500);
                return GeneralMessage.Error("ErrorAssigningTasks", "", 400);
            }
            finally
            {
                _logger.AppStartClose("AssignTasks completed", false);
            }
        }

        /// <summary>
        /// Needs DateFrom set, which GetEmptyTasks ensures by defaulting it to today.
        /// </summary>
        private async Task<List<int>> GetHolidays(SlotTaskDto slotTaskDto)
        {
            // This keeps holidays that start on or before DateFrom and end on or after it. It
            // returns employee codes, not holiday ids.
            var holidays = await _iJobUOW.EmployeeHolidayRepo.GetAll(a => a.DateFrom.Date <= slotTaskDto.DateFrom.Value.Date && a.DateTo.Date >= slotTaskDto.DateFrom.Value.Date)
            .Select(a => a.Employee.EmployeeCode)
                .ToListAsync();
            return holidays;
        }

        /// <summary>
        /// Returns the shift's assigned users minus those on holiday and those whose day off
        /// matches today's weekday. The holiday list is first reduced to codes that belong to
        /// existing employees, and the day-off test runs in memory after the query.
        /// </summary>
        private async Task<List<EmployeeTaskDto>> GetAvailableUsers(SlotTaskDto slotTaskDto, List<int> holidays)
        {
            // Fetch employee IDs to exclude directly as a list
            var excludedUserIds = await _iJobUOW.TbEmployeeRepo.GetAll(a => holidays.Contains(a.EmployeeCode)).Select(a => a.EmployeeCode).ToListAsync();

            var excludedUsers = excludedUserIds;

            // Fetch users and filter them in memory
            var users = await _iJobUOW.TbEmployeeRepo
                .GetAll(a => slotTaskDto.AssignUsers.Contains(a.EmployeeCode))
                .Select(a => new EmployeeTaskDto
                {
                    Id = a.EmployeeCode,
                    Name = a.EmployeeName,
                    EmployeeDayOff = a.EmployeeDayOff.Select(d => (int)d.WeekDay) // Simplified day off conversion
                }).ToListAsync();

            // The weekday comes from the local clock at run time, not from DateFrom. Example: run
            // on a Friday, currentDay is 5, and any user whose day-off list contains 5 is removed,
            // whatever DateFrom is.
            var currentDay = ((int)DateTime.Now.DayOfWeek);
            var availableUsers = users.Where(u => (u.EmployeeDayOff == null || !u.EmployeeDayOff.Any(d => d == currentDay))
                                            && !excludedUsers.Contains(u.Id)).ToList();

            return availableUsers;
        }

        /// <summary>
        /// Makes one task master per available user, in user order, each with that user as its only
        /// assignee and an empty TaskDetails list that DistributeTasks fills. Start and end both
        /// equal DateFrom. Followers are shared by all task masters; with none, the followers
        /// collection is left null rather than empty. The subject joins a fixed prefix with the
        /// user's name, and the notifications reuse it as their description.
        /// </summary>
        private List<TaskMaster> CreateTaskMasters(SlotTaskDto slotTaskDto, List<EmployeeTaskDto> users)
        {
            List<TaskMaster> taskMasters = users.Select(user =>
            {
                var taskMaster = new TaskMaster
                {
                    Subject = "المهام اليومية - " + user.Name,
                    Priority = Priority.high,
                    Status = Status.notStart,
                    CreationTime = _iClockService.Now,
                    CreatorId = 1,
                    DateStart = slotTaskDto.DateFrom.Value,
                    DateEnd = slotTaskDto.DateFrom.Value,
                    TaskMasterFollowers = slotTaskDto.AssignFollwers.Any()
                        ? slotTaskDto.AssignFollwers.Select(f => new TaskMasterFollower { UserId = f }).ToList()
                        : null,
                    TaskMasterAssignees = new List<TaskMasterAssignee>
            {
                new TaskMasterAssignee
                {
                    UserId = user.Id
                }
            },
                    TaskDetails = new List<TaskDetail>() // Initialize empty TaskDetails
                };

                return taskMaster;
            }).ToList();

            return taskMasters;
        }

        /// <summary>
        /// Pairs each task master with its assignee's id, giving one notification per task master.
        /// The lookup finds a user because every task master here was built from the same user
        /// list. An assignee absent from users would make FirstOrDefault return null and reading Id
        /// throw.
        /// </summary>
        private List<NotificationTaskDto> InitializeNotifications(List<TaskMaster> taskMasters, List<EmployeeTaskDto> users)
        {
            List<NotificationTaskDto> notificationTasks = taskMasters.Select(taskMaster => new NotificationTaskDto
            {
                Description = taskMaster.Subject,
                EmployeeId = users.FirstOrDefault(u => taskMaster.TaskMasterAssignees.Any(a => a.UserId == u.Id)).Id,
            }).ToList();

            return notificationTasks;
        }

        /// <summary>
        /// Deals slots round-robin to the task masters. The first parameter is the DTO returned by
        /// GetEmptyTasks, and only its EmptyTasks list is read. This needs at least one task
        /// master, which AssignTasks guarantees before calling.
        /// </summary>
        private void DistributeTasks(SlotTaskDto emptyTasks, SlotTaskDto slotTaskDto, List<TaskMaster> taskMasters)
        {
            // Sorting by visit day, then work time, then city spreads consecutive slots of the
            // same day across different users rather than giving one user a whole day.
            var sortedTasks = emptyTasks.EmptyTasks
                .OrderBy(t => t.DateVisit.Date).ThenBy(t => t.TimeWorkId).ThenBy(t => t.CityId)
                .ToList();

            int taskMasterIndex = 0;
            int totalTaskMasters = taskMasters.Count;

            // Example: 5 slots and 2 task masters go to masters 0, 1, 0, 1, 0. The first master's
            // details get Sort values 1, 2 and 3, and the second's get 1 and 2, since Sort is the
            // master's detail count plus one.
            foreach (var task in sortedTasks)
            {
                // Pick the next TaskMaster for assignment
                var taskMaster = taskMasters[taskMasterIndex % totalTaskMasters];

                // Add a new task detail
                var taskDetail = new TaskDetail
                {
                    Sort = taskMaster.TaskDetails.Count + 1,
                    Name = task.Name,
                    ShortName = task.ShortName,
                    Date = task.DateVisit,
                    TaskStatus = Core.Entities.TaskModule.TaskStatus.notStart,
                    TeamId = task.TeamCodeId,
                    WorkTimeId = task.TimeWorkId,
                    Note = $"تاريخ  - {task.DateVisit.Date} ",
                    CreationTime = _iClockService.Now,
                    CreatorId = 1
                };

                taskMaster.TaskDetails.Add(taskDetail);


                taskMasterIndex++;

            }


        }

        /// <summary>
        /// Adds one notification per follower for each task master. Only follower ids that match an
        /// existing employee code are kept. Example: 3 task masters and 2 matching followers append
        /// 6 entries to notificationTasks. The list is changed in place, and AssignTasks saves it
        /// afterwards.
        /// </summary>
        private async Task NotifyFollowers(SlotTaskDto slotTaskDto, List<TaskMaster> taskMasters, List<NotificationTaskDto> notificationTasks)
        {
            // With no followers there is nothing to add, and the employee query is skipped.
            if (!slotTaskDto.AssignFollwers.Any()) return;

            var followerIds = await _iJobUOW.TbEmployeeRepo
                .GetAll(e => slotTaskDto.AssignFollwers.Contains(e.EmployeeCode))
                .Select(e => e.EmployeeCode)
                .ToListAsync();

            foreach (var taskMaster in taskMasters)
            {
                foreach (var followerId in followerIds)
                {
                    notificationTasks.Add(new NotificationTaskDto
                    {
                        Description = taskMaster.Subject,
                        EmployeeId = followerId,
                    });
                }
            }
        }

        /// <summary>
        /// Fills the caller's DTO in place and returns the same instance. Missing dates default to
        /// today and tomorrow by the clock service. The shift is looked up by the id held in
        /// ShiftSort. If none is active and undeleted, shift is null and reading its collections
        /// throws.
        /// </summary>
        public async Task<SlotTaskDto> GetEmptyTasks(SlotTaskDto SlotTaskDto)
        {
            if (SlotTaskDto.DateFrom == null) SlotTaskDto.DateFrom = _iClockService.Now.Date;
            if (SlotTaskDto.DateTo == null) SlotTaskDto.DateTo = _iClockService.Now.AddDays(1).Date;
            var shift = await _iJobUOW.ShiftRepo
                .GetAll(a => a.IsActive && !a.IsDeleted && a.Id == SlotTaskDto.ShiftSort
                , x => x.ShiftTimeWorks, x => x.ShiftUsers, x => x.ShiftFollowers
                ).FirstOrDefaultAsync();
            // Times, AssignUsers and AssignFollwers are overwritten from the shift, so values sent
            // by the caller are replaced.
            SlotTaskDto.Times = shift.ShiftTimeWorks.Select(a => a.WorkTimeId).ToList();
            SlotTaskDto.AssignUsers = shift.ShiftUsers.Select(a => a.UserId).ToList();
            SlotTaskDto.AssignFollwers = shift.ShiftFollowers.Select(a => a.FollowerId).ToList();
            // Must run after Times is set, since both the team query and the order query filter by
            // it.
            SlotTaskDto.EmptyTasks = await GetOrderFullSlotAsync(SlotTaskDto);
            return SlotTaskDto;
        }

        /// <summary>
        /// Builds a fresh DTO for today and tomorrow from the shift id alone and lists its free
        /// slots.
        /// </summary>
        public async Task<SlotTaskDto> GetEmptyTasks(int shiftId)
        {
            var slotTaskDto = await InitializeSlotTaskDtoAsync(shiftId);
            slotTaskDto.EmptyTasks = await GetOrderFullSlotAsync(slotTaskDto);
            return slotTaskDto;
        }

        private async Task<SlotTaskDto> InitializeSlotTaskDtoAsync(int shiftId)
        {
            var slotTaskDto = new SlotTaskDto
            {
                ShiftSort = shiftId,
                DateFrom = _iClockService.Now.Date,
                DateTo = _iClockService.Now.AddDays(1).Date
            };

            // Unlike the overload that takes a DTO, followers are not loaded here, so
            // AssignFollwers is never set on this path.
            var shift = await _iJobUOW.ShiftRepo
                .GetAll(s => s.IsActive && !s.IsDeleted && s.Id == shiftId, s => s.ShiftTimeWorks, s => s.ShiftUsers)
                .FirstOrDefaultAsync();

            // A shift that is not found is not an error here; the DTO keeps whatever Times and
            // AssignUsers it was created with.
            if (shift != null)
            {
                slotTaskDto.Times = shift.ShiftTimeWorks.Select(a => a.WorkTimeId).ToList();
                slotTaskDto.AssignUsers = shift.ShiftUsers.Select(a => a.UserId).ToList();
            }

            return slotTaskDto;
        }

        /// <summary>
        /// For each active city, lists the team work-time slots in the date range that no order
        /// holds. The method depends on how many distinct visit dates have orders. None gives
        /// default slots for DateFrom and DateTo. Exactly one gives default slots for the range
        /// ends other than that date, plus the free slots on that date. Two or more give only the
        /// free slots on the order dates.
        /// </summary>
        private async Task<List<TaskDto>> GetOrderFullSlotAsync(SlotTaskDto slotTaskDto)
        {
            var tasks = new List<TaskDto>();

            foreach (var city in await GetActiveCitiesAsync())
            {
                var teams = await GetTeamsWithWorkTimesAsync(city.Id, slotTaskDto);

                var orderTimes = await GetOrdersWithMatchingTeamsAsync(city.Id, slotTaskDto);
                // Example with DateFrom on day 1 and DateTo on day 2: a city with no orders in
                // range gets a slot for every team work time on both days.
                if (orderTimes.Count == 0)
                {
                    AddDefaultTasksForTeams(city, teams, slotTaskDto, tasks);
                    continue;
                }
                else if (orderTimes.Count == 1)
                {

                    // Example: the single order date is day 2, so AddDefaultCountTasksForTeams
                    // adds day 1 slots only, and AddTasksForOrderDates below adds the unbooked day
                    // 2 slots.
                    var datevisit = orderTimes.FirstOrDefault().VisitDate;
                    AddDefaultCountTasksForTeams(datevisit, city, teams, slotTaskDto, tasks);
                }


                // Reached for one or more order dates. With two or more, range days that have no
                // orders get no slots at all.
                AddTasksForOrderDates(city, teams, orderTimes, slotTaskDto, tasks);
            }

            return tasks;
        }

        /// <summary>
        /// Adds a slot on each range end that differs from the single order date, leaving that date
        /// to AddTasksForOrderDates.
        /// </summary>
        private void AddDefaultCountTasksForTeams(DateTime datevisit, MenuDto city, List<TeamWithWorkTimes> teams, SlotTaskDto slotTaskDto, List<TaskDto> tasks)
        {
            foreach (var team in teams)
            {
                foreach (var workTime in team.WorkTimes)
                {
                    // datevisit has no time part, because it comes from grouping by
                    // VisitDate.Date, so this compares calendar days.
                    if (datevisit != slotTaskDto.DateFrom.Value.Date)
                    {
                        AddTask(tasks, workTime, team, city, slotTaskDto.DateFrom.Value);
                    }

                    if (datevisit != slotTaskDto.DateTo.Value.Date)
                    {
                        AddTask(tasks, workTime, team, city, slotTaskDto.DateTo.Value);

                    }
                }
            }
        }

        /// <summary>
        /// Used when a city has no orders in the range, so every team work time counts as free.
        /// </summary>
        private void AddDefaultTasksForTeams(MenuDto city, List<TeamWithWorkTimes> teams, SlotTaskDto slotTaskDto, List<TaskDto> tasks)
        {
            foreach (var team in teams)
            {
                foreach (var workTime in team.WorkTimes)
                {
                    // DateFrom always gets one slot per work time. DateTo gets its own slot only
                    // when it falls on a different date.
                    AddTask(tasks, workTime, team, city, slotTaskDto.DateFrom.Value);

                    if (slotTaskDto.DateFrom.Value.Date != slotTaskDto.DateTo.Value.Date)
                    {
                        AddTask(tasks, workTime, team, city, slotTaskDto.DateTo.Value);

                    }
                }
            }
        }

        // Helper method to add tasks for order dates
        private void AddTasksForOrderDates(MenuDto city, List<TeamWithWorkTimes> teams, List<OrderDateGroup> orderTimes, SlotTaskDto slotTaskDto, List<TaskDto> tasks)
        {
            // For each order date and team, the team's work times not booked by that team on that
            // date become slots. Example: team work times 1, 2 and 3 with order rows booking 2
            // give slots for 1 and 3 on that date.
            foreach (var order in orderTimes)
            {
                foreach (var team in teams)
                {
                    // A team may appear several times under the same date group. SelectMany merges
                    // all their booked times into one list.
                    var bookedTimes = order.Teams
                        .Where(t => t.TeamCode == team.TeamCode)
                        .SelectMany(t => t.Times)
                        .ToList();

                    var availableWorkTimes = team.WorkTimes
                        .Where(wt => !bookedTimes.Contains(wt.WorkTimeCode))
                        .ToList();

                    foreach (var workTime in availableWorkTimes)
                    {
                        AddTask(tasks, workTime, team, city, order.VisitDate);
                    }
                }
            }
        }

        // Helper method for adding a task
        private void AddTask(List<TaskDto> tasks, WorkTimeDetail workTime, TeamWithWorkTimes team, MenuDto city, DateTime dateVisit)
        {
            // Converts by numeric value. A slot on a weekday listed in TeamDayOff is dropped
            // without any message.
            var day = (WeekDay)dateVisit.DayOfWeek;
            if (team.TeamDayOff.Any(a => a == day))
                return;
            // DateVisit keeps any time part passed in, while Date is trimmed to the day.
            // DistributeTasks sorts on DateVisit.Date, TimeWorkId and CityId from here.
            tasks.Add(new TaskDto
            {
                Name = $"{workTime.WorkTime} - {team.TeamName} - {city.Name}",
                ShortName = $"{workTime.WorkTime} - {city.Name}",
                DateVisit = dateVisit,
                TimeWorkName = workTime.WorkTime,
                TeamCodeName = team.TeamName,
                Date = dateVisit.Date,
                TeamCodeId = team.TeamCode,
                TimeWorkId = workTime.WorkTimeCode,
                CityId = city.Id
            });
        }

        // Helper method to get all active cities
        private async Task<List<MenuDto>> GetActiveCitiesAsync()
        {
            // The city code becomes the MenuDto id, which later filters teams and orders and is
            // stored as CityId on each slot.
            return await _iJobUOW.TbCityRepo.GetAll(c => c.IsActive && !c.IsDeleted)
                .Select(c => new MenuDto { Id = c.CityCode, Name = c.CityName })
                .ToListAsync();
        }

        // Helper method to get teams with work times for a city
        private async Task<List<TeamWithWorkTimes>> GetTeamsWithWorkTimesAsync(int cityCode, SlotTaskDto slotTaskDto)
        {
            // Only work times in the shift's Times list are kept, so a team with none of them gets
            // an empty WorkTimes list and adds no slots.
            return await _iJobUOW.TbTeamRepo.GetAll(t => t.CityCode == cityCode && t.IsActive && !t.IsDeleted)
                        .Select(t => new TeamWithWorkTimes
                        {
                            TeamName = t.TeamName,
                            TeamCode = t.TeamCode,
                            TeamDayOff = t.TeamDayOff.Select(a => a.WeekDay).ToList(),
                            WorkTimes = t.TbTeamWorkTimes
                                .Where(wt => slotTaskDto.Times.Contains(wt.WorkTimeCode))  // Filter work times
                                .Select(wt => new WorkTimeDetail
                                {
                                    WorkTime = wt.WorkTimeCodeNavigation.WorkTime,
                                    WorkTimeCode = wt.WorkTimeCode
                                })
                                .ToList()
                        })
                        .ToListAsync();
        }

        // Helper method to group orders by date
        private async Task<List<OrderDateGroup>> GetOrdersWithMatchingTeamsAsync(int cityCode, SlotTaskDto slotTaskDto)
        {
            // Both checks together keep visit dates from DateFrom through DateTo, including both
            // ends, compared by calendar day.
            return await _iJobUOW.TbOrderRepo.GetAll(o =>
                                 o.VisitDate.Date >= slotTaskDto.DateFrom.Value.Date &&
                                 o.VisitDate.Date <= slotTaskDto.DateTo.Value.Date
                                 && o.CityCode == cityCode
                                  && !o.IsCancel && !o.IsFinish)
                                 .Join(_iJobUOW.TbOrderTeamRepo.GetAll(t => slotTaskDto.Times.Contains(t.WorkTimeCode)),
                                     order => order.OrderCode,
                                     team => team.OrderCode,
                                     (order, team) => new
                                     {
                                         order.VisitDate,
                                         team.TeamCode,
                                         team.WorkTimeCode
                                     })
                                 .GroupBy(o => o.VisitDate.Date)
                                 .Select(g => new OrderDateGroup
                                 {
                                     VisitDate = g.Key,
                                     Teams = g.GroupBy(t => t.TeamCode).Select(tg => new TeamWorkTime
                                     {
                                         TeamCode = tg.Key,
                                         Times = tg.Select(t => t.WorkTimeCode).ToList()
                                     }).ToList()
                                 })
                                 .OrderBy(o => o.VisitDate)
                                 .ToListAsync();
        }






        /// <summary>
        /// Turns pending records that have a visit date into task masters on the second unit of
        /// work, saves them, then writes notifications. Unlike AssignTasks, it has no shift and
        /// uses the UTC date for holidays and days off. It also drops the exception details when it
        /// returns the 400 response.
        /// </summary>
        public async Task<GeneralResponse> AssignPendingTasks()
        {
            try
            {
                // Step 1: Fetch Pending Tasks
                var pendings = await GetPendingTasks();

                // Step 2: Fetch Holidays
                var holidays = await GetHolidays();

                // Step 3: Fetch Available Users
                var availableUsers = await GetAvailableUsers(holidays);

                if (!availableUsers.Any())
                {
                    return GeneralMessage.Error("No available users", "", 400);
                }

                // Step 4: Create Task Masters
                var taskMasters = CreateTaskMastersForPendings(pendings, availableUsers);

                // Step 5: Initialize Notifications
                var notificationTasks = InitializeNotifications(taskMasters, availableUsers);

                // Step 6: Save Task Masters
                _commonUOW.TaskMasterRepo.AddRange(taskMasters);
                // Notifications are written only after the task masters are saved; NotifyFollowers
                // performs that write itself.
                await _commonUOW.SaveAllAsync();

                // Step 7: Notify Followers
                await NotifyFollowers(taskMasters, notificationTasks);

                return GeneralMessage.Ok("Tasks assigned successfully", "", 200);
            }
            catch (Exception)
            {
                return GeneralMessage.Error("Error in assigning pending tasks", "", 400);
            }
        }

        /// <summary>
        /// Only records with a visit date that are not flagged as a new order qualify.
        /// CreateTaskMastersForPendings reads VisitDate.Value and relies on this filter.
        /// </summary>
        private async Task<List<TbPending>> GetPendingTasks()
        {
            return await _commonUOW.PendingRepo
                .GetAll(p => p.VisitDate != null && !p.IsNewOrder)
                .ToListAsync();
        }

        /// <summary>
        /// Uses the UTC date directly rather than the clock service.
        /// </summary>
        private async Task<List<int>> GetHolidays()
        {
            // Fetch employees with holidays covering the current date
            return await _commonUOW.EmployeeHolidayRepo
                .GetAll(h => h.DateFrom.Date <= DateTime.UtcNow.Date && h.DateTo.Date >= DateTime.UtcNow.Date)
                .Select(h => h.EmployeeId)
                .ToListAsync();
        }

        /// <summary>
        /// Filters inside the database query, unlike the slot overload, which filters in memory. It
        /// starts from all employees rather than from a shift's users.
        /// </summary>
        private async Task<List<EmployeeTaskDto>> GetAvailableUsers(List<int> holidays)
        {
            // Example: on a UTC Monday currentDay is 1, so employees with a day off that casts to
            // 1 are excluded.
            var currentDay = (int)DateTime.UtcNow.DayOfWeek;  // Current day of the week

            // Fetch available employees who are not on holiday and do not have the day off for the current day
            return await _commonUOW.EmployeeRepo
                .GetAll(e => !holidays.Contains(e.EmployeeCode)
                    && !e.EmployeeDayOff.Any(d => (int)d.WeekDay == currentDay))
                .Select(e => new EmployeeTaskDto
                {
                    Id = e.EmployeeCode,
                    Name = e.EmployeeName

                })
                .ToListAsync();
        }

        /// <summary>
        /// Every pending record goes to the same user, the first in availableUsers. The null check
        /// matters only when that list is empty, which AssignPendingTasks already rules out. Each
        /// task master runs from now to one day later in UTC and holds a single detail dated at the
        /// pending visit date.
        /// </summary>
        private List<TaskMaster> CreateTaskMastersForPendings(List<TbPending> pendings, List<EmployeeTaskDto> availableUsers)
        {
            var taskMasters = new List<TaskMaster>();

            foreach (var pending in pendings)
            {
                // Assign the task to the first available user
                var assignedUser = availableUsers.FirstOrDefault();
                if (assignedUser == null)
                    continue;

                // Create a TaskMaster item for the pending task
                var taskMaster = new TaskMaster
                {
                    Subject = "Handle pending: " + pending.Name,
                    DateStart = DateTime.UtcNow,  // Task start date
                    DateEnd = DateTime.UtcNow.AddDays(1),  // Set task deadline for the next day
                    Priority = Priority.high,  // High priority for pending tasks
                    Status = Status.notStart,
                    TaskMasterAssignees = new List<TaskMasterAssignee>
                   {
                       new TaskMasterAssignee
                       {
                           UserId = assignedUser.Id
                       }
                   },
                    TaskDetails = new List<TaskDetail>
                   {
                       new TaskDetail
                       {
                           Name = pending.Name,
                           Date = pending.VisitDate.Value
                       }
                   }
                };

                taskMasters.Add(taskMaster);
            }

            return taskMasters;
        }

        /// <summary>
        /// Appends one notification per follower of each task master, then saves the whole list,
        /// with the assignee entries from InitializeNotifications included.
        /// </summary>
        private async Task NotifyFollowers(List<TaskMaster> taskMasters, List<NotificationTaskDto> notificationTasks)
        {
            // Add notifications for followers
            foreach (var taskMaster in taskMasters)
            {
                foreach (var follower in taskMaster.TaskMasterFollowers)
                {
                    notificationTasks.Add(new NotificationTaskDto
                    {
                        Description = taskMaster.Subject,
                        EmployeeId = follower.UserId,
                    });
                }
            }

            await _iNotificationRepo.CreateNotificationForMultiUsersAuto(notificationTasks);
        }

        /// <summary>
        /// Hangfire job entry point. Errors for a single campaign are logged and the loop moves on
        /// to the next; only failures outside the loop, such as the campaign query, reach the outer
        /// catch.
        /// </summary>
        public async Task CampaignAgentsJob()
        {
            var now = DateTime.UtcNow;
            try
            {
                // Picks campaigns that are not yet sent, not marked to send now, active and
                // undeleted, whose start date is no later than three hours past the current UTC
                // time, newest code first.
                var campaigns = await _iJobUOW.VwCampaignAgentRepo.GetAll(a => !a.IsSent && !a.SendNow
                  && a.StartDate <= DateTime.UtcNow.AddHours(3)
                                    && a.IsActive && !a.IsDeleted
                                )
                                    .OrderByDescending(a => a.CampaignCode)
                                    .ToListAsync();

                if (!campaigns.Any())
                {
                    return;  // No campaigns to process
                }

                // Process campaigns one at a time on the shared unit of work
                foreach (var campaign in campaigns)
                {
                    try
                    {
                        // Process each campaign
                        await ProcessCampaignAsync(campaign);
                    }
                    catch (Exception ex)
                    {
                        // Log individual campaign processing error
                        _logger.GlobalError($"Error processing campaign {campaign.CampaignCode}: {ex.Message}", 500);
                    }
                }
            }
            catch (Exception ex)
            {
                // Log job-level errors and rethrow to ensure Hangfire retries
                _logger.AppStartClose($"Error occurred in CampaignAgentsJob: {ex.Message}", false);
                throw;  // Rethrow to ensure failure is logged by Hangfire
            }
            finally
            {
                // Log that the job completed
                _logger.AppStartClose("CampaignAgentsJob completed", false);
            }
        }

        /// <summary>
        /// Queues one WhatsApp message for a campaign and marks the campaign sent.
        /// </summary>
        private async Task ProcessCampaignAsync(VwCampaignAgent campaign)
        {
            // The mobile's first character is removed and "966" is put in front, so "0123" becomes
            // "966123". An empty mobile makes Remove throw outside this try, and
            // CampaignAgentsJob's per-campaign catch then logs it.
            string number = "966" + campaign.Mobile.Remove(0, 1);

            try
            {
                // The campaign template goes to Hangfire for sending before the campaign is marked
                // sent; a missing template throws here and leaves it unsent.
                string message = _commonUOW.WhatsAppTemplateRepo.GetById(a => a.Type == MessageType.CampaignAGent).Body;
                // Hangfire stores the call with its argument values and resolves the WhatsApp
                // service when the job runs. The send therefore happens later, and its failure
                // does not stop the campaign from being marked sent.
                BackgroundJob.Enqueue(() => _whats.SendTextMessage(number, message, WhatsappType.Service));
                // Update the send status for the campaign
                var updateStatus = await UpdateSendStatusAsync(campaign.CampaignCode);
                if (!updateStatus)
                {
                    // Log error if status update fails (but don't fail the entire job)
                    _logger.GlobalError($"Failed to update send status for CampaignCode: {campaign.CampaignCode}", 500);
                }
            }
            catch (Exception ex)
            {
                // Log message-level error for each campaign and continue with the next
                _logger.GlobalError($"Error occurred while processing CampaignCode: {campaign.CampaignCode}. Error: {ex.Message}", 500);
            }
        }

        /// <summary>
        /// Marks one campaign sent and stamps UpdatedDate at UTC plus three hours. It returns false
        /// instead of throwing when the row is not found or the save fails, so ProcessCampaignAsync
        /// only logs the result.
        /// </summary>
        private async Task<bool> UpdateSendStatusAsync(int campaignCode)
        {
            try
            {
                var campaign = await _iJobUOW.CampaignRepo.GetByIdAsync(a => a.CampaignCode == campaignCode);
                if (campaign == null)
                {
                    _logger.GlobalError($"Campaign not found for CampaignCode: {campaignCode}", 404);
                    return false;
                }

                campaign.UpdatedDate = DateTime.UtcNow.AddHours(3);
                campaign.IsSent = true;
                _iJobUOW.CampaignRepo.Update(campaign);
                await _iJobUOW.CampaignRepo.SaveAllAsync(false);
                return true;
            }
            catch (Exception ex)
            {
                _logger.GlobalError($"Error updating campaign status for CampaignCode: {campaignCode}. Error: {ex.Message}", 500);
                return false;
            }
        }

        /// <summary>
        /// Sends a review request for each order that is assigned, finished, not cancelled and not
        /// reopened, and whose visit date is the day before today. Here today means UTC plus three
        /// hours. The template is read again for each order.
        /// </summary>
        public async Task ReviewJob()
        {
            var now = DateTime.UtcNow;
            _logger.AppStartClose("ReviewJob started", true);
            try
            {
                string address = "https://app.service-portal.example";
                // Example: if UTC plus three hours falls on day 10, orders visited on day 9 match.
                // The agent navigation is included because the phone number comes from the agent,
                // not from the order.
                var orders = await _iJobUOW.TbOrderRepo.GetAll(a => a.VisitDate.AddDays(1).Date
                                == DateTime.UtcNow.AddHours(3).Date && a.IsAssign && !a.IsCancel && a.IsFinish
                               && !a.IsReopen, x => x.AgentCodeNavigation)
                               .OrderByDescending(a => a.OrderCode).ToListAsync();
                if (!orders.Any())
                {
                    return;
                }
                else
                {
                    foreach (var order in orders)
                    {
                        // Process each order in a try-catch block to isolate failures
                        try
                        {
                            string reviewMessage = _commonUOW.WhatsAppTemplateRepo.GetById(a => a.Type == MessageType.Review).Body;

                            // A formatting error inside GenerateVIPMessage is caught there and
                            // yields an empty string, which is still enqueued.
                            string message = GenerateVIPMessage(reviewMessage,
                                            order.OrderCode.ToString(),
                                            address);
                            // The number is built the same way as for campaigns: drop the first
                            // character, then prefix "966".
                            BackgroundJob.Enqueue(() =>
                                _whats.SendTextMessage("966" + order.AgentCodeNavigation.Mobile.Remove(0, 1), message, WhatsappType.Service));
                        }
                        catch (Exception ex)
                        {
                            _logger.GlobalError($"Error sending review message for OrderCode: {order.OrderCode}. Error: {ex.Message}", 500);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so Hangfire sees the run as completed.
                _logger.GlobalError($"Error in ReviewJob: {ex.Message}", 500);

            }
            finally
            {
                _logger.AppStartClose("ReviewJob completed", false);
            }

        }

        /// <summary>
        /// Encrypts the order code and appends it as the code query value to the review path on the
        /// given address. It then shortens that link and places it at {0} in the template.
        /// string.Format throws on malformed braces or a null template; both land in the catch and
        /// return an empty string.
        /// </summary>
        public string GenerateVIPMessage(string reviewMessage, string orderCode, string address)
        {
            try
            {
                // Generate the encrypted review link
                string reviewLink = Utility.ShortUrl(address + "/Order/Review?code=" + Utility.Encrypt(orderCode));


                // Return formatted message
                return string.Format(reviewMessage, reviewLink);
            }
            catch (Exception ex)
            {
                _logger.GlobalError($"Error generating VIP message for OrderCode: {orderCode}. Error: {ex.Message}", 500);
                // Return an empty string in case of error
                return string.Empty;
            }
        }

        /// <summary>
        /// Sends a visit reminder for each order that is not cancelled, finished or reopened and
        /// whose visit date is tomorrow by the clock service's UTC date. Like ReviewJob, it logs
        /// failures and swallows them.
        /// </summary>
        public async Task VisitJob()
        {
            var now = DateTime.UtcNow;
            _logger.AppStartClose("VisitJob started", true);
            try
            {
                // Fetch all eligible orders that need a reminder (one day before the visit)
                var orders = await _iJobUOW.VwOrderRepo.GetAll(a => a.VisitDate.AddDays(-1).Date
                              == _iClockService.UtcNow.Date
                              && !a.IsCancel && !a.IsFinish && !a.IsReopen)
                              .OrderByDescending(a => a.OrderCode).ToListAsync();

                if (!orders.Any())
                {
                    return;  // No orders to process, end the job
                }

                // Process each order individually
                foreach (var order in orders)
                {
                    try
                    {
                        // WorkTimes is a comma-separated list. Duplicates are removed, and the
                        // pieces are compared as split, without trimming.
                        var times = order.WorkTimes.Split(",").Distinct().ToList();
                        // Prefers one of four fixed time labels, otherwise takes the first entry.
                        // Example: "9:00 AM,2:00 PM" gives "2:00 PM", while "9:00 AM" alone gives
                        // "9:00 AM".
                        var time = times.FirstOrDefault(a => a == "10:00 AM" || a == "2:00 PM" || a == "5:00 PM" || a == "8:00 PM")
                        ?? times.First();
                        // Fetch the template and format the message with customer and order details
                        string template = _commonUOW.WhatsAppTemplateRepo.GetById(
                                                                      t => t.Type == MessageType.Visit).Body;
                        // The template's {0} receives the chosen time.
                        string message = string.Format(template, time);

                        // Schedule the WhatsApp message to be sent (asynchronously)
                        BackgroundJob.Enqueue(() =>
                            _whats.SendTextMessage("966" + order.Mobile.Remove(0, 1), message, WhatsappType.Service)
                        );
                    }
                    catch (Exception ex)
                    {
                        // Log individual order processing errors
                        _logger.GlobalError($"Error sending visit reminder message for OrderCode: {order.OrderCode}. Error: {ex.Message}", 500);
                    }
                }
            }
            catch (Exception ex)
            {
                // Log job-level errors
                _logger.GlobalError($"Error in VisitJob: {ex.Message}", 500);
            }
            finally
            {
                // Log that the job ended
                _logger.AppStartClose("VisitJob completed", false);
            }


        }

        /// <summary>
        /// Uses Replace instead of string.Format, so only the literal "{0}" is swapped and any
        /// other braces in the setting text stay as they are. A null setting or VisitMessage throws
        /// inside the try and returns an empty string.
        /// </summary>
        public string GenerateServiceReminderMessage(GeneralSetting setting, string preferredTime)
        {
            try
            {
                // Format the message with customer and time details
                return setting.VisitMessage.Replace("{0}", preferredTime);
            }
            catch (Exception ex)
            {
                _logger.GlobalError($"Error generating service reminder message. Error: {ex.Message}", 500);
                return string.Empty;
            }
        }

        /// <summary>
        /// Marks each open, unassigned order visiting today, by the clock service's local date, as
        /// assigned. It credits the order's creator as both updater and assigner and stamps both
        /// dates at UTC plus three hours. Orders are changed in memory and written by one
        /// SaveAllAsync after the loop.
        /// </summary>
        public async Task AssignOrderJob()
        {
            var now = DateTime.UtcNow;
            try
            {
                var orders = await _iJobUOW.TbOrderRepo.GetAll(a => !a.IsAssign && !a.IsCancel && !a.IsFinish && !a.IsReopen
                           && a.VisitDate.Date == _iClockService.Now.Date)
                               .OrderByDescending(a => a.OrderCode).ToListAsync();
                if (!orders.Any())
                {
                    return;
                }
                else
                {
                    foreach (var order in orders)
                    {
                        order.IsAssign = true;
                        order.UpdatedBy = order.CreatedBy;
                        order.UpdatedDate = DateTime.UtcNow.AddHours(3);
                        order.AssignBy = order.CreatedBy;
                        order.AssignDate = DateTime.UtcNow.AddHours(3);
                        _iJobUOW.TbOrderRepo.Update(order);
                    }
                    await _iJobUOW.SaveAllAsync();
                    return;
                }
            }
            catch (Exception ex)
            {

                // Failures are logged through AppStartClose and swallowed, so the job returns
                // normally.
                _logger.AppStartClose($"Error in AssignOrderJob: {ex.Message} 500)", false);
                return;
            }
            finally
            {
                _logger.AppStartClose("AssignOrderJob completed", false);
            }


        }

        /// <summary>
        /// Reads the first settings row and stops when agent care is switched off. A settings table
        /// with no rows makes FirstAsync throw, which is logged and swallowed.
        /// </summary>
        public async Task AgentCareJob()
        {
            var now = DateTime.UtcNow;
            _logger.AppStartClose("AgentCareJob started", true);
            try
            {
                var jobSetting = await _iJobUOW.SettingRepo.FirstAsync();
                if (!jobSetting.IsAgentCare)
                {
                    return;
                }

            }
            catch (Exception ex)
            {
                _logger.GlobalError($"Error in AgentCareJob: {ex.Message}", 500);
                return;
            }
            finally
            {
                _logger.AppStartClose("AgentCareJob completed", false);
            }

        }
        /// <summary>
        /// Returns the next agent care code as the current maximum plus one. Example: existing
        /// codes 4 and 7 give 8. Max over an empty table throws, and the catch turns that or any
        /// other failure into 1.
        /// </summary>
        private int NewAgentCareSerial()
        {
            try
            {
                int take = _iJobUOW.AgentCareRepo.GetAll().Max(a => a.AgentCareCode);
                return take + 1;
            }
            catch
            {
                return 1;
            }
        }



    }
}

/*
 * Keeps job schedule rows in the database and mirrors each one as a Hangfire job keyed by its
 * JobName. Register, Edit, toggles and deletes change the row, and then either call ScheduleJob or
 * remove the recurring entry. ScheduleJob builds a cron string from RunAtSpecificTime,
 * SelectedDays and JobType, then hands it to a per-type handler that registers a recurring job, a
 * delayed one-off job, or both. When a job fires, ExecuteJob reloads the active, non-deleted row
 * by that same name and routes on EventSchedule to a job manager resolved from a fresh service
 * scope. Because JobName is the only link between row and Hangfire entry, changing it without
 * removing the old entry leaves that entry registered.
 */
using Application.Common.Pagination;
using LinqKit;
using Cyvato.Soldaro.Application.Dtos.Job;
using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Common.Dto;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Dtos.Helper;
using Cyvato.Soldaro.Core.Entities;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Helper.ExtentionMethod;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Hangfire;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Transactions;
using IsolationLevel = System.Data.IsolationLevel;

namespace Cyvato.Soldaro.Application.Business.TaskModule
{
    /// <summary>
    /// Crud operations come from the generic base and are overridden here so that each database
    /// change is followed by the matching Hangfire change.
    /// </summary>
    public class JobScheduleBL : EntitiesBusinessCommon<JobSchedule, GetJobScheduleDto, AddJobScheduleDto, JobScheduleParam>, IJobScheduleService
    {
        private readonly ICommonUOW _commonUOW;
        /// <summary>
        /// Removals go through this injected manager, while registrations use the static
        /// RecurringJob and BackgroundJob APIs.
        /// </summary>
        private readonly IRecurringJobManager _recurringJobManager;
        private readonly IJobManager _iJobManager;


        /// <summary>
        /// The base class receives commonUOW.JobScheduleRepo, which is the _repo used throughout
        /// this class.
        /// </summary>
        public JobScheduleBL(ICommonUOW commonUOW, AutoMapper.IMapper mapper, ICurrentUser accssor, ILogCustom logger, IStringLocalizerCustom localizer, global::Application.IBusiness.Common.IGeneralResponseMessageService iRepositoryMessage, IClockService iClockService, IRecurringJobManager recurringJobManager, IJobManager IJobManager) : base(commonUOW.JobScheduleRepo, mapper, accssor, logger, localizer, iRepositoryMessage, iClockService)
        {
            this._commonUOW = commonUOW;
            this._recurringJobManager = recurringJobManager;
            this._iJobManager = IJobManager;
        }

        #region Crud
        /// <summary>
        /// The row is saved before scheduling, so it already exists when a job fires; ExecuteJob
        /// finds nothing to run without an active row of that name. An exception from ScheduleJob
        /// still propagates after the save, leaving the row stored but possibly not scheduled.
        /// </summary>
        public override async Task<GeneralResponse> Register(AddJobScheduleDto TRegister)
        {
            var entity = _mapper.Map<JobSchedule>(TRegister);
            LogRowRegister(ref entity);
            // New schedules always start active, whatever the DTO carries, so ScheduleJob
            // registers them instead of removing them.
            entity.IsActive = true;
            _repo.Add(entity);
            await _repo.SaveAllAsync();

            this.ScheduleJob(entity);

            return _iGeneralResponseMessageService.SuccessMessage();
        }
        public override async Task<GeneralResponse> Edit(int id, AddJobScheduleDto entityEdit)
        {
            var entityOld = await _repo.GetByIdAsync(id);
            if (entityOld == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
            }

            // The old Hangfire entry is removed under the old name before mapping, because the DTO
            // may rename the job; otherwise the entry under the previous name would keep firing.
            // Only recurring entries are removed, and delayed one-off runs already queued remain.
            this.DeleteJob(entityOld.JobName);

            var entityMapped = _mapper.Map(entityEdit, entityOld);
            LogRowEdit(ref entityMapped);
            _repo.Update(entityMapped);
            await _repo.SaveAllAsync();

            // ScheduleJob uses AddOrUpdate under the new name, and it removes the entry instead if
            // the edit made the row inactive.
            this.ScheduleJob(entityMapped);

            return _iGeneralResponseMessageService.SuccessMessage();
        }
        public override void Filter(ref IQueryable<JobSchedule> entities, JobScheduleParam paginationParam)
        {
            // The predicate starts as true so that each optional condition can be chained with
            // And; soft-deleted rows are always excluded.
            var filter = PredicateBuilder.New<JobSchedule>(true);

            filter = filter.And(task => !task.IsDeleted);

            if (!string.IsNullOrEmpty(paginationParam.FilterValue))
            {
                // This is a substring match on JobName; an empty or null FilterValue adds no
                // condition.
                filter = filter.And(task => task.JobName.Contains(paginationParam.FilterValue));
            }

            if (paginationParam.DateFrom != null)
            {
                // DateFrom compares against midnight and DateTo against the following midnight,
                // so the whole end day is included; schedules that have never run, with a null
                // LastRunDateTime, drop out whenever either bound is given.
                filter = filter.And(task => task.LastRunDateTime >= paginationParam.DateFrom.Value.Date);
            }

            if (paginationParam.DateTo != null)
            {
                // The exclusive bound is computed outside the lambda, so the query compares
                // against a fixed value. A DateTo at 15:00 on some day becomes midnight at the
                // start of the next day.
                var dateToExclusive = paginationParam.DateTo.Value.Date.AddDays(1);
                filter = filter.And(task => task.LastRunDateTime < dateToExclusive);
            }
            entities = entities.Where(filter);
        }
        #endregion


        #region Hangfire
        /// <summary>
        /// Inactive rows are unregistered and nothing else happens. For active rows, the cron
        /// string comes from the selected days and time when both are present, from the time alone
        /// when there are no days, or from a per-type default when there is no time. Each handler
        /// may still reshape or ignore that string. The exception rethrow passes failures to the
        /// caller unchanged.
        /// </summary>
        public void ScheduleJob(JobSchedule jobSchedule)
        {
            try
            {
                if (!jobSchedule.IsActive)
                {
                    _recurringJobManager.RemoveIfExists(jobSchedule.JobName);
                    return;
                }

                // FindSystemTimeZoneById throws if the host does not know this id; that exception
                // escapes ScheduleJob. The zone is attached to every recurring job and is used to
                // compute one-off delays.
                TimeZoneInfo cairoTimeZone = TimeZoneInfo.FindSystemTimeZoneById("Arabian Standard Time");

                bool hasSpecificTime = jobSchedule.RunAtSpecificTime != null ? true : false;
                string cronExpression = string.Empty;

                if (hasSpecificTime)
                {
                    if (jobSchedule.SelectedDays is { Length: > 0 })
                    {
                        cronExpression = GenerateCronForSpecificDaysAndTime(jobSchedule.SelectedDays, jobSchedule.RunAtSpecificTime.Value);
                    }
                    else
                    {
                        // Daily job at a specific time when no days are selected
                        cronExpression = GenerateCronExpression(jobSchedule.RunAtSpecificTime.Value);
                    }
                }
                else
                {
                    // OneTime and SpecificTime have no default here and get an empty string.
                    cronExpression = GetDefaultCronExpression(jobSchedule.JobType);
                }

                switch (jobSchedule.JobType)
                {
                    case JobType.Hourly:
                        this.ScheduleHourlyJob(jobSchedule, hasSpecificTime, cronExpression, cairoTimeZone);
                        break;

                    case JobType.Daily:
                        ScheduleDailyJob(jobSchedule, hasSpecificTime, cronExpression, cairoTimeZone);
                        break;

                    case JobType.Weekly:
                        HandleWeeklyJob(jobSchedule, hasSpecificTime, cronExpression, cairoTimeZone);
                        break;

                    case JobType.Monthly:
                        HandleMonthlyJob(jobSchedule, hasSpecificTime, cronExpression, cairoTimeZone);
                        break;

                    case JobType.OneTime:
                        ScheduleOneTimeJob(jobSchedule, hasSpecificTime, cairoTimeZone);
                        break;

                    case JobType.SpecificTime:
                        ScheduleSpecificTimeJob(jobSchedule, cronExpression, cairoTimeZone);
                        break;

                    default:
                        // Unknown job types only write to the console, so the row stays saved with
                        // no Hangfire entry.
                        Console.WriteLine($"Invalid job type for job: " + jobSchedule.JobName);
                        break;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        private string GenerateCronExpression(TimeSpan runAtSpecificTime)
        {
            // The requested time is shifted forward one hour before it becomes a cron field, so
            // 08:30 yields "30 9 * * *". A time of 23:00 or later wraps past midnight, so 23:30
            // yields "30 0 * * *".
            runAtSpecificTime = runAtSpecificTime.Add(TimeSpan.FromHours(1));
            // This check reduces a shifted value of exactly one day plus minutes to the same day,
            // for example 1.00:30 becoming 00:30, before the range check below.
            if (runAtSpecificTime.Days == 1 && runAtSpecificTime.Hours == 0)
                runAtSpecificTime = runAtSpecificTime.Subtract(TimeSpan.FromDays(1));

            // Ensure the time is within valid ranges
            if (runAtSpecificTime.Days > 0)
                throw new ArgumentException("TimeSpan should not exceed 24 hours.");

            return $"{runAtSpecificTime.Minutes} {runAtSpecificTime.Hours} * * *";
        }
        /// <summary>
        /// The hour is shifted forward before validation, with no wrap handling. 14:15 with day
        /// values 1 and 3 yields "15 15 * * 1,3", and 23:30 yields "30 0 * * 1,3" because
        /// TimeSpan.Hours drops the added day. Day values go into the day-of-week field as the
        /// enum's integers, so their numbering must match cron numbering.
        /// </summary>
        public string GenerateCronForSpecificDaysAndTime(DayOfWeekEnum[] selectedDays, TimeSpan specificTime)
        {
            specificTime += TimeSpan.FromHours(1);
            // Validate input
            if (selectedDays == null || selectedDays.Length == 0)
            {
                // ScheduleJob only calls this with a non-empty array, so this throw applies to
                // other callers.
                throw new ArgumentException("At least one day must be selected for the cron expression.");
            }

            // Convert the array of days into a cron-compatible string
            var daysOfWeek = string.Join(",", selectedDays.Select(day => (int)day));

            // Generate the cron expression
            return $"{specificTime.Minutes} {specificTime.Hours} * * {daysOfWeek}";
        }
        /// <summary>
        /// These are five-field cron strings: minute, hour, day of month, month and day of week.
        /// Types without an entry get an empty string.
        /// </summary>
        private string GetDefaultCronExpression(JobType jobType)
        {
            return jobType switch
            {
                JobType.Hourly => "0 * * * *",
                JobType.Daily => "0 0 * * *",
                JobType.Weekly => "0 0 * * 0",
                JobType.Monthly => "0 0 1 * *",
                _ => string.Empty
            };
        }
        /// <summary>
        /// With a time set, only the minute and day-of-week fields are kept. For 08:30 and no days,
        /// "30 9 * * *" becomes "30 * * * *", so the job runs at minute 30 of every hour; with days
        /// 1,3 it becomes "30 * * * 1,3". Without a time, Hangfire's Cron.Hourly is used.
        /// </summary>
        private void ScheduleHourlyJob(JobSchedule jobSchedule, bool hasSpecificTime, string cronExpression, TimeZoneInfo timeZone)
        {
            try
            {
                if (hasSpecificTime)
                {
                    // The split relies on the five space-separated fields produced above; an empty
                    // cron string would fail at parts[4].
                    var parts = cronExpression.Split(' ');
                    cronExpression = $"{parts[0]} * * * {parts[4]}";
                    RecurringJob.AddOrUpdate(jobSchedule.JobName,
                        () => HangfireJobExecutor.ExecuteJob(jobSchedule.JobName),
                        cronExpression,
                        new RecurringJobOptions { TimeZone = timeZone });
                }
                else
                {
                    RecurringJob.AddOrUpdate(jobSchedule.JobName,
                        () => HangfireJobExecutor.ExecuteJob(jobSchedule.JobName),
                        Cron.Hourly,
                        new RecurringJobOptions { TimeZone = timeZone });
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// With a time set, the cron is rebuilt from the time alone, so any SelectedDays are
        /// dropped and the job runs every day at the shifted hour. Without a time, Hangfire's
        /// Cron.Daily() is used.
        /// </summary>
        private void ScheduleDailyJob(JobSchedule jobSchedule, bool hasSpecificTime, string cronExpression, TimeZoneInfo timeZone)
        {
            try
            {
                if (hasSpecificTime)
                {
                    cronExpression = GenerateCronExpression(jobSchedule.RunAtSpecificTime.Value);

                    RecurringJob.AddOrUpdate(jobSchedule.JobName,
                        () => HangfireJobExecutor.ExecuteJob(jobSchedule.JobName),
                        cronExpression,
                        new RecurringJobOptions { TimeZone = timeZone });
                }
                else
                {
                    RecurringJob.AddOrUpdate(jobSchedule.JobName,
                        () => HangfireJobExecutor.ExecuteJob(jobSchedule.JobName),
                        Cron.Daily(),
                        new RecurringJobOptions { TimeZone = timeZone });
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// A time with selected days keeps the days cron unchanged. A time with no days forces the
        /// day-of-week field to 1, so 08:30 becomes "30 9 * * 1". Without a time, Hangfire's
        /// Cron.Weekly is used.
        /// </summary>
        private void HandleWeeklyJob(JobSchedule jobSchedule, bool hasSpecificTime, string cronExpression, TimeZoneInfo timeZone)
        {
            try
            {
                if (hasSpecificTime)
                {
                    if (!(jobSchedule.SelectedDays is { Length: > 0 }))
                    {
                        var parts = cronExpression.Split(' ');
                        cronExpression = $"{parts[0]} {parts[1]} * * 1";
                    }
                    RecurringJob.AddOrUpdate(jobSchedule.JobName,
                        () => HangfireJobExecutor.ExecuteJob(jobSchedule.JobName),
                        cronExpression,
                        new RecurringJobOptions { TimeZone = timeZone });
                }
                else
                {
                    RecurringJob.AddOrUpdate(jobSchedule.JobName,
                        () => HangfireJobExecutor.ExecuteJob(jobSchedule.JobName),
                        Cron.Weekly,
                        new RecurringJobOptions { TimeZone = timeZone });
                }

                // RecurringIntervals adds one extra delayed run on top of the recurring job, not a
                // repeating interval; a value of 2 queues a single run 14 days from now.
                if (jobSchedule.RecurringIntervals.HasValue)
                {
                    var delay = TimeSpan.FromDays(jobSchedule.RecurringIntervals.Value * 7);
                    BackgroundJob.Schedule(() => HangfireJobExecutor.ExecuteJob(jobSchedule.JobName), delay);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// With a time set, the minute and hour are kept and the day of month is fixed to 1 with
        /// any day: 08:30 becomes "30 9 1 * *". Selected days are dropped. Without a time,
        /// Hangfire's Cron.Monthly is used.
        /// </summary>
        private void HandleMonthlyJob(JobSchedule jobSchedule, bool hasSpecificTime, string cronExpression, TimeZoneInfo timeZone)
        {
            try
            {
                if (hasSpecificTime)
                {
                    var parts = cronExpression.Split(' ');
                    cronExpression = $"{parts[0]} {parts[1]} 1 * *";
                    RecurringJob.AddOrUpdate(jobSchedule.JobName,
                        () => HangfireJobExecutor.ExecuteJob(jobSchedule.JobName),
                        cronExpression,
                        new RecurringJobOptions { TimeZone = timeZone });
                }
                else
                {
                    RecurringJob.AddOrUpdate(jobSchedule.JobName,
                        () => HangfireJobExecutor.ExecuteJob(jobSchedule.JobName),
                        Cron.Monthly,
                        new RecurringJobOptions { TimeZone = timeZone });
                }

                if (jobSchedule.RecurringIntervals.HasValue)
                {
                    int months = jobSchedule.RecurringIntervals.Value;
                    // The delay spans calendar months from now, so it varies with month length; 3
                    // queues one extra run about three months ahead. The two DateTime.Now reads
                    // can differ by a few ticks.
                    var delay = DateTime.Now.AddMonths(months) - DateTime.Now;
                    BackgroundJob.Schedule(() => HangfireJobExecutor.ExecuteJob(jobSchedule.JobName), delay);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// One-off jobs are queued with a relative delay and never get a recurring entry, so
        /// DeleteJob and RemoveIfExists do not cancel them. If the row is inactive or deleted when
        /// the run fires, ExecuteJob returns without doing anything. Unlike the cron paths, no
        /// one-hour shift is applied here.
        /// </summary>
        private void ScheduleOneTimeJob(JobSchedule jobSchedule, bool hasSpecificTime, TimeZoneInfo timeZone)
        {
            try
            {
                if (hasSpecificTime)
                {
                    // Uses the current time in the schedule's time zone. A 09:00 target
                    // requested at 10:00 is pushed to 09:00 tomorrow, about 23 hours away.
                    DateTime now = TimeZoneInfo.ConvertTime(DateTime.Now, timeZone);
                    DateTime executionTime = now.Date.Add(jobSchedule.RunAtSpecificTime.Value);
                    if (executionTime < now)
                    {
                        executionTime = executionTime.AddDays(1); // Schedule for the next day if the time has passed
                    }

                    var delay = executionTime - now;
                    BackgroundJob.Schedule(() => HangfireJobExecutor.ExecuteJob(jobSchedule.JobName), delay);
                }
                else
                {
                    // Without a time, the run is queued 15 seconds after scheduling.
                    var oneMinuteDelay = TimeSpan.FromSeconds(15);
                    BackgroundJob.Schedule(() => HangfireJobExecutor.ExecuteJob(jobSchedule.JobName), oneMinuteDelay);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// A recurring job is registered only when a time is set, using the cron built in
        /// ScheduleJob. Without a time, the default cron is empty and nothing is registered.
        /// </summary>
        private void ScheduleSpecificTimeJob(JobSchedule jobSchedule, string cronExpression, TimeZoneInfo timeZone)
        {
            try
            {
                if (jobSchedule.RunAtSpecificTime.HasValue)
                {
                    RecurringJob.AddOrUpdate(jobSchedule.JobName,
                        () => HangfireJobExecutor.ExecuteJob(jobSchedule.JobName),
                        cronExpression,
                        new RecurringJobOptions { TimeZone = timeZone });
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// The row is read through this instance's repository, while the job manager is resolved
        /// from a new scope per run. A missing, inactive or deleted row ends the call quietly.
        /// Exceptions are logged and rethrown, so the caller sees the failure. The finally block
        /// logs the close in every case, including the early return.
        /// </summary>
        public async Task ExecuteJob(string jobName)
        {
            var startTime = DateTime.UtcNow;
            _logger.AppStartClose($"ExecuteJob for '{jobName}' started", true);
            try
            {
                _logger.AppStartClose($"try'{jobName}' started", true);
                using (var scope = ServiceActivator.GetScope())
                {
                    var jobSchedule = await _repo.GetAll(j =>
                    j.JobName == jobName
                    && j.IsActive
                    && !j.IsDeleted).FirstOrDefaultAsync();
                    if (jobSchedule == null) { return; }

                    _logger.AppStartClose($"try'{jobSchedule.JobName}' started", true);

                    var jobManager = scope.ServiceProvider.GetRequiredService<IJobManager>();

                    switch (jobSchedule.EventSchedule)
                    {
                        // These two events go to helpers that open their own scope and re-read the
                        // row by name without the active and deleted filters.
                        case EventSchedule.taskShift:
                            await ExecuteGetTaskEmptyJob(jobName);
                            break;
                        case EventSchedule.assignPendingOrder:
                            await ExecuteAssignPendingTasks(jobName);
                            break;
                        case EventSchedule.campaignAgentsJob:
                            await jobManager.CampaignAgentsJob();
                            break;

                        case EventSchedule.reviewJob:
                            await jobManager.ReviewJob();
                            break;

                        case EventSchedule.visitJob:
                            await jobManager.VisitJob();
                            break;

                        case EventSchedule.assignOrderJob:
                            await jobManager.AssignOrderJob();
                            break;

                        case EventSchedule.agentCareJob:
                            await jobManager.AgentCareJob();
                            break;
                        default:
                            // Unmatched events are only logged; the run still counts as completed.
                            _logger.AppStartClose($"No implementation found for EventSchedule", true);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.AppStartClose($"Error ExecuteJob'{ex.Message}' started", true);
                throw;
            }
            finally
            {
                _logger.AppStartClose($"finally for '{jobName}' finally", false);
            }
        }
        /// <summary>
        /// The schedule's ShiftID is passed to AssignTasks as ShiftSort; a row without one is
        /// skipped with a console message. Exceptions are logged and swallowed here, so a failure
        /// inside this branch does not fail ExecuteJob.
        /// </summary>
        private async Task ExecuteGetTaskEmptyJob(string jobName)
        {
            using (var scope = ServiceActivator.GetScope())
            {
                var startTime = DateTime.UtcNow;
                _logger.AppStartClose($"ExecuteGetTaskEmptyJob for {jobName} started", true);
                try
                {
                    // Get services within the new scope
                    var jobManager = scope.ServiceProvider.GetRequiredService<IJobManager>();

                    // Retrieve the job schedule for the specific job
                    var job = await _repo.GetByIdAsync(n => n.JobName == jobName);

                    if (job != null)
                    {
                        if (job.ShiftID.HasValue)
                        {
                            await jobManager.AssignTasks(new SlotTaskDto { ShiftSort = job.ShiftID.Value });
                        }
                        else
                        {
                            Console.WriteLine($"Job '{jobName}' does not have a valid ShiftID.");
                        }
                    }
                    else
                    {
                        Console.WriteLine($"Job '{jobName}' not found.");
                    }
                }
                catch (Exception ex)
                {
                    _logger.GlobalError($"Error in ExecuteGetTaskEmptyJob for '{jobName}': {ex.Message}", 500);
                }
                finally
                {
                    _logger.AppStartClose($"ExecuteGetTaskEmptyJob for {jobName} completed", false);
                }
            }
        }
        /// <summary>
        /// ShiftID must be present, but it is not passed on: AssignPendingTasks is called without
        /// arguments. As in the task-shift helper, exceptions are logged and not rethrown.
        /// </summary>
        private async Task ExecuteAssignPendingTasks(string jobName)
        {
            using (var scope = ServiceActivator.GetScope())
            {
                var startTime = DateTime.UtcNow;
                _logger.AppStartClose($"ExecuteAssignPendingTasks for {jobName} started", true);
                try
                {
                    // Get services within the new scope
                    var jobManager = scope.ServiceProvider.GetRequiredService<IJobManager>();

                    // Retrieve the job schedule for the specific job
                    var job = await _repo.GetByIdAsync(n => n.JobName == jobName);

                    if (job != null)
                    {
                        if (job.ShiftID.HasValue)
                        {
                            await jobManager.AssignPendingTasks();
                        }
                        else
                        {
                            Console.WriteLine($"Job '{jobName}' does not have a valid ShiftID.");
                        }
                    }
                    else
                    {
                        Console.WriteLine($"Job '{jobName}' not found.");
                    }
                }
                catch (Exception ex)
                {
                    _logger.GlobalError($"Error in ExecuteGetTaskEmptyJob for '{jobName}': {ex.Message}", 500);
                }
                finally
                {
                    _logger.AppStartClose($"ExecuteGetTaskEmptyJob for {jobName} completed", false);
                }
            }
        }
        #endregion


        #region Enable/Disable Schedule
        /// <summary>
        /// The flag is flipped, and Hangfire is updated from the in-memory state before the save.
        /// If SaveAllAsync fails, the Hangfire change has already taken effect.
        /// </summary>
        public async Task ToggleScheduleActive(int jobId)
        {
            var schedule = await _repo.GetByIdAsync(jobId);
            schedule.IsActive = !schedule.IsActive;

            if (schedule.IsActive)
            {
                // Reactivation goes through ScheduleJob, so the cron is rebuilt from the current
                // row values.
                ScheduleJob(schedule);
            }
            else
            {
                _recurringJobManager.RemoveIfExists(schedule.JobName);
            }
            _repo.Update(schedule);
            LogRowEdit(ref schedule);
            await _repo.SaveAllAsync();
        }
        /// <summary>
        /// Only the recurring entry is removed. Delayed one-off runs from BackgroundJob.Schedule
        /// remain queued.
        /// </summary>
        public void DeleteJob(string jobName)
        {
            _recurringJobManager.RemoveIfExists(jobName);
        }
        #endregion
        /// <summary>
        /// A single success response carries the active, non-deleted shifts as id and name pairs
        /// and the option lists for four enums. The anonymous property names, including the
        /// capitalised JobTypes, become the response keys.
        /// </summary>
        public async Task<GeneralResponse> GetJobScheduleLookup()
        {
            // Query the enabled shifts
            var shifts = await _commonUOW.ShiftRepo
                .GetAll(a => a.IsActive && a.IsDeleted == false)
                .Select(a => new { id = a.Id, name = a.Name })
                .ToListAsync();

            // Retrieve enum lists
            var jobTypeList = CommonExtenion.GetEnumList<JobType>();
            var dayOfWeekList = CommonExtenion.GetEnumList<DayOfWeekEnum>();
            var moduleTypeList = CommonExtenion.GetEnumList<ModuleType>();
            var eventScheduleList = CommonExtenion.GetEnumList<EventSchedule>();


            // Combine them into one response object
            var response = new
            {
                eventSchedule = eventScheduleList,
                moduleTypes = moduleTypeList,
                daysOfWeek = dayOfWeekList,
                shifts = shifts,
                JobTypes = jobTypeList,
            };


            // Return the combined response
            return _iGeneralResponseMessageService.SuccessMessage(response);
        }

        /// <summary>
        /// This is the same flip as ToggleScheduleActive, but the save comes first and ScheduleJob
        /// handles both directions, removing the recurring entry when the row becomes inactive. A
        /// missing id returns the localized not-found error with status 400.
        /// </summary>
        public async Task<GeneralResponse> UpdateActive(int id)
        {
            var shift = await _repo.GetAll(a => a.Id == id).FirstOrDefaultAsync();
            if (shift == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
            }

            shift.IsActive = !shift.IsActive;
            _repo.Update(shift);
            await _repo.SaveAllAsync();
            ScheduleJob(shift);

            return _iGeneralResponseMessageService.SuccessMessage();
        }

        /// <summary>
        /// The row is flagged deleted and saved before the recurring entry is removed. IsActive is
        /// left unchanged; ExecuteJob's deleted filter keeps any run that is still queued from
        /// acting.
        /// </summary>
        public override async Task<GeneralResponse> DeleteSoftById(int id)
        {
            var entity = await _repo.GetByIdAsync(id);
            if (entity == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
            }
            entity.IsDeleted = true;
            LogRowEdit(ref entity);
            _repo.Update(entity);
            await _repo.SaveAllAsync();
            _recurringJobManager.RemoveIfExists(entity.JobName);
            return _iGeneralResponseMessageService.SuccessMessage();
        }

        /// <summary>
        /// Ids are loaded one at a time, and ids with no row are skipped without error. The save
        /// and the Hangfire removals happen only when at least one row was found, and success is
        /// returned even when none was.
        /// </summary>
        public override async Task<GeneralResponse> DeleteRangeSoft(int[] arrayObjects)
        {
            var jobs = new List<JobSchedule>();

            foreach (var id in arrayObjects)
            {
                var entity = await _repo.GetByIdAsync(id);
                if (entity != null)
                {
                    entity.IsDeleted = true;
                    LogRowEdit(ref entity);
                    jobs.Add(entity);
                }
            }

            if (jobs.Any())
            {
                _repo.UpdateRange(jobs);
                await _repo.SaveAllAsync();
                ClearJob(jobs);
            }

            return _iGeneralResponseMessageService.SuccessMessage();
        }

        /// <summary>
        /// Each recurring entry is removed by JobName after the soft deletes are saved; any queued
        /// one-off runs are left in place.
        /// </summary>
        private void ClearJob(List<JobSchedule> jobs)
        {
            foreach (var job in jobs)
            {
                _recurringJobManager.RemoveIfExists(job.JobName);
            }
        }
    }
}

/*
 * Output model for a job schedule. It extends the traced base with the schedule's settings, a cron
 * expression, and display names for the shift, job type, module type and event schedule next to
 * their raw values.
 */
using Core.Common;
using Cyvato.Soldaro.Core.Entities.TaskModule;

namespace Cyvato.Soldaro.Core.Common.Dto;

public class GetJobScheduleDto : BaseEntityGetTrace
{
    public string JobName { get; set; }
    public string ShiftName { get; set; }
    public string CronExpression { get; set; }
    public bool IsEnabled { get; set; }
    public bool IsActive { get; set; }
    public TimeSpan? RunAtSpecificTime { get; set; }
    public DateTime? LastRunDateTime { get; set; }
    public JobType JobType { get; set; }
    public int? ShiftID { get; set; }
    public string JobTypeName { get; set; }
    public DayOfWeekEnum[] SelectedDays { get; set; }
    public ModuleType? ModuleType { get; set; }
    public EventSchedule? EventSchedule { get; set; }
    public string ModuleTypeName { get; set; }
    public string EventScheduleName { get; set; }
}

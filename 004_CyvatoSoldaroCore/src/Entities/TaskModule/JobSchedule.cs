using Cyvato.Soldaro.Core.Common;

namespace Cyvato.Soldaro.Core.Entities.TaskModule
{
    /// <summary>
    /// A recurring job kept in Hangfire under JobName: when it runs and which event it raises.
    /// </summary>
    public class JobSchedule : BaseEntity
    {
        public string JobName { get; set; }
        public string? CronExpression { get; set; }
        public bool IsEnabled { get; set; }
        public bool IsActive { get; set; }
        public TimeSpan? RunAtSpecificTime { get; set; }
        public int? RecurringIntervals { get; set; }
        public DayOfWeekEnum[] SelectedDays { get; set; }
        public DateTime? LastRunDateTime { get; set; }
        public JobType JobType { get; set; }
        public int? ShiftID { get; set; }
        public virtual Shift Shift { get; set; }
        public ModuleType? ModuleType { get; set; }
        public EventSchedule? EventSchedule { get; set; }
    }
}

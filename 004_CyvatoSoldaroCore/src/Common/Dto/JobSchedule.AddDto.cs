/*
 * Input model for creating or updating a job schedule: a required run time, an optional recurring
 * interval, weekdays, job type, shift, module type and event schedule. The run time can be set as
 * a TimeSpan or as text.
 */
using Cyvato.Soldaro.Core.Entities.TaskModule;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace Cyvato.Soldaro.Core.Common.Dto;

public class AddJobScheduleDto : BaseIdNullable
{
    public string JobName { get; set; }

    [JsonPropertyName("runAtSpecificTime")]
    [Required]
    public TimeSpan? RunAtSpecificTime { get; set; }

    /// <summary>
    /// This property can only be set. The text goes through TimeSpan.Parse, so "08:30" gives 8 h 30
    /// min, while null or unparseable text throws instead of leaving the time empty.
    /// </summary>
    public string RunAtSpecificTimeString
    {
        set
        {
            RunAtSpecificTime = TimeSpan.Parse(value);
        }
    }

    public int? RecurringIntervals { get; set; }

    public DayOfWeekEnum[] SelectedDays { get; set; }

    public DateTime? LastRunDateTime { get; set; }
    public JobType JobType { get; set; }


    public int? ShiftID { get; set; }

    public ModuleType? ModuleType { get; set; }
    public EventSchedule? EventSchedule { get; set; }

    /// <summary>
    /// A new schedule is enabled unless the caller sends false.
    /// </summary>
    public bool IsEnabled { get; set; } = true;
}

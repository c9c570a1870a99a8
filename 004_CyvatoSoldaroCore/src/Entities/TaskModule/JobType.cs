/*
 * Recurrence kinds numbered 1 to 7, from Daily through OneTime and Cron.
 */
namespace Cyvato.Soldaro.Core.Entities.TaskModule
{
    public enum JobType
    {
        Daily = 1,
        Hourly = 2,
        Weekly = 3,
        Monthly = 4,
        SpecificTime = 5,
        OneTime = 6,
        Cron = 7
    }
}

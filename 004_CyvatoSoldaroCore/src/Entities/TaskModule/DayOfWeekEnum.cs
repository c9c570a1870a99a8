/*
 * Implicit values run from Sunday 0 to Saturday 6, the same numbering as System.DayOfWeek.
 */
namespace Cyvato.Soldaro.Core.Entities.TaskModule
{
    public enum DayOfWeekEnum
    {
        Sunday,
        Monday,
        Tuesday,
        Wednesday,
        Thursday,
        Friday,
        Saturday
    }
}

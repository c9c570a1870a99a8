/*
 * Here higher numbers are more pressing, from low at 1 to urgent at 4.
 */
namespace Cyvato.Soldaro.Core.Entities.TaskModule
{
    public enum Priority
    {
        low = 1,
        meduim = 2,
        high = 3,
        urgent = 4

    }
}

/*
 * Work states numbered 1 to 6, with Waiting at 6, after complete.
 */
namespace Cyvato.Soldaro.Core.Entities.TaskModule
{
    public enum Status
    {
        notStart = 1,
        inProgress = 2,
        testing = 3,
        awatingFeddBack = 4,
        complete = 5,
        Waiting = 6
    }
}

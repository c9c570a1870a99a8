/*
 * Only two states: notStart at 1 and complete at 2.
 */
namespace Cyvato.Soldaro.Core.Entities.TaskModule
{
    public enum ProcessType
    {
        notStart = 1,
        complete = 2
    }
}

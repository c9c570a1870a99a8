/*
 * Task states numbered 1 to 7 without gaps, so the default 0 names none.
 */
namespace Cyvato.Soldaro.Core.Entities.TaskModule
{
    public enum TaskStatus
    { 
        notStart=1,
        inProgress=2,
        finishedAnother=3,
        finished=4,
        VisitCompleted=5,
        Failed=6,
        PostPoned=7
    }
}

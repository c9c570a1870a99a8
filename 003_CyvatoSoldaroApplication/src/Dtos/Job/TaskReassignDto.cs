using Cyvato.Soldaro.Core.Entities.TaskModule;
using TaskStatus = Cyvato.Soldaro.Core.Entities.TaskModule.TaskStatus;

namespace Cyvato.Soldaro.Application.Dtos.Job
{
    /// <summary>
    /// Hands one task detail over to the user UserId with the status and visit date it reaches.
    /// </summary>
    public class TaskReassignDto
    {
        public int TaskMasterId { get; set; }
        public int TaskDetailId { get; set; }
        public int UserId { get; set; }
        public TaskStatus TaskStatus { get; set; }
        public DateTime? VisitDate { get; set; }
    }
}

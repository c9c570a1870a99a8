using System.Linq.Expressions;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Entities.TaskModule;

namespace Cyvato.Soldaro.Application.Business.Job
{
    /// <summary>
    /// Loads of a task master with the related rows its views read.
    /// </summary>
    public static class TaskMasterRepoExtensions
    {
        /// <summary>
        /// The task with its steps, agent, people, attachments and comments.
        /// </summary>
        public static Task<TaskMaster> GetTask(this IRepositoryApp<TaskMaster> repo, Expression<Func<TaskMaster, bool>> predicate)
            => repo.GetByIdWithIncludeAsync(predicate, "TaskDetails", "Agent", "TaskMasterFollowers.User",
                "TaskMasterAssignees.User", "TaskAttachments", "TicketComments.Creator");

        /// <summary>
        /// The task with its steps and the status changes of each step.
        /// </summary>
        public static Task<TaskMaster> GetTaskMasterTracks(this IRepositoryApp<TaskMaster> repo, Expression<Func<TaskMaster, bool>> predicate)
            => repo.GetByIdWithIncludeAsync(predicate, "TaskDetails.TaskTracks.Creator", "TaskDetails.TaskTracks.EmployeeReAssign");
    }
}

using Application.Common.Pagination;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using TaskStatus = Cyvato.Soldaro.Core.Entities.TaskModule.TaskStatus;

namespace Cyvato.Soldaro.Application.Dtos.Job
{
    /// <summary>
    /// Filters of the task lists and reports; every filter is optional.
    /// </summary>
    public class TaskParam : PaginationParam
    {
        public int? Id { get; set; }
        public string? Subject { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public Status? Status { get; set; }
        public TaskStatus? StatusDetail { get; set; }
        public Priority? Priority { get; set; }
        public TaskType? TaskType { get; set; }
        public int? TaskMasterAssignee { get; set; }
        public int? UserId { get; set; }
    }

    public class TaskCountParam
    {
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
    }
}

using Core.Common;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using TaskStatus = Cyvato.Soldaro.Core.Entities.TaskModule.TaskStatus;

namespace Cyvato.Soldaro.Application.Dtos.Job
{
    public class TaskDetailDto : BaseId
    {
        public int TaskMasterId { get; set; }
        public string Name { get; set; }
        public string ShortName { get; set; }
        public string Note { get; set; }
        public DateTime Date { get; set; }
        public DateTime? DateStart { get; set; }
        public DateTime? DateEnd { get; set; }
        public TaskStatus TaskStatus { get; set; }
        public int Sort { get; set; }
        public int? OrderId { get; set; }
        public int? UserAssineeToId { get; set; }
    }

    /// <summary>
    /// Adds a step to a task when Id is null or 0, else edits that step.
    /// </summary>
    public class TaskDetailEditDto
    {
        public int? Id { get; set; }
        public int TaskMasterId { get; set; }
        public string Name { get; set; }
        public TaskStatus TaskStatus { get; set; }
    }

    /// <summary>
    /// Moves a step; closing a step needs the order it was done for.
    /// </summary>
    public class TaskDetailStatusDto
    {
        public int Id { get; set; }
        public TaskStatus TaskStatus { get; set; }
        public int? OrderId { get; set; }
    }

    /// <summary>
    /// Moves the step OldTaskDetailId to the place of NextTaskDetailId within one task.
    /// </summary>
    public class UpdateTaskDetailsOrderDto
    {
        public int TaskMasterId { get; set; }
        public int OldTaskDetailId { get; set; }
        public int NextTaskDetailId { get; set; }
    }

    /// <summary>
    /// The steps of one task, narrowed by name and status and sorted by "id" or "name".
    /// </summary>
    public class TaskDetailParam
    {
        public int TaskMasterId { get; set; }
        public string? name { get; set; }
        public TaskStatus? status { get; set; }
        public string? sortBy { get; set; }
        public string? sortDir { get; set; }
    }

    /// <summary>
    /// One entry of a step's history.
    /// </summary>
    public class TaskTrackDto
    {
        public int id { get; set; }
        public string taskStatus { get; set; }
        public string name { get; set; }
        public string employeeReAssign { get; set; }
        public DateTime? date { get; set; }
    }

    /// <summary>
    /// One step as a point of a task's chart.
    /// </summary>
    public class ChartBL
    {
        public string name { get; set; }
        public DateTime? dateStart { get; set; }
        public string type { get; set; }
        public string assignee { get; set; }
        public decimal? hours { get; set; }
    }

    /// <summary>
    /// Step counts of one employee by step status.
    /// </summary>
    public class TaskDtoChart
    {
        public int UserId { get; set; }
        public string UserName { get; set; }
        public int Total { get; set; }
        public int NumberStart { get; set; }
        public int NumberInProgress { get; set; }
        public int NumberFinished { get; set; }
        public int NumberFinishedAnother { get; set; }
    }
}

/*
 * Defines the data shapes that the task and ticket endpoints send and receive. The read models are
 * GetTaskMasterDto in full, GetTaskMasterListDto as a list row, GetTaskMasterByIdDto with steps,
 * and GetTaskMasterTrackDto with step history. UpdateTaskMasterDto and UpdateTicketSupportDto are
 * the write models, and small records cover attachments, comments, followers, assignees,
 * reassignment and enum choices. Write models name people by a bare integer user or employee id,
 * while read models pair each id with a display name. Files arrive as IFormFile uploads and come
 * back as a stored name and path. Comments form threads through ParentCommentId and Replies.
 */
using Core.Common;
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using TaskStatus = Cyvato.Soldaro.Core.Entities.TaskModule.TaskStatus;
using Microsoft.AspNetCore.Http;

namespace Cyvato.Soldaro.Application.Dtos.Job
{
    /// <summary>
    /// A task or ticket with its step counts, people, attachments and comments.
    /// </summary>
    public class GetTaskMasterDto : BaseEntityGetTrace
    {
        public string Subject { get; set; }
        public string Note { get; set; }
        public DateTime DateStart { get; set; }
        public DateTime? DateEnd { get; set; }
        public DateTime? ActualDateStart { get; set; }
        public DateTime? ActualDateEnd { get; set; }
        public Priority Priority { get; set; }
        public string PriorityName { get; set; }
        public Status Status { get; set; }
        public string StatusName { get; set; }
        public TaskType TaskType { get; set; }
        public string Response { get; set; }
        public int? AgentId { get; set; }
        public string AgentName { get; set; }
        /// <summary>
        /// TotalTask, TaskComplete, TaskStart and CountTask are independent integers, and nothing
        /// in this type ties them together. Whatever fills the DTO decides whether, for example,
        /// TaskComplete plus TaskStart adds up to TotalTask.
        /// </summary>
        public int TotalTask { get; set; }
        public int TaskComplete { get; set; }
        public int TaskStart { get; set; }
        public int CountTask { get; set; }
        public List<TaskMasterFollowerDto> TaskMasterFollowers { get; set; }
        public List<TaskMasterAssigneeDto> TaskMasterAssignees { get; set; }
        public List<TaskAttachmentDto> Attachments { get; set; }
        public List<CommentDto> Comments { get; set; }
    }

    /// <summary>
    /// A slimmer row than GetTaskMasterDto. It keeps the subject, dates, priority, status and step
    /// counts, but has no note, people, attachments or comments.
    /// </summary>
    public class GetTaskMasterListDto : BaseEntityGetTrace
    {
        public string Subject { get; set; }
        public DateTime DateStart { get; set; }
        public DateTime? DateEnd { get; set; }
        public Priority Priority { get; set; }
        public string PriorityName { get; set; }
        public Status Status { get; set; }
        public string StatusName { get; set; }
        public int TotalTask { get; set; }
        public int TaskComplete { get; set; }
        public int TaskStart { get; set; }
    }

    /// <summary>
    /// This is the only task master read model here that carries the steps themselves, as
    /// TaskDetailDto entries. It has no actual dates, response, counts, attachments or comments.
    /// </summary>
    public class GetTaskMasterByIdDto : BaseEntityGetTrace
    {
        public string Subject { get; set; }
        public string Note { get; set; }
        public DateTime DateStart { get; set; }
        public DateTime? DateEnd { get; set; }
        public Priority Priority { get; set; }
        public string PriorityName { get; set; }
        public Status Status { get; set; }
        public string StatusName { get; set; }
        public TaskType TaskType { get; set; }
        public int? AgentId { get; set; }
        public string AgentName { get; set; }
        public List<TaskDetailDto> TaskDetails { get; set; }
        public List<TaskMasterFollowerDto> TaskMasterFollowers { get; set; }
        public List<TaskMasterAssigneeDto> TaskMasterAssignees { get; set; }
    }

    /// <summary>
    /// A task master with its steps and the status changes of each step.
    /// </summary>
    public class GetTaskMasterTrackDto : BaseId
    {
        public string Subject { get; set; }
        public List<TaskDetailTrackDto> TaskDetails { get; set; }
    }

    /// <summary>
    /// One step inside GetTaskMasterTrackDto. The step's TaskStatus is the enum, while each
    /// TaskTracks entry holds its status as a string.
    /// </summary>
    public class TaskDetailTrackDto : BaseId
    {
        public string Name { get; set; }
        public TaskStatus TaskStatus { get; set; }
        public List<TaskTrackDto> TaskTracks { get; set; }
    }

    /// <summary>
    /// Create or edit a task; assignees and followers are given by employee id.
    /// </summary>
    public class UpdateTaskMasterDto : BaseIdNullable
    {
        public string Subject { get; set; }
        public string Note { get; set; }
        public DateTime DateStart { get; set; }
        public DateTime? DateEnd { get; set; }
        public Priority Priority { get; set; }
        public Status Status { get; set; }
        public TaskType TaskType { get; set; }
        public int? AgentId { get; set; }
        public int? ProjectId { get; set; }
        /// <summary>
        /// Both lists start empty rather than null, so a body that omits them still leaves lists
        /// that can be iterated.
        /// </summary>
        public List<UpdateTaskMasterUserDto> TaskMasterAssignees { get; set; } = new List<UpdateTaskMasterUserDto>();
        public List<UpdateTaskMasterUserDto> TaskMasterFollowers { get; set; } = new List<UpdateTaskMasterUserDto>();
    }

    /// <summary>
    /// A list entry that wraps one user id. Two entries with UserId 3 and 7 name two people as
    /// assignees or followers.
    /// </summary>
    public class UpdateTaskMasterUserDto
    {
        public int UserId { get; set; }
    }

    /// <summary>
    /// Create or edit a support ticket; new attachment files come with no Id.
    /// </summary>
    public class UpdateTicketSupportDto : BaseIdNullable
    {
        public string Subject { get; set; }
        public string Note { get; set; }
        public DateTime DateStart { get; set; }
        public DateTime? DateEnd { get; set; }
        public Priority Priority { get; set; }
        public Status Status { get; set; }
        public int? AgentId { get; set; }
        public string Response { get; set; }
        /// <summary>
        /// Tickets take assignees but, unlike UpdateTaskMasterDto, no followers and no ProjectId or
        /// TaskType.
        /// </summary>
        public List<UpdateTaskMasterUserDto> TaskMasterAssignees { get; set; } = new List<UpdateTaskMasterUserDto>();
        public List<TicketAttachmentDto> Attachments { get; set; } = new List<TicketAttachmentDto>();
    }

    public class TicketAttachmentDto
    {
        public int? Id { get; set; }
        /// <summary>
        /// IFormFile only binds from a multipart/form-data request, so a JSON body cannot carry
        /// this upload.
        /// </summary>
        public IFormFile Attachment { get; set; }
    }

    /// <summary>
    /// Adds one file to an existing ticket named by TaskId, apart from the Attachments list of
    /// UpdateTicketSupportDto.
    /// </summary>
    public class AddTicketAttachmentDto
    {
        public int TaskId { get; set; }
        public IFormFile File { get; set; }
    }

    /// <summary>
    /// The stored side of an upload: the file's name, its path and the task master it belongs to.
    /// </summary>
    public class TaskAttachmentDto : BaseId
    {
        public string Name { get; set; }
        public string Path { get; set; }
        public int TaskMasterId { get; set; }
    }

    public class AddCommentDto
    {
        public int TaskMasterId { get; set; }
        public string Content { get; set; }
        /// <summary>
        /// Null starts a top-level comment. A value names the comment being answered.
        /// </summary>
        public int? ParentCommentId { get; set; }
    }

    /// <summary>
    /// A ticket comment; replies are nested under their parent.
    /// </summary>
    public class CommentDto : BaseId
    {
        public int TaskMasterId { get; set; }
        public string Content { get; set; }
        public int? ParentCommentId { get; set; }
        public DateTime? CreationTime { get; set; }
        public string CreatorName { get; set; }
        /// <summary>
        /// Replies holds CommentDto again, so a thread can nest to any depth.
        /// </summary>
        public List<CommentDto> Replies { get; set; }
    }

    /// <summary>
    /// Same three fields as TaskMasterAssigneeDto, but kept as a separate type.
    /// </summary>
    public class TaskMasterFollowerDto
    {
        public int UserId { get; set; }
        public string UserName { get; set; }
        public int TaskMasterId { get; set; }
    }

    public class TaskMasterAssigneeDto
    {
        public int UserId { get; set; }
        public string UserName { get; set; }
        public int TaskMasterId { get; set; }
    }

    /// <summary>
    /// Names the follower by UserId, whereas FollowerEmployeeDto names one by EmployeeId.
    /// </summary>
    public class TaskMasterFollowerAddDto
    {
        public int TaskMasterId { get; set; }
        public int UserId { get; set; }
    }

    public class FollowerEmployeeDto
    {
        public int TaskMasterId { get; set; }
        public int EmployeeId { get; set; }
    }

    /// <summary>
    /// Hands a task step (TaskDetailId) of a task to another employee (UserId); Id, assignees and
    /// followers serve the reassignment of a whole task.
    /// </summary>
    public class TaskReassignDto
    {
        public int Id { get; set; }
        public int TaskMasterId { get; set; }
        public int TaskDetailId { get; set; }
        public int UserId { get; set; }
        public TaskStatus TaskStatus { get; set; }
        /// <summary>
        /// VisitDate is nullable, so a reassignment may carry no date.
        /// </summary>
        public DateTime? VisitDate { get; set; }
        public List<UpdateTaskMasterUserDto> TaskMasterAssignees { get; set; } = new List<UpdateTaskMasterUserDto>();
        public List<UpdateTaskMasterUserDto> TaskMasterFollowers { get; set; } = new List<UpdateTaskMasterUserDto>();
    }

    /// <summary>
    /// PriorityDto and StatusDto each pair an integer Id with one enum value.
    /// </summary>
    public class PriorityDto
    {
        public int Id { get; set; }
        public Priority Priority { get; set; }
    }

    public class StatusDto
    {
        public int Id { get; set; }
        public Status Status { get; set; }
    }

    /// <summary>
    /// A bare id and name pair for a task.
    /// </summary>
    public class TaskListDto
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}

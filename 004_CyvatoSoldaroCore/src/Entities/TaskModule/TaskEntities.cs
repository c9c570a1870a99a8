using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Lookup;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.TaskModule
{
    /// <summary>
    /// One step of a task, ordered by Sort; the employee it is handed to is UserAssineeTo.
    /// </summary>
    [Table("TaskDetails", Schema = "Task")]
    public partial class TaskDetail : BaseEntity
    {
        public int TaskMasterId { get; set; }
        public virtual TaskMaster TaskMaster { get; set; }
        public string? Name { get; set; }
        public string? ShortName { get; set; }
        public string? Note { get; set; }
        public DateTime Date { get; set; }
        public DateTime? DateStart { get; set; }
        public DateTime? DateEnd { get; set; }
        public TaskStatus TaskStatus { get; set; }
        public int Sort { get; set; }
        public int? OrderId { get; set; }
        public int? TeamId { get; set; }
        public int? WorkTimeId { get; set; }
        public decimal? NumberHours { get; set; }
        /// <summary>
        /// The task this step was reassigned from.
        /// </summary>
        public int? ReferenceTaskMaster { get; set; }
        public int? UserAssineeToId { get; set; }
        public virtual TbEmployee? UserAssineeTo { get; set; }
        public virtual ICollection<TaskTrack> TaskTracks { get; set; } = new List<TaskTrack>();
    }

    /// <summary>
    /// A status change of a task step; EmployeeReAssign is the employee it was handed to.
    /// </summary>
    [Table("TaskTracks", Schema = "Task")]
    public partial class TaskTrack : BaseEntity
    {
        public int TaskDetailId { get; set; }
        public virtual TaskDetail TaskDetail { get; set; }
        public TaskStatus TaskStatus { get; set; }
        public int? EmployeeReAssignId { get; set; }
        public virtual TbEmployee? EmployeeReAssign { get; set; }
    }

    [Table("TaskDetailBuffers", Schema = "Task")]
    public partial class TaskDetailBuffer : BaseEntity
    {
    }

    [Table("TaskProcess", Schema = "Task")]
    public partial class TaskProcess : BaseEntity
    {
        public string? ArabicName { get; set; }
        public string? EnglishName { get; set; }
        public string? ClassColor { get; set; }
        public string? Icon { get; set; }
        public string? Color { get; set; }
    }

    [Table("TaskAttachments", Schema = "Task")]
    public partial class TaskAttachment : BaseEntity
    {
        public string? Name { get; set; }
        public string? Path { get; set; }
        public int TaskMasterId { get; set; }
        public virtual TaskMaster TaskMaster { get; set; }
    }

    /// <summary>
    /// A comment on a ticket; a reply points at its parent through ParentCommentId.
    /// </summary>
    [Table("TicketComments", Schema = "Task")]
    public partial class TicketComment : BaseEntity
    {
        public int TaskMasterId { get; set; }
        public virtual TaskMaster TaskMaster { get; set; }
        public string? Content { get; set; }
        public int? ParentCommentId { get; set; }
        public virtual TicketComment? ParentComment { get; set; }
        public virtual ICollection<TicketComment> Replies { get; set; } = new List<TicketComment>();
    }

    [Table("Projects", Schema = "Task")]
    public partial class Project : BaseEntity
    {
        public string NameAr { get; set; }
        public string NameEn { get; set; }
        public string? DescriptionAr { get; set; }
        public string? DescriptionEn { get; set; }
        public bool IsActive { get; set; }
        public DateTime StartDate { get; set; }
        /// <summary>
        /// Null while the project has no planned end.
        /// </summary>
        public DateTime? EndDate { get; set; }
    }
}

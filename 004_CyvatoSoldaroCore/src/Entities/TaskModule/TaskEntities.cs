using Cyvato.Soldaro.Core.Common;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.TaskModule
{
    [Table("TaskDetails", Schema = "Task")]
    public partial class TaskDetail : BaseEntity
    {
        public int TaskMasterId { get; set; }
        public string? Name { get; set; }
        public string? ShortName { get; set; }
        public string? Note { get; set; }
        public DateTime Date { get; set; }
        public DateTime? DateStart { get; set; }
        public DateTime? DateEnd { get; set; }
        public TaskStatus TaskStatus { get; set; }
        public int? TeamId { get; set; }
        public int? WorkTimeId { get; set; }
        public int? OrderId { get; set; }
        public int? ReferenceTaskMaster { get; set; }
        public int? UserAssineeToId { get; set; }
        public virtual TaskMaster TaskMaster { get; set; }
    }

    [Table("TaskTracks", Schema = "Task")]
    public partial class TaskTrack : BaseEntity
    {
        public int TaskDetailId { get; set; }
        public TaskStatus TaskStatus { get; set; }
        public int? EmployeeReAssignId { get; set; }
        public virtual TaskDetail TaskDetail { get; set; }
    }

    [Table("TaskDetailBuffers", Schema = "Task")]
    public partial class TaskDetailBuffer : BaseEntity
    {
    }

    [Table("TaskProcess", Schema = "Task")]
    public partial class TaskProcess : BaseEntity
    {
    }

    [Table("TaskAttachments", Schema = "Task")]
    public partial class TaskAttachment : BaseEntity
    {
    }

    [Table("TicketComments", Schema = "Task")]
    public partial class TicketComment : BaseEntity
    {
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

using Cyvato.Soldaro.Core.Common;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.TaskModule
{
    [Table("TaskDetails", Schema = "Task")]
    public partial class TaskDetail : BaseEntity
    {
    }

    [Table("TaskTracks", Schema = "Task")]
    public partial class TaskTrack : BaseEntity
    {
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

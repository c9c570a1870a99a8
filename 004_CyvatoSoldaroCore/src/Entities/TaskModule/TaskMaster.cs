/*
 * A task and its two many-to-many links to employees. Assignees and followers are each a join row
 * holding an employee id and a task id. A task also owns its steps, attachments and ticket
 * comments. It may point at one customer and one project.
 */
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Lookup;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.TaskModule
{
    /// <summary>
    /// A task with the employees assigned to it and the employees following it.
    /// </summary>
    [Table("TaskMasters", Schema = "Task")]
    public partial class TaskMaster : BaseEntity
    {
        public string? Subject { get; set; }
        public string? Note { get; set; }
        public DateTime DateStart { get; set; }
        /// <summary>
        /// Planned end. It is nullable, unlike DateStart, so a task can be saved with no end.
        /// </summary>
        public DateTime? DateEnd { get; set; }
        /// <summary>
        /// The Actual pair is kept apart from the planned DateStart and DateEnd, and both are
        /// nullable.
        /// </summary>
        public DateTime? ActualDateStart { get; set; }
        public DateTime? ActualDateEnd { get; set; }
        public Priority Priority { get; set; }
        public Status Status { get; set; }
        public TaskType TaskType { get; set; }
        public string? Response { get; set; }
        /// <summary>
        /// Optional customer link. It is null for a task that belongs to no customer.
        /// </summary>
        public int? AgentId { get; set; }
        public virtual Hr.TbAgent? Agent { get; set; }
        public int? ProjectId { get; set; }
        public virtual Project? Project { get; set; }
        public virtual ICollection<TaskDetail> TaskDetails { get; set; } = new List<TaskDetail>();
        public virtual ICollection<TaskAttachment> TaskAttachments { get; set; } = new List<TaskAttachment>();
        public virtual ICollection<TicketComment> TicketComments { get; set; } = new List<TicketComment>();
        public virtual ICollection<TaskMasterAssignee> TaskMasterAssignees { get; set; } = new List<TaskMasterAssignee>();
        public virtual ICollection<TaskMasterFollower> TaskMasterFollowers { get; set; } = new List<TaskMasterFollower>();
    }

    /// <summary>
    /// An employee assigned to a task; keyed by the pair in TaskMasterAssigneeConfiguration.
    /// </summary>
    public class TaskMasterAssignee
    {
        /// <summary>
        /// UserId points to a TbEmployee, through User, and not to a TbUser sign-in account.
        /// </summary>
        public int UserId { get; set; }
        public int TaskMasterId { get; set; }
        public virtual TbEmployee User { get; set; }
        public virtual TaskMaster TaskMaster { get; set; }
    }

    /// <summary>
    /// An employee following a task; keyed by the pair in TaskMasterFollowerConfiguration.
    /// </summary>
    public class TaskMasterFollower
    {
        /// <summary>
        /// Followers live in their own join, separate from assignees, so following a task adds no
        /// assignment.
        /// </summary>
        public int UserId { get; set; }
        public int TaskMasterId { get; set; }
        public virtual TbEmployee User { get; set; }
        public virtual TaskMaster TaskMaster { get; set; }
    }
}

using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Lookup;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.TaskModule
{
    /// <summary>
    /// A work shift: its working times, the employees who work it and the employees who follow it.
    /// </summary>
    [Table("Shifts", Schema = "Task")]
    public class Shift : BaseEntity
    {
        public string Name { get; set; }
        public int Sort { get; set; }
        public bool IsActive { get; set; }
        public int MaxTaskForEmployee { get; set; }

        public virtual ICollection<ShiftTimeWork> ShiftTimeWorks { get; set; } = new List<ShiftTimeWork>();
        public virtual ICollection<ShiftUser> ShiftUsers { get; set; } = new List<ShiftUser>();
        public virtual ICollection<ShiftFollower> ShiftFollowers { get; set; } = new List<ShiftFollower>();
    }

    /// <summary>
    /// A working time of a shift; keyed by the pair in ShiftTimeWorkConfiguration.
    /// </summary>
    public class ShiftTimeWork
    {
        public int ShiftId { get; set; }
        public int WorkTimeId { get; set; }
        public virtual Shift Shift { get; set; }
        public virtual TbWorkTime WorkTime { get; set; }
    }

    /// <summary>
    /// An employee who works a shift; keyed by the pair in ShiftUserConfiguration.
    /// </summary>
    public class ShiftUser
    {
        public int UserId { get; set; }
        public int ShiftId { get; set; }
        public virtual TbEmployee User { get; set; }
        public virtual Shift Shift { get; set; }
    }

    /// <summary>
    /// An employee who follows a shift; keyed by the pair in ShiftFollowerConfiguration.
    /// </summary>
    public class ShiftFollower
    {
        public int FollowerId { get; set; }
        public int ShiftId { get; set; }
        public virtual TbEmployee Follower { get; set; }
        public virtual Shift Shift { get; set; }
    }
}

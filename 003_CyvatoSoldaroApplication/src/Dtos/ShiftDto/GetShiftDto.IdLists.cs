/*
 * Defines the output shapes for a shift and its links, where each related shift user, follower or
 * work time is reduced to a single int id.
 */
using Core.Common;

namespace Cyvato.Soldaro.Application.Dtos.ShiftDto
{
    /// <summary>
    /// Used by the paged list and by GetAllShifts through ProjectTo. The three lists have the same
    /// shape as the id lists in GetByIdAsync's anonymous result.
    /// </summary>
    public class GetShiftDto : BaseId
    {
        public string Name { get; set; }
        public int Sort { get; set; }
        public bool IsActive { get; set; }
        public int MaxTaskForEmployee { get; set; }
        public IEnumerable<int> ShiftUsers { get; set; }
        public IEnumerable<int> ShiftFollowers { get; set; }
        public IEnumerable<int> ShiftTimeWorks { get; set; }
    }

    /// <summary>
    /// Pairs a link row's own id (from BaseId) with the employee id it points to.
    /// </summary>
    public class GetShiftUserDto : BaseId
    {
        public int UserId { get; set; }
    }

    public class GetShiftFollowerDto : BaseId
    {
        public int FollowerId { get; set; }
    }

    /// <summary>
    /// WorkTimeId holds the work time's code value, since that is what ShiftBL stores in the link
    /// row.
    /// </summary>
    public class GetShiftTimeWorkDto : BaseId
    {
        public int WorkTimeId { get; set; }
    }
}

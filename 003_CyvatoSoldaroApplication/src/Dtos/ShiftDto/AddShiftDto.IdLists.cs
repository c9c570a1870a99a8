/*
 * Defines the input shapes for creating or editing a shift and for adding or removing one shift
 * link, which ShiftBL matches on the ShiftId pair.
 */
using Core.Common;

namespace Cyvato.Soldaro.Application.Dtos.ShiftDto
{
    /// <summary>
    /// Has no id of its own because Edit takes the shift id as a separate argument.
    /// </summary>
    public class AddShiftDto
    {
        public string Name { get; set; }
        public int MaxTaskForEmployee { get; set; }
        public IEnumerable<int> ShiftFollowerIds { get; set; }
        public IEnumerable<int> ShiftUserIds { get; set; }
        public IEnumerable<int> ShiftTimeWorkIds { get; set; }
    }

    /// <summary>
    /// WorkTimeId is compared with a work time's WorkTimeCode when a link is added.
    /// </summary>
    public class AddShiftTimeWorkDto : BaseId
    {
        public int ShiftId { get; set; }
        public int WorkTimeId { get; set; }
    }

    /// <summary>
    /// UserId is compared with an employee's EmployeeCode when a link is added.
    /// </summary>
    public class AddShiftUserDto : BaseId
    {
        public int ShiftId { get; set; }
        public int UserId { get; set; }
    }
}

/*
 * Input for creating or editing a shift. It carries the shift name, sort order, active flag and
 * per-employee task limit, plus three child lists of work times, users and followers. The two
 * small classes each pair one work time or one user with a shift Id.
 */
using Core.Common;
using Cyvato.Soldaro.Core.Common;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Cyvato.Soldaro.Application.Dtos.ShiftDto
{
    public class AddShiftDto : IBaseIdNullable
    {
        public int? Id { get; set; }
        [Required]
        public string Name { get; set; }
        [Required]
        public int Sort { get; set; }
        [Required]
        public bool IsActive { get; set; }
        [Required]
        public int MaxTaskForEmployee { get; set; }
        [Required]
        public List<ShiftTimeWorkEditDto> ShiftTimeWorks { get; set; } = new List<ShiftTimeWorkEditDto>();
        [Required]
        public List<ShiftUserEditDto> ShiftUsers { get; set; } = new List<ShiftUserEditDto>();
        [Required]
        public List<ShiftFollowerEditDto> ShiftFollowers { get; set; } = new List<ShiftFollowerEditDto>();
    }

    public class AddShiftTimeWorkDto
    {
        public int WorkTimeId { get; set; }
        public int ShiftId { get; set; }
    }

    public class AddShiftUserDto
    {
        public int UserId { get; set; }
        public int ShiftId { get; set; }
    }
}

/*
 * Read and edit shapes for shift children. GetShiftDto returns a shift with its work times, users
 * and followers, each as a Dto that holds an Id with its display text. The matching Edit classes
 * carry only the Ids.
 */
using Core.Common;
using System.Collections.Generic;

namespace Cyvato.Soldaro.Application.Dtos.ShiftDto
{
    public class GetShiftDto : BaseEntityGetTrace
    {
        public string Name { get; set; }
        public int Sort { get; set; }
        public bool IsActive { get; set; }
        public int MaxTaskForEmployee { get; set; }
        /// <summary>
        /// These lists are not initialized, so each is null unless filled.
        /// </summary>
        public List<ShiftTimeWorkDto> ShiftTimes { get; set; }
        public List<ShiftUserDto> Users { get; set; }
        public List<ShiftFollowerDto> Followers { get; set; }
    }

    public class ShiftTimeWorkDto
    {
        public int WorkTimeId { get; set; }
        public string WorkTime { get; set; }
    }

    public class ShiftTimeWorkEditDto
    {
        /// <summary>
        /// ShiftId is nullable in every Edit class here, so a child can be sent without naming its
        /// shift, as it is inside the lists of AddShiftDto.
        /// </summary>
        public int? ShiftId { get; set; }
        public int WorkTimeId { get; set; }
    }

    public class ShiftUserDto
    {
        public int UserId { get; set; }
        public string UserName { get; set; }
    }

    public class ShiftUserEditDto
    {
        public int UserId { get; set; }
        public int? ShiftId { get; set; }
    }
    public class ShiftFollowerDto
    {
        public int FollowerId { get; set; }
        public string FollowerName { get; set; }
    }

    public class ShiftFollowerEditDto
    {
        public int FollowerId { get; set; }
        public int? ShiftId { get; set; }
    }
}

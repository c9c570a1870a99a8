using Cyvato.Soldaro.Core.Entities.Hr;

namespace Cyvato.Soldaro.Application.Dtos.Job
{
    /// <summary>
    /// A shift's free order slots between DateFrom and DateTo, with the employees the daily tasks
    /// go to and those who follow them.
    /// </summary>
    public class SlotTaskDto
    {
        /// <summary>
        /// The id of the shift.
        /// </summary>
        public int ShiftSort { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public List<int> Times { get; set; } = new List<int>();
        public List<int> AssignUsers { get; set; } = new List<int>();
        public List<int> AssignFollwers { get; set; } = new List<int>();
        public List<TaskDto> EmptyTasks { get; set; } = new List<TaskDto>();
    }

    /// <summary>
    /// A free slot: a work time of a team in a city on a visit date.
    /// </summary>
    public class TaskDto
    {
        public string Name { get; set; }
        public string ShortName { get; set; }
        public DateTime DateVisit { get; set; }
        public DateTime Date { get; set; }
        public string TimeWorkName { get; set; }
        public int TimeWorkId { get; set; }
        public string TeamCodeName { get; set; }
        public int TeamCodeId { get; set; }
        public int CityId { get; set; }
    }

    public class EmployeeTaskDto
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public IEnumerable<int> EmployeeDayOff { get; set; }
    }

    public class MenuDto
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    public class TeamWithWorkTimes
    {
        public int TeamCode { get; set; }
        public string TeamName { get; set; }
        public List<WeekDay> TeamDayOff { get; set; }
        public List<WorkTimeDetail> WorkTimes { get; set; }
    }

    public class WorkTimeDetail
    {
        public int WorkTimeCode { get; set; }
        public string WorkTime { get; set; }
    }

    /// <summary>
    /// The work times booked on one visit date, by team.
    /// </summary>
    public class OrderDateGroup
    {
        public DateTime VisitDate { get; set; }
        public List<TeamWorkTime> Teams { get; set; }
    }

    public class TeamWorkTime
    {
        public int TeamCode { get; set; }
        public List<int> Times { get; set; }
    }
}

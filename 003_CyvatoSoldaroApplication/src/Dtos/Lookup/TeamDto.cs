/*
 * Team read and edit shapes and their child rows. The read shape returns work times and days off
 * as lists of strings. The edit shape takes service categories, work times and days off as lists
 * of child edit DTOs that start empty. The service category and work time edit DTOs hold a
 * nullable code of their own beside the linked code, and the matching read DTOs add TeamCode or
 * TeamId.
 */
using Cyvato.Soldaro.Core.Common.Dto;
using Cyvato.Soldaro.Core.Entities.Hr;

namespace Cyvato.Soldaro.Application.Dtos.Lookup
{
    public class TeamDto : BaseLookupEntityGetDto
    {
        public int TeamCode { get; set; }
        public string TeamName { get; set; }
        public int CityCode { get; set; }
        public string? CityName { get; set; }
        public string? Notes { get; set; }
        /// <summary>
        /// Target is a non-nullable int, so a team without one holds 0.
        /// </summary>
        public int Target { get; set; }
        public int? ApiId { get; set; }
        public List<string> TeamWorkTimes { get; set; }
        public List<string> TeamDayOff { get; set; }
    }

    public class TeamEditDto
    {
        public string TeamName { get; set; }
        public int CityCode { get; set; }
        public string? Notes { get; set; }
        public int Target { get; set; }
        public int? ApiId { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// Service categories appear only in the edit shape, and TeamDto returns no category list.
        /// </summary>
        public List<TeamServiceCategoryEditDto> TeamServiceCategories { get; set; } = new();
        public List<TeamWorkTimeEditDto> TeamWorkTimes { get; set; } = new();
        public List<TeamDayOffEditDto> TeamDayOff { get; set; } = new();
    }

    public class TeamServiceCategoryEditDto
    {
        public int? TeamServiceCategoryCode { get; set; }
        public int ServiceCategoryCode { get; set; }
    }

    public class TeamServiceCategoryDto
    {
        public int TeamServiceCategoryCode { get; set; }
        public int TeamCode { get; set; }
        public int ServiceCategoryCode { get; set; }
    }

    public class TeamWorkTimeEditDto
    {
        public int? TeamWorkTimeCode { get; set; }
        public int WorkTimeCode { get; set; }
    }

    public class TeamWorkTimeDto
    {
        public int TeamWorkTimeCode { get; set; }
        public int TeamCode { get; set; }
        public int WorkTimeCode { get; set; }
    }

    public class TeamDayOffEditDto
    {
        /// <summary>
        /// A day off is sent as a WeekDay value alone, without a team id.
        /// </summary>
        public WeekDay WeekDay { get; set; }
    }

    public class TeamDayOffDto
    {
        public int TeamId { get; set; }
        public WeekDay WeekDay { get; set; }
    }
}

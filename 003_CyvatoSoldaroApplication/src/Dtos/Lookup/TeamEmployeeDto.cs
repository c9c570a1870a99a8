/*
 * Links an employee to a team over a date range, with an IsResponsible flag. DateTo is nullable,
 * so a link may have no end date. The read shape adds both names, and TeamEmployeeParam turns
 * every field into an optional filter on top of paging.
 */
using Application.Common.Pagination;
using Cyvato.Soldaro.Core.Common.Dto;

namespace Cyvato.Soldaro.Application.Dtos.Lookup
{
    public class TeamEmployeeDto : BaseLookupEntityGetDto
    {
        public int TeamEmployeeCode { get; set; }
        public int TeamCode { get; set; }
        public string TeamName { get; set; }
        public int EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        public bool IsResponsible { get; set; }
        public DateTime DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
    }

    public class TeamEmployeeEditDto
    {
        public int TeamCode { get; set; }
        public int EmployeeCode { get; set; }
        public bool IsResponsible { get; set; }
        /// <summary>
        /// DateFrom is non-nullable, so an omitted value binds as DateTime.MinValue.
        /// </summary>
        public DateTime DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public bool IsActive { get; set; }
    }

    public class TeamEmployeeParam : PaginationParam
    {
        public int? TeamCode { get; set; }
        public int? EmployeeCode { get; set; }
        public string? TeamName { get; set; }
        public string? EmployeeName { get; set; }
        public bool? IsResponsible { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public bool? IsActive { get; set; }
    }
}

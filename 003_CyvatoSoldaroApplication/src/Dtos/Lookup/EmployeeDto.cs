/*
 * Read, edit and filter shapes for employees. The read shape flattens days off and sales cities
 * into lists of ints, with day-off names alongside. The edit shape takes them as lists of
 * EmployeeDayOffEditDto and EmployeeSalesCityEditDto. EmployeeGroup is a UserType enum and
 * EmployeeType a plain int, and the read shape pairs each with a name. EmployeeDayOffDto and
 * EmployeeSalesCityGetDto add EmployeeId, giving one row per employee and day or per employee and
 * city.
 */
using Application.Common.Pagination;
using Cyvato.Soldaro.Core.Common.Dto;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Enums;

namespace Cyvato.Soldaro.Application.Dtos.Lookup
{
    public class EmployeeDto : BaseLookupEntityGetDto
    {
        public int EmployeeCode { get; set; }
        public string? EmployeeName { get; set; }
        public string? EmployeeSerial { get; set; }
        public string? Mobile { get; set; }
        public string? Email { get; set; }
        public string? Notes { get; set; }
        public int EmployeeType { get; set; }
        public string? EmployeeTypeName { get; set; }
        public UserType? EmployeeGroup { get; set; }
        public string? EmployeeGroupName { get; set; }
        public int? PositionId { get; set; }
        public string? PositionName { get; set; }
        public int? StoreId { get; set; }
        public int? ApiId { get; set; }
        /// <summary>
        /// Days off are plain ints here, while the edit shape carries them as WeekDay values inside
        /// EmployeeDayOffEditDto. EmployeeDayOffName is a separate list, and nothing in this type
        /// ties the two lengths together.
        /// </summary>
        public List<int> EmployeeDayOff { get; set; }
        public List<string> EmployeeDayOffName { get; set; }
        public List<int> EmployeeSalesCities { get; set; }
    }

    public class EmployeeEditDto
    {
        public string? EmployeeName { get; set; }
        public string? EmployeeSerial { get; set; }
        public string? Mobile { get; set; }
        public string? Email { get; set; }
        public string? Notes { get; set; }
        /// <summary>
        /// EmployeeType is a non-nullable int, so an omitted value binds as 0.
        /// </summary>
        public int EmployeeType { get; set; }
        public UserType? EmployeeGroup { get; set; }
        public int? PositionId { get; set; }
        public int? StoreId { get; set; }
        public int? ApiId { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// These lists start empty, so a body that omits them yields no days off and no sales
        /// cities rather than null.
        /// </summary>
        public List<EmployeeDayOffEditDto> EmployeeDayOff { get; set; } = new();
        public List<EmployeeSalesCityEditDto> EmployeeSalesCities { get; set; } = new();
    }

    public class EmployeeDayOffEditDto
    {
        public WeekDay WeekDay { get; set; }
    }

    public class EmployeeDayOffDto
    {
        public int EmployeeId { get; set; }
        public WeekDay WeekDay { get; set; }
    }

    public class EmployeeSalesCityEditDto
    {
        public int CityId { get; set; }
    }

    public class EmployeeSalesCityGetDto
    {
        public int EmployeeId { get; set; }
        public int CityId { get; set; }
    }

    /// <summary>
    /// Every filter here is nullable, so any one left out of the query binds as null. Paging fields
    /// come from PaginationParam.
    /// </summary>
    public class EmployeeParam : PaginationParam
    {
        public string? EmployeeName { get; set; }
        public string? EmployeeGroupName { get; set; }
        public string? StorenameAr { get; set; }
        public string? StorenameEn { get; set; }
        public string? Mobile { get; set; }
        public int? EmployeeType { get; set; }
        public UserType? EmployeeGroup { get; set; }
        public int? PositionId { get; set; }
        public bool? Active { get; set; }
    }
}

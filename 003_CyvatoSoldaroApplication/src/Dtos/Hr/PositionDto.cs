/*
 * Defines a position inside a department, linked by id to a shared position name, as a read row,
 * an edit input and a paged filter. ManagementChainDto holds one step of the reporting chain.
 */
using Application.Common.Pagination;
using Core.Common;
using Cyvato.Soldaro.Core.Common;

namespace Cyvato.Soldaro.Application.Dtos.Hr
{
    public class PositionDto : BaseEntityGetTrace
    {
        public bool IsHead { get; set; }
        public int DepartmentId { get; set; }
        /// <summary>
        /// The id of a PositionName record; the read row copies that record's English and Arabic
        /// names beside it.
        /// </summary>
        public int PositionNameId { get; set; }
        public string? PositionNameNameEn { get; set; }
        public string? PositionNameNameAr { get; set; }
    }

    public class EditPositionDto : IBaseIdNullable
    {
        public int? Id { get; set; }
        public bool IsHead { get; set; }
        public int DepartmentId { get; set; }
        public int PositionNameId { get; set; }
    }

    public class PositionParam : PaginationParam
    {
        public string? PositionNameIdNameEn { get; set; }
        public string? PositionNameIdNameAr { get; set; }
        public bool? IsHead { get; set; }
        public int? DepartmentId { get; set; }
    }

    /// <summary>
    /// One head position on the way up from a position to the top department.
    /// </summary>
    public class ManagementChainDto
    {
        /// <summary>
        /// One entry of the chain carries both language names with its position and employee ids,
        /// and Order places it in the list.
        /// </summary>
        public string NameAr { get; set; }
        public string NameEn { get; set; }
        public int PositionId { get; set; }
        public int EmployeeId { get; set; }
        public int Order { get; set; }
    }
}

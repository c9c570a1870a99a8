/*
 * Describes departments as a read row, an edit input, a paged filter and a tree node. The read row
 * adds the parent's and head's names beside their ids, while the edit input sets only the parent
 * and has no head member. DepartmentHierarchyDto nests itself through children, so a chart is a
 * tree of these nodes.
 */
using Application.Common.Pagination;
using Core.Common;
using Cyvato.Soldaro.Core.Common;

namespace Cyvato.Soldaro.Application.Dtos.Hr
{
    public class DepartmentDto : BaseEntityGetTrace
    {
        public string NameEn { get; set; }
        public string NameAr { get; set; }
        /// <summary>
        /// A null id leaves the department without a parent.
        /// </summary>
        public int? ParentDepartmentId { get; set; }
        public string? ParentDepartmentNameEn { get; set; }
        public string? ParentDepartmentNameAr { get; set; }
        public int? HeadOfDepartmentId { get; set; }
        public string? HeadOfDepartmentNameEn { get; set; }
        public string? HeadOfDepartmentNameAr { get; set; }
    }

    public class EditDepartmentDto : IBaseIdNullable
    {
        public int? Id { get; set; }
        public string NameEn { get; set; }
        public string NameAr { get; set; }
        public int? ParentDepartmentId { get; set; }
    }

    public class DepartmentParam : PaginationParam
    {
        public string? NameEn { get; set; }
        public string? NameAr { get; set; }
        public string? ParentDepartmentNameEn { get; set; }
        public string? ParentDepartmentNameAr { get; set; }
        public string? HeadOfDepartmentNameEn { get; set; }
        public string? HeadOfDepartmentNameAr { get; set; }
        public int? ParentDepartmentId { get; set; }
        public int? HeadOfDepartmentId { get; set; }
    }

    /// <summary>
    /// One node of the organisation chart: a department and its child departments.
    /// </summary>
    public class DepartmentHierarchyDto
    {
        public int Id { get; set; }
        /// <summary>
        /// Typed object, so any shape can be placed here; its content is set by whoever fills the
        /// node.
        /// </summary>
        public object Data { get; set; }
        public string Type { get; set; }
        public bool Expanded { get; set; }
        /// <summary>
        /// Starts as an empty list, so a leaf node has no children but never a null list.
        /// </summary>
        public List<DepartmentHierarchyDto> children { get; set; } = new();
    }
}

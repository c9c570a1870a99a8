using Application.Common.Pagination;
using Core.Common;
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Hr;

namespace Cyvato.Soldaro.Application.Dtos.Hr
{
    /// <summary>
    /// List row of an employee target, with the employee's name.
    /// </summary>
    public class EmployeeTargetDto : BaseEntityGetTrace
    {
        public int EmployeeId { get; set; }
        public string? EmployeeName { get; set; }
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public decimal Cost { get; set; }
        public decimal Quantity { get; set; }
        public string? Note { get; set; }
        public TargetType TargetType { get; set; }
        public RepeatType RepeatType { get; set; }
    }

    /// <summary>
    /// Id null creates a target, a value edits the target with that Id.
    /// </summary>
    public class EmployeeTargetEditDto : IBaseIdNullable
    {
        public int? Id { get; set; }
        public int EmployeeId { get; set; }
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public decimal Cost { get; set; }
        public decimal Quantity { get; set; }
        public string? Note { get; set; }
        public TargetType TargetType { get; set; }
        public RepeatType RepeatType { get; set; }
    }

    /// <summary>
    /// Paging filter for employee targets; a null field means no filter on it.
    /// </summary>
    public class EmployeeTargetParam : PaginationParam
    {
        public string? EmployeeName { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public decimal? Cost { get; set; }
        public string? Note { get; set; }
        public TargetType? TargetType { get; set; }
    }
}

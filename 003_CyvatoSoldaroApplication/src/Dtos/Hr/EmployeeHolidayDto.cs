/*
 * Holds an employee holiday over a date span as a read row, an edit input and a paged filter.
 */
using Application.Common.Pagination;
using Core.Common;
using Cyvato.Soldaro.Core.Common;

namespace Cyvato.Soldaro.Application.Dtos.Hr
{
    public class EmployeeHolidayGetDto : BaseEntityGetTrace
    {
        public int EmployeeId { get; set; }
        public string? EmployeeName { get; set; }
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public string? Note { get; set; }
    }

    /// <summary>
    /// Inherits BaseIdNullable as a class, where the other edit inputs implement IBaseIdNullable.
    /// </summary>
    public class EmployeeHolidayEditDto : BaseIdNullable
    {
        public int EmployeeId { get; set; }
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public string? Note { get; set; }
    }

    /// <summary>
    /// Holidays within DateFrom and DateTo; FilterValue matches the employee's name.
    /// </summary>
    public class EmployeeHolidayParam : PaginationParam
    {
        /// <summary>
        /// Both bounds are nullable, so either can be left out.
        /// </summary>
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
    }
}

/*
 * Holds an employee's shift change over a date span, as a read row with the employee's name and as
 * an edit input based on BaseIdNullable.
 */
using Core.Common;
using Cyvato.Soldaro.Core.Common;

namespace Cyvato.Soldaro.Application.Dtos.Hr
{
    public class EmployeeChangeShiftGetDto : BaseEntityGetTrace
    {
        public int EmployeeId { get; set; }
        public string? EmployeeName { get; set; }
        public int ShiftFromId { get; set; }
        /// <summary>
        /// DateFrom and DateTo are plain DateTime, so a value that is not sent binds to
        /// DateTime.MinValue.
        /// </summary>
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public string? Note { get; set; }
    }

    public class EmployeeChangeShiftEditDto : BaseIdNullable
    {
        public int EmployeeId { get; set; }
        public int ShiftFromId { get; set; }
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public string? Note { get; set; }
    }
}

/*
 * Stores one shift change for an employee in hr.EmployeeChangeShifts: the shift the employee moves
 * away from (ShiftFrom), the period from DateFrom to DateTo, and an optional note.
 */
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Hr;


[Table("EmployeeChangeShifts", Schema = "hr")]

public class EmployeeChangeShift : BaseEntity
{
    public int ShiftFromId { get; set; }

    public virtual Shift ShiftFrom { get; set; }

    public int EmployeeId { get; set; }

    public virtual TbEmployee Employee { get; set; }

    public DateTime DateFrom { get; set; }

    public DateTime DateTo { get; set; }

    public string? Note { get; set; }

}

/*
 * Records a holiday period for one employee, from DateFrom to DateTo, with an optional note in
 * hr.EmployeeHolidays; the class does not check that the dates are in order.
 */
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Hr;

[Table("EmployeeHolidays", Schema = "hr")]

public class EmployeeHoliday : BaseEntity
{
    public DateTime DateFrom { get; set; }

    public DateTime DateTo { get; set; }

    public int EmployeeId { get; set; }

    public virtual TbEmployee Employee { get; set; }

    public string? Note { get; set; }

}

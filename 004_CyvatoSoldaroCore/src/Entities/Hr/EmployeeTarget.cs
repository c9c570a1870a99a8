/*
 * Maps one row of the hr.EmployeeTarget table: a target for one employee over a date range, with
 * cost and quantity figures, a target type and a repeat type.
 */
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Lookup;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Hr;

[Table("EmployeeTarget", Schema = "hr")]
public class EmployeeTarget : BaseEntity
{
    /// <summary>
    /// Non-nullable, so every target row must link to one TbEmployee.
    /// </summary>
    public int EmployeeId { get; set; }
    public TbEmployee Employee { get; set; }
    public DateTime DateFrom { get; set; }
    public DateTime DateTo { get; set; }
    public decimal Cost { get; set; }
    public decimal Quantity { get; set; }
    public string Note { get; set; }
    public TargetType TargetType { get; set; }
    public RepeatType RepeatType { get; set; }
}

/*
 * Maps hr.TeamTarget: a cost target for a TbTeam over a date range. It lacks the quantity, target
 * type and repeat type that EmployeeTarget has.
 */
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Lookup;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Hr;

[Table("TeamTarget", Schema = "hr")]
public class TeamTarget : BaseEntity
{
    public int TeamId { get; set; }
    public TbTeam Team { get; set; }

    public DateTime DateFrom { get; set; }
    public DateTime DateTo { get; set; }
    public decimal Cost { get; set; }
    public string Note { get; set; }
}

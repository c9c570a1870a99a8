/*
 * Each row links one employee to one WeekDay value in hr.EmployeeDayOff; TbEmployee.EmployeeDayOff
 * holds the reverse side.
 */
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Hr;


[Table("EmployeeDayOff", Schema = "hr")]

public class EmployeeDayOff  : BaseEntity
{
    public int EmployeeId { get; set; }

    public TbEmployee Employee { get; set; }

    public WeekDay WeekDay { get; set; }
}

/*
 * Maps hr.Positions rows, each placing a PositionName inside a Department, with IsHead marking the
 * head position.
 */
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Lookup;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Hr;
[Table("Positions", Schema = "hr")]
public class Position : BaseEntity
{
    public bool IsHead { get; set; }
    public int DepartmentId { get; set; }
    public int PositionNameId { get; set; }
    public Department Department { get; set; }
    public PositionName PositionName { get; set; }
    /// <summary>
    /// A navigation to an employee with no foreign key id declared on this class.
    /// </summary>
    public TbEmployee Employee { get; set; }
}

/*
 * Join row between an employee and a city, with no key or base class of its own; TbEmployee and
 * TbCity both expose these rows as EmployeeSalesCities.
 */
using Cyvato.Soldaro.Core.Entities.Lookup;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Hr;

[Table("EmployeeSalesCity", Schema = "hr")]

public partial class EmployeeSalesCity
{
    public int EmployeeId { get; set; }

    public virtual TbEmployee Employee { get; set; }

    public int CityId { get; set; }

    public virtual TbCity City { get; set; }
}

/*
 * Links an employee to a team for the span from DateFrom to an optional DateTo, with a flag that
 * marks the responsible member; a null DateTo leaves the span without an end.
 */
using Cyvato.Soldaro.Core.Common;
using System;
using System.Linq;

namespace Cyvato.Soldaro.Core.Entities.Lookup;

public partial class TbTeamEmployee : BaseLookupEntity
{
    public int TeamEmployeeCode { get; set; }

    public int TeamCode { get; set; }

    public int EmployeeCode { get; set; }

    public bool IsResponsible { get; set; }

    public DateTime DateFrom { get; set; }
    public DateTime? DateTo { get; set; }



    public virtual TbEmployee EmployeeCodeNavigation { get; set; } = null!;

    public virtual TbTeam TeamCodeNavigation { get; set; } = null!;
}

/*
 * Lookup of work-time slots, each with a code, a display text, an optional WorkTime24 text and an
 * optional sort value. Order-team, team-work-time and shift-time-work rows refer back to a slot
 * through the three collections, and each collection starts empty.
 */
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using System.Collections.Generic;
using System.Linq;

namespace Cyvato.Soldaro.Core.Entities.Lookup;

public partial class TbWorkTime : BaseLookupEntity
{
    public int WorkTimeCode { get; set; }

    public string WorkTime { get; set; } = null!;

    public string? Notes { get; set; }

    public int? SortBy { get; set; }
    public string? WorkTime24 { get; set; }

    public virtual ICollection<TbOrderTeam> TbOrderTeams { get; set; } = new List<TbOrderTeam>();

    public virtual ICollection<TbTeamWorkTime> TbTeamWorkTimes { get; set; } = new List<TbTeamWorkTime>();
    public virtual ICollection<ShiftTimeWork> ShiftTimeWorks { get; set; } = new List<ShiftTimeWork>();
}

/*
 * Maps hr.TeamDayOff, recording one WeekDay off for a TbTeam, so a team with several days off has
 * several rows.
 */
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Lookup;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Hr;
[Table("TeamDayOff", Schema = "hr")]
public class TeamDayOff : BaseEntity
{
    public int TeamId { get; set; }
    public TbTeam Team { get; set; }
    public WeekDay WeekDay { get; set; }
}

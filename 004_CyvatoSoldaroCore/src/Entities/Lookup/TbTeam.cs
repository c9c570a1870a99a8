/*
 * Lookup of teams bound to a city by CityCode, with a target, four decimal DinerReport amounts,
 * and reverse collections for evaluations, orders, employees, service categories, work times and
 * days off.
 */
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Evaluation;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using System.Collections.Generic;
using System.Linq;

namespace Cyvato.Soldaro.Core.Entities.Lookup;

public partial class TbTeam : BaseLookupEntity
{
    /// <summary>
    /// Creates every collection as an empty HashSet so a new team can take related rows at once;
    /// each set rejects duplicates with its default equality comparer.
    /// </summary>
    public TbTeam()
    {
        TbEvaluations = new HashSet<TbEvaluation>();
        TbOrderTeams = new HashSet<TbOrderTeam>();
        TbOrders = new HashSet<TbOrder>();
        TbTeamEmployees = new HashSet<TbTeamEmployee>();
        TbTeamServiceCategories = new HashSet<TbTeamServiceCategory>();
        TbTeamWorkTimes = new HashSet<TbTeamWorkTime>();
        TeamDayOff = new HashSet<TeamDayOff>();
    }

    public int TeamCode { get; set; }

    /// <summary>
    /// null! only silences the nullable warning; TeamName is still null on a new team until it is
    /// set.
    /// </summary>
    public string TeamName { get; set; } = null!;

    public int CityCode { get; set; }

    public string? Notes { get; set; }

    public int Target { get; set; }
    public int? ApiId { get; set; }

    /// <summary>
    /// The four DinerReport columns are non-nullable decimals, so they default to 0 on a new team.
    /// </summary>
    public decimal DinerReport1200To1500 { get; set; }
    public decimal DinerReport1500To1700 { get; set; }
    public decimal DinerReport1700To2500 { get; set; }
    public decimal DinerReport2500 { get; set; }


    public virtual TbCity CityCodeNavigation { get; set; } = null!;

    public virtual ICollection<TbEvaluation> TbEvaluations { get; set; }

    public virtual ICollection<TbOrderTeam> TbOrderTeams { get; set; }

    public virtual ICollection<TbOrder> TbOrders { get; set; }

    public virtual ICollection<TbTeamEmployee> TbTeamEmployees { get; set; }

    public virtual ICollection<TbTeamServiceCategory> TbTeamServiceCategories { get; set; }

    public virtual ICollection<TbTeamWorkTime> TbTeamWorkTimes { get; set; }

    public virtual ICollection<TeamDayOff> TeamDayOff { get; set; } 

}

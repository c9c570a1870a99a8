/*
 * Lookup of cities with a code, two names, an optional point and radius, and an optional Region.
 * Many other tables tie to a city, so it carries many reverse collections. CityPlatform is a join
 * row that pairs a city with one Platform value.
 */
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Customers;
using Cyvato.Soldaro.Core.Entities.Evaluation;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using System.Collections.Generic;
using System.Linq;

namespace Cyvato.Soldaro.Core.Entities.Lookup;

public class TbCity : BaseLookupEntity
{
    public int CityCode { get; set; }

    public string? CityName { get; set; }

    public string? EnName { get; set; }

    public string? Notes { get; set; }
    /// <summary>
    /// Lat, Lng and Radius are all optional decimals, so a city can be stored without any location.
    /// </summary>
    public decimal? Lat { get; set; }
    public decimal? Lng { get; set; }
    public int? ApiId { get; set; }

    public decimal? Radius { get; set; }

    public int? RegionId { get; set; }
    public Region Region { get; set; }

    /// <summary>
    /// These three collections have no initializer and stay null on a new TbCity until set or
    /// loaded, while the collections below start as empty lists.
    /// </summary>
    public virtual ICollection<EmployeeSalesCity> EmployeeSalesCities { get; set; }

    public virtual ICollection<CustomerRequest> CustomerRequests { get; set; }
    public virtual ICollection<CityPlatform> CityPlatForms { get; set; }

    public virtual ICollection<TbAgent> TbAgents { get; set; } = new List<TbAgent>();

    public virtual ICollection<TbDistrict> TbDistricts { get; set; } = new List<TbDistrict>();

    public virtual ICollection<TbOrderTeamCity> TbOrderTeamCities { get; set; } = new List<TbOrderTeamCity>();

    public virtual ICollection<TbEvaluation> TbEvaluations { get; set; } = new List<TbEvaluation>();

    public virtual ICollection<TbOrder> TbOrders { get; set; } = new List<TbOrder>();

    public virtual ICollection<TbPending> TbPendings { get; set; } = new List<TbPending>();

    public virtual ICollection<TbTeam> TbTeams { get; set; } = new List<TbTeam>();



} 

public partial class CityPlatform
{
    public int Id { get; set; }
    public int CityId { get; set; }

    public TbCity City { get; set; }
    public Common.Helper.Platform Platfrom { get; set; }

}

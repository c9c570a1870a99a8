/*
 * Lookup of districts within a city, with a code, names and notes, plus the evaluations, orders
 * and fee rows that refer to a district.
 */
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Evaluation;
using Cyvato.Soldaro.Core.Entities.Order;
using System.Collections.Generic;
using System.Linq;

namespace Cyvato.Soldaro.Core.Entities.Lookup;

public partial class TbDistrict : BaseLookupEntity
{
    public int DistrictCode { get; set; }

    public int CityCode { get; set; }

    public string? DistrictName { get; set; }

    public string? DistrictEn { get; set; }

    public string? Notes { get; set;}

    /// <summary>
    /// null! only silences the nullable warning; the navigation is still null on a new district
    /// until it is assigned or loaded.
    /// </summary>
    public virtual TbCity CityCodeNavigation { get; set; } = null!;

    public virtual ICollection<TbEvaluation> TbEvaluations { get; set; } = new List<TbEvaluation>();

    public virtual ICollection<TbOrder> TbOrders { get; set; } = new List<TbOrder>();

    public virtual ICollection<TbFeesDistrict> TbFeesDistricts { get; set; } = new List<TbFeesDistrict>();
}

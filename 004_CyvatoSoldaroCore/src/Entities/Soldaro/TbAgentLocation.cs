/*
 * A customer's delivery address. It is tied to a required customer and city, may point to a
 * district through AreaId, and keeps its coordinates as text.
 */
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Lookup;

namespace Cyvato.Soldaro.Core.Entities.Soldaro;

/// <summary>
/// A delivery address of a customer (agent), with its city and coordinates kept as text.
/// </summary>
public partial class TbAgentLocation : BaseLookupEntity
{
    public int Id { get; set; }

    public int AgentLocationCode { get; set; }

    public int AgentCode { get; set; }

    public int CityCode { get; set; }

    public string? Name { get; set; }

    public string? Address { get; set; }

    /// <summary>
    /// Latitude is stored as a string, and so is Lng, so they must be parsed before any numeric or
    /// distance work.
    /// </summary>
    public string? Lat { get; set; }

    public string? Lng { get; set; }

    public int? AlQismStoreCode { get; set; }

    /// <summary>
    /// Nullable, so an address can have no main flag at all, neither true nor false.
    /// </summary>
    public bool? IsMain { get; set; }

    public string? MapURL { get; set; }

    public string? PostalCode { get; set; }

    public string? BuildingNumber { get; set; }

    public string? StreetName { get; set; }

    public int? AreaId { get; set; }

    /// <summary>
    /// Null whenever AreaId is null. The customer and city navigations are set to null! instead,
    /// and hold a value only once loaded.
    /// </summary>
    public virtual TbDistrict? Area { get; set; }

    public virtual TbAgent AgentCodeNavigation { get; set; } = null!;

    public virtual TbCity CityCodeNavigation { get; set; } = null!;
}

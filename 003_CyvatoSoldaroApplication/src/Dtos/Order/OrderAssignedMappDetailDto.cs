/*
 * Shapes an assigned order for a map view: place and agent names, mobile, services, the teams, and
 * each location as latitude and longitude strings.
 */
using Cyvato.Soldaro.Core.Entities.Order;
using System.Collections.Generic;

namespace Cyvato.Soldaro.Application.Dtos.Order;

public class OrderAssignedMappDetailDto
{
    public int OrderCode { get; set; }
    public string? CityName { get; set; }
    public string? DistrictName { get; set; }
    public string? AgentName { get; set; }
    public string? Mobile { get; set; }
    public string? ServicesName { get; set; }
    /// <summary>
    /// Both lists are nullable and have no initializer, so they start null, not empty.
    /// </summary>
    public List<TeamDetailDto>? TeamDetails { get; set; }
    public List<OrderLocationMappDto>? OrderLocations { get; set; }

}

public class TeamDetailDto
{
    public int TeamId { get; set; }
    public string? TeamName { get; set; }
}

public class OrderLocationMappDto
{
    public string? Lat { get; set; }
    public string? Lng { get; set; }
}

/*
 * Describes one team's order in a daily schedule cell. It holds time, city, order and team, a
 * total and service counts, TeamStatus with its display name, and a finished flag.
 */
using Cyvato.Soldaro.Core.Entities.Order;

namespace Cyvato.Soldaro.Application.Dtos.Order;

public class OrderTeamDialyDto
{
    public int TimeCode { get; set; }
    public string? TimeName { get; set; }
    public int CityCode { get; set; }
    public int OrderCode { get; set; }
    public int TeamCode { get; set; }
    public string? TeamName { get; set; }
    public decimal Total{ get; set; }
    /// <summary>
    /// The service counts are decimal, like Total.
    /// </summary>
    public decimal ServiceCount{ get; set; }
    public decimal AllServiceCount{ get; set; }
    public TeamStatus TeamStatus { get; set; }
    public string? TeamStatusName { get; set; }
    public bool IsFinished { get; set; }
}

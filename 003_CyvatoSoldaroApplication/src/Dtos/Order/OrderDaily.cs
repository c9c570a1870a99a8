/*
 * Lists a city with its teams, keeping their codes as strings.
 */
using System.Collections.Generic;

namespace Cyvato.Soldaro.Application.Dtos.Order;

public class OrderDaily
{
    public string? CityName { get; set; }
    public string? CityCode { get; set; }
    /// <summary>
    /// There is no initializer, so this list starts null.
    /// </summary>
    public List<OrderTeamDaily> OrderTeamDaily { get; set; }
}
public class OrderTeamDaily
{
    public string? TeamName { get; set; }
    public string? TeamCode { get; set; }
}

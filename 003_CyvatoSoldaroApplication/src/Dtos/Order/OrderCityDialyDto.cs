/*
 * Groups a city's daily schedule by work time, with each time holding its OrderTeamDialyDto rows.
 */
using System.Collections.Generic;

namespace Cyvato.Soldaro.Application.Dtos.Order;


public class OrderCityDialyDto
{
    public int CityCode { get; set; }
    /// <summary>
    /// Initialized with new(), so both lists start empty rather than null.
    /// </summary>
    public List<OrderDialyDto> Times { get; set; } = new();
}

public class OrderDialyDto
{
    public string? Time { get; set; }
    public int WorkTimeCode { get; set; }
    public List<OrderTeamDialyDto> Teams { get; set; } = new();

}

/*
 * Nests a city's teams, each with per-time WorkTimeDailyDto rows and a decimal order total.
 */
using System.Collections.Generic;

namespace Cyvato.Soldaro.Application.Dtos.Order;


public class CityWithOrdersDto
{
    /// <summary>
    /// There is no initializer, so this and the other reference properties here start null.
    /// </summary>
    public string CityName { get; set; }

    public string Class { get; set; }
    public List<TeamWithWorkTimesDto> Teams { get; set; }
}

public class TeamWithWorkTimesDto
{
    public string TeamName { get; set; }
    public List<WorkTimeDailyDto> WorkTimes { get; set; }
    public decimal TotalOrders { get; set; }

}

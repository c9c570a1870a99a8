/*
 * Pages one agent's orders, optionally narrowed by order code, city and district.
 */
using Application.Common.Pagination;

namespace Cyvato.Soldaro.Application.Dtos.Order;

public class OrderByAgentParam : PaginationParam
{
    public int? OrderCode { get; set; }
    /// <summary>
    /// Not nullable, so an unset value arrives as 0.
    /// </summary>
    public int AgentCode { get; set; }
    public string? CityName { get; set; }
    public string? DistrictName { get; set; }

}

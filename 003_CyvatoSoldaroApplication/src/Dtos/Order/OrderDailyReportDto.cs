using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Order;

namespace Cyvato.Soldaro.Application.Dtos.Order;

/// <summary>
/// A team column of the daily report, with the week days the team is off.
/// </summary>
public class TeamDaily
{
    public int CityCode { get; set; }
    public string? CityName { get; set; }
    public int TeamCode { get; set; }
    public string? TeamName { get; set; }
    public List<WeekDay> DaysOff { get; set; } = new();
}

/// <summary>
/// A city of the daily report: its teams, its total and how many slots are left without order.
/// </summary>
public class CityDaily
{
    public int cityCode { get; set; }
    public string? cityName { get; set; }
    public decimal total { get; set; }
    public int totalNoOreder { get; set; }
    public List<TeamDaily> Teams { get; set; } = new();
}

/// <summary>
/// One team on one order in a work time slot, with the order's services total and discounts.
/// </summary>
public class OrderTimes
{
    public int TimeCode { get; set; }
    public string? TimeName { get; set; }
    public int CityCode { get; set; }
    public int OrderCode { get; set; }
    public int AllServiceCount { get; set; }
    public IEnumerable<int> TeamCodes { get; set; } = [];
    public int TeamCode { get; set; }
    public string? TeamName { get; set; }
    public decimal Total { get; set; }
    public TeamStatus TeamStatus { get; set; }
    public string? TeamStatusName { get; set; }
    public bool IsFinished { get; set; }
    public decimal? DiscountAmount { get; set; }
    public decimal? DiscountAmountAdd { get; set; }
    public DiscountType DiscountType { get; set; }
    public DiscountType DiscountTypeAdd { get; set; }
}

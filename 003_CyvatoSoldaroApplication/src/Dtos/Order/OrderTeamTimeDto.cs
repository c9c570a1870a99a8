/*
 * Builds a time-by-team grid. Each OrderTeamTimeDto row is a time with its total and per-team
 * OrderTeamTimeDailyDto cells. OrderTeamInvoiceDialyDto carries one order's net, both discounts,
 * total and tax.
 */
using Cyvato.Soldaro.Core.Entities.Order;
using System.Collections.Generic;

namespace Cyvato.Soldaro.Application.Dtos.Order;

public class OrderTeamTimeDto
{
    public int? TimeCode { get; set; }
    public string? TimeName { get; set; }
    public decimal Total { get; set; }
    /// <summary>
    /// There is no initializer, so this list starts null.
    /// </summary>
    public List<OrderTeamTimeDailyDto> OrderTeamTimeDailys { get; set; }
}

public class OrderTeamTimeDailyDto
{ 
    public decimal Total { get; set; }
    public int? TeamCode { get; set; }
    public string? TeamName { get; set; }
    public int? TimeCode { get; set; }
    public string? TimeName { get; set; }
    public TeamStatus TeamStatus { get; set; }
    public string? TeamStatusName { get; set; }
    /// <summary>
    /// A string here, while the order codes in the other types of this group are int.
    /// </summary>
    public string? OrderCode { get; set; }
    public int CityCode { get; set; }
    public bool IsAvaliable { get; set; }
    public bool IsHoliday { get; set; }
    /// <summary>
    /// Defaults to true, and Title defaults to an empty string.
    /// </summary>
    public bool IsFound { get; set; } = true;
    public string Title { get; set; } = "";
    public bool IsReOrder { get; set; }
}

public class OrderTeamInvoiceDialyDto
{
    public int OrderCode { get; set; }
    public decimal Net { get; set; }
    public decimal DiscountAdd { get; set; }
    public decimal Discount { get; set; }
    public decimal Total { get; set; }    
    public decimal Tax { get; set; }
}

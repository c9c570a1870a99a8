/*
 * Carries an order's after-sale view. It holds visit date, channel, place, agent and contact
 * details, creation and finish users and dates, and services and work times as strings.
 */
using System;

namespace Cyvato.Soldaro.Application.Dtos.Order;

public class OrderDetailAfterSaleDto
{
    public int OrderCode { get; set; }
    public DateTime VisitDate { get; set; }
    public string? ChannelName { get; set; }
    public int CityCode { get; set; }
    public int? DistrictCode { get; set; }
    public string? Notes { get; set; }
    public DateTime CreatedDate { get; set; }
    public string? DistrictName { get; set; }
    public string? CityName { get; set; }
    public string? AgentName { get; set; }
    /// <summary>
    /// A string here, while CityCode and DistrictCode are numeric.
    /// </summary>
    public string? AgentCode { get; set; }
    public string? Mobile { get; set; }
    public string? Email { get; set; }
    public string? CreationUser { get; set; }
    public string? Services { get; set; }
    public string? WorkTimes { get; set; }
    public string? ServicesName { get; set; }
    public string? FinishUser { get; set; }
    public DateTime? FinishDate { get; set; }

}

/*
 * Adds order-list filters to PaginationParam. They cover codes, creation, visit and finish date
 * ranges, user, agent and mobile, channel, city, district, payment type, team, work times and
 * status.
 */
using Application.Common.Pagination;
using Cyvato.Soldaro.Core.Entities.Order;
using System;

namespace Cyvato.Soldaro.Application.Dtos.Order;

public class OrderParam : PaginationParam
{
    public int? OrderCode { get; set; }
    public DateTime? CreationDateFrom { get; set; }
    public DateTime? CreationDateTo { get; set; }
    public string? CreationUser { get; set; }
    /// <summary>
    /// Status is free text, while StatusFilter below takes an OrderStatus value, and both are
    /// nullable.
    /// </summary>
    public string? Status { get; set; }
    public string? AgentName { get; set; }
    public string? OrderSource { get; set; }
    public string? Mobile { get; set; }
    public string? AssignTo { get; set; }
    public DateTime? VisitDateFrom { get; set; }    
    public DateTime? VisitDateTo { get; set; }    
    public DateTime? FinishedDateFrom { get; set; } 
    public DateTime? FinishedDateTo { get; set; }
    public string? Location { get; set; }            
    public string? ServiceName { get; set; }      
    public string? ChannelName { get; set; }
    /// <summary>
    /// Defaults to false when the request does not send it.
    /// </summary>
    public bool FilterForLastTwoDays { get; set; } = false;
    public string? CityName { get; set; }

    public string? PaymentTypeName { get; set; }
    public string? TeamName { get; set; }
    public string? WorkTimes { get; set; }
    public int? ChannelCode{ get; set; }
    public int? CityCode { get; set; }
    public int? DistrictId { get; set; }
    public int? CreatedBy { get; set; }
    public OrderStatus? StatusFilter { get; set; }



}

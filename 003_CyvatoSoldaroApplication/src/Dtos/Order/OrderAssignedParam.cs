/*
 * Adds filters for listing assigned orders on top of PaginationParam. The filters are order code,
 * agent, mobile, assignee, location, services and a visit date range.
 */
using Application.Common.Pagination;
using Cyvato.Soldaro.Core.Entities.Order;
using System;

namespace Cyvato.Soldaro.Application.Dtos.Order;

public class OrderAssignedParam : PaginationParam
{
    public int? OrderCode { get; set; }
    public string? AgentName { get; set; }    
    public string? Mobile { get; set; }
    public string? AssignTo { get; set; }        
    public string? Location { get; set; }                  
    public string? Services { get; set; }                       
    public DateTime? VisitDateFrom { get; set; }                  
    public DateTime? VisitDateTo { get; set; }                        
    /// <summary>
    /// Defaults to false when the request leaves it out.
    /// </summary>
    public bool IsNextWeekAssign { get; set; } = false;                     
}

/*
 * Flattens an assigned order for display. It holds visit, audit and finish dates with their users,
 * place and contact names, and team status. Teams, services and work times are joined into
 * strings.
 */
using Cyvato.Soldaro.Core.Entities.Order;
using System;

namespace Cyvato.Soldaro.Application.Dtos.Order;

public class OrderAssignedDetailDto
{
    public int OrderCode { get; set; }
    public DateTime VisitDate { get; set; }
    public string? TeamStatusName { get; set; }
    public string? CityName { get; set; }
    public string? AgentName { get; set; }
    public string? DistrictName { get; set; }
    public string? Mobile { get; set; }
    public string? TeamNames { get; set; }
    public string? Services { get; set; }
    public string? WorkTimes { get; set; }
    /// <summary>
    /// Kept as text. OrderDetailDto reads the part before the first '#' of its own TotalTaxNet as
    /// the amount.
    /// </summary>
    public string? TotalTaxNet { get; set; }
    public DateTime CreatedDate { get; set; }
    public DateTime? UpdatedDate { get; set; }  
    public DateTime? AssignDate { get; set; }
    public DateTime? FinishDate { get; set; }
    public DateTime? ConfirmedDate { get; set; }
    public string? CreationUser { get; set; }
    public string? UpdateUser { get; set; }
    public string? FinishUser { get; set; }
    public string? AssignUser { get; set; }
    /// <summary>
    /// The enum value beside TeamStatusName, which is a separate display string.
    /// </summary>
    public TeamStatus TeamStatus { get; set; }

}

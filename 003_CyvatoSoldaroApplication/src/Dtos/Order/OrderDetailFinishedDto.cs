/*
 * Carries a finished order's detail view with most of OrderDetailDto's fields. It lacks
 * DiscountType, the team status and assign user fields, the IsAssign and IsConfirmed flags, and
 * the trailing map and send fields. Without DiscountType or PriceAfterDiscount, this type yields
 * no price after discount, only the raw discount amounts and the TotalTaxNet text.
 */
using Cyvato.Soldaro.Core.Entities.Order;
using System;

namespace Cyvato.Soldaro.Application.Dtos.Order;

public class OrderDetailFinishedDto
{
    public int OrderCode { get; set; }
    public DateTime VisitDate { get; set; }
    public int CityCode { get; set; }
    public int? DistrictCode { get; set; }
    public string? Notes { get; set; }
    public DateTime CreatedDate { get; set; }
    public DateTime? UpdatedDate { get; set; }
    public DateTime? AssignDate { get; set; }
    public DateTime? FinishDate { get; set; }
    public DateTime? ConfirmedDate { get; set; }
    public decimal? DiscountAmount { get; set; }
    public int? OfferCode { get; set; }
    public string? OfferNotes { get; set; }
    public string? DistrictName { get; set; }
    public string? CityName { get; set; }
    public string? AgentName { get; set; }
    public string? AgentCode { get; set; }
    public string? Mobile { get; set; }
    public string? Email { get; set; }
    public string? CreationUser { get; set; }
    public string? UpdateUser { get; set; }
    public string? ReturnReasonName { get; set; }
    public string? CancelReasonName { get; set; }
    public string? Map { get; set; }
    /// <summary>
    /// An int defaulting to 0, separate from the bool IsReopen below.
    /// </summary>
    public int CanReOpen { get; set; } = 0;
    public decimal? DiscountAmountAdd { get; set; }
    public string? ChannelName { get; set; }
    public string? TeamNames { get; set; }
    public string? Services { get; set; }
    public string? WorkTimes { get; set; }
    public string? PaymentTypeName { get; set; }
    public string? TotalTaxNet { get; set; }
    public string? FinishUser { get; set; }
    public string? ServicesName { get; set; }
    public bool IsReopen { get; set; } = false;
    public bool IsCancel { get; set; } = false;
    public bool IsFree { get; set; } = false;    
    public bool IsFinish { get; set; } = false;    
}

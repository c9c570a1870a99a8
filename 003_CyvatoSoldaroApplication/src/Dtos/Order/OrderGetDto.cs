/*
 * Returns an order's editable fields for reading back. They are service categories, urgency,
 * channel, notes, district, visit date, and both discount amounts with one DiscountType and its
 * display name. The agent comes through AgentCodeNavigation.
 */
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Core.Entities.Order;
using Microsoft.AspNetCore.Components.Forms;
using System;
using System.Collections.Generic;

namespace Cyvato.Soldaro.Application.Dtos.Order;

public class OrderGetDto
{
    public int OrderCode { get; set; }
    public List<int> ServiceCategoryCode { get; set; } = new();
    public bool IsUrgent { get; set; }
    public int ChannelCode { get; set; }
    public string Notes { get; set; } = "";
    public int? DistrictCode { get; set; }
    public DateTime VisitDate { get; set; }                       
    public decimal? DiscountAmount { get; set; }                       
    public decimal? DiscountAmountAdd { get; set; }                       
    /// <summary>
    /// Defaults to Cost. DiscountTypeName is a separate string and is not derived from it here.
    /// </summary>
    public DiscountType DiscountType { get; set; } = DiscountType.Cost;
    public string? DiscountTypeName { get; set; }
    public AgentEditDto? AgentCodeNavigation { get; set; }
}

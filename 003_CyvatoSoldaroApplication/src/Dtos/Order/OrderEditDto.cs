/*
 * Carries an order edit from the client. It holds service categories, city, district, visit date,
 * status flags, channel and pending code. It also holds two discounts, each with its own type and
 * percentage flag, and the agent with nested payments, services, teams and locations.
 */
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Core.Dtos.Helper;
using Cyvato.Soldaro.Core.Entities.Order;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Net.Sockets;

namespace Cyvato.Soldaro.Application.Dtos.Order;

public class OrderEditDto
{
    public int OrderCode { get; set; }
    public List<int> ServiceCategoryCode { get; set; } = new();
    public int CityCode { get; set; }
    public string Notes { get; set; } = "";
    public bool IsPrecentage { get; set; }

    public bool IsPrecentageAdd { get; set; }                  
    /// <summary>
    /// Both discount types default to Cost when the request leaves them out.
    /// </summary>
    public DiscountType DiscountType { get; set; } = DiscountType.Cost;

    public DiscountType DiscountTypeAdd { get; set; } = DiscountType.Cost;
    public bool IsUrgent { get; set; }
    public bool IsFree { get; set; }
    public bool IsReopen { get; set; }
    public bool IsFinish { get; set; }
    public bool IsConfirmed { get; set; }
    public int ChannelCode { get; set; }
    public int? PendingCode { get; set; }
    public int? DistrictCode { get; set; }
    public DateTime? VisitDate { get; set; }
    /// <summary>
    /// The ModelBinder attribute makes ASP.NET Core bind this property with
    /// InvariantDecimalModelBinder instead of the default decimal binder. DiscountAmountAdd below
    /// uses the same binder.
    /// </summary>
    [ModelBinder(BinderType = typeof(InvariantDecimalModelBinder))]
    public decimal? DiscountAmount { get; set; }

    [ModelBinder(BinderType = typeof(InvariantDecimalModelBinder))]
    public decimal? DiscountAmountAdd { get; set; }      
    public AgentEditDto? Agent { get; set; }
    /// <summary>
    /// All nested lists start empty through new(), so a request that omits them gives empty lists,
    /// not null.
    /// </summary>
    public List<OrderPaymentEditDto> OrderPayments { get; set; } = new();
    public List<OrderServiceEditDto> OrderServices { get; set; } = new();
    public List<OrderTeamEditDto> OrderTeams { get; set; } = new();
    public List<OrderLocationEditDto> OrderLocations { get; set; } = new();
    public List<AgentLocationDto> Locations { get; set; } = new();
}

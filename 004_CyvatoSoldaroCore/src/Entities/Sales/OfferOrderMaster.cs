using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Entities.Stores;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Sales;
/// <summary>
/// Offer sent to a client, possibly created from a sales request or a visit, and later assigned a
/// truck, driver and store.
/// </summary>
[Table("OfferOrderMasters", Schema = "Sales")]
public class OfferOrderMaster : BaseEntity
{
    /// <summary>
    /// Starts at one, not zero, until the lines set the real total.
    /// </summary>
    public decimal TotalQuantity { get; set; } = 1;
    public int ClientId { get; set; }
    public int? ClientLocationId { get; set; }
    public DateTime ClientVisitDate { get; set; }
    public DateTime? AcutalVisitDate { get; set; }
    public decimal TotalDiscount { get; set; } = 0;
    public decimal TotalAddDiscount { get; set; } = 0;
    public decimal TotalTax { get; set; } = 0;
    /// <summary>
    /// VAT defaults to 15 and is read as a percent; for example, 15 on 200 before VAT gives 30 tax
    /// and 230 net.
    /// </summary>
    public decimal VAT { get; set; } = 15;
    /// <summary>
    /// Sets how TotalAddDiscount is applied: as a percent or a fixed amount.
    /// </summary>
    public DiscountType TotalAddDiscountType { get; set; }
    public decimal TotalPriceBeforVAT { get; set; }
    public decimal NetPrice { get; set; }
    public string? Notes { get; set; }
    public string? Terms { get; set; }
    /// <summary>
    /// New offers start as Pending; status changes are kept in OfferOrderHistory.
    /// </summary>
    public OfferOrderStatus OfferOrderStatus { get; set; } = OfferOrderStatus.Pending;
    public int? CancelReasonId { get; set; }
    /// <summary>
    /// Sales person and driver both point to TbEmployee, while TruckDriver here is an employee
    /// rather than the TruckDriver entity.
    /// </summary>
    public int? SalsePersonId { get; set; }
    public int? SalesRequestMasterId { get; set; }
    public int? VisitId { get; set; }
    public TbEmployee SalsePerson { get; set; }
    public virtual List<OfferOrderDetail>? OfferOrderDetails { get; set; }
    public virtual List<OfferOrderApproval>? OfferOrderApprovals { get; set; }
    public virtual TbAgent Client { get; set; }
    public virtual TbAgentLocation ClientLocation { get; set; }
    public virtual TbCancelReason CancelReason { get; set; }
    public virtual SalesRequestMaster SalesRequestMaster { get; set; }
    public virtual RepresentativeVisitPlanDetail Visit { get; set; }
    /// <summary>
    /// Message about a quantity change, with DateChangeQuantityMessage recording when it was set.
    /// </summary>
    public string? ChangeQuantityMessage { get; set; }
    public DateTime? DateChangeQuantityMessage { get; set; }
    public int? ShippingTruckId { get; set; }
    public ShippingTruck ShippingTruck { get; set; }
    public int? TruckDriverId { get; set; }
    public TbEmployee TruckDriver { get; set; }
    public int? StoreId { get; set; }
    public Store Store { get; set; }
    /// <summary>
    /// Offers start as waiting for a truck until one is assigned.
    /// </summary>
    public TrunckStatus TrunckStatus { get; set; } = TrunckStatus.WaitTrunk;
    public DeliveryType DeliveryType { get; set; }
}

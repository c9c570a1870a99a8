using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Sales;
/// <summary>
/// Order received from an accepted offer, with delivery date, totals, truck and driver.
/// </summary>
[Table("SalesOrderReceivedMaster", Schema = "Sales")]
public class SalesOrderReceivedMaster : BaseEntity
{
    /// <summary>
    /// Starts at one, not zero, until the lines set the real total.
    /// </summary>
    public decimal TotalQuantity { get; set; } = 1;
    public DateTime DeliveryDate { get; set; }
    public decimal TotalDiscount { get; set; } = 0;
    public decimal TotalAddDiscount { get; set; } = 0;
    /// <summary>
    /// VAT defaults to 15 percent; for example, 100 before VAT gives 115 net.
    /// </summary>
    public decimal VAT { get; set; } = 15;
    public DiscountType TotalAddDiscountType { get; set; }
    public decimal TotalPriceBeforVAT { get; set; }
    public decimal NetPrice { get; set; }
    public string? Notes { get; set; }
    public string? Terms { get; set; }
    /// <summary>
    /// Required link, so every received order must belong to an offer.
    /// </summary>
    public int OfferOrderMasterId { get; set; }
    public int? ClientLocationId { get; set; }
    public OfferOrderMaster OfferOrderMaster { get; set; }
    public virtual TbAgentLocation ClientLocation { get; set; }
    public virtual List<SalesOrderReceivedDetail> Details { get; set; }
    public int? ShippingTruckId { get; set; }
    public ShippingTruck ShippingTruck { get; set; }
    /// <summary>
    /// No default here, unlike the offer, so it starts at the enum's zero value.
    /// </summary>
    public TrunckStatus TrunckStatus { get; set; }
    public int? TruckDriverId { get; set; }
    public TbEmployee TruckDriver { get; set; }
}

/*
 * Maps Sales.OfferOrderShippingTruckMasters, which assigns a ShippingTruck, a driver and a visit
 * date to one OfferOrderMaster, with optional notes.
 */
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Order;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Sales;
[Table("OfferOrderShippingTruckMasters", Schema = "Sales")]
public class OfferOrderShippingTruckMaster : BaseEntity
{
    public int ShippingTruckId { get; set; }
    public ShippingTruck ShippingTruck { get; set; }
    /// <summary>
    /// This refers to the TruckDriver entity, whereas OfferOrderMaster.TruckDriver is a TbEmployee,
    /// so the two driver ids are not interchangeable.
    /// </summary>
    public int TruckDriverId { get; set; }
    public TruckDriver TruckDriver { get; set; }
    public DateTime VisitDate { get; set; }
    public int OfferOrderMasterId { get; set; }
    public OfferOrderMaster OfferOrderMaster { get; set; }
    public string? Notes { get; set; }
}

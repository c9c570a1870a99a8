/*
 * Maps Sales.ShippingTrucks: a named truck with a number, an active flag and a required TbEmployee
 * driver. Capacities holds per-unit limits, Cities the linked cities, and OfferOrders the offer
 * orders assigned to it.
 */
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Entities.Order;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Sales;
[Table("ShippingTrucks", Schema = "Sales")]
public class ShippingTruck : BaseEntity
{
    public string Name { get; set; }
    public string TruckNumber { get; set; }
    public bool IsActive { get; set; }
    public int TruckDriverId { get; set; }
    public TbEmployee TruckDriver { get; set; }
    public List<ShippingTruckUnit>? Capacities { get; set; }
    public List<ShippingTruckCity>? Cities { get; set; }
    public List<OfferOrderMaster>? OfferOrders { get; set; }
}

/*
 * Holds a truck's Capacity for one Unit. Each row links a ShippingTruck and a Unit by id and has
 * no separate identifier.
 */
using Cyvato.Soldaro.Core.Entities.Stores;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Sales;
[Table("ShippingTruckUnits", Schema = "Sales")]
public class ShippingTruckUnit
{
    public int ShippingTruckId { get; set; }
    public int UnitId { get; set; }
    public decimal Capacity { get; set; }

    public ShippingTruck ShippingTruck { get; set; }
    public Unit Unit { get; set; }
}

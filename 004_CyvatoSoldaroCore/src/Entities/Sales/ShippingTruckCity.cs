/*
 * A join row linking one ShippingTruck to one TbCity by their ids. It has no base class and no
 * identifier of its own.
 */
using Cyvato.Soldaro.Core.Entities.Lookup;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Sales;
[Table("ShippingTruckCities", Schema = "Sales")]
public class ShippingTruckCity
{
    public int ShippingTruckId { get; set; }
    public int CityId { get; set; }
    public ShippingTruck ShippingTruck { get; set; }
    public TbCity City { get; set; }
}

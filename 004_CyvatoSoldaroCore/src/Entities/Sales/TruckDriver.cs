/*
 * Maps Sales.TruckDriveres: a driver record with a name, a license number and an active flag, used
 * by OfferOrderShippingTruckMaster.
 */
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Lookup;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Sales;
[Table("TruckDriveres", Schema = "Sales")]
public class TruckDriver : BaseEntity
{
    public string Name { get; set; }
    public string LicenseNumber { get; set; }
    public bool IsActive { get; set; }

}

/*
 * Maps Sales.OfferOrderShippingTruckDetails: the quantity of one OfferOrderDetail assigned to an
 * OfferOrderShippingTruckMaster, measured in a given StoreItemUnit.
 */
using Core.Common;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Entities.Stores;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Sales;
[Table("OfferOrderShippingTruckDetails", Schema = "Sales")]
public class OfferOrderShippingTruckDetail : BaseId
{

    /// <summary>
    /// All three foreign keys are plain ints, so each row needs a master, a detail line and a store
    /// item unit.
    /// </summary>
    public int OfferOrderShippingTruckMasterId { get; set; }
    public OfferOrderShippingTruckMaster OfferOrderShippingTruckMaster { get; set; }
    public int OfferOrderDetailId { get; set; }
    public OfferOrderDetail OfferOrderDetail { get; set; }
    public virtual int StoreItemUnitId { get; set; }
    public virtual StoreItemUnit StoreItemUnit { get; set; }
    public decimal Quantity { get; set; }
}

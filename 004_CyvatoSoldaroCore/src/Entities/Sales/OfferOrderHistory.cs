/*
 * Maps Sales.OfferOrderHistories. Each row links to one offer order through OfferOrderId and holds
 * an old and a new OfferOrderStatus.
 */
using Cyvato.Soldaro.Core.Common;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Sales;

[Table("OfferOrderHistories", Schema = "Sales")]
public class OfferOrderHistory : BaseEntity
{
    public int OfferOrderId { get; set; }
    public OfferOrderStatus OldStatus { get; set; }
    public OfferOrderStatus NewStatus { get; set; }
    public virtual OfferOrderMaster OfferOrder { get; set; }
}

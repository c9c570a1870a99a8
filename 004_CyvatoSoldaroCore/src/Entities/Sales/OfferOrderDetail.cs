/*
 * Maps one item line of an offer order in Sales.OfferOrderDetails: the item and unit, quantities
 * at three stages, price, discount and a free flag.
 */
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Entities.Stores;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Sales;
[Table("OfferOrderDetails", Schema = "Sales")]
public class OfferOrderDetail : BaseEntity
{
    public int ItemId { get; set; }
    /// <summary>
    /// These are three independent quantity columns, and the class enforces no relation between
    /// them.
    /// </summary>
    public decimal ClientQuantity { get; set; }
    public decimal ApprovedQuantity { get; set; }
    public decimal DeliveryQuantity { get; set; }
    public decimal Price { get; set; }
    public decimal Discount { get; set; }
    public DiscountType DiscountType { get; set; }
    public int OfferOrderMasterId { get; set; }
    public virtual int UnitId { get; set; }
    public virtual Unit Unit { get; set; }
    public virtual TbService Item { get; set; }
    public virtual OfferOrderMaster OfferOrderMaster { get; set; }
    public bool IsFree { get; set; }
    /// <summary>
    /// OriginalPrice is stored beside Price, so a line keeps both values. IsFree is a separate
    /// flag, and nothing here forces Price to zero when it is set.
    /// </summary>
    public decimal OriginalPrice { get; set; }
}

/*
 * Maps one item line of Sales.SalesRequestDetails for a SalesRequestMaster. Its fields match
 * OfferOrderDetail: client, approved and delivery quantities, price, discount and a free flag.
 */
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Entities.Stores;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Sales;
[Table("SalesRequestDetails", Schema = "Sales")]
public class SalesRequestDetail : BaseEntity
{
    public int ItemId { get; set; }
    public decimal ClientQuantity { get; set; }
    public decimal ApprovedQuantity { get; set; }
    public decimal DeliveryQuantity { get; set; }
    public decimal Price { get; set; }
    public decimal Discount { get; set; }
    public DiscountType DiscountType { get; set; }
    public int SalesRequestMasterId { get; set; }
    /// <summary>
    /// UnitId and the navigations are virtual so EF Core lazy-loading proxies can override them
    /// when that feature is enabled.
    /// </summary>
    public virtual int UnitId { get; set; }
    public virtual Unit Unit { get; set; }
    public virtual TbService Item { get; set; }
    public virtual SalesRequestMaster SalesRequestMaster { get; set; }
    public bool IsFree { get; set; }
    public decimal OriginalPrice { get; set; }
}

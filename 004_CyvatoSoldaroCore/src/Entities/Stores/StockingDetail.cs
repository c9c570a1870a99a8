/*
 * One line of a stocking in Store.StockingDetails: it records StockingQuantity beside
 * StoreItemQuantity for one store item, both decimals while StoreItem.Quantity is an int, and
 * belongs to a StockingMaster through StockingMasterId.
 */
using Cyvato.Soldaro.Core.Common;

using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Stores
{
    [Table("StockingDetails", Schema = "Store")]
    public class StockingDetail : BaseEntity
    {
        public int StoreItemId { get; set; }

        public decimal StockingQuantity { get; set; }

        public decimal StoreItemQuantity { get; set; }

        public string? Note { get; set; }

        public int StockingMasterId { get; set; }

        //Navigation property

        public StoreItem StoreItem { get; set; }

        public StockingMaster StockingMaster { get; set; }
    }
}

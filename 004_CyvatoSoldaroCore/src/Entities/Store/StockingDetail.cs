/*
 * Maps one line of a stocking session to Store.StockingDetails. Each line pairs a store item with
 * two decimal quantities and a note, under one StockingMaster.
 */
using Cyvato.Soldaro.Core.Common;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Store
{
    [Table("StockingDetails", Schema = "Store")]
    public class StockingDetail: BaseEntity
    {
        public int StoreItemId { get; set; }
        public decimal StockingQuantity { get; set; }
        public decimal StoreItemQuantity { get; set; }
        /// <summary>
        /// Declared non-nullable, so every line must carry a note.
        /// </summary>
        public string Note { get; set; } = null!;
        public int StockingMasterId { get; set; }
        public StoreItem StoreItem { get; set; } = null!;
        public StockingMaster StockingMaster { get; set; } = null!;
    }
}

/*
 * Header of a stocking in Store.StockingMasters with a date, a note and a status that starts as
 * StockingStatus.open; its StockingDetails list starts empty, so lines can be added to a new
 * header directly.
 */
using Cyvato.Soldaro.Core.Common;

using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Stores
{
    [Table("StockingMasters", Schema = "Store")]
    public class StockingMaster : BaseEntity
    {
        public DateTime Date { get; set; }

        public string? Note { get; set; }

        public StockingStatus StockingStatus { get; set; } = StockingStatus.open;

        //Navigation property

        public virtual ICollection<StockingDetail> StockingDetails { get; set; } = new List<StockingDetail>();
    }
}

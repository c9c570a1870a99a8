/*
 * Defines a stocking session header in Store.StockingMasters, with a date, a note, an open or
 * close status and its detail lines.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Cyvato.Soldaro.Core.Common;

namespace Cyvato.Soldaro.Core.Entities.Store
{
    public enum StockingStatus
    {
        open=1,
        close=2
    }
    [Table("StockingMasters", Schema = "Store")]
    public class StockingMaster : BaseEntity
    {
        public DateTime Date { get; set; }
        public string Note { get; set; } = null!;
        /// <summary>
        /// New sessions start open, and the enum has no member for 0.
        /// </summary>
        public StockingStatus StockingStatus { get; set; } = StockingStatus.open;
        public virtual ICollection<StockingDetail> StockingDetails { get; set; }= new List<StockingDetail>();
    }

   
}

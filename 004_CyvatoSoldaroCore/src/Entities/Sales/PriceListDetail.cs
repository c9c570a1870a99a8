/*
 * Maps Finance.PriceListDetails: the price of one item in one unit within a PriceListMaster. It
 * derives from BaseId.
 */
using Core.Common;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Entities.Stores;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Sales
{
    [Table("PriceListDetails", Schema = "Finance")]
    public class PriceListDetail : BaseId
    {
        public int UnitId { get; set; }
        public Unit Unit { get; set; }
        public int ItemId { get; set; }
        public TbService Item { get; set; }
        /// <summary>
        /// Each row keeps both ItemPrice and Price, and the class does not compute one from the
        /// other.
        /// </summary>
        public decimal ItemPrice { get; set; }
        public decimal Price { get; set; }
        public int PriceListMasterId { get; set; }
        public PriceListMaster PriceListMaster { get; set; }
    }
}

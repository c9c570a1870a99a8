/*
 * An item held in one store through StoreId, with names, a whole-number Quantity and
 * MinimumQuantity, an optional image and an optional item group. Its unit conversions sit in
 * StoreItemUnits, which is not initialised and so is null on a new instance.
 */
using Cyvato.Soldaro.Core.Common;

using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Stores
{
    [Table("StoreItems", Schema = "Store")]
    public class StoreItem : BaseEntity
    {
        public string NameAr { get; set; }

        public string NameEn { get; set; }

        public int MinimumQuantity { get; set; }

        public int Quantity { get; set; }

        public string? ImagePath { get; set; }

        public int StoreId { get; set; }

        //Navigation property
        public virtual Store Store { get; set; }

        public virtual List<StoreItemUnit> StoreItemUnits { get; set; }

        public int? ItemGroupId { get; set; }

        public virtual ItemGroup ItemGroup { get; set; }
    }
}

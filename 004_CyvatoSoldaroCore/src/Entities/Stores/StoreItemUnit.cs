/*
 * Relates a large unit to a small unit for one store item through ConversionFactor, which defaults
 * to 1, so the pair counts as equal until another factor is set. Being an int, the factor cannot
 * hold fractional conversions.
 */
using Cyvato.Soldaro.Core.Common;

using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Stores
{
    [Table("StoreItemUnit", Schema = "Store")]
    public class StoreItemUnit : BaseEntity
    {
        public int StoreItemId { get; set; }

        public int LargeUnitId { get; set; }

        public int SmallUnitId { get; set; }

        public int ConversionFactor { get; set; } = 1;

        //Navigation property
        public Unit LargeUnit { get; set; }

        public Unit SmallUnit { get; set; }

        public StoreItem StoreItem { get; set; }
    }
}

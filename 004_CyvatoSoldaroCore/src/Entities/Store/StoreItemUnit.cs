using Cyvato.Soldaro.Core.Common;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Store;

[Table("StoreItemUnit", Schema = "Store")]
public class StoreItemUnit : BaseEntity
{
    public int StoreItemId { get; set; } // مفتاح خارجي للعنصر (Foreign Key)

    public int LargeUnitId { get; set; } // مفتاح خارجي للوحدة الكبرى (Foreign Key)
    public int SmallUnitId { get; set; } // مفتاح خارجي للوحدة الصغرى (Foreign Key)

    /// <summary>
    /// Number of small units in one large unit, for example 12 pieces in one box; defaults to 1,
    /// meaning both units are equal.
    /// </summary>
    public int ConversionFactor { get; set; } = 1;

    public Unit LargeUnit { get; set; } = null!;
    public Unit SmallUnit { get; set; } = null!;
    public StoreItem StoreItem { get; set; } = null!;
}

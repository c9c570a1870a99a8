/*
 * Maps an item held in one store, with bilingual names, integer stock and minimum quantities, an
 * optional image path and an optional item group.
 */
using Cyvato.Soldaro.Core.Common;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Store;

[Table("StoreItems", Schema = "Store")]
public class StoreItem : BaseEntity
{
    public string NameAr { get; set; } = null!;
    public string NameEn { get; set; } = null!;
    public int MinimumQuantity { get; set; }
    public int Quantity { get; set; }
    public string? ImagePath { get; set; }

    public int StoreId { get; set; }

    public virtual Store Store { get; set; } = null!;
    public virtual List<StoreItemUnit> StoreItemUnits { get; set; } = null!;
    /// <summary>
    /// This key is nullable, so an item can exist without a group.
    /// </summary>
    public int? ItemGroupId { get; set; }
    public virtual ItemGroup ItemGroup { get; set; } = null!;
}

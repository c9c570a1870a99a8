/*
 * Maps a store to Store.Stores, with bilingual names, active and main flags, and the items that
 * point to it through StoreItem.StoreId.
 */
using Cyvato.Soldaro.Core.Common;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Store;

[Table("Stores", Schema = "Store")]
public class Store : BaseEntity
{
    public string NameAr { get; set; } = null!;
    public string NameEn { get; set; } = null!;
    public bool IsActive { get; set; }
    public bool IsMain { get; set; }
    public virtual ICollection<StoreItem> StoreItems { get; set; } = new List<StoreItem>();
}

/*
 * Maps an item group to Store.ItemGroup, with Arabic and English names and an active flag.
 */
using Cyvato.Soldaro.Core.Common;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Store;

[Table("ItemGroup", Schema = "Store")]
public class ItemGroup : BaseEntity
{
    public string NameAr { get; set; } = null!;
    public string NameEn { get; set; } = null!;
    public bool IsActive { get; set; }
}

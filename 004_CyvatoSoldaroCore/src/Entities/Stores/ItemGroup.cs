/*
 * Maps to Store.ItemGroup: a group with NameAr, NameEn and an active flag, which
 * StoreItem.ItemGroupId may point at.
 */
using Cyvato.Soldaro.Core.Common;

using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Stores
{
    [Table("ItemGroup", Schema = "Store")]
    public class ItemGroup : BaseEntity
    {
        public string NameAr { get; set; }

        public string NameEn { get; set; }

        public bool IsActive { get; set; }
    }
}

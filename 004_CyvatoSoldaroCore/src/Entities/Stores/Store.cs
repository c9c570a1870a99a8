/*
 * Maps to Store.Stores: a store with NameAr, NameEn, active and main flags, its items and its
 * employees. Both collections start as empty lists, and nothing here limits how many stores have
 * IsMain set.
 */
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Lookup;

using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Stores
{
    [Table("Stores", Schema = "Store")]
    public class Store : BaseEntity
    {
        public string NameAr { get; set; }

        public string NameEn { get; set; }

        public bool IsActive { get; set; }

        public bool IsMain { get; set; }

        //Nevigation property
        public virtual ICollection<StoreItem> StoreItems { get; set; } = new List<StoreItem>();

        public virtual ICollection<TbEmployee> Employees { get; set; } = new List<TbEmployee>();
    }
}

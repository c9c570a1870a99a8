/*
 * Maps to Store.Units: a unit with NameAr, NameEn and an active flag, which StoreItemUnit uses as
 * either its large or its small unit.
 */
using Cyvato.Soldaro.Core.Common;

using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Stores
{
    [Table("Units", Schema = "Store")]
    public class Unit : BaseEntity
    {
        public string NameAr { get; set; }

        public string NameEn { get; set; }

        public bool IsActive { get; set; }
    }
}

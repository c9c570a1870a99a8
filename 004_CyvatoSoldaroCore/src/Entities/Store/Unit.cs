/*
 * Maps a unit to Store.Units, with bilingual names and an active flag. StoreItemUnit uses it as
 * its large or small unit.
 */
using Cyvato.Soldaro.Core.Common;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Store;

[Table("Units", Schema = "Store")]
public class Unit : BaseEntity
{
    public string NameAr { get; set; } = null!;
    public string NameEn { get; set; } = null!;
    public bool IsActive { get; set; }
}

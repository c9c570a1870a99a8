/*
 * Lookup of named regions in hr.Regions that group cities. Cities has no initializer, so it is
 * null on a new Region until it is set or loaded.
 */
using Cyvato.Soldaro.Core.Common;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace Cyvato.Soldaro.Core.Entities.Lookup;

[Table("Regions", Schema = "hr")]
public class Region : BaseEntity
{
    public string NameAr { get; set; }
    public string NameEn { get; set; }
    public bool IsActive { get; set; }
    public int? ApiId { get; set; }

    public virtual ICollection<TbCity> Cities { get; set; }
}

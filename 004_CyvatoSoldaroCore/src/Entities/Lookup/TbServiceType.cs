/*
 * Lookup of service types with a code, an optional name and notes. TbServices lists the services
 * of a type and starts as an empty list.
 */
using Cyvato.Soldaro.Core.Common;
using System.Collections.Generic;
using System.Linq;

namespace Cyvato.Soldaro.Core.Entities.Lookup;

public partial class TbServiceType : BaseLookupEntity
{
    public int ServiceTypeCode { get; set; }

    public string? ServiceTypeName { get; set; }

    public string? Notes { get; set; }

    public virtual ICollection<TbService> TbServices { get; set; } = new List<TbService>();

}

/*
 * Lookup of order return reasons with a code, an optional name and notes. TbOrders lists the
 * orders that cite the reason and starts as an empty list.
 */
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Order;
using System.Collections.Generic;
using System.Linq;

namespace Cyvato.Soldaro.Core.Entities.Lookup;

public partial class TbReturnReason : BaseLookupEntity
{
    public int ReturnReasonCode { get; set; }

    public string? ReturnReasonName { get; set; }

    public string? Notes { get; set; }

    public virtual ICollection<TbOrder> TbOrders { get; set; } = new List<TbOrder>();


}

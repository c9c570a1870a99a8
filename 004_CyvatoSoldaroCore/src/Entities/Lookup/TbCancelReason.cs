/*
 * Lookup of order cancel reasons, each with a numeric code, an optional name and notes. TbOrders
 * lists the orders that use the reason and starts as an empty list.
 */
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Order;
using System.Collections.Generic;
using System.Linq;

namespace Cyvato.Soldaro.Core.Entities.Lookup;

public partial class TbCancelReason : BaseLookupEntity
{
    public int CancelReasonCode { get; set; }

    public string? CancelReasonName { get; set; }

    public string? Notes { get; set; }

    public virtual ICollection<TbOrder> TbOrders { get; set; } = new List<TbOrder>();
   
}

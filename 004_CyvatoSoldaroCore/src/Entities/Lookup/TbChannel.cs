/*
 * Lookup of channels with a code, name, symbol, site address and notes. The agents and orders that
 * refer to a channel are listed in TbAgents and TbOrders, and both start as empty lists on a new
 * instance.
 */
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Order;
using System.Collections.Generic;
using System.Linq;

namespace Cyvato.Soldaro.Core.Entities.Lookup;

public partial class TbChannel : BaseLookupEntity
{
    public int ChannelCode { get; set; }

    public string? ChannelName { get; set; }
    
    public string? Symbol { get; set; }

    public string? SiteUrl { get; set; }

    public string? Notes { get; set; }

    public virtual ICollection<TbAgent> TbAgents { get; set; } = new List<TbAgent>();

    public virtual ICollection<TbOrder> TbOrders { get; set; } = new List<TbOrder>();
}

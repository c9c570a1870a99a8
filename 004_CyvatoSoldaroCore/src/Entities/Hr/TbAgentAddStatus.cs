/*
 * A lookup of agent add statuses. A TbAgent refers to one through AgentAddStatusCode, and TbAgents
 * lists the agents that use it.
 */
using System.Collections.Generic;

namespace Cyvato.Soldaro.Core.Entities.Hr;

public class TbAgentAddStatus
{
    public int AgentAddStatusCode { get; set; }

    public string AgentAddStatusName { get; set; } = null!;

    public virtual ICollection<TbAgent> TbAgents { get; set; } = new List<TbAgent>();
}

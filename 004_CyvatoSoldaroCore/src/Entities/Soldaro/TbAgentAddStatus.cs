/*
 * Pairs an agent-add status code with its name, and keeps the linked TbAgent records in a
 * collection that starts as an empty list.
 */
using System.Collections.Generic;

namespace Cyvato.Soldaro.Core.Entities.Soldaro;

public class TbAgentAddStatus
{
    public int AgentAddStatusCode { get; set; }

    public string AgentAddStatusName { get; set; } = null!;

    public virtual ICollection<TbAgent> TbAgents { get; set; } = new List<TbAgent>();
}

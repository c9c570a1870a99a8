/*
 * Holds one agent record as plain settable properties: contact details, status flags, audit
 * stamps, a wallet balance, and integer codes that each pair with a navigation property to a
 * status, channel or city object. Collections hold the agent's related records. Nothing here
 * validates or computes values; each property keeps whatever the caller assigns.
 */
using Cyvato.Soldaro.Core.Entities.Lookup;
using System;
using System.Collections.Generic;

namespace Cyvato.Soldaro.Core.Entities.Soldaro;

public class TbAgent
{
    public int AgentCode { get; set; }

    /// <summary>
    /// The null! initializer only silences the nullable warning, so a new instance holds null here
    /// until a value is assigned.
    /// </summary>
    public string AgentName { get; set; } = null!;

    public string Mobile { get; set; } = null!;

    public string Email { get; set; } = null!;

    public int CityCode { get; set; }

    /// <summary>
    /// This is nullable, like ChannelCodeNavigation, so an agent may have no channel.
    /// </summary>
    public int? ChannelCode { get; set; }

    public int AgentAddStatusCode { get; set; }

    public string? Notes { get; set; }

    public bool IsActive { get; set; }

    public bool IsDeleted { get; set; }

    public DateTime CreatedDate { get; set; }

    public DateTime? UpdatedDate { get; set; }

    public int CreatedBy { get; set; }

    public int? UpdatedBy { get; set; }

    public bool IsAgentCare { get; set; }

    public decimal WalletBalance { get; set; }

    public string? GenderName { get; set; }

    public int? Age { get; set; }

    public bool IsDisabled { get; set; }

    public virtual TbAgentAddStatus AgentAddStatusCodeNavigation { get; set; } = null!;

    public virtual TbChannel? ChannelCodeNavigation { get; set; }

    public virtual TbCity CityCodeNavigation { get; set; } = null!;

    /// <summary>
    /// Each collection starts as an empty list, so code can enumerate or add to a new agent's
    /// collections without a null check.
    /// </summary>
    public virtual ICollection<TbAgentCare> TbAgentCares { get; set; } = new List<TbAgentCare>();

    public virtual ICollection<TbAgentCart> TbAgentCarts { get; set; } = new List<TbAgentCart>();

    public virtual ICollection<TbAgentToken> TbAgentTokens { get; set; } = new List<TbAgentToken>();

    public virtual ICollection<TbEvaluation> TbEvaluations { get; set; } = new List<TbEvaluation>();

    public virtual ICollection<TbOrder> TbOrders { get; set; } = new List<TbOrder>();

    public virtual ICollection<TbPending> TbPendings { get; set; } = new List<TbPending>();
}

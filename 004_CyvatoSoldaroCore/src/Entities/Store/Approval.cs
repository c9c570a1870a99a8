using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Stores;

/// <summary>
/// Approval configuration for one transaction type, with the steps that must be passed.
/// </summary>
[Table("ApprovalSettings", Schema = "Approval")]
public class ApprovalSetting : BaseEntity
{
    public int ApprovalTransactionTypeId { get; set; }
    public bool IsHierarchy { get; set; }
    /// <summary>
    /// New settings start unreviewed (PreSteps), not waiting; requests start at WaitingForApproval instead.
    /// </summary>
    public ApprovalStatus Status { get; set; } = ApprovalStatus.PreSteps;

    //Navigation property
    public ApprovalTransactionType ApprovalTransactionType { get; set; } = null!;
    public ICollection<ApprovalSettingStep> ApprovalSettingSteps { get; set; } = new List<ApprovalSettingStep>();
}

[Table("ApprovalSettingSteps", Schema = "Approval")]
public class ApprovalSettingStep : BaseEntity
{
    public int ApprovalSettingId { get; set; }
    public int ApprovalStepId { get; set; }
    public int PositionId { get; set; }
    public ApprovalStatus Status { get; set; } = ApprovalStatus.PreSteps;

    public string? Notes { get; set; }
    public DateTime? ApprovedAt { get; set; }

    //Navigation property
    public ApprovalSetting ApprovalSetting { get; set; } = null!;
    public ApprovalStep ApprovalStep { get; set; } = null!;
    public Position Position { get; set; } = null!;
}

[Table("ApprovalRequests", Schema = "Approval")]
public class ApprovalRequest : BaseEntity
{
    public int? PositionId { get; set; }
    public int ApprovalTransactionTypeId { get; set; }
    public string Details { get; set; } = null!;
    /// <summary>
    /// Id of the record the request is about (sales request, customer request ...), read with Type.
    /// </summary>
    public int? MasterId { get; set; }
    public string? RollbackReason { get; set; }
    /// <summary>
    /// A new request starts as WaitingForApproval, unlike settings and steps which start as PreSteps.
    /// </summary>
    public ApprovalStatus Status { get; set; } = ApprovalStatus.WaitingForApproval;
    public RequestType Type { get; set; }

    //Navigation property
    public Position? Position { get; set; }
    public ApprovalTransactionType ApprovalTransactionType { get; set; } = null!;
    public ICollection<ApprovalRequestStep> ApprovalRequestSteps { get; set; } = new List<ApprovalRequestStep>();
}


[Table("ApprovalRequestSteps", Schema = "Approval")]
public class ApprovalRequestStep : BaseEntity
{
    public int ApprovalRequestId { get; set; }
    /// <summary>
    /// Nullable, so a request step can exist without a configured approval step behind it.
    /// </summary>
    public int? ApprovalStepId { get; set; }
    public int PositionId { get; set; }
    public ApprovalStatus Status { get; set; } = ApprovalStatus.PreSteps;
    public string? Notes { get; set; }
    /// <summary>
    /// Stays null until the step is decided.
    /// </summary>
    public DateTime? ApprovedAt { get; set; }

    //Navigation property
    public ApprovalRequest ApprovalRequest { get; set; } = null!;
    public ApprovalStep? ApprovalStep { get; set; }
    public Position Position { get; set; } = null!;
}


/*
 * Defines two tables in the Approval schema. Each ApprovalStep links one transaction type to one
 * position and carries an integer Order. Each ApprovalTransactionType holds Arabic and English
 * names, an active flag, a request type and a single ApprovalSetting.
 */
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Stores;

[Table("ApprovalSteps", Schema = "Approval")]
public class ApprovalStep : BaseEntity
{
    public int ApprovalTransactionTypeId { get; set; }
    public int Order { get; set; }
    public int PositionId { get; set; }

    //Navigation property
    public ApprovalTransactionType ApprovalTransactionType { get; set; } = null!;
    public Position Position { get; set; } = null!;
}


[Table("ApprovalTransactionTypes", Schema = "Approval")]
public class ApprovalTransactionType : BaseEntity
{
    public string NameAr { get; set; } = null!;
    public string NameEn { get; set; } = null!;
    public bool IsActive { get; set; }
    /// <summary>
    /// This is the same RequestType enum that ApprovalRequest.Type uses.
    /// </summary>
    public RequestType Type { get; set; }

    //Navigation property
    public ApprovalSetting ApprovalSetting { get; set; } = null!;
}

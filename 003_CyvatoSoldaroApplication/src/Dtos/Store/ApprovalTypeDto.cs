/*
 * Gives the read shape of an approval type, which includes the trace fields from
 * BaseEntityGetTrace, and an edit shape with a nullable Id.
 */
using Core.Common;
using Cyvato.Soldaro.Core.Common;

namespace Cyvato.Soldaro.Application.Dtos.Store;

public class ApprovalTypeDto : BaseEntityGetTrace
{
    public string? NameAr { get; set; }
    public string? NameEn { get; set; }
    public bool IsActive { get; set; }
}

public class EditApprovalTypeDto : IBaseIdNullable
{
    public int? Id { get; set; }
    public string? NameAr { get; set; }
    public string? NameEn { get; set; }
    public bool IsActive { get; set; }
}

/*
 * Holds the shapes for creating approval requests and for reading, editing and creating their
 * steps.
 */
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Stores;

namespace Cyvato.Soldaro.Application.Dtos.Store;


/// <summary>
/// Steps starts as an empty list, so a request with no steps sent serialises without a null list.
/// </summary>
public class CreateApprovalRequestDto : IBaseIdNullable
{
    public int? Id { get; set; }
    public int ApprovalTypeId { get; set; }
    public string? Title { get; set; }
    public bool IsManual { get; set; }
    public List<CreateApprovalRequestStepDto> Steps { get; set; } = new();
}

/// <summary>
/// This is the read view of a step, so it adds the resolved user name, the status and its display
/// name, and the approval time.
/// </summary>
public class ApprovalRequestStepDto
{
    public int StepOrder { get; set; }
    public int ApproverUserId { get; set; }
    public string? ApproverUserName { get; set; }
    public ApprovalStatus Status { get; set; }
    public string? StatusName { get; set; }
    public string? Notes { get; set; }
    public DateTime? ApprovedAt { get; set; }
}
public class EditApprovalRequestStepDto
{
    public int? Id { get; set; }
    public int StepOrder { get; set; }
    public int DepartmentId { get; set; }
    public int ApproverUserId { get; set; }
    public string? Notes { get; set; }
}
/// <summary>
/// Unlike the edit shape, a created step carries no Notes.
/// </summary>
public class CreateApprovalRequestStepDto
{
    public int? Id { get; set; }
    public int StepOrder { get; set; }
    public int DepartmentId { get; set; }
    public int ApproverUserId { get; set; }
}

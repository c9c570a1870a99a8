/*
 * Step inputs for approval settings. Both classes give a step order, department and position. The
 * edit form adds a nullable ApprovalStepId and optional notes; EditApprovalSettingDto uses the
 * edit form, while CreateApprovalSettingDto uses the create form.
 */
using Core.Common;
using Cyvato.Soldaro.Core.Entities.Stores;

namespace Cyvato.Soldaro.Application.Dtos.Store
{
    public class EditApprovalSettingStepDto
    {
        public int? Id { get; set; }
        public int? ApprovalStepId { get; set; }
        public int StepOrder { get; set; }
        public int DepartmentId { get; set; }
        public int PositionId { get; set; }
        public string? Notes { get; set; }
    }
    public class CreateApprovalSettingStepDto
    {
        public int? Id { get; set; }
        public int StepOrder { get; set; }
        public int DepartmentId { get; set; }
        public int PositionId { get; set; }
    }
}

/*
 * Read shape for one configured approval step, giving its order, status, notes, approval time,
 * department and position Ids, and names. Unlike ApprovalRequestStepByIdDto, it has no Id and no
 * employee name, and it adds PositionName and PositionNameAr.
 */
using Core.Common;
using Cyvato.Soldaro.Core.Entities.Stores;
using System;

namespace Cyvato.Soldaro.Application.Dtos.Store
{
    public class ApprovalSettingStepByIdDto
    {
        public int StepOrder { get; set; }
        public ApprovalStatus Status { get; set; }
        public string StatusName { get; set; }
        public string Notes { get; set; }
        public int ApprovalStepId { get; set; }
        public DateTime? ApprovedAt { get; set; }
        public int DepartmentId { get; set; }
        public int PositionId { get; set; }
        public string NameEn { get; set; }
        public string NameAr { get; set; }
        public string PositionName { get; set; }
        public string PositionNameAr { get; set; }
    }
}

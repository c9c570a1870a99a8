/*
 * Read shape for one approval request fetched by Id. The master carries the transaction type, the
 * status with its name, the request type with its text and an optional MasterId. It holds its
 * steps as ApprovalRequestStepByIdDto rows.
 */
using Core.Common;
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;
using Cyvato.Soldaro.Core.Entities.Stores;
using System;
using System.Collections.Generic;

namespace Cyvato.Soldaro.Application.Dtos.Store
{
    public class ApprovalRequestByIdDto : BaseId
    {
        public string? ApprovalTransactionTypeNameAr { get; set; }
        public int ApprovalTransactionTypeId { get; set; }
        public ApprovalStatus Status { get; set; }
        public string StatusName { get; set; }
        public int? MasterId { get; set; }
        public RequestType Type { get; set; }
        public string TypeValue { get; set; }
        public List<ApprovalRequestStepByIdDto> ApprovalRequestSteps { get; set; }

    }
    public class ApprovalRequestStepByIdDto
    {
        public int Id { get; set; }
        /// <summary>
        /// StepOrder is a plain int, and this class neither sorts nor checks it, so the list order
        /// is whatever the code that fills it produces.
        /// </summary>
        public int StepOrder { get; set; }
        public ApprovalStatus Status { get; set; }
        public string StatusName { get; set; }
        public string Notes { get; set; }
        public int ApprovalStepId { get; set; }
        /// <summary>
        /// Nullable, so a step can be returned without an ApprovedAt time.
        /// </summary>
        public DateTime? ApprovedAt { get; set; }
        public string EmployeeName { get; set; }
        public int DepartmentId { get; set; }
        public int PositionId { get; set; }
        public string NameEn { get; set; }
        public string NameAr { get; set; }
        public string Name { get; set; }
    }
}

/*
 * Read shapes for approval settings. ApprovalSettingDto is the list row built on
 * BaseEntityGetTrace. ApprovalSettingByIdDto repeats the same fields without that base and adds a
 * list of ApprovalSettingStepByIdDto steps.
 */
using Core.Common;
using Cyvato.Soldaro.Core.Entities.Stores;
using System.Collections.Generic;

namespace Cyvato.Soldaro.Application.Dtos.Store
{
    public class ApprovalSettingDto: BaseEntityGetTrace
    {
        public string ApprovalTransactionTypeNameEn { get; set; }
        public string ApprovalTransactionTypeNameAr { get; set; }
        public int ApprovalTransactionTypeId { get; set; }
        /// <summary>
        /// IsHierarchy is a non-nullable bool here, so it reads false when nothing sets it.
        /// </summary>
        public bool IsHierarchy { get; set; }
        public ApprovalStatus Status { get; set; }
        public string StatusName { get; set; }
    }
    public class ApprovalSettingByIdDto
    {
        public string ApprovalTransactionTypeNameEn { get; set; }
        public string ApprovalTransactionTypeNameAr { get; set; }
        public int ApprovalTransactionTypeId { get; set; }
        public bool IsHierarchy { get; set; }
        public ApprovalStatus Status { get; set; }
        public string StatusName { get; set; }
        public List<ApprovalSettingStepByIdDto> ApprovalSettingSteps { get; set; }
    }
}

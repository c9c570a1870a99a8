/*
 * Input for editing an approval setting. IsHierarchy is nullable here, unlike in
 * CreateApprovalSettingDto, and Steps starts as an empty list.
 */
using Core.Common;
using Cyvato.Soldaro.Core.Common;
namespace Cyvato.Soldaro.Application.Dtos.Store
{
    public class EditApprovalSettingDto : IBaseIdNullable
    {
        public int? Id { get; set; }
        public bool? IsHierarchy { get; set; }
        public int ApprovalTransactionTypeId { get; set; }
        public List<EditApprovalSettingStepDto> Steps { get; set; } = new List<EditApprovalSettingStepDto>();
    }
}

/*
 * Input for creating an approval setting: the transaction type, the hierarchy flag and a Steps
 * list. Steps starts empty rather than null when no steps are sent.
 */
using Core.Common;
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Stores;
using System.Collections.Generic;

namespace Cyvato.Soldaro.Application.Dtos.Store
{
    public class CreateApprovalSettingDto: IBaseIdNullable
    {
        public int? Id { get; set; }
        public int ApprovalTransactionTypeId { get; set; }
        public bool IsHierarchy { get; set; }
        public List<CreateApprovalSettingStepDto> Steps { get; set; } = new List<CreateApprovalSettingStepDto>();
    }
}

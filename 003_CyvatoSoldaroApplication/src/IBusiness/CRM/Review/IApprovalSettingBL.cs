/*
 * Approval setting contract adding dedicated create and edit calls to the shared entity
 * operations.
 */
using Cyvato.Soldaro.Application.Dtos.Store;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Stores;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Application.IBusiness.CRM.Review
{
    public interface IApprovalSettingBL : IEntitiesBusinessCommon<ApprovalSetting, ApprovalSettingDto, EditApprovalSettingDto, ApprovalSettingParam>
    {
        /// <summary>
        /// Creation takes CreateApprovalSettingDto, a different type from the
        /// EditApprovalSettingDto used for editing.
        /// </summary>
        Task<GeneralResponse> CreateApprovalSettingAsync(CreateApprovalSettingDto requestDto);
        /// <summary>
        /// The id travels separately from the DTO.
        /// </summary>
        Task<GeneralResponse> EditApprovalSettingAsync(int id, EditApprovalSettingDto requestDto);
        GeneralResponse GetById(int id);
    }
}

/*
 * Extends the shared entity business contract for GeneralSetting, typed with its get and edit DTOs
 * and PaginationParam, and adds three parameterless setting queries that return GeneralResponse.
 */
using Application.Common.Pagination;
using Cyvato.Soldaro.Application.Dtos.BasicData;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.BasicData;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Application.IBusiness.BasicData
{
    public interface IGeneralSettingBL : IEntitiesBusinessCommon<GeneralSetting, GeneralSettingGetDto, GeneralSettingEditDto, PaginationParam>
    {
        Task<GeneralResponse> GetSetting();
        Task<GeneralResponse> GetSpecificSetting();
        Task<GeneralResponse> GetSettingTask();
    }
}

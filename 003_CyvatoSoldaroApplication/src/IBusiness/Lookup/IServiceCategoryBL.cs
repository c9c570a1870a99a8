/*
 * Builds on the generic lookup contract for TbServiceCategory, filtered by ServiceDtoParam, and
 * adds a lookup and a category listing by type.
 */
using Cyvato.Soldaro.Application.Dtos.Lookup;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Lookup;

namespace Cyvato.Soldaro.Application.IBusiness.Lookup;

public interface IServiceCategoryBL : ILookUpBusinessCommon<TbServiceCategory,
                                                            ServiceCategoryDto,
                                                            ServiceCategoryEditDto,
                                                            ServiceDtoParam>
{
    Task<GeneralResponse> ServiceCategoryLookUp();
    /// <summary>
    /// Omitting the argument gives isStore = true.
    /// </summary>
    Task<GeneralResponse> GetServiceCategoryByType(bool isStore = true);
}

/*
 * Builds on the generic lookup contract for TbCity with plain paging and adds an async drop-down
 * listing.
 */
using Application.Common.Pagination;
using Cyvato.Soldaro.Application.Dtos.Lookup;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Lookup;
using System.Threading.Tasks;

namespace Cyvato.Soldaro.Application.IBusiness.Lookup;

/// <summary>
/// Uses ILookUpBusinessCommon, a different base from the entity contracts elsewhere.
/// </summary>
public interface ICityBL : ILookUpBusinessCommon<TbCity, CityDto, CityEditDto, PaginationParam>
{
    Task<GeneralResponse> GetAllDropDown();
}

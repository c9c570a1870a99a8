/*
 * Extends the shared generic entity contract for Unit, typed with its DTO, edit DTO and parameter
 * types, and adds one async list call.
 */
using Application.Common.Pagination;
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Stores;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Application.IBusiness.Hr;

public interface IUnitBL : IEntitiesBusinessCommon<Unit, UnitDto, EditUnitDto, UnitParam>
{
    Task<GeneralResponse> UnitList();
}

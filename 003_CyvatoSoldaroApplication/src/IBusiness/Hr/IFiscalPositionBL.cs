/*
 * Extends the shared generic entity contract for FiscalPosition, typed with its DTO, edit DTO and
 * parameter types, and adds one async listing call.
 */
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Application.IBusiness.Hr;

public interface IFiscalPositionBL : IEntitiesBusinessCommon<FiscalPosition, FiscalPositionDto, EditFiscalPositionDto, FiscalPositionParam>
{
    Task<GeneralResponse> FiscalPositions();
}

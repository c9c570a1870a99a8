/*
 * Extends the shared generic entity contract for Position with its DTO, edit DTO and parameter
 * types, and adds registration, listings and a management-chain query.
 */
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Application.IBusiness.Hr;

public interface IPositionBL : IEntitiesBusinessCommon<Position, PositionDto, EditPositionDto, PositionParam>
{
    GeneralResponse Register(EditPositionDto TRegister);
    Task<GeneralResponse> Positions();
    /// <summary>
    /// Synchronous, unlike the async Positions listing declared above it.
    /// </summary>
    GeneralResponse PositionHeads();
    /// <summary>
    /// The chain is requested for the single position whose id is passed in.
    /// </summary>
    Task<GeneralResponse> GetManagementChainAsync(int positionId);
    
}

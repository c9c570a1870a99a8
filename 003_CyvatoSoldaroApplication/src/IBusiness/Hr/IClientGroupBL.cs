/*
 * Extends the shared generic entity contract for ClientGroup with its DTO, edit DTO and parameter
 * types, and adds one async list call.
 */
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Application.IBusiness.Hr;

public interface IClientGroupBL : IEntitiesBusinessCommon<ClientGroup, ClientGroupDto, EditClientGroupDto, ClientGroupParam>
{
    Task<GeneralResponse> ClientGroupList();
}

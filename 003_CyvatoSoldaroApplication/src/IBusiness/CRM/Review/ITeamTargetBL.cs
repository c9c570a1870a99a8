/*
 * Team target contract that adds no members and takes every IEntitiesBusinessCommon member for
 * TeamTarget.
 */
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Application.IBusiness.CRM.Review
{
    public interface ITeamTargetBL : IEntitiesBusinessCommon<TeamTarget, TeamTargetDto, TeamTargetEditDto, TeamTargetParam>
    {
    }
}

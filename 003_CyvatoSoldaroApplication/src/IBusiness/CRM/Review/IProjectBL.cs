/*
 * Project contract that adds no members and inherits the IEntitiesBusinessCommon members for the
 * Project entity.
 */
using Cyvato.Soldaro.Application.Dtos.Job;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Application.IBusiness.CRM.Review
{
    public interface IProjectBL : IEntitiesBusinessCommon<Project, ProjectDto, EditProjectDto, ProjectParam>
    {
    }
}

using Application.Common.Pagination;
using Cyvato.Soldaro.Application.Dtos.Job;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Application.IBusiness.Job;

/// <summary>
/// Task process contract: the common members only.
/// </summary>
public interface ITaskProcessBL : IEntitiesBusinessCommon<TaskProcess, TaskProcessGetDto, TaskProcessEditDto, PaginationParam>
{
}

/*
 * Declares reassignment of a task described by TaskReassignDto, with the outcome returned as a
 * GeneralResponse.
 */
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Application.Dtos.Job;

namespace Cyvato.Soldaro.Application.IManager
{
    public interface ITaskManager
    {
        Task<GeneralResponse> ReassignTaskAsync(TaskReassignDto dto);
    }
}

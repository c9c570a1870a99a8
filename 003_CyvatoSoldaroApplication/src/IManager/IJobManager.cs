/*
 * Declares scheduled job entry points that return bare Tasks, and slot task handling. Slot task
 * handling finds empty tasks by shift id or from an existing SlotTaskDto, then assigns them or the
 * pending tasks.
 */
using Cyvato.Soldaro.Application.Dtos.Job;
using Cyvato.Soldaro.Core.Common.Response;

namespace Cyvato.Soldaro.Application.IManager
{
    public interface IJobManager
    {
        Task<SlotTaskDto> GetEmptyTasks(int shiftId);
        Task<SlotTaskDto> GetEmptyTasks(SlotTaskDto SlotTaskDto);
        Task<GeneralResponse> AssignTasks(SlotTaskDto slotTaskDto);
        Task<GeneralResponse> AssignPendingTasks();
        Task CampaignAgentsJob();
        Task ReviewJob();
        Task VisitJob();
        Task AssignOrderJob();
        Task AgentCareJob();
    }
}

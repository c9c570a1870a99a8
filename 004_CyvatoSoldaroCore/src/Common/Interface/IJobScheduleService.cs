/*
 * Job schedule service. It inherits the generic entity operations for JobSchedule with its DTOs
 * and paging parameters, and adds running and deleting jobs by name, a lookup list, and
 * active-state toggles by ID.
 */
using Cyvato.Soldaro.Core.Common.Dto;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Core.Common.Interface;

public interface IJobScheduleService : IEntitiesBusinessCommon<JobSchedule, GetJobScheduleDto, AddJobScheduleDto, JobScheduleParam>
{
    Task ExecuteJob(string jobName);
    void DeleteJob(string jobName);
    Task<GeneralResponse> GetJobScheduleLookup();
    Task ToggleScheduleActive(int jobId);
    Task<GeneralResponse> UpdateActive(int id);
}

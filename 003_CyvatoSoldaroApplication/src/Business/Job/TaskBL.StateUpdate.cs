/*
 * Changes the State of one stored task: the task is read by id before the transaction opens, then
 * the null check, edits and save run inside ExecuteInTransactionBlocksAsync, whose result the
 * method returns.
 */
using Application.Common.Pagination;
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Job;
using Cyvato.Soldaro.Application.IBusiness.Job;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using Cyvato.Soldaro.Core.Enum.TaskModule;
using Cyvato.Soldaro.Core.IDataAccess.TaskModule;
using Cyvato.Soldaro.Infrastructure.Common;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Localization;

namespace Cyvato.Soldaro.Application.Business.Job;

public partial class TaskBL : EntitiesBusinessCommon<TaskMaster, GetTaskMasterDto, UpdateTaskMasterDto, PaginationParam>, ITaskBL
{
    public async Task<GeneralResponse> UpdateStateTask(Guid id, StateEnum state)
    {
        // validate
        var executor = await _dataRepository.GetAsQueryable().FirstOrDefaultAsync(x => x.Id.Equals(id));

        // transaction
        return await _appDbContext.ExecuteInTransactionBlocksAsync(async () =>
        {
            // An unknown id is answered inside the transaction without saving, with "tarea"
            // appended to the localized message.
            if (executor == null)
            {
                return GetBasicResponseInstance(SharedResources["RegistroNoEncontrado"] + "tarea");
            }
            executor.State = state;
            // The editor's id comes from the identity context, not the data context that saves the
            // row.
            executor.LastUpdateUserId = _appIdentityDbContext.CurrentUserId;
            _appDbContext.Update(executor);
            await _appDbContext.SaveChangesAsync();

            // On success the updated entity is the payload.
            return new GeneralResponse(true, null, executor);
        });
    }
}

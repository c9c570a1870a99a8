/*
 * Builds two read-only views for task screens: a dated history for one task detail, and a list of
 * users assigned to tasks that are not deleted. Both query repositories through the shared unit of
 * work and wrap results in the common response service.
 */
using Application.Common.Pagination;
using AutoMapper;
using Core.Common;
using Cyvato.Soldaro.Application.Dtos.Job;
using Cyvato.Soldaro.Application.IBusiness.Job;
using Cyvato.Soldaro.Core.Common.Exceptions;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using Cyvato.Soldaro.Core.IBusiness.Common;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Hangfire;
using Hangfire.Server;
using Hangfire.Storage;

using LinqKit;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Microsoft.Reporting.NETCore;

using System.Net.Http.Json;
using System.Runtime.ConstrainedExecution;
using System.Security.Claims;
using System.Web;


namespace Cyvato.Soldaro.Application.Business.Job;

public partial class TaskBL : EntitiesBusinessCommon<TaskMaster, GetTaskMasterDto, UpdateTaskMasterDto, PaginationParam>, ITaskBL
{
    
  

    public async Task<GeneralResponse> GetLastCommentTask(int id)
    {
        // Reads only the detail's creation time and creator name, which serve as the existence
        // check and as the data for the seeded creation entry.
        var task = await _commonUOW.TaskDetailRepo.GetAll(a=>a.Id == id).Select(a=> new {date=a.CreationTime, name = a.Creator.Name }).FirstOrDefaultAsync();
        if (task == null)
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["taskMasterNotFound"], 400);

        // Each track row becomes one history entry, with its status given as the enum member name.
        var tasks = await _commonUOW.TaskTrackRepo.GetAll(a=>a.TaskDetailId == id).
            Select(a=> new TaskTrackDto {
                id = a.Id,
                taskStatus = a.TaskStatus.ToString(),
                name = a.Creator.Name,
                employeeReAssign = a.EmployeeReAssign.EmployeeName,
                date = a.CreationTime
            }).ToListAsync();
        tasks = tasks ?? new List<TaskTrackDto>();

        // The creation event has no track row, so it is added by hand with id 0 and an empty
        // reassign name. A missing detail has already been reported as not found above.
        tasks.Add(new TaskTrackDto { id = 0, taskStatus = Core.Entities.TaskModule.TaskStatus.notStart.ToString(), name = task.name, employeeReAssign = "", date = task.date });

        // The creation entry was appended last, so this ascending sort by date moves it ahead of
        // any later tracks.
        tasks = tasks.OrderBy(a=>a.date).ToList();
        return _iGeneralResponseMessageService.SuccessMessage(tasks);
    }


    public async Task<GeneralResponse> GetTaskUser()
    {
       // Distinct works on the (id, name) pair, so a user assigned to three tasks appears once;
       // assignments whose task master is deleted are excluded.
       var data =  await _commonUOW.TaskMasterAssigneeRepo.GetAll(a=>!a.TaskMaster.IsDeleted, a=>a.User).Select(a=>new { id = a.UserId, name=a.User.EmployeeName }).Distinct().ToListAsync();
        return _iGeneralResponseMessageService.SuccessMessage(data);

    }

   

}

/*
 * Reads task data for display: a task master with its people and attachments, a single task
 * detail, and chart rows for the details of one master. Each query runs without change tracking,
 * projects to a response shape, and passes the result to the general response service, which wraps
 * it as success or error.
 */
using Application.Business;
using Application.Common.Pagination;
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Job;
using Cyvato.Soldaro.Application.IBusiness.Job;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Localization;
using Cyvato.Soldaro.Core.Entities;
using System.Linq.Expressions;
using Cyvato.Soldaro.Core.Common.Response;
using Hangfire;



namespace Cyvato.Soldaro.Application.Business.Job
{
    public partial class TaskBL : EntitiesBusinessCommon<TaskMaster, GetTaskMasterDto, UpdateTaskMasterDto, PaginationParam>, ITaskBL
    {

        public async Task<GeneralResponse> GetTaskMasterById(int id)
        {
            // Filters on the id and projects to an anonymous object; FirstOrDefaultAsync gives
            // null when no task matches, which leads to the error branch below. Assignees and
            // followers are reduced to their user id lists.
            var data = await _repo.GetAll(a => a.Id == id , a => a.TaskMasterAssignees , s => s.TaskMasterFollowers , d => d.TaskDetails , t =>  t.TaskAttachments , p => p.Project).AsNoTracking().Select(a => new
            {
                id = a.Id,
                pojectNameEn = a.Project.NameEn,
                pojectNameAr = a.Project.NameAr,
                subject = a.Subject,
                DateStart = a.DateStart,
                DateEnd = a.DateEnd,
                Priority = a.Priority,
                Status = a.Status,
                TaskAttachment = a.TaskAttachments,
                TaskMasterAssignees = a.TaskMasterAssignees.Select(a => a.UserId),
                TaskMasterFollowers = a.TaskMasterFollowers.Select(a => a.UserId)
            }).
            FirstOrDefaultAsync();
            if (data is not null)
                return _iGeneralResponseMessageService.SuccessMessage(data);
            // The not-found path returns the localized "notfound" text with status code 400.
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
        }
        public async Task<GeneralResponse> GetDetailByIdAsync(int id)
        {
            // Uses the same lookup-and-project pattern on the detail repository from the unit of
            // work, and returns the detail's TaskMasterId so callers can link back to its master.
            var data = await _commonUOW.TaskDetailRepo.GetAll(a => a.Id == id).AsNoTracking().Select(a => new
            {
                id = a.Id,
                name = a.Name,
                taskStatus = a.TaskStatus,
                taskMasterId = a.TaskMasterId,
            }).
            FirstOrDefaultAsync();
            if (data is not null)
                return _iGeneralResponseMessageService.SuccessMessage(data);
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
        }

        public async Task<GeneralResponse> GetChartTaskMaster(TaskDetailParam taskDetailParam)
        {
            // Builds one chart entry per detail of the given master; every entry has type
            // "column", and the assignee name comes through the UserAssineeTo navigation.
            var data = await _commonUOW.TaskDetailRepo.GetAll(a => a.TaskMasterId == taskDetailParam.TaskMasterId).AsNoTracking().Select(a => new ChartBL
            {
                name = a.Name,
                dateStart = a.DateStart,
                type = "column",
                assignee = a.UserAssineeTo.EmployeeName,
                hours = a.NumberHours
            }).ToListAsync();
            // An empty list is still returned as success, since this method has no not-found
            // branch.
            return _iGeneralResponseMessageService.SuccessMessage(data);
        }
    }
}

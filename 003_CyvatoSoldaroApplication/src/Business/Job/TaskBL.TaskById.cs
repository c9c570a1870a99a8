/*
 * Loads one non-deleted task by id and returns it, wrapped in a success response, as an anonymous
 * projection. The projection holds the task's fields, the task prefix from general settings, its
 * assignees and followers, and its non-deleted details ordered by Sort. Users with the
 * "tasklist.viewByAssign" role get the task only if they follow it or are assigned to it.
 */
using Application.Common.Pagination;
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Job;
using Cyvato.Soldaro.Application.IBusiness.Job;
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.BasicData;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using Cyvato.Soldaro.Core.IBusiness.Common;
using Cyvato.Soldaro.Infrastructure.Repository;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using LinqKit;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace Cyvato.Soldaro.Application.Business.Job
{
    public partial class TaskBL : EntitiesBusinessCommon<TaskMaster, GetTaskMasterDto, UpdateTaskMasterDto, PaginationParam>, ITaskBL
    {
        public override async Task<GeneralResponse> GetByIdAsync(int id)
        {
            // The prefix comes from the first general-setting row, or is null when there are no
            // rows, and is copied as-is into the projection.
            string? taskPerfix = await _GeneralSettingRepo.GetAll().Select(a => a.TaskPerfix).FirstOrDefaultAsync();
            // Starts as always-true; each And narrows the same starter, so the role filter below
            // adds to the id and deletion check.
            var predicate = PredicateBuilder.New<TaskMaster>(true);
            predicate.And(task => !task.IsDeleted && task.Id == id);
            // With this role, the current user's EmployeeId must appear among the task's followers
            // or assignees, otherwise the query finds nothing.
            if (_iRolePermission.CheckRoleFound("tasklist.viewByAssign"))
            {
                predicate.And(task => task.TaskMasterFollowers.Any(follower => follower.UserId == _iCurrentUser.EmployeeId)
                    || task.TaskMasterAssignees.Any(follower => follower.UserId == _iCurrentUser.EmployeeId));
            }
            // Enum values are turned into their names with ToString, next to the raw values.
            var result = await _repo.GetAll(predicate).
                Select(a => new
                {
                    id = a.Id,
                    taskPerfix,
                    subject = a.Subject,
                    creationTime = a.CreationTime,
                    dateStart = a.DateStart,
                    dateEnd = a.DateEnd,
                    priority = a.Priority,
                    priorityName = a.Priority.ToString(),
                    status = a.Status,
                    actualDateStart = a.ActualDateStart,
                    actualDateEnd = a.ActualDateEnd,
                    statusName = a.Status.ToString(),
                    taskMasterAssignees = a.TaskMasterAssignees.Select(a => new {userId = a.UserId, name = a.User.EmployeeName, userType = a.User.EmployeeGroup.ToString() }),
                    TaskMasterFollower = a.TaskMasterFollowers.Select(a => new { userId = a.UserId, name = a.User.EmployeeName }),
                    TaskDetails = a.TaskDetails.Where(i => !i.IsDeleted).OrderBy(a => a.Sort).Select(d => new { sort = d.Sort, id = d.Id, name = d.Name, date = d.Date, shortName = d.ShortName, OrderId = d.OrderId, status = d.TaskStatus, statusName = d.TaskStatus.ToString(), taskMasterId = d.TaskMasterId, dateStart = d.DateStart, dateEnd = d.DateEnd, isFinished = a.DateEnd.Value.Date < _iClockService.Now.Date })
                }).FirstOrDefaultAsync();
            // A missing or filtered-out task yields a null result that is still sent as a success.
            return _iGeneralResponseMessageService.SuccessMessage(result);
        }
    }
}

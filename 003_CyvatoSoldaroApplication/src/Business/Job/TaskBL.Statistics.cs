/*
 * Counts tasks of one task type by status. It builds two filters, one for live tasks and one for
 * soft-deleted tasks. When the caller holds the view-by-assignment permission, both filters are
 * narrowed to tasks the current employee follows or is assigned to. Live tasks are grouped by
 * status, and statuses with no tasks are padded with zero. The status counts, a live total and a
 * deleted total are returned in a success response.
 */
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Job;
using Cyvato.Soldaro.Application.IBusiness.Job;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Caching.Distributed;
using Microsoft.Extensions.Localization;
using Application.Common.Pagination;
using System.Linq.Expressions;
using Microsoft.Extensions.Options;
using System.Net.WebSockets;
using System.Linq;
using LinqKit;

namespace Cyvato.Soldaro.Application.Business.Job
{
    public partial class TaskBL : EntitiesBusinessCommon<TaskMaster, GetTaskMasterDto, UpdateTaskMasterDto, PaginationParam>, ITaskBL
    {

        public async Task<GeneralResponse> GetTaskStatusCountsAsync(TaskType type)
        {
            // Starting from an always-true expression lets the later And calls build one filter
            // the query provider can translate.
            var predicate = PredicateBuilder.New<TaskMaster>(true)
                .And(task => !task.IsDeleted && (int)task.TaskType == (int)type);
            var deletedPredicate = PredicateBuilder.New<TaskMaster>(true)
                .And(task => task.IsDeleted && (int)task.TaskType == (int)type);

            // Both filters get the same narrowing, so the deleted count covers the same set of
            // tasks as the live counts.
            if (_iRolePermission.CheckRoleFound("tasklist.viewByAssign"))
            {
                predicate = predicate.And(task =>
                    task.TaskMasterFollowers.Any(follower => follower.UserId == _iCurrentUser.EmployeeId) ||
                    task.TaskMasterAssignees.Any(follower => follower.UserId == _iCurrentUser.EmployeeId));
                deletedPredicate = deletedPredicate.And(task =>
                    task.TaskMasterFollowers.Any(follower => follower.UserId == _iCurrentUser.EmployeeId) ||
                    task.TaskMasterAssignees.Any(follower => follower.UserId == _iCurrentUser.EmployeeId));
            }
            var taskMasterCountByStatus = _repo.GetAll(predicate);

            // The grouping runs when ToDictionary below executes it, and it yields keys only for
            // statuses that have at least one matching task.
            var statusCounts = _repo
        .GetAll(predicate)
        .GroupBy(task => task.Status) // Group by Status
        .Select(group => new
        {
            Status = group.Key, // The status
            Count = group.Count() // Total count in the group
        });

            var statusCountsDictionary = statusCounts.ToDictionary(x => x.Status, x => x.Count);

            var taskEntity = _commonUOW.JobScheduleRepo.GetAll().FirstOrDefault();

            // Ensure all statuses in the enum are present in the dictionary
            foreach (Status status in Enum.GetValues(typeof(Status)))
            {
                // If only one status has 4 tasks, every other Status value is added here with 0,
                // so the response carries one key per enum value.
                if (!statusCountsDictionary.ContainsKey(status))
                {
                    statusCountsDictionary[status] = 0; // Default count for missing statuses
                }
            }

            // This live total equals the sum of the dictionary's values.
            var countTodo = await taskMasterCountByStatus.CountAsync();

            var deletedCount = await _repo.GetAll(deletedPredicate).CountAsync();

            var generalResponse = _iGeneralResponseMessageService.SuccessMessage(new
            {
                taskStatuses = statusCountsDictionary,
                totalTask = countTodo,
                todo = deletedCount,
            },"", 200);

            return generalResponse;
        }



    }
}

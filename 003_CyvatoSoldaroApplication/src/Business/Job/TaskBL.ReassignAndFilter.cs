/*
 * Closes a user's open step on one task and reopens a pending copy of it for the same user on
 * today's task, and lists tasks in pages filtered by order, customer, user and start date.
 * Reassign loads the source task with its details and followers and marks the step completed. It
 * records a TaskTrack row, then either adds the copy to a task the user is assigned to that starts
 * today, or builds a new task that carries over note, priority and followers. Changes are saved
 * through the common unit of work first and the track repository second, and only the first save's
 * count decides success. GetAllPaginadoAsync narrows the query step by step, projects it to a flat
 * shape and passes it to the pagination helper.
 */
using Cyvato.Soldaro.Application.Dtos.PlanningAndScheduling;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using Cyvato.Soldaro.Application.IBusiness.Job;
using Cyvato.Soldaro.Core.IBusiness.Common;
using Cyvato.Soldaro.Infrastructure.Services.Common;

using Application.Common.Pagination;
using Cyvato.Soldaro.Application.Dtos.Job;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Pagination;
using Cyvato.Soldaro.Crosscutting.Dto.Common;
using Cyvato.Soldaro.Data.Common;
using LinqKit;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Localization;

namespace Cyvato.Soldaro.Application.Business.Job;

public partial class TaskBL: EntitiesBusinessCommon<TaskMaster, GetTaskMasterDto, UpdateTaskMasterDto, PaginationParam>,
    ITaskBL
{

    #region Reassign

    /// <summary>
    /// Returns a 400 error response, before any save runs, when the task (matched on both id and
    /// type), the employee or an open step for that employee is missing.
    /// </summary>
    public async Task<GeneralResponse> Reassign(TaskReassignDto dto)
    {
        try
        {
            var taskMaster = await _repo.GetAll(t => t.Id == dto.TaskMasterId && t.TaskType == dto.Type,
                    t => t.TaskDetails,
                    t => t.TaskMasterAssignees,
                    t => t.TaskMasterFollowers)
                .FirstOrDefaultAsync();

            if (taskMaster == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["taskMasterNotFound"], 400);
            }

            // The employee record is used only to check that it exists and to build the subject of
            // a new task.
            var user = await _commonUOW.EmployeeRepo.GetByIdAsync(dto.UserId);
            if (user == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["userNotFound"], 400);
            }

            // Only the first open detail assigned to dto.UserId is closed, so a task holding several
            // steps for the same user closes just one of them per call.
            var taskDetail = taskMaster.TaskDetails.FirstOrDefault(d => d.UserAssineeToId == dto.UserId && d.TaskStatus != TaskStatus.Completed);

            if (taskDetail == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["noTaskDetailsFound"], 400);
            }

            taskDetail.TaskStatus = TaskStatus.Completed;
            taskDetail.DateEnd = _iClockService.Now;

            // The track row records the completion against the closed step, with
            // EmployeeReAssignId set to the same user whose step was closed.
            var taskTrack = new TaskTrack
            {
                TaskDetailId = taskDetail.Id,
                TaskStatus = TaskStatus.Completed,
                EmployeeReAssignId = dto.UserId
            };

            // LogRowEdit takes the track by ref and runs before Add, so whatever fields it sets
            // are already on the row when it is queued.
            LogRowEdit(ref taskTrack);
            _taskTrackRepo.Add(taskTrack);

            // Matches any task that lists dto.UserId among its assignees and starts on today's
            // calendar date. This can be the source task itself if it started today and the user
            // is assigned to it, and then the copy lands beside the step that was just closed.
            var taskExists = await _commonUOW.TaskMasterRepo.GetByIdAsync(a => a.TaskMasterAssignees.Any(a => a.UserId == dto.UserId) && a.DateStart.Date == _iClockService.Now.Date, t => t.TaskDetails);

            if (taskExists != null)
            {
                // The copy keeps name, note, team, work time and order from the closed step,
                // restarts as Pending dated now, and points back to the source task through
                // ReferenceTaskMaster.
                var taskDetailsComplet = new TaskDetail()
                {
                    TaskMasterId = taskExists.Id,
                    Name = taskDetail.Name,
                    ShortName = taskDetail.ShortName,
                    Note = taskDetail.Note,
                    Date = _iClockService.Now,
                    TaskStatus = TaskStatus.Pending,
                    TeamId = taskDetail.TeamId,
                    WorkTimeId = taskDetail.WorkTimeId,
                    OrderId = taskDetail.OrderId,
                    DateStart = _iClockService.Now,
                    ReferenceTaskMaster = taskMaster.Id,
                    UserAssineeToId = dto.UserId
                };

                taskExists.TaskDetails.Add(taskDetailsComplet);
            }
            else
            {
                // When no task exists for today, a fresh Pending task starting now is built with
                // note and priority from the source. Its collections start empty so the followers,
                // the step and the assignee can be added before saving.
                var newTaskMaster = new TaskMaster()
                {
                    Subject = GetSubjectLine(dto.Type, user),
                    Note = taskMaster.Note,
                    DateStart = _iClockService.Now,
                    Priority = taskMaster.Priority,
                    Status = Core.Entities.TaskModule.Status.Pending,

                    TaskMasterAssignees = new HashSet<TaskMasterAssignee>(),
                    TaskMasterFollowers = new HashSet<TaskMasterFollower>(),
                    TaskDetails = new HashSet<TaskDetail>()
                };

                foreach (var follower in taskMaster.TaskMasterFollowers)
                {
                    var newTaskMasterFollower = new TaskMasterFollower()
                    {
                        TaskMasterId = newTaskMaster.Id,
                        UserId = follower.UserId
                    };

                    newTaskMaster.TaskMasterFollowers.Add(newTaskMasterFollower);
                }

                LogRowRegister(ref newTaskMaster);

                var taskDetailCompleted = new TaskDetail()
                {
                    Name = taskDetail.Name,
                    ShortName = taskDetail.ShortName,
                    Note = taskDetail.Note,
                    Date = _iClockService.Now,
                    TaskStatus = TaskStatus.Pending,
                    TeamId = taskDetail.TeamId,
                    WorkTimeId = taskDetail.WorkTimeId,
                    OrderId = taskDetail.OrderId,
                    DateStart = _iClockService.Now,
                    ReferenceTaskMaster = taskMaster.Id,
                    UserAssineeToId = dto.UserId
                };
                LogRowRegister(ref taskDetailCompleted);

                newTaskMaster.TaskDetails.Add(taskDetailCompleted);
                // The user becomes the only assignee of the new task, which starts now, so a later
                // reassignment to the same user on the same day finds this task through the lookup
                // above.
                var newTaskMasterAssignee = new TaskMasterAssignee
                {
                    UserId = dto.UserId
                };

                newTaskMaster.TaskMasterAssignees.Add(newTaskMasterAssignee);
                _repo.Add(newTaskMaster);
            }

            // Only the count from the common unit of work is checked. The track repository save
            // runs afterwards whatever that count is, and its own result is not inspected.
            var result = await _commonUOW.SaveAllAsync();
            await _taskTrackRepo.SaveAllAsync();

            if (result == 0)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["failedToReassignTheTask"], 400);
            }

            return _iGeneralResponseMessageService.SuccessMessage(_localizer["taskReassignedSuccessfully"], "", 200);
        }
        catch (Exception ex)
        {
            // The exception message is logged and the exception is rethrown, so the caller still
            // receives the exception rather than a response object.
            _logger.GlobalError($"Error occurred during task reassignment: {ex.Message}", 500);
            throw;
        }
    }

    #endregion

    #region Filter Tasks

    /// <summary>
    /// Each filter applies only when its value is set, and the filters combine with AND; when none
    /// is set, all tasks are paged.
    /// </summary>
    public async Task<GeneralResponsePagination> GetAllPaginadoAsync(TaskParam paginationParam)
    {
        var query =  _commonUOW.TaskMasterRepo.GetAllWithIncludes(x => x.TaskMasterParent, x => x.Customer, x => x.TaskMasterAssignees, x => x.TaskMasterAssignees)
            .AsQueryable();

        // Aplicar filtros básicos
        if (paginationParam != null)
        {
            // Filtrar por OrderId
            if (paginationParam.OrderId != null)
            {
                query = query.Where(a => a.OrderId == paginationParam.OrderId);
            }

            // Filtrar por CustomerId
            if (paginationParam.CustomerId.HasValue)
            {
                query = query.Where(a => a.CustomerId == paginationParam.CustomerId.Value);
            }

            // Filtrar por UserId
            if (paginationParam.UserId.HasValue)
            {
                // A task matches the user if the user is an assignee of the task, the direct
                // assignee of any of its steps, or among the assignees of any step; these three
                // tests combine with OR.
                query = query.Where(a =>
                    a.TaskMasterAssignees.Any(ta => ta.UserId == paginationParam.UserId.Value) ||
                    a.TaskDetails.Any(td => td.UserAssineeToId == paginationParam.UserId.Value) ||
                    a.TaskDetails.Any(td => td.TaskDetailAssignees.Any(taa => taa.UserId == paginationParam.UserId.Value)));
            }

            // Filtrar por DateStart y DateEnd
            if (paginationParam.DateStart.HasValue)
            {
                // Both date bounds compare only the date part of DateStart and are inclusive. For
                // example, with DateEnd at midnight of a given day, a task starting late that same
                // evening still passes the upper bound.
                query = query.Where(a => a.DateStart.Date >= paginationParam.DateStart.Value);
            }

            if (paginationParam.DateEnd.HasValue)
            {
                query = query.Where(a => a.DateStart.Date <= paginationParam.DateEnd.Value);
            }
        }

        // Seleccionar campos para el DTO con información del cliente, sin incluir TaskDetails
        var dtoQuery = query.Select(a => new
        {
            Subject = a.Subject,
            Priority = a.Priority,
            DateStart = a.DateStart,
            UserAssineeToId = a.UserAssineeToId,
            OrderId = a.OrderId,
            CustomerName = a.Customer != null ? a.Customer.ShortName : null,
            AssigneesCount = a.TaskMasterAssignees.Count()
        });

        // Aplicar paginación utilizando AsyncPagedList
        var pageList = await _dataPagination.Create(dtoQuery, paginationParam.PageNumber, paginationParam.PageSize);

        // Retornar los datos paginados
        return _iGeneralResponseMessageService.SuccessPagination(pageList);
    }

    #endregion
}

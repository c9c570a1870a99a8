/*
 * Builds team task statistics for a chart. It finds the distinct users assigned to tasks,
 * optionally only the requested user, and counts each user's task details by status within the
 * date range and task type. It then flattens those counts into parallel lists and per-status
 * totals. The lists are returned with localized status names in a success response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Cyvato.Soldaro.Core.Common;
using AutoMapper;
using Microsoft.Extensions.Localization;
using Microsoft.AspNetCore.Http;
using System.Data.SqlTypes;
using Cyvato.Soldaro.Infrastructure.Helper.ExtentionMethod;
using Cyvato.Soldaro.Core.IBusiness;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using Cyvato.Soldaro.Application.Dtos.Job;
using Cyvato.Soldaro.Application.IBusiness.Job;
using Application.Common.Pagination;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Cyvato.Soldaro.Application.Dtos.Lookup;
using Cyvato.Soldaro.Core.Dtos.Helper;
using Cyvato.Soldaro.Core.Entities.Lookup;

namespace Cyvato.Soldaro.Application.Business.Job;

public partial class TaskBL : EntitiesBusinessCommon<TaskMaster, GetTaskMasterDto, UpdateTaskMasterDto, PaginationParam>, ITaskBL
{

    public async Task<GeneralResponse> TaskStatisticsTeam(TaskParam? paginationParam)
    {
        var usersQuery = _commonUOW.TaskMasterAssigneeRepo.GetAll(a => a.User);
        // Without a UserId every assignee is included; with one, the result has at most that user.
        if (paginationParam.UserId.HasValue)
            usersQuery = usersQuery.Where(a => a.UserId == paginationParam.UserId);
        var users = await usersQuery
          .Select(a => new { userId = a.UserId, userName = a.User.EmployeeName }).Distinct().ToListAsync();

        var res = new List<TaskDtoChart>();
        foreach (var item in users)
        {
            var taskAssign = item;
            var dto = new TaskDtoChart()
            {
                UserId = taskAssign.userId,
                UserName = taskAssign.userName,
            };

            // A task detail counts for a user only if its master starts within DateFrom..DateTo
            // inclusive, matches TaskType, lists this user among its assignees, and the detail is
            // not deleted.
            var tasks = _commonUOW.TaskDetailRepo.GetAll(a => a.TaskMaster.DateStart >= paginationParam.DateFrom && a.TaskMaster.DateStart <= paginationParam.DateTo && !a.IsDeleted && a.TaskMaster.TaskType == paginationParam.TaskType &&
            a.TaskMaster.TaskMasterAssignees.Any(a => a.UserId == taskAssign.userId)).AsNoTracking();

            // Each CountAsync runs its own query against the same filtered set, so this runs five
            // queries per user.
            dto.Total = await tasks.CountAsync();
            dto.NumberStart = await tasks.CountAsync(a => a.TaskStatus == Cyvato.Soldaro.Core.Entities.TaskModule.TaskStatus.notStart);
            dto.NumberInProgress = await tasks.CountAsync(a => a.TaskStatus == Cyvato.Soldaro.Core.Entities.TaskModule.TaskStatus.inProgress);
            dto.NumberFinished = await tasks.CountAsync(a => a.TaskStatus == Cyvato.Soldaro.Core.Entities.TaskModule.TaskStatus.finished);
            dto.NumberFinishedAnother = await tasks.CountAsync(a => a.TaskStatus == Cyvato.Soldaro.Core.Entities.TaskModule.TaskStatus.finishedAnother);
            res.Add(dto);
        }
        // Sorting ascending by Total keeps userName[i] and total[i] aligned. The returned users
        // list keeps its query order instead.
        res = res.OrderBy(a => a.Total).ToList();

        var userName = res.Select(a => a.UserName).ToList();
        var total = res.Select(a => a.Total).ToList();
        var columnName = new List<string>() { _localizer["notStart"].Value, _localizer["inProgress"].Value, _localizer["finished"].Value, _localizer["finishedAnother"].Value };
        // These are summed across all users in the same order as columnName. For example,
        // NumberStart values of 2 and 3 give a first entry of 5.
        var columnData = new List<int>() { res.Sum(a => a.NumberStart), res.Sum(a => a.NumberInProgress), res.Sum(a => a.NumberFinished), res.Sum(a => a.NumberFinishedAnother) };
        var taskStatuses = CommonExtenion.GetEnumList<Cyvato.Soldaro.Core.Entities.TaskModule.TaskStatus>();
        foreach (var item in taskStatuses)
        {
            // Each enum name is used as a resource key and replaced by its localized text.
            item.Name = _localizer[item.Name].Value;
        }

        var response = _iGeneralResponseMessageService.SuccessMessage(new { taskStatuses, users, userName, total, columnName, columnData });
        return response;
    }
}

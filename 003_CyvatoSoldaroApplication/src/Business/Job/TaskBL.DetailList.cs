/*
 * Returns the task details of one task master as a success response, narrowed by optional name and
 * status filters and optionally sorted. Each step composes onto the same IQueryable, and the query
 * runs only once, at ToListAsync.
 */
using Application.Common.Pagination;
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Job;
using Cyvato.Soldaro.Application.IBusiness.Job;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Microsoft.EntityFrameworkCore;
using Microsoft.AspNetCore.Http;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using System.Linq.Expressions;
using Microsoft.Extensions.Configuration;
using Cyvato.Soldaro.Infrastructure;

namespace Cyvato.Soldaro.Application.Business.Job
{
  public partial class TaskBL : EntitiesBusinessCommon<TaskMaster, GetTaskMasterDto, UpdateTaskMasterDto, PaginationParam>, ITaskBL
  {
    public async Task<GeneralResponse> GetDetailList(TaskDetailParam taskDetailParam)
    {
      // Every later filter and sort is applied on top of this master-scoped query.
      IQueryable<TaskDetail> detailsQuery = _commonUOW.TaskDetailRepo.GetAll(a => a.TaskMasterId == taskDetailParam.TaskMasterId);
      if (!string.IsNullOrEmpty(taskDetailParam.name))
        detailsQuery = detailsQuery.Where(a => a.Name.Contains(taskDetailParam.name)!);
      // Both sides are cast to int, so the match is by the enum's numeric value.
      if (taskDetailParam.status != null)
        detailsQuery = detailsQuery.Where(a => (int)a.TaskStatus == (int)taskDetailParam.status);

      // Only "id" and "name" sort; any other sortBy leaves the order unset. Any sortDir other than
      // "asc" sorts descending.
      if (!string.IsNullOrEmpty(taskDetailParam.sortBy) && taskDetailParam.sortBy == "id")
        detailsQuery = taskDetailParam.sortDir == "asc" ? detailsQuery.OrderBy(a => a.Id) : detailsQuery.OrderByDescending(a => a.Id);
      if (!string.IsNullOrEmpty(taskDetailParam.sortBy) && taskDetailParam.sortBy == "name")
        detailsQuery = taskDetailParam.sortDir == "asc" ? detailsQuery.OrderBy(a => a.Name) : detailsQuery.OrderByDescending(a => a.Name);
      // Each item carries the status both as its value and as its enum name.
      var details = await detailsQuery.Select(d => new
      {
        id = d.Id,
        name = d.Name,
        date = d.Date,
        shortName = d.ShortName,
        status = d.TaskStatus,
        statusName = d.TaskStatus.ToString(),
        taskMasterId = d.TaskMasterId
      }).ToListAsync();
      // The response has an empty message and code 200, even when no details match.
      GeneralResponse generalResponse = _iGeneralResponseMessageService.SuccessMessage(details, "", 200);
      return generalResponse;
    }

  }
}

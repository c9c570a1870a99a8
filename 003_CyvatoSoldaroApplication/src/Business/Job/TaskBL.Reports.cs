/*
 * Builds two task reports for a single TaskType. The export path takes task masters, optionally
 * narrows them with a caller-chosen filter, orders them by creation time and returns them as an
 * unpaged DTO list. The detail path takes task detail rows whose master ended inside the
 * DateFrom–DateTo window, optionally narrows them by detail status and assigned user, and returns
 * a paged projection ordered by Sort.
 */
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Job;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Application.Common.Pagination;
using Cyvato.Soldaro.Core.IBusiness.Common;
using Cyvato.Soldaro.Application.IBusiness.Job;
using Microsoft.EntityFrameworkCore;
using Cyvato.Soldaro.Core.Common.Response;
using Microsoft.Extensions.Localization;
using Microsoft.AspNetCore.Http;
using LinqKit;
using System.Linq.Expressions;
using System;
using System.Threading.Tasks;
using Cyvato.Soldaro.Core.Common.Helper;

namespace Cyvato.Soldaro.Application.Business.Job
{
    public partial class TaskBL : EntitiesBusinessCommon<TaskMaster, GetTaskMasterDto, UpdateTaskMasterDto, PaginationParam>, ITaskBL
    {
        public async Task<GeneralResponse> TaskExportExcel(TaskParam paginationParam)
        {

            IQueryable<TaskMaster> data = _repo.GetAll(a => a.TaskType == paginationParam.TaskType);

            // Filtering runs only when both FilterType and FilterValue are non-empty; if one is
            // given without the other, it is ignored.
            if(!string.IsNullOrEmpty(paginationParam.FilterType) && !string.IsNullOrEmpty(paginationParam.FilterValue))
            {
                this.Filter(ref data, paginationParam);
            }

            data = data.OrderBy(a => a.CreationTime);

            // ProjectTo maps inside the query, so only the DTO's columns are read, and the whole
            // result is loaded with no paging.
            var dataDto = await _mapper.ProjectTo<GetTaskMasterDto>(data)
                .ToListAsync();
            return _iGeneralResponseMessageService
                 .SuccessMessage(dataDto, "", 200);
        }

        public async Task<GeneralResponsePagination> TaskDetail(TaskParam paginationParam)
        {

            // Both date bounds are inclusive: with DateFrom on day 1 and DateTo on day 10, a
            // master ending on day 10 is kept.
            IQueryable<TaskDetail> data = _commonUOW.TaskDetailRepo.GetAll(a =>
                   a.TaskMaster.DateEnd.Value >= paginationParam.DateFrom
                && a.TaskMaster.TaskType == paginationParam.TaskType
                && a.TaskMaster.DateEnd.Value <= paginationParam.DateTo);

            if (paginationParam.StatusDetail.HasValue)
            {
                data = data.Where(a => a.TaskStatus == paginationParam.StatusDetail);
            }

            if(paginationParam.UserId.HasValue)
            {
                // The inner lambda reuses the name a for the assignee; a detail is kept when any
                // assignee of its master has the given user id.
                data = data.Where(a => a.TaskMaster.TaskMasterAssignees.Any(a => a.UserId == paginationParam.UserId));
            }

            // The order is fixed before paging so that PageNumber picks a consistent slice.
            data = data.OrderBy(a => a.Sort);

            var dataDto = await PagedList<dynamic>.CreateAsync(
               data.Select(a => new 
               {
                   assignUser = a.TaskMaster.TaskMasterAssignees.FirstOrDefault().User.EmployeeName,
                   name = a.Name,
                   taskMasterId = a.TaskMasterId,
                   shortName = a.ShortName,
                   note = a.Note,
                   sort = a.Sort,
                   date = a.Date,
                   taskStatus = a.TaskStatus,
                   taskStatusName = a.TaskStatus.ToString(),
                   dateStart = a.DateStart,
                   dateEnd = a.DateEnd,
                   userAssineeToName = a.UserAssineeTo.EmployeeName
               }), paginationParam.PageNumber, paginationParam.PageSize
              );
            return _iGeneralResponseMessageService.SuccessMessagePagination(
                  dataDto,
                  dataDto.TotalItems,
                  "DataFound", 200
              );
        }
    }
}

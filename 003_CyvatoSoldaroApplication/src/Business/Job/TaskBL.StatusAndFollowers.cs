/*
 * Changes the status of single task steps and keeps the parent task's status in line with them,
 * manages task followers and the Sort order of steps, stamps audit fields, renders report files,
 * adds comments and bulk-marks open steps as deleted. ChangeTaskStatus updates one step, writes a
 * TaskTrack row and then calls CheckTaskStatus, which recounts every step of the parent task to
 * decide between notStart, inProgress and complete. The LogRowEdit and LogRowRegister overloads
 * fill the same audit fields from the current user and the clock service for different entity
 * types.
 */
using Application.Common.Pagination;
using TaskStatus = Cyvato.Soldaro.Core.Entities.TaskModule.TaskStatus;
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Job;
using Cyvato.Soldaro.Application.IBusiness.Job;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Localization;
using Microsoft.AspNetCore.Hosting;
using Hangfire;

namespace Cyvato.Soldaro.Application.Business.Job;

public partial class TaskBL
    : EntitiesBusinessCommon<TaskMaster , GetTaskMasterDto , UpdateTaskMasterDto , PaginationParam>,ITaskBL
{

    public async Task<GeneralResponse> ChangeTaskStatus(TaskDetailStatusDto taskDetailStatusDto)
    {
        // Stays inProgress unless the finished branch runs, so the TaskTrack row records whichever
        // status was just applied.
        var taskStatusN = TaskStatus.inProgress;

        var task = await _commonUOW.TaskDetailRepo.GetByIdAsync(a => a.Id == taskDetailStatusDto.Id);
        if (task == null)
        {
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
        }
        // Only inProgress and finished are accepted; any other requested status returns
        // invalidInput without touching the step.
        if (taskDetailStatusDto.TaskStatus == TaskStatus.inProgress)
        {
            task.TaskStatus = taskDetailStatusDto.TaskStatus;
            task.OrderId = taskDetailStatusDto.OrderId;
            task.DateStart = _iClockService.Now;
            task.OrderId = null;
        }
        else if (taskDetailStatusDto.TaskStatus == TaskStatus.finished)
        {
            // Only checks that a non-cancelled order whose OrderCode equals the given OrderId
            // exists; no order is loaded.
            var order = await _commonUOW.OrderRepo
                        .GetAll(a => a.IsCancel == false && a.OrderCode == taskDetailStatusDto.OrderId)
                        .AnyAsync();
            if (!order)
                return _iGeneralResponseMessageService.ErrorMessage("orderNotFound", 400);
            task.TaskStatus = taskDetailStatusDto.TaskStatus;
            task.OrderId = taskDetailStatusDto.OrderId;
            task.DateEnd = _iClockService.Now;
            task.OrderId = taskDetailStatusDto.OrderId;
            taskStatusN = TaskStatus.finished;
        }
        else
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["invalidInput"], 400);

        _commonUOW.TaskDetailRepo.Update(task);
        // The step is saved before the track row and before the parent is recomputed, so
        // CheckTaskStatus sees the new step status.
        await _repo.SaveAllAsync();


        var taskTrack = new TaskTrack()
        {
            TaskStatus = taskStatusN,
            TaskDetailId = taskDetailStatusDto.Id
        };
        LogRowEdit(ref taskTrack);
        _taskTrackRepo.Add(taskTrack);

        await _taskTrackRepo.SaveAllAsync();
        // Runs last because the parent status depends on the statuses of all its steps, including
        // the one just saved.
        await CheckTaskStatus(task.TaskMasterId);
        return _iGeneralResponseMessageService.SuccessMessage(null);
    }

    private async Task CheckTaskStatus(int taskMasterId)
    {
        // The parent is loaded with its steps, assignees and followers; its id comes from an
        // existing step, so it is expected to be found.
        var taskMaster = await _repo.GetByIdAsync(a => a.Id == taskMasterId
            , a => a.TaskMasterAssignees , a=>a.TaskDetails , f=>f.TaskMasterFollowers);

        var lengthTask = taskMaster.TaskDetails.Count();
        var lengthClose = taskMaster.TaskDetails.Where(a => a.TaskStatus == TaskStatus.notStart).Count();
        var lengthOpen = taskMaster.TaskDetails.Where(a => a.TaskStatus == TaskStatus.inProgress).Count(); 
        var lengthPosponeCancel = taskMaster.TaskDetails.Where(a => a.TaskStatus == TaskStatus.finished
                                                                    || a.TaskStatus == TaskStatus.finishedAnother).Count();
        var status = taskMaster.Status;
        // Branches are tried in order. A task with no steps has 0 of 0 notStart and becomes
        // notStart. With 4 steps where 2 are finished, 1 inProgress and 1 notStart, 2 < 4 gives
        // inProgress; with all 4 finished or finishedAnother it becomes complete.
        if (taskMaster.Status != Status.notStart && lengthTask == lengthClose)
        {
      
            taskMaster.ActualDateEnd = null;
            taskMaster.ActualDateStart = null;
            status = Status.notStart;
        }
        else if (lengthPosponeCancel < lengthTask && taskMaster.Status != Status.inProgress )
        {
            status = Status.inProgress;       
            taskMaster.ActualDateEnd = null;
            // An existing ActualDateStart is kept, so reopening a task does not move its first
            // start time.
            taskMaster.ActualDateStart = taskMaster.ActualDateStart ?? _iClockService.Now;
        }
        else if (taskMaster.Status != Status.complete && lengthPosponeCancel == lengthTask)
        {
            status = Status.complete;
            taskMaster.ActualDateEnd = _iClockService.Now ;
        }

        // A save happens only when the status actually changes; if no branch matched, status still
        // equals the stored value.
        if (taskMaster.Status != status)
        {
            taskMaster.Status = status;
            _repo.Update(taskMaster);
            await _repo.SaveAllAsync();
        }

    }

    public async Task<GeneralResponse> AddTaskFollower(List<TaskMasterFollowerAddDto> dtos)
    {
        var data = _mapper.Map<List<TaskMasterFollower>>(dtos);
        _commonUOW.TaskMasterFollowerRepo.AddRange(data);
        await _commonUOW.TaskMasterFollowerRepo.SaveAllAsync();
        return _iGeneralResponseMessageService.SuccessMessage(null);
    }
    public async Task<GeneralResponse> RemoveTaskFollower(FollowerEmployeeDto dto)
    {
        // Removes only the first link row that matches both the task and the employee.
        var follower = await _commonUOW.TaskMasterFollowerRepo.GetAll(a => a.TaskMasterId == dto.TaskMasterId && a.UserId == dto.EmployeeId)
        .FirstOrDefaultAsync();
        if (follower == null)
        {
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
        }

        _commonUOW.TaskMasterFollowerRepo.Delete(follower);

        await _commonUOW.TaskMasterFollowerRepo.SaveAllAsync();
        return _iGeneralResponseMessageService.SuccessMessage(null);
    }

    public async Task<GeneralResponse> UpdateTaskDetailsOrderAsync(UpdateTaskDetailsOrderDto dto)
    {
        // Ids must be positive; a null dto or any zero or negative id is rejected before any query
        // runs.
        if (dto == null || dto.OldTaskDetailId <= 0 || dto.NextTaskDetailId <= 0 || dto.TaskMasterId <= 0)
        {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["invalidInput"], 400);
        }

        // Fetch all task details within the specified task master
        var allTaskDetails = (await _commonUOW.TaskDetailRepo.GetAllAsync(td => td.TaskMasterId == dto.TaskMasterId))
                             .OrderBy(td => td.Sort).ToList();

        // Both steps are looked up in the list filtered by TaskMasterId, so a step from another
        // task is reported as not found.
        var oldTaskDetail = allTaskDetails.FirstOrDefault(td => td.Id == dto.OldTaskDetailId);
        var nextTaskDetail = allTaskDetails.FirstOrDefault(td => td.Id == dto.NextTaskDetailId);

        if (oldTaskDetail == null || nextTaskDetail == null)
        {
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["noTaskDetailsFound"], 400);
        }

        int oldPriority = oldTaskDetail.Sort;
        int nextPriority = nextTaskDetail.Sort;

        // Adjust priorities of other task details
        if (oldPriority < nextPriority)
        {
            // Moving down, e.g. Sort values 1 to 5 with the step at 2 dropped on 4: steps at 3 and
            // 4 become 2 and 3, and the moved step takes 4.
            foreach (var td in allTaskDetails)
            {
                if (td.Sort > oldPriority && td.Sort <= nextPriority)
                {
                    td.Sort -= 1;
                    _commonUOW.TaskDetailRepo.Update(td);
                }
            }
        }
        else if (oldPriority > nextPriority)
        {
            // Moving up, e.g. the step at 4 dropped on 2: steps at 2 and 3 become 3 and 4, and the
            // moved step takes 2. Neither range includes the moved step itself.
            foreach (var td in allTaskDetails)
            {
                if (td.Sort >= nextPriority && td.Sort < oldPriority)
                {
                    td.Sort += 1;
                    _commonUOW.TaskDetailRepo.Update(td);
                }
            }
        }

        // Update the priority of the old task detail
        oldTaskDetail.Sort = nextPriority;
        // When both Sort values are equal, no other step shifts and the moved step keeps the same
        // value.
        _commonUOW.TaskDetailRepo.Update(oldTaskDetail);

        // Save all changes
        await _commonUOW.TaskDetailRepo.SaveAllAsync();

        return _iGeneralResponseMessageService.SuccessMessage(_localizer["taskOrderUpdatedSuccess"]);
    }



    /// <summary>
    /// Fills both the creation and the modification audit fields with the current user, IP address
    /// and clock time.
    /// </summary>
    protected void LogRowEdit(ref TaskTrack entity)
    {
        entity.IPDeviceLastEdit = _iCurrentUser.RemoteIpAddress;
        entity.LastModificationTime = _iClockService.Now;
        entity.CreationTime = _iClockService.Now;
        entity.LastModifierId = _iCurrentUser.Id;
        entity.CreatorId = _iCurrentUser.Id;
    }

    protected void LogRowEdit(TaskDetail entity)
    {
        entity.IPDeviceLastEdit = _iCurrentUser.RemoteIpAddress;
        entity.LastModificationTime = _iClockService.Now;
        entity.CreationTime = _iClockService.Now;
        entity.LastModifierId = _iCurrentUser.Id;
        entity.CreatorId = _iCurrentUser.Id;
    }
    protected void LogRowRegister(ref TaskMaster entity)
    {
        // Chained assignments give the creation and last-edit fields identical values for a newly
        // registered row.
        entity.IPDeviceCreaded = entity.IPDeviceLastEdit = _iCurrentUser.RemoteIpAddress;
        entity.LastModificationTime = entity.CreationTime = _iClockService.Now;
        entity.CreatorId = entity.LastModifierId = _iCurrentUser.Id;
    }

    protected void LogRowRegister(ref TaskDetail entity)
    {
        entity.IPDeviceCreaded = entity.IPDeviceLastEdit = _iCurrentUser.RemoteIpAddress;
        entity.LastModificationTime = entity.CreationTime = _iClockService.Now;
        entity.CreatorId = entity.LastModifierId = _iCurrentUser.Id;
    }

    private byte[] Report(string reportName, object dataset, List<Microsoft.Reporting.NETCore.ReportParameter> reportParams = null, string type = "PDF")
    {
        Microsoft.Reporting.NETCore.LocalReport rpt = new Microsoft.Reporting.NETCore.LocalReport();
        // The report definition file is read from the reports folder under the web root by its
        // given name.
        using (FileStream wad = new FileStream(Path.Combine(_iWebHostEnvironment.WebRootPath, "reports", reportName), FileMode.Open))
        {
            rpt.LoadReportDefinition(wad);
            // The data source is registered as DsReport, so the report definition must use that
            // dataset name.
            rpt.DataSources.Add(new Microsoft.Reporting.NETCore.ReportDataSource("DsReport", dataset));
            if (reportParams != null)
            {
                rpt.SetParameters(reportParams);
            }
            // Returns the rendered bytes in the requested format, PDF unless another is passed.
            var ppp = rpt.Render(type);
            return ppp;
        }
    }


    public async Task<GeneralResponse> AddComment(AddCommentDto commentDto)
    {
        try
        {
            var comment = new TicketComment()
            {
                TaskMasterId= commentDto.TaskMasterId,
                Content = commentDto.Content,
                ParentCommentId = commentDto.ParentCommentId
            };
            // Audit fields are set before Add so they are stored on the first save.
            LogRowRegister(ref comment);
            _commonUOW.TicketCommentRepo.Add(comment);
            await _commonUOW.SaveAllAsync();
            return _iGeneralResponseMessageService.SuccessMessage(null);
        }
        catch (Exception e)
        {
            // The error message is logged and the original exception is rethrown unchanged.
            _logger.GlobalError(e.Message, 500);
            throw;
        }
    }

    protected void LogRowRegister(ref TicketComment entity)
    {
        entity.IPDeviceCreaded = entity.IPDeviceLastEdit = _iCurrentUser.RemoteIpAddress;
        entity.LastModificationTime = entity.CreationTime = _iClockService.Now;
        entity.CreatorId = entity.LastModifierId = _iCurrentUser.Id;
    }

    public async Task<GeneralResponse> CheckTaskCount(TaskCountParam dto)
    {
        // Both bounds are cut to midnight, so a task that starts later in the day of DateTo falls
        // outside the range.
        var allTask = await _commonUOW.TaskMasterRepo.GetAll(a => !a.IsDeleted
                                                                  && a.DateStart >= dto.DateFrom.Date
                                                                  && a.DateStart <= dto.DateTo.Date , a=>a.TaskDetails).ToListAsync();
        List<TaskDetail> taskDetail = new();

        foreach (var item in allTask)
        {
            var tasksLength = item.TaskDetails.Count(a=>!a.IsDeleted);
            // Only tasks with more than 17 non-deleted steps are considered.
            if (tasksLength > 17)
            {
                var TaskOpen = item.TaskDetails.Where(a => a.TaskStatus == TaskStatus.notStart && !a.IsDeleted).ToList();
                var TaskOpenCount = TaskOpen.Count();
                var remainingTasks = tasksLength - TaskOpenCount;
              
                // For example, 20 steps with 12 notStart leaves 8 others; skip is 4 and take is 8,
                // so 8 open steps are marked. With 5 open of 20, skip is 10 and the take count is
                // negative, so nothing is marked.
                var skip = Math.Abs(TaskOpenCount - remainingTasks);
                var finalTaskList = TaskOpen.Skip(skip).Take(TaskOpenCount - skip).ToList();
                taskDetail.AddRange(finalTaskList);
            }
        }

        foreach (var item in taskDetail)
        {
            // Steps are marked as deleted rather than removed, and their Note is overwritten with
            // "$".
            item.IsDeleted = true;
            item.Note = "$";
        }

        _commonUOW.TaskDetailRepo.UpdateRange(taskDetail);
        await _commonUOW.SaveAllAsync();

        return _iGeneralResponseMessageService.SuccessMessage(null); 
    }


}

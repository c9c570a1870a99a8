using Cyvato.Soldaro.Application.Dtos.Job;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using Cyvato.Soldaro.Core.IBusiness.Common;
using Application.Common.Pagination;

namespace Cyvato.Soldaro.Application.IBusiness.Job;

/// <summary>
/// Extends the shared generic entity contract for TaskMaster and adds the task module's wider
/// workflow. That workflow covers support tickets, slot and shift assignment, priority and status
/// changes, per-task detail lines, followers, comments and attachments, and reports. Most members
/// return GeneralResponse; listing and report calls return GeneralResponsePagination, and one
/// report returns raw bytes. Many of these calls filter with TaskParam instead of the base
/// PaginationParam.
/// </summary>
public interface ITaskBL : IEntitiesBusinessCommon<  TaskMaster,
                                                    GetTaskMasterDto,
                                                    UpdateTaskMasterDto,
                                                    PaginationParam>

{
    /// <summary>
    /// Filters by TaskParam, a different parameter type from the base contract's PaginationParam.
    /// </summary>
    Task<GeneralResponsePagination> GetAll(TaskParam paginationParam);
    Task<GeneralResponse> GetTicketByIdAsync(int id);
    Task<GeneralResponse> UpdateTaskAsync(UpdateTaskMasterDto dto);
    /// <summary>
    /// Tickets use UpdateTicketSupportDto for both registration and update, and UpdateTaskMasterDto
    /// is kept for plain tasks.
    /// </summary>
    Task<GeneralResponse> RegisterTicketSupport(UpdateTicketSupportDto TRegister);
   
    Task<GeneralResponse> UpdateTicketSupportAsync(UpdateTicketSupportDto dto);
    /// <summary>
    /// The counts are scoped to a single TaskType value.
    /// </summary>
    Task<GeneralResponse> GetTaskStatusCountsAsync(TaskType type);

    /// <summary>
    /// Both the empty-slot query and shift-based assignment take the same SlotTaskDto.
    /// </summary>
    Task<GeneralResponse> GetTaskEmpty(SlotTaskDto slotTaskDto);
    Task<GeneralResponse> AssignTaskByShift(SlotTaskDto slotTaskDto);
    Task<GeneralResponse> AssignPendingTasks();
    Task<GeneralResponsePagination> GetCurrentUserTask(TaskParam paginationParam);
    Task<GeneralResponse> TaskLookUps();
    
    Task<GeneralResponse> UpdatePriority(PriorityDto PriorityDto);
    Task<GeneralResponse> UpdateStatus(StatusDto StatusDto);
    Task<GeneralResponse> GetTaskDetail(int Id);
    Task<GeneralResponse> GetCompleteToggleTaskDetail(int Id);

    /// <summary>
    /// A single call handles both adding and updating a detail line, driven by TaskDetailEditDto.
    /// </summary>
    Task<GeneralResponse> AddUpdateDetailTask(TaskDetailEditDto taskDetailEditDto);
    Task<GeneralResponse> GetDetailList(TaskDetailParam taskDetailParam);
    Task<GeneralResponse> GetDetailByIdAsync(int id);

    Task<GeneralResponse> GetTaskTrack(int id);
    Task<GeneralResponse> ChangeTaskStatus(TaskDetailStatusDto TaskDetailStatusDto);


    /// <summary>
    /// Requires an assignee id together with a TaskType, so results are scoped to one type at a
    /// time.
    /// </summary>
    Task<GeneralResponse> GetTasksByAssigneeIdAsync(int assigneeId, TaskType type);
    Task<GeneralResponse> ReassignTaskAsync(TaskReassignDto dto);
    Task<GeneralResponse> RemoveTaskFollower(FollowerEmployeeDto dto);
    Task<GeneralResponse> UpdateTaskDetailsOrderAsync(UpdateTaskDetailsOrderDto dto);
    /// <summary>
    /// Takes a list, so several followers can be added in one call.
    /// </summary>
    Task<GeneralResponse> AddTaskFollower(List<TaskMasterFollowerAddDto> dto);
   
    /// <summary>
    /// Export goes out through GeneralResponse, while the PDF report further down returns bytes.
    /// </summary>
    Task<GeneralResponse> TaskExportExcel(TaskParam paginationParam);
    
    Task<GeneralResponse> TaskStatisticsTeam(TaskParam paginationParam);
    Task<GeneralResponsePagination> TaskDetail(TaskParam paginationParam);
    Task<GeneralResponsePagination> TaskClassicReport(TaskParam paginationParam);
    Task<GeneralResponse> GetTaskUser();
    /// <summary>
    /// Returns the PDF as a bare byte array, with no response wrapper carrying a status.
    /// </summary>
    Task<byte[]> GetTaskTeamReportPdf(TaskParam paginationParam);
    Task<GeneralResponse> AddComment(AddCommentDto commentDto);
    Task<GeneralResponse> AddAttachmentAsync(AddTicketAttachmentDto dto);
    
    /// <summary>
    /// The attachment to remove is identified by its stored path string, not by an id.
    /// </summary>
    Task<GeneralResponse> RemoveAttachmentAsync(string imagePath);

    /// <summary>
    /// Soft deletion keyed by the task detail id.
    /// </summary>
    Task<GeneralResponse> DeleteSoftByTaskDetailId(int id);

    Task<GeneralResponse> CheckTaskCount(TaskCountParam dto);
}

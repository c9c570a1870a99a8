/*
 * Handles task masters and their detail entries: a paged list of the current user's tasks, edits
 * and reassignments that notify people when the assignee or followers change, permission-aware
 * filtering, lookups, priority and status updates, detail add, edit and toggle, and track views.
 * Task masters go through _repo, while details and employees go through _commonUOW. Slot-based
 * assignment is passed to _iJobManager. The edit methods record the old assignee and followers
 * before mapping the DTO over the entity, save, and then compare old against new to decide whether
 * to notify.
 */
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Job;
using Cyvato.Soldaro.Application.IBusiness.Job;
using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using Cyvato.Soldaro.Core.Enums;
using Cyvato.Soldaro.Core.IBusiness.Common;
using Cyvato.Soldaro.Infrastructure.Helper;
using Cyvato.Soldaro.Infrastructure.Helper.ExtentionMethod;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Cyvato.Soldaro.Infrastructure.Services.Permission;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Localization;
using System.Linq.Expressions;
using TaskStatus = Cyvato.Soldaro.Core.Entities.TaskModule.TaskStatus;

namespace Cyvato.Soldaro.Application.Business.Job
{
    public partial class TaskBL : EntitiesBusinessCommon<TaskMaster, GetTaskMasterDto, UpdateTaskMasterDto, global::Application.Common.Pagination.PaginationParam>, ITaskBL
    {
        /// <summary>
        /// Returns one page of tasks where the current employee is an assignee; Filter then adds
        /// its own conditions, such as not deleted and permission scope, so the total is counted
        /// after both.
        /// </summary>
        public async Task<GeneralResponsePagination> GetCurrentUserTask(TaskParam paginationParam)
        {
            // Assignee rows are matched on the employee id, while Filter's creator check uses the
            // user Id; these are different identifiers.
            var employeeId = _iCurrentUser.EmployeeId;
            var query = _repo.GetAll().Where(task =>
                task.TaskMasterAssignees.Any(assignee => assignee.UserId == employeeId));

            // Filter and Sort run before paging, so the total and the page bounds reflect only
            // matching tasks.
            Filter(ref query, paginationParam);
            Sort(ref query, paginationParam);
        
            var entitiesDto = await PagedList<GetTaskMasterDto>.CreateAsync(
                _mapper.ProjectTo<GetTaskMasterDto>(query), paginationParam.PageNumber, paginationParam.PageSize);
        
            return _iGeneralResponseMessageService.SuccessMessagePagination(entitiesDto, entitiesDto.TotalItems, "DataFound");
        }
        
        /// <summary>
        /// Maps the reassignment onto the task, saves it, and notifies only when the first assignee
        /// or the follower set differs from before.
        /// </summary>
        public async Task<GeneralResponse> ReassignTaskAsync(TaskReassignDto dto)
        {
            var oldTask = await _repo.GetByIdAsync(t => t.Id == dto.Id, t=> t.TaskMasterFollowers, t => t.TaskMasterAssignees);

            if (oldTask is null)
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["taskMasterNotFound"]);

            // Only the first assignee counts as the one to notify, and the task is expected to
            // have at least one; the followers list is copied before mapping can replace the
            // collections.
            var notifyEmployeId = oldTask.TaskMasterAssignees.FirstOrDefault()!.UserId;
            var oldFollowerIds = oldTask.TaskMasterFollowers.Select(f => f.UserId).ToList();
        
            // Update fields
            _mapper.Map(dto, oldTask);
        
            _repo.Update(oldTask);
            // Saving comes before notifying, so the reassignment is already stored when
            // notifications are created.
            await _repo.SaveAllAsync(false);
        
            var newNotifyEmployeId = dto.TaskMasterAssignees.FirstOrDefault()!.UserId;
            var isUserChange = notifyEmployeId != newNotifyEmployeId;
            var newFollowerIds = dto.TaskMasterFollowers.Select(x => x.UserId).ToList();
            var hasFollowersChanged = HasFollowersChanged(oldFollowerIds, newFollowerIds);
        
            if (isUserChange || hasFollowersChanged)
            {
                // Recipients are the old followers plus the old assignee, not the new ones; old
                // followers [4,5] with assignee 7 notify 4, 5 and 7.
                oldFollowerIds.Add(notifyEmployeId);
                await _notificationRepo.CreateNotificationForMultiUsers("مهام منقوله", oldTask.Subject, oldFollowerIds);
            }
            return _iGeneralResponseMessageService.SuccessMessage();
        }

        /// <summary>
        /// Builds a fixed subject with the employee's name, then swaps the type label into every
        /// place where the default label appears; for orderAssign and unknown types the text stays
        /// the same.
        /// </summary>
        private string GetSubjectLine(TaskType type, TbEmployee employee)
        {
            var typeLabel = type switch
            {
                TaskType.orderAssign => "مهام",
                TaskType.ticketSupport => " تذكرة دعم",
                _ => "مهام",
            };

            return $"مهام منقوله - {employee.EmployeeName}".Replace("مهام", typeLabel);
        }

        /// <summary>
        /// Same flow as ReassignTaskAsync, with a localized title and the mapped entity's subject
        /// used for the notification.
        /// </summary>
        public async Task<GeneralResponse> UpdateTaskAsync(UpdateTaskMasterDto dto)
        {
            try
            {
                if (dto.Id is null)
                {
                    return _iGeneralResponseMessageService.ErrorMessage(_localizer["invalidTaskID"]);
                }
            
                var oldTask = await _repo.GetByIdAsync(
                    c => c.Id == dto.Id,
                    c => c.TaskMasterFollowers,
                    c => c.TaskMasterAssignees
                );
            
                if (oldTask is null)
                {
                    return _iGeneralResponseMessageService.ErrorMessage(_localizer["taskMasterNotFound"]);
                }

                // A task with no assignee gives 0 here, and 0 is then compared and added to the
                // recipients.
                var oldAssignee = oldTask.TaskMasterAssignees.FirstOrDefault()?.UserId ?? 0;
                var oldEmployeess = oldTask.TaskMasterFollowers.Select((TaskMasterFollower f) => f.UserId).ToList();
                var result = _mapper.Map(dto, oldTask);
                _repo.Update(oldTask);
                await _repo.SaveAllAsync(false);
            
                // Comparing an int with a nullable value: when the DTO has no assignees the right
                // side is null, so this is true even if the old value was 0.
                var isUserChange = oldAssignee != dto.TaskMasterAssignees.FirstOrDefault()?.UserId;
                List<int> newFollowers = dto.TaskMasterFollowers.Select((UpdateTaskMasterUserDto f) => f.UserId).ToList();
                bool hasFollowersChanged = HasFollowersChanged(oldEmployeess, newFollowers);

                if (isUserChange || hasFollowersChanged)
                {
                    oldEmployeess.Add(oldAssignee);
                    await _notificationRepo.CreateNotificationForMultiUsers(_localizer["updateTask"], result.Subject, oldEmployeess);
                }
                _logger.Info<TaskMaster>("UpdateTaskAsync completed successfully for Task ID: {TaskId}", dto.Id);
                return _iGeneralResponseMessageService.SuccessMessage(_localizer["taskUpdatedSuccessfully"]);
            }
            catch (Exception ex)
            {
                _logger.GlobalError(ex.Message, 500);
                throw;
            }
        }

        /// <summary>
        /// Compares the lists as sets in both directions, so order and duplicates are ignored:
        /// [1,2,2] against [2,1] gives false, while [1,2] against [1] gives true.
        /// </summary>
        private bool HasFollowersChanged(List<int> oldFollowers, List<int> newFollowers)
        {
            var removed = newFollowers.Except(oldFollowers).ToList();
            var added = oldFollowers.Except(newFollowers).ToList();
            return removed.Any() || added.Any();
        }


        public void Filter(ref IQueryable<TaskMaster> entities, TaskParam paginationParam)
        {
            var predicate = PredicateBuilder.New<TaskMaster>(true);
            // Soft-deleted tasks are always excluded, whatever else is asked for.
            predicate.And(task => !task.IsDeleted);

            // Permissions narrow the scope: viewByCreate keeps tasks the user created, and
            // viewByAssign keeps tasks where the employee follows or is assigned. With both, both
            // must hold, because each is added with And.
            if (_iRolePermission.CheckRoleFound("tasklist.viewByCreate"))
            {
                predicate.And(agent => agent.CreatorId == _iCurrentUser.Id);
            }

            if (_iRolePermission.CheckRoleFound("tasklist.viewByAssign"))
            {
                predicate.And(task => task.TaskMasterFollowers.Any(follower => follower.UserId == _iCurrentUser.EmployeeId)
                || task.TaskMasterAssignees.Any(follower => follower.UserId == _iCurrentUser.EmployeeId));
            }
            // Free text matches the subject, the note, or the name or short name of any detail
            // entry.
            if (!string.IsNullOrEmpty(paginationParam.FilterValue))
            {
                predicate.And(task => task.Subject.Contains(paginationParam.FilterValue) ||
                                      task.Note.Contains(paginationParam.FilterValue) ||
                                      task.TaskDetails.Any(detail => detail.Name.Contains(paginationParam.FilterValue) ||
                                                                     detail.ShortName.Contains(paginationParam.FilterValue)));
            }

            if (!string.IsNullOrEmpty(paginationParam.Subject))
            {
                predicate.And(task => task.Subject.Contains(paginationParam.Subject));
            }

            // Both bounds compare whole days, so a task starting any time on DateTo is included;
            // each bound applies on its own.
            if (paginationParam.DateFrom != null)
            {
                predicate.And(task => task.DateStart.Date >= paginationParam.DateFrom.Value.Date);
            }
            if (paginationParam.DateTo != null)
            {
                predicate.And(task => task.DateStart.Date <= paginationParam.DateTo.Value.Date);
            }

            if (paginationParam.Status != null)
            {
                predicate.And(task => task.Status == paginationParam.Status);
            }

            // A TaskType of zero and an Id of zero or less count as unset.
            if (paginationParam.TaskType != null && paginationParam.TaskType != 0)
            {
                predicate.And(task => task.TaskType == paginationParam.TaskType);
            }
            
            if (paginationParam.Id != null && paginationParam.Id > 0)
            {
                predicate.And(task => task.Id == paginationParam.Id);
            }

            if (paginationParam.Priority != null)
            {
                predicate.And(task => task.Priority == paginationParam.Priority);
            }

            // When TaskMasterAssignee is null the comparison is false, so no condition is added.
            if (paginationParam.TaskMasterAssignee > 0)
            {
                predicate.And(task => task.TaskMasterAssignees.Any(assignee => assignee.UserId == paginationParam.TaskMasterAssignee));
            }

            entities = entities.Where(predicate);
        }

        public async Task<GeneralResponse> GetTaskEmpty(SlotTaskDto slotTaskDto)
        {
            var emptyTasks = await _iJobManager.GetEmptyTasks(slotTaskDto);
            return  GeneralMessage.Ok(emptyTasks.EmptyTasks);
        }

        public async Task<GeneralResponse> AssignTaskByShift(SlotTaskDto slotTaskDto) 
            => GeneralMessage.Ok(await _iJobManager.AssignTasks(slotTaskDto));

        public async Task<GeneralResponse> AssignPendingTasks() 
            => GeneralMessage.Ok(await _iJobManager.AssignPendingTasks()); 
        
        /// <summary>
        /// Returns the active employees as follower choices and every task type, with a flag that
        /// is true for types whose display name equals ticketSupport's.
        /// </summary>
        public async Task<GeneralResponse> TaskLookUps()
        {
            var employees = await _commonUOW.EmployeeRepo.SelectAllAsync(c=> c.IsActive);
            var taskType = EnumHelper<TaskType>.GetValues();
            var taskTypeResponse = taskType.Select(taskType => new
            {
                TaskReferenceType = taskType.ToString(),
                IsShowAssigneeJobDistribution = taskType.GetDisplayAttributeName() == TaskType.ticketSupport.GetDisplayAttributeName(),
            });

            var response = new
            {
                TaskTypes = taskTypeResponse,
                TaskMasterFollower = employees,//Follower
            };

            return _iGeneralResponseMessageService.SuccessMessage(response);
        }
        
        /// <summary>
        /// Writes the given priority as is, with no range check; a missing task gives a not-found
        /// error.
        /// </summary>
        public async Task<GeneralResponse> UpdatePriority(PriorityDto priorityDto)
        {
            var task = await _repo.GetByIdAsync(priorityDto.Id);
            if (task is null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"]);
            }
            task.Priority = priorityDto.Priority;
            _repo.Update(task);
            await _repo.SaveAllAsync(false);
            return _iGeneralResponseMessageService.SuccessMessage();
        }

        /// <summary>
        /// Writes the given status as is, with no check on which transitions are allowed.
        /// </summary>
        public async Task<GeneralResponse> UpdateStatus(StatusDto StatusDto)
        {
            var task = await _repo.GetByIdAsync(StatusDto.Id);
            if (task is null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"]);
            }
            task.Status = StatusDto.Status;
            _repo.Update(task);
            await _repo.SaveAllAsync(false);
            return _iGeneralResponseMessageService.SuccessMessage();
        }

        public async Task<GeneralResponse> GetTaskDetail(int id)
        {
            // The task found by GetTask is mapped straight into the DTO; this method adds no
            // not-found branch.
            var task = await _repo.GetTask(t => t.Id == id);
            var taskDto = _mapper.Map<GetTaskMasterDto>(task);
            return _iGeneralResponseMessageService.SuccessMessage(taskDto);
        }
        
        /// <summary>
        /// Toggles a detail entry: finished goes to inProgress and any other status goes to
        /// finished; start and end dates are not touched here.
        /// </summary>
        public async Task<GeneralResponse> GetCompleteToggleTaskDetail(int Id)
        {
            var task = await _commonUOW.TaskDetailRepo.GetByIdAsync(Id);
            if (task is null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"]);
            }
            task.TaskStatus = task.TaskStatus == TaskStatus.finished ? TaskStatus.inProgress : TaskStatus.finished;
            _commonUOW.TaskDetailRepo.Update(task);
            await _commonUOW.TaskDetailRepo.SaveAllAsync(false);
            return _iGeneralResponseMessageService.SuccessMessage();
        }

        /// <summary>
        /// An Id of null or 0 creates a detail entry; any other Id edits the stored one. Both paths
        /// save once at the end.
        /// </summary>
        public async Task<GeneralResponse> AddUpdateDetailTask(TaskDetailEditDto taskDetailEditDto)
        {
            if (taskDetailEditDto.Id == 0 || taskDetailEditDto.Id is null)
            {
                var taskDetail = new TaskDetail
                {
                    TaskStatus = taskDetailEditDto.TaskStatus,
                    Name = taskDetailEditDto.Name,
                    ShortName = taskDetailEditDto.Name,
                    Date = _iClockService.Now,
                    TaskMasterId = taskDetailEditDto.TaskMasterId,
                };

                // A new entry gets its start or end time stamped from its first status; other
                // statuses stamp neither.
                if (taskDetailEditDto.TaskStatus == TaskStatus.inProgress)
                    taskDetail.DateStart = _iClockService.Now;
                else if (taskDetailEditDto.TaskStatus == TaskStatus.finished)
                    taskDetail.DateEnd = _iClockService.Now;
                
                var existingTasks = await _commonUOW.TaskDetailRepo.GetAllAsync(td => td.TaskMasterId == taskDetail.TaskMasterId);
                // The new entry goes after all existing entries of the same master: Sort values 1
                // and 3 give 4, and the first entry gets 1.
                var nextSort = existingTasks.Any() ? existingTasks.Max(td => td.Sort) + 1 : 1;
                
                taskDetail.Sort = nextSort;

                _commonUOW.TaskDetailRepo.Add(taskDetail);
            }
            else
            {
                var taskDetail = await _commonUOW.TaskDetailRepo.GetByIdAsync((int)taskDetailEditDto.Id);
                taskDetail.TaskStatus = taskDetailEditDto.TaskStatus;
                taskDetail.Name = taskDetailEditDto.Name;
                taskDetail.ShortName = taskDetailEditDto.Name;
            
                // Start and end times are set only the first time a status is reached, so moving
                // back and forth keeps the first stamps.
                if (taskDetailEditDto.TaskStatus == TaskStatus.inProgress && !taskDetail.DateStart.HasValue)
                    taskDetail.DateStart = _iClockService.Now;

                else if (taskDetailEditDto.TaskStatus == TaskStatus.finished && !taskDetail.DateEnd.HasValue)
                    taskDetail.DateEnd = _iClockService.Now;
                
                _commonUOW.TaskDetailRepo.Update(taskDetail);
            }
            
            await _commonUOW.TaskDetailRepo.SaveAllAsync(false);

            return _iGeneralResponseMessageService.SuccessMessage();
        }

        public async Task<GeneralResponse> GetTaskTrack(int id)
        {
            // Loads the task's track data for the given id and maps it into the track DTO.
            var tast = await _repo.GetTaskMasterTracks(t=> t.Id == id);
            var taskMasterTrackDto = _mapper.Map<GetTaskMasterTrackDto>(tast);
            return _iGeneralResponseMessageService.SuccessMessage(taskMasterTrackDto);
        }
    }
}

/*
 * Manages task and ticket-support records on the TaskMaster entity, covering creation, update,
 * attachments, soft deletion of steps, lookups and reports. Writes map a DTO onto the entity with
 * AutoMapper, stamp audit fields through the base LogRowRegister/LogRowEdit, save through the
 * repository, and only then send notifications through the notification repo. Attachment files are
 * written by the image manager, and the returned path is stored on a TaskAttachment row; removal
 * finds the row by that path and deletes both the file and the row. List and report queries run
 * through the base Filter and Sort with a TaskParam, then project with AutoMapper and page.
 */
using Application.Common.Pagination;
using Application.IBusiness.Common;
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Job;
using Cyvato.Soldaro.Application.IBusiness.Job;
using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Dtos.Helper;
using Cyvato.Soldaro.Core.Entities.BasicData;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Core.IBusiness.Common;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Cyvato.Soldaro.Infrastructure.Services.Permission;
using Hangfire;
using Microsoft.AspNetCore.Hosting;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Entities.Hr;
using System.Linq.Expressions;
namespace Cyvato.Soldaro.Application.Business.Job
{
    public partial class TaskBL : EntitiesBusinessCommon<TaskMaster, GetTaskMasterDto, UpdateTaskMasterDto, PaginationParam>, ITaskBL
    {
        private readonly IRolePermission _iRolePermission;
        private readonly INotificationRepo _notificationRepo;
        private readonly IRepositoryApp<TaskTrack> _taskTrackRepo;
        private readonly IWebHostEnvironment _iWebHostEnvironment;
        private readonly IImageManager _imageManager;
        private readonly ICommonUOW _commonUOW;
        private readonly IJobManager _iJobManager;
        private readonly IServiceProvider _serviceProvider;
        private readonly IRecurringJobManager _recurringJobManager;
        private readonly IRepositoryApp<GeneralSetting> _GeneralSettingRepo;
        private readonly IJobScheduleService _jobSchedule;
        /// <summary>
        /// The task master repository from the unit of work is handed to the base, and the
        /// inherited _repo methods below run against it. The general-setting and task-track
        /// repositories default to null, so those fields may be null.
        /// </summary>
        public TaskBL(IRolePermission IRolePermission,
            IWebHostEnvironment iWebHostEnvironment,
            IImageManager imageManager,
            ICommonUOW commonUOW, IMapper mapper, ICurrentUser accssor, ILogCustom logger, IStringLocalizerCustom localizer, IGeneralResponseMessageService iRepositoryMessage,
            IJobManager IJobManager, IClockService iClockService, IServiceProvider serviceProvider, IRecurringJobManager recurringJobManager, IJobScheduleService jobSchedule, INotificationRepo notificationRepo
            , IRepositoryApp<GeneralSetting> generalSettingRepo = null
            , IRepositoryApp<TaskTrack> taskTrackRepo = null
            ) : base(commonUOW.TaskMasterRepo, mapper, accssor, logger, localizer, iRepositoryMessage, iClockService)
        {
            _iRolePermission = IRolePermission;
            _iWebHostEnvironment = iWebHostEnvironment;
            _imageManager = imageManager;
            _commonUOW = commonUOW;
            _iJobManager = IJobManager;
            _serviceProvider = serviceProvider;
            _recurringJobManager = recurringJobManager;
            _jobSchedule = jobSchedule;
            _GeneralSettingRepo = generalSettingRepo;
            _taskTrackRepo = taskTrackRepo;
            _notificationRepo = notificationRepo;
        }

        /// <summary>
        /// The entity is saved before notifications are built. The notified set is the first
        /// assignee only, plus every follower.
        /// </summary>
        public async override Task<GeneralResponse> Register(UpdateTaskMasterDto TRegister)
        {
            try
            {
                var entity = _mapper.Map<TaskMaster>(TRegister);
                LogRowRegister(ref entity);
                _repo.Add(entity);
                await _repo.SaveAllAsync();
                // Only the first assignee is added, even when a task has several.
                var noti = new List<int>();
                if (entity.TaskMasterAssignees != null && entity.TaskMasterAssignees.Any())
                {
                    noti.Add(entity.TaskMasterAssignees.First().UserId);
                }
                noti.AddRange(entity.TaskMasterFollowers.Select(a => a.UserId));
                await _notificationRepo.CreateNotificationForMultiUsers(_localizer["newTask"], entity.Subject, noti);
                return _iGeneralResponseMessageService.SuccessMessage(null);

            }
            catch (Exception ex)
            {
                _logger.GlobalError("Error occurred during task registration: " + ex.Message, 500);
                return _iGeneralResponseMessageService.ErrorMessage(ex.Message, 400);
            }
        }
        /// <summary>
        /// Unlike Register, this method forces the ticket-support task type, stores uploaded files
        /// as attachments, notifies only the first assignee and rethrows failures after logging
        /// them.
        /// </summary>
        public virtual async Task<GeneralResponse> RegisterTicketSupport(UpdateTicketSupportDto TRegister)
        {
            try
            {
                var entity = _mapper.Map<TaskMaster>(TRegister);
                entity.TaskType = TaskType.ticketSupport;
                LogRowRegister(ref entity);
                // This gives the loop below a collection to add to when the mapping left it null.
                entity.TaskAttachments = entity.TaskAttachments ?? new List<TaskAttachment>();

                if (TRegister.Attachments != null && TRegister.Attachments.Any())
                {
                    foreach (var attachmentDto in TRegister.Attachments)
                    {
                        if (attachmentDto != null)
                        {
                            // Null entries are skipped. An upload whose returned path is null or
                            // empty is silently dropped, and the ticket is saved without it.
                            var imagePath = _imageManager.CreateImage(attachmentDto.Attachment, ImageType.TicketSupport);

                            if (!string.IsNullOrEmpty(imagePath))
                            {
                                entity.TaskAttachments.Add(new TaskAttachment
                                {
                                    Path = imagePath,
                                    Name = attachmentDto.Attachment.FileName,
                                    TaskMasterId = entity.Id
                                });
                            }
                        }
                    }
                }
                _repo.Add(entity);
                await _repo.SaveAllAsync();

                var noti = new List<int>();
                if (entity.TaskMasterAssignees != null && entity.TaskMasterAssignees.Any())
                {
                    noti.Add(entity.TaskMasterAssignees.First().UserId);
                }
                // With no assignee nobody is notified, and followers are never notified for
                // tickets.
                if (noti.Any())
                {
                    await _notificationRepo.CreateNotificationForMultiUsers(_localizer["newTiket"], entity.Subject, noti);
                }
                return _iGeneralResponseMessageService.SuccessMessage(null);

            }
            catch (Exception ex)
            {
                _logger.GlobalError(ex.Message, 500);
                throw;
            }
        }

        public async Task<GeneralResponse> UpdateTicketSupportAsync(UpdateTicketSupportDto dto)
        {


            // The DTO id is nullable, and a missing id is rejected before any lookup.
            if (dto.Id == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["invalidTaskID"], 400);
            }

            // Followers, assignees and attachments are loaded so that the mapping and the
            // attachment additions act on the tracked collections.
            var taskMaster = await _repo.GetByIdAsync(
            c => c.Id == dto.Id,
            c => c.TaskMasterFollowers,
            c => c.TaskMasterAssignees,
            c => c.TaskAttachments);

            if (taskMaster == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["taskMasterNotFound"], 400);
            }
            // The first assignee is captured before the mapping overwrites the collection. It is 0
            // when there was none.
            var oldAssignee = taskMaster.TaskMasterAssignees.FirstOrDefault()?.UserId ?? 0;
            _mapper.Map(dto, taskMaster);
            taskMaster.TaskType = TaskType.ticketSupport;

            if (dto.Attachments != null && dto.Attachments.Any())
            {
                foreach (var attachmentDto in dto.Attachments)
                {
                    // Only entries with a null or zero id are treated as new uploads. Existing
                    // attachments are left as they are, and attachments missing from the DTO are
                    // not deleted here.
                    if (attachmentDto.Id == null || attachmentDto.Id == 0) // assuming Id is 0 for new items
                    {
                        if (attachmentDto.Attachment != null)
                        {
                            var imagePath = _imageManager.CreateImage(attachmentDto.Attachment, ImageType.TicketSupport);

                            if (!string.IsNullOrEmpty(imagePath))
                            {
                                taskMaster.TaskAttachments.Add(new TaskAttachment
                                {
                                    Path = imagePath,
                                    Name = attachmentDto.Attachment.FileName,
                                    TaskMasterId = taskMaster.Id
                                });
                            }
                        }
                    }
                }
            }

            _repo.Update(taskMaster);
            await _repo.SaveAllAsync();


            // The notification goes to the previous assignee when the first assignee changes. For
            // example, if the old assignee is 5 and the new one is 7, user 5 is notified. If the
            // old value was 0 because nobody was assigned, the list holds 0.
            if (oldAssignee != dto.TaskMasterAssignees.FirstOrDefault()?.UserId)
            {
                var users = new List<int>() { oldAssignee };
                await _notificationRepo.CreateNotificationForMultiUsers(_localizer["updateTiket"], taskMaster.Subject, users);
            }

            return _iGeneralResponseMessageService.SuccessMessage(_localizer["taskUpdatedSuccessfully"]);
        }

        /// <summary>
        /// The file is written before the task is looked up. Success is returned in every case:
        /// when the file produced no path, and when no task matched.
        /// </summary>
        public async Task<GeneralResponse> AddAttachmentAsync(AddTicketAttachmentDto dto)
        {
            var imagePath = _imageManager.CreateImage(dto.File, ImageType.TicketSupport);
            if (!string.IsNullOrEmpty(imagePath))
            {
                var entity = await _commonUOW.TaskMasterRepo.GetByIdAsync(i => i.Id == dto.TaskId,
                    a => a.TaskAttachments);
                if (entity != null)
                {
                    var obj = new TaskAttachment
                    {
                        Path = imagePath,
                        Name = dto.File.FileName,
                        TaskMasterId = dto.TaskId
                    };
                    entity.TaskAttachments.Add(obj);
                    await _commonUOW.SaveAllAsync();
                }
            }
            return _iGeneralResponseMessageService.SuccessMessage();
        }
        public async Task<GeneralResponse> RemoveAttachmentAsync(string imagePath)
        {
            // The path arrives URL-encoded and must be decoded to match the stored Path exactly.
            imagePath = WebUtility.UrlDecode(imagePath);

            var obj = await _commonUOW.TaskAttachmentRepo
                .GetByIdAsync(a => a.Path == imagePath);
            if (obj != null)
            {
                // The file on disk is removed before the row. Both changes rest on the single save
                // that follows.
                _imageManager.RemoveFile(imagePath);
                _commonUOW.TaskAttachmentRepo.Delete(obj);
                await _commonUOW.SaveAllAsync();
                return _iGeneralResponseMessageService.SuccessMessage();
            }
            else
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
            }
        }
        /// <summary>
        /// Soft-deleted tasks are excluded, and steps are included. Tracking is off because the
        /// data is only read.
        /// </summary>
        public async Task<GeneralResponsePagination> GetAll(TaskParam paginationParam)
        {
            var e = _repo.GetAll(a => a.IsDeleted == false,
                s => s.TaskDetails).AsNoTracking();
            Filter(ref e, paginationParam);
            Sort(ref e, paginationParam);
            // ProjectTo turns the mapping into a query projection, so paging is applied to the
            // projected query rather than to loaded entities.
            var data = await PagedList<GetTaskMasterDto>.CreateAsync(_mapper.ProjectTo<GetTaskMasterDto>(e),
                paginationParam.PageNumber, paginationParam.PageSize);
            return _iGeneralResponseMessageService.SuccessMessagePagination(data, data.TotalItems, "DataFound");
        }

        /// <summary>
        /// The step row is kept and flagged as deleted. LogRowEdit stamps the edit audit fields
        /// before the update is saved through the step repository.
        /// </summary>
        public virtual async Task<GeneralResponse> DeleteSoftByTaskDetailId(int id)
        {
            var entity = await _commonUOW.TaskDetailRepo.GetByIdAsync(id);
            if (entity == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);

            }
            entity.IsDeleted = true;
            LogRowEdit(entity);
            _commonUOW.TaskDetailRepo.Update(entity);
            await _commonUOW.TaskDetailRepo.SaveAllAsync();
            return _iGeneralResponseMessageService.SuccessMessage();

        }
       
        /// <summary>
        /// No IsDeleted check is made, so a soft-deleted ticket is still returned. Assignees with
        /// their users, the agent, attachments and comments are loaded for the mapping.
        /// </summary>
        public async Task<GeneralResponse> GetTicketByIdAsync(int id)
        {
            var ticket = await _repo.GetAll(a => a.Id == id).AsNoTracking()
            .Include(c => c.TaskMasterAssignees).ThenInclude(tma => tma.User)
            .Include(g => g.Agent)
            .Include(t => t.TaskAttachments)
            .Include(c=> c.TicketComments)
            .FirstOrDefaultAsync();

            if (ticket == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
            }
            var mappedDto = _mapper.Map<GetTaskMasterDto>(ticket);
            // The mapped comments arrive as a flat list. This call nests replies in place inside
            // mappedDto.
            BuildCommentHierarchy(mappedDto.Comments);
            return _iGeneralResponseMessageService.SuccessMessage(mappedDto);
        }

        /// <summary>
        /// Replies are moved under their parents by reference, and only root comments stay in the
        /// list. For example, with comments 1, 2 (parent 1) and 3 (parent 2), comment 2 joins the
        /// replies of 1, comment 3 joins the replies of 2, and the list keeps only 1. A comment
        /// whose parent id is not in the list stays at the top level. ToDictionary throws on a
        /// duplicate comment id.
        /// </summary>
        private void BuildCommentHierarchy(List<CommentDto> comments)
        {
            if (comments == null)
            {
                return; // no comments to process
            }

            var commentDictionary = comments.ToDictionary(c => c.Id);

            // The loop runs over a copy because matched comments are removed from the original
            // list during iteration.
            foreach (var comment in comments.ToList())
            {
                if (comment.ParentCommentId.HasValue && commentDictionary.ContainsKey(comment.ParentCommentId.Value))
                {
                    var parentComment = commentDictionary[comment.ParentCommentId.Value];
                    parentComment.Replies = parentComment.Replies ?? new List<CommentDto>();
                    parentComment.Replies.Add(comment);

                    comments.Remove(comment); // remove the comment from the top-level list if it has been added as a reply
                }
            }
        }



        public async Task<GeneralResponse> GetTasksByAssigneeIdAsync(int assigneeId, TaskType type)
        {
            // Both enum sides are cast to int for the comparison.
            var tasks = await _repo.GetAll(t => (int)t.TaskType == (int)type &&
            t.TaskMasterAssignees.Any(a => a.UserId == assigneeId)).AsNoTracking()
           .ToListAsync();
            // An empty result is reported as an error with status 400, not as an empty success
            // list.
            if (tasks == null || !tasks.Any())
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["noTasksFoundForTheGivenAssignee"], 400);
            }

            // Each label reads as id, subject and start date in yyyy-MM-dd form, joined by " - ".
            var taskDtos = tasks.Select(t => new TaskListDto
            {
                Id = t.Id,
                Name = t.Id + " - " + t.Subject + " - " + t.DateStart.ToString("yyyy-MM-dd")
            }).ToList();

            return _iGeneralResponseMessageService.SuccessMessage(taskDtos);
        }

        /// <summary>
        /// The filtered tasks, a page at a time, with their status and priority names and step
        /// counts.
        /// </summary>
        public async Task<GeneralResponsePagination> TaskClassicReport(TaskParam paginationParam)
        {
            // There is no IsDeleted predicate here, unlike GetAll, so deleted tasks are excluded
            // only if Filter does so.
            var query = _repo.GetAll().AsNoTracking();
            Filter(ref query, paginationParam);
            Sort(ref query, paginationParam);
            var data = await PagedList<GetTaskMasterListDto>.CreateAsync(_mapper.ProjectTo<GetTaskMasterListDto>(query),
                paginationParam.PageNumber, paginationParam.PageSize);
            return _iGeneralResponseMessageService.SuccessMessagePagination(data, data.TotalItems, "DataFound");
        }

        /// <summary>
        /// One row per assignee of the filtered tasks with the count of their live steps by step
        /// status, as a PDF.
        /// </summary>
        public async Task<byte[]> GetTaskTeamReportPdf(TaskParam paginationParam)
        {
            var query = _repo.GetAll().AsNoTracking();
            Filter(ref query, paginationParam);
            // This flattens the tasks into one row per task and assignee pair, each carrying the
            // statuses of that task's steps that are not soft-deleted. Sorting is skipped because
            // the rows are regrouped and ordered by name afterwards.
            var assignees = await query.SelectMany(t => t.TaskMasterAssignees.Select(a => new
            {
                a.UserId,
                a.User.EmployeeName,
                Statuses = t.TaskDetails.Where(d => !d.IsDeleted).Select(d => d.TaskStatus).ToList()
            })).ToListAsync();
            // A user assigned to several tasks gets their statuses summed. For example, if user 4
            // is on task A with steps notStart and finished, and on task B with inProgress, the
            // counts are Total 3, NumberStart 1, NumberFinished 1 and NumberInProgress 1. Total
            // counts every status, so a status outside the four named ones adds to Total only.
            var rows = assignees.GroupBy(a => new { a.UserId, a.EmployeeName }).Select(g =>
            {
                var statuses = g.SelectMany(a => a.Statuses).ToList();
                return new TaskDtoChart
                {
                    UserId = g.Key.UserId,
                    UserName = g.Key.EmployeeName,
                    Total = statuses.Count,
                    NumberStart = statuses.Count(s => s == Core.Entities.TaskModule.TaskStatus.notStart),
                    NumberInProgress = statuses.Count(s => s == Core.Entities.TaskModule.TaskStatus.inProgress),
                    NumberFinished = statuses.Count(s => s == Core.Entities.TaskModule.TaskStatus.finished),
                    NumberFinishedAnother = statuses.Count(s => s == Core.Entities.TaskModule.TaskStatus.finishedAnother)
                };
            }).OrderBy(a => a.UserName).ToList();
            // The rows ordered by user name are passed with the report template name to the
            // inherited Report method, which returns the PDF bytes.
            return Report("TaskTeamReport.rdlc", rows);
        }


    }


}

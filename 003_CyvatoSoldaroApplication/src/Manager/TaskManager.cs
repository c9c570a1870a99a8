/*
 * Moves one task detail from a task master to a given employee. ReassignTaskAsync loads the source
 * master with its details, assignees and followers. It closes the chosen detail as finished by
 * another person and records a track row. It then either appends a copy of the detail to the
 * employee's task master that starts today, or builds a new master for that employee that carries
 * over the followers. The clock and current-user services stamp audit fields through the LogRow
 * helpers, and changes are saved through the unit of work and then the track repository.
 */
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Job;
using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Services.Permission;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;
using Core.Common;
using Cyvato.Soldaro.Core.Common.Interface;

namespace Cyvato.Soldaro.Application.Manager
{


    public class TaskManager : ITaskManager
    {


        /// <summary>
        /// Separate repository for track rows; in ReassignTaskAsync its save runs after the unit of
        /// work save.
        /// </summary>
        private readonly IRepositoryApp<TaskTrack> _taskTrackRepo;
        private readonly INotificationRepo _notificationRepo;
        private readonly IWebHostEnvironment _iWebHostEnvironment;
        private readonly IImageManager _imageManager;
        private readonly IRepositoryApp<TaskMaster> _taskMasterRepo;
        private readonly ICommonUOW _commonUOW;

        private readonly IMapper mapper;
        private readonly ICurrentUser _iCurrentUser;
        private readonly IStringLocalizerCustom _localizer;
        private readonly global::Application.IBusiness.Common.IGeneralResponseMessageService _iGeneralResponseMessageService;
        /// <summary>
        /// Source of every timestamp written here, including the today test used to find the target
        /// task master.
        /// </summary>
        private readonly IClockService _iClockService;
        public TaskManager( IRolePermission IRolePermission, IWebHostEnvironment iWebHostEnvironment, IImageManager imageManager,
            IRepositoryApp<TaskMaster> TaskMasterRepo,
            ICommonUOW commonUOW,
            IMapper mapper, 
            ICurrentUser accssor, IStringLocalizerCustom localizer, global::Application.IBusiness.Common.IGeneralResponseMessageService iRepositoryMessage, IClockService iClockService, INotificationRepo notificationRepo, IRepositoryApp<TaskTrack> taskTrackRepo)
        {

            _iWebHostEnvironment = iWebHostEnvironment;
            _imageManager = imageManager;
            _taskMasterRepo = TaskMasterRepo;
            _commonUOW = commonUOW;
            this.mapper = mapper;
      
            _iCurrentUser = accssor;
            _localizer = localizer;
            _iGeneralResponseMessageService = iRepositoryMessage;
            _iClockService = iClockService;
            _taskTrackRepo = taskTrackRepo;
            _notificationRepo = notificationRepo;
        }

       
       
     



        /// <summary>
        /// Returns a localized 400 error when the task master, the employee or the task detail is
        /// missing, or when the unit of work save reports zero changed rows; otherwise returns a
        /// localized success message. Exceptions reach the caller.
        /// </summary>
        public async Task<GeneralResponse> ReassignTaskAsync(TaskReassignDto dto)
        {
            try
            {


                // Details, assignees and followers are included because the detail lookup and the
                // follower copy below read these collections in memory.
                var taskMaster = await _taskMasterRepo.GetAll(t => t.Id == dto.TaskMasterId, t => t.TaskDetails, t => t.TaskMasterAssignees, t => t.TaskMasterFollowers).FirstOrDefaultAsync();

                if (taskMaster == null)
                    return _iGeneralResponseMessageService.ErrorMessage(_localizer["taskMasterNotFound"], StatusCodes.Status400BadRequest);

                // The employee record is needed for the name used in the subject of a newly built
                // master.
                var user = await _commonUOW.EmployeeRepo.GetByIdAsync(dto.UserId);

                if (user == null)
                    return _iGeneralResponseMessageService.ErrorMessage(_localizer["userNotFound"], StatusCodes.Status400BadRequest);


                // The detail must belong to the loaded master; an id that belongs to another
                // master gives the not-found error.
                var existingTaskDetail = taskMaster.TaskDetails.FirstOrDefault(t => t.Id == dto.TaskDetailId);
                if (existingTaskDetail == null)
                    return _iGeneralResponseMessageService.ErrorMessage(_localizer["noTaskDetailsFound"], StatusCodes.Status400BadRequest);

                // The original detail is closed rather than moved: it gets the finishedAnother
                // status and an end time of now.
                existingTaskDetail.TaskStatus = Core.Entities.TaskModule.TaskStatus.finishedAnother;
                existingTaskDetail.DateEnd = _iClockService.Now;

                // Add Track
                var taskTrack = new Core.Entities.TaskModule.TaskTrack()
                {
                    TaskDetailId = existingTaskDetail.Id,
                    TaskStatus = Core.Entities.TaskModule.TaskStatus.finishedAnother,
                    EmployeeReAssignId = dto.UserId
                };
                // Stamps creator and modifier with the current user, and creation and modification
                // time with the same clock value, before the row is queued.
                LogRowEdit(ref taskTrack);
                _taskTrackRepo.Add(taskTrack);
                // Finds a task master assigned to the target employee whose start falls on today's
                // calendar date. Comparing .Date ignores the time of day, so a master started at
                // 08:00 matches a call at 17:30 on the same day. Its details are included so the
                // copy can be appended.
                var task = await _commonUOW.TaskMasterRepo.GetByIdAsync(t =>
                    t.TaskMasterAssignees.Any(a => a.UserId == dto.UserId) && t.DateStart.Date == _iClockService.Now.Date, t => t.TaskDetails);

                if (task != null)
                {
                    // The copy keeps the name, short name, note, team and work time. It restarts
                    // as in progress now, drops the order link, and points back to the source
                    // master through ReferenceTaskMaster.
                    var newTaskDetails = new TaskDetail
                    {
                        TaskMasterId = task.Id,
                        Name = existingTaskDetail.Name,
                        ShortName = existingTaskDetail.ShortName,
                        Note = existingTaskDetail.Note,
                        Date = _iClockService.Now,
                        TaskStatus = Core.Entities.TaskModule.TaskStatus.inProgress,
                        TeamId = existingTaskDetail.TeamId,
                        WorkTimeId = existingTaskDetail.WorkTimeId,
                        OrderId = null,
                        DateStart = _iClockService.Now,
                        ReferenceTaskMaster= taskMaster.Id,
                        UserAssineeToId = dto.UserId,
                    };
                    task.TaskDetails.Add(newTaskDetails);
                }
                else
                {
                    // No master exists for today, so a new one is built. Its subject is a fixed
                    // prefix plus the employee's name, it takes the source's note and priority,
                    // and its status is notStart.
                    var newTaskMaster = new TaskMaster()
                    {
                        Subject = "مهام منقوله - " + user.EmployeeName,
                        Note = taskMaster.Note,
                        DateStart = _iClockService.Now,
                        Priority = taskMaster.Priority,
                        Status = Core.Entities.TaskModule.Status.notStart,
                        TaskMasterAssignees = new HashSet<TaskMasterAssignee>(),
                        TaskMasterFollowers = new HashSet<TaskMasterFollower>(),
                        TaskDetails = new HashSet<TaskDetail>()
                    };


                    // Followers of the source master are carried over to the new one. Assignees
                    // are not copied; only the target employee is added below.
                    foreach (var Follower in taskMaster.TaskMasterFollowers)
                    {
                        var followerUser = new TaskMasterFollower
                        {
                            TaskMasterId = newTaskMaster.Id,
                            UserId = Follower.UserId,
                        };
                        newTaskMaster.TaskMasterFollowers.Add(followerUser);
                    }
                    // Stamps creation and edit IP, time and user on the new master.
                    LogRowRegister(ref newTaskMaster);
                    var newTaskDetails = new TaskDetail
                    {
                      
                        Name = existingTaskDetail.Name,
                        ShortName = existingTaskDetail.ShortName,
                        Note = existingTaskDetail.Note,
                        Date = _iClockService.Now,
                        TaskStatus = Core.Entities.TaskModule.TaskStatus.inProgress,
                        TeamId = existingTaskDetail.TeamId,
                        WorkTimeId = existingTaskDetail.WorkTimeId,
                        OrderId = null,
                        DateStart = _iClockService.Now,
                        ReferenceTaskMaster = taskMaster.Id,
                        UserAssineeToId = dto.UserId,
                    };
                    LogRowRegister(ref newTaskDetails);
                    newTaskMaster.TaskDetails.Add(newTaskDetails);

                    // The target employee is the only assignee of the new master.
                    var newTaskAssignee = new TaskMasterAssignee()
                    {
                        UserId = dto.UserId
                    };
                    newTaskMaster.TaskMasterAssignees.Add(newTaskAssignee);

                    // Only the master is added; its detail, followers and assignee go with it
                    // through its collections.
                    _commonUOW.TaskMasterRepo.Add(newTaskMaster);
                }
              
                // Only this count decides the response, and zero changed rows yields the failure
                // message.
                var result = await _commonUOW.SaveAllAsync();
            
                // The track row is saved second, after the unit of work save.
                var resultTrack = await _taskTrackRepo.SaveAllAsync(false);

                if (result==0)
                {
                    return _iGeneralResponseMessageService
                        .ErrorMessage(_localizer["failedToReassignTheTask"], StatusCodes.Status400BadRequest);
                }
                return _iGeneralResponseMessageService.SuccessMessage(_localizer["taskReassignedSuccessfully"]);
            }
            catch (Exception)
            {
                throw;
            }
        }


        /// <summary>
        /// Track rows are always new here, so both the creation and the modification fields get the
        /// same user and time.
        /// </summary>
        protected void LogRowEdit(ref TaskTrack entity)
        {
      
            entity.IPDeviceLastEdit =_iCurrentUser.RemoteIpAddress;
            entity.LastModificationTime = _iClockService.Now;
            entity.CreationTime = _iClockService.Now;
            entity.LastModifierId = _iCurrentUser.Id;
            entity.CreatorId = _iCurrentUser.Id;
        }

        /// <summary>
        /// Chained assignments give the creation and last-edit IP, time and user identical values
        /// for a new detail.
        /// </summary>
        protected void LogRowRegister(ref TaskDetail entity)
        {
            entity.IPDeviceCreaded = entity.IPDeviceLastEdit = _iCurrentUser.RemoteIpAddress;
            entity.CreationTime = entity.LastModificationTime = _iClockService.Now;
            entity.CreatorId = entity.LastModifierId = _iCurrentUser.Id;
        }
        /// <summary>
        /// Same stamping as the TaskDetail overload, applied to a new task master.
        /// </summary>
        protected void LogRowRegister(ref TaskMaster entity)
        {
            entity.IPDeviceCreaded = entity.IPDeviceLastEdit = _iCurrentUser.RemoteIpAddress;
            entity.CreationTime = entity.LastModificationTime = _iClockService.Now;
            entity.CreatorId = entity.LastModifierId = _iCurrentUser.Id;
        }
    }
}

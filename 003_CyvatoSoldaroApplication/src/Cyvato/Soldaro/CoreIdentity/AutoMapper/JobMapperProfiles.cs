/*
 * Registers AutoMapper mappings between task-module entities and their DTOs for shifts, task
 * masters (with details, followers, assignees, attachments, comments and tracks) and projects.
 * Each CreateMap adds one direction, and ReverseMap adds the opposite direction using default name
 * matching. Nested collections are converted element by element through the element maps
 * registered elsewhere in this constructor, because AutoMapper resolves them when the whole
 * configuration is built, not in call order. Counts, names and flattened values come from MapFrom
 * expressions over navigation properties, so those collections and references need values on the
 * source for results to appear.
 */
using System.Linq;
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Job;
using Cyvato.Soldaro.Application.Dtos.ShiftDto;
using Cyvato.Soldaro.Core.Entities.TaskModule;

namespace Cyvato.Soldaro.CoreIdentity.AutoMapper;

public class JobMapperProfiles : Profile
{
    public JobMapperProfiles()
    {
        #region Shift
        #region Shift
        // Renames three collections, and each element goes through the ShiftTimeWork, ShiftUser or
        // ShiftFollower map below.
        CreateMap<Shift, GetShiftDto>()
            .ForMember(dest => dest.ShiftTimes, opt =>
                opt.MapFrom(src => src.ShiftTimeWorks))
            .ForMember(dest => dest.Users, opt =>
                opt.MapFrom(src => src.ShiftUsers))
            .ForMember(dest => dest.Followers, opt =>
                opt.MapFrom(src => src.ShiftFollowers));
        // Two-way map, so one pair serves both reading an entity into the edit DTO and writing
        // edits back onto it.
        CreateMap<ShiftTimeWorkEditDto, ShiftTimeWork>()
            .ReverseMap();

        // Flattens the related WorkTime record's own WorkTime value; an expression MapFrom leaves
        // the default instead of throwing when that reference is null.
        CreateMap<ShiftTimeWork, ShiftTimeWorkDto>()
              .ForMember(dest => dest.WorkTime, opt =>
                opt.MapFrom(src => src.WorkTime.WorkTime));
        CreateMap<ShiftUserEditDto, ShiftUser>();

        CreateMap<ShiftUser, ShiftUserDto>()
            .ForMember(dest => dest.UserName, opt =>
                opt.MapFrom(src => src.User.EmployeeName));
        CreateMap<ShiftFollowerEditDto, ShiftFollower>();
        CreateMap<ShiftFollower, ShiftFollowerDto>()
            .ForMember(dest => dest.FollowerName, opt =>
                opt.MapFrom(src => src.Follower.EmployeeName));

        CreateMap<AddShiftDto, Shift>()
            .ReverseMap();
        #endregion
        #endregion


        #region TaskMaster
        // These counts skip soft-deleted details. With five details where one is deleted, two are
        // finished and one is in progress, TotalTask and CountTask are 4, TaskComplete is 2 and
        // TaskStart is 1. StatusName and PriorityName take the ToString text of the source values.
        CreateMap<TaskMaster, GetTaskMasterDto>()
            .ForMember(dest => dest.StatusName, opt =>
                opt.MapFrom(src => src.Status.ToString()))
            .ForMember(dest => dest.TotalTask, opt =>
                opt.MapFrom(src => src.TaskDetails.Where(a => !a.IsDeleted).Count()))      
            .ForMember(dest => dest.TaskComplete, opt =>
                opt.MapFrom(src => src.TaskDetails.Where(a => !a.IsDeleted && a.TaskStatus == Core.Entities.TaskModule.TaskStatus.finished).Count()))
            .ForMember(dest => dest.TaskStart, opt =>
                opt.MapFrom(src => src.TaskDetails.Where(a => a.TaskStatus == Core.Entities.TaskModule.TaskStatus.inProgress && !a.IsDeleted).Count()))
            .ForMember(dest => dest.PriorityName, opt =>
                opt.MapFrom(src => src.Priority.ToString()))
            .ForMember(dest => dest.AgentName, opt =>
                opt.MapFrom(src => src.Agent.AgentName))
           .ForMember(dest => dest.CountTask, opt =>
                opt.MapFrom(src => src.TaskDetails.Where(a => !a.IsDeleted).Count()))
            .ForMember(dest => dest.TaskMasterFollowers, opt =>
                opt.MapFrom(src => src.TaskMasterFollowers))
            .ForMember(dest => dest.TaskMasterAssignees, opt =>
                opt.MapFrom(src => src.TaskMasterAssignees))
             .ForMember(dest => dest.Attachments, opt =>
                opt.MapFrom(src => src.TaskAttachments))
              .ForMember(dest => dest.Comments, opt =>
                opt.MapFrom(src => src.TicketComments))
            ;
        // A lighter shape that carries the count and name members but no agent, follower,
        // assignee, attachment or comment members.
        CreateMap<TaskMaster, GetTaskMasterListDto>()
           .ForMember(dest => dest.StatusName, opt =>
                opt.MapFrom(src => src.Status.ToString()))
            .ForMember(dest => dest.TotalTask, opt =>
                opt.MapFrom(src => src.TaskDetails.Where(a => !a.IsDeleted).Count()))
            .ForMember(dest => dest.TaskComplete, opt =>
                opt.MapFrom(src => src.TaskDetails.Where(a => a.TaskStatus == Core.Entities.TaskModule.TaskStatus.finished && !a.IsDeleted).Count()))
            .ForMember(dest => dest.TaskStart, opt =>
                opt.MapFrom(src => src.TaskDetails.Where(a => a.TaskStatus == Core.Entities.TaskModule.TaskStatus.inProgress).Count()))
            .ForMember(dest => dest.PriorityName, opt =>
                opt.MapFrom(src => src.Priority.ToString()))
            ;
        // Copies the TaskDetails collection itself instead of counting it, along with the agent
        // name and the people collections.
        CreateMap<TaskMaster, GetTaskMasterByIdDto>()
              .ForMember(dest => dest.StatusName, opt =>
                opt.MapFrom(src => src.Status.ToString()))
            .ForMember(dest => dest.PriorityName, opt =>
                opt.MapFrom(src => src.Priority.ToString()))
            .ForMember(dest => dest.TaskDetails, opt =>
                opt.MapFrom(src => src.TaskDetails))
             .ForMember(dest => dest.AgentName, opt =>
                opt.MapFrom(src => src.Agent.AgentName))
                    .ForMember(dest => dest.TaskMasterFollowers, opt =>
                opt.MapFrom(src => src.TaskMasterFollowers))
            .ForMember(dest => dest.TaskMasterAssignees, opt =>
                opt.MapFrom(src => src.TaskMasterAssignees))
            ;

        CreateMap<TaskMasterFollowerAddDto, TaskMasterFollower>();
        CreateMap<TaskReassignDto, TaskMaster>();
        CreateMap<TaskMaster, GetTaskMasterTrackDto>();
        CreateMap<TaskDetail, TaskDetailTrackDto>();
        // The destination members are lower-case, so each is set explicitly from the creator's
        // Name, the reassigned employee's EmployeeName and the record's CreationTime.
        CreateMap<TaskTrack, TaskTrackDto>()
            .ForMember(dest => dest.name, opt => opt.MapFrom(src => src.Creator.Name))
            .ForMember(dest => dest.employeeReAssign, opt => opt.MapFrom(src => src.EmployeeReAssign.EmployeeName))
            .ForMember(dest => dest.date, opt => opt.MapFrom(src => src.CreationTime));
        CreateMap<TaskAttachment, TaskAttachmentDto>();
        CreateMap<UpdateTaskMasterDto, TaskMaster>().ReverseMap();
        CreateMap<UpdateTicketSupportDto, TaskMaster>().ReverseMap();

        CreateMap<TaskDetail, TaskDetailDto>().ReverseMap();

        // One update DTO feeds both follower and assignee entities, so only members whose names
        // match on each target are copied.
        CreateMap<UpdateTaskMasterUserDto, TaskMasterFollower>();
        CreateMap<UpdateTaskMasterUserDto, TaskMasterAssignee>();
        CreateMap<TaskMasterFollower, TaskMasterFollowerDto>()
            .ForMember(dest => dest.UserName, opt =>
                opt.MapFrom(src => src.User.EmployeeName))
            .ReverseMap();
        CreateMap<TaskMasterAssignee, TaskMasterAssigneeDto>()
           .ForMember(dest => dest.UserName, opt =>
                opt.MapFrom(src => src.User.EmployeeName))
            .ReverseMap();


        CreateMap<TaskProcessEditDto, TaskProcess>().ReverseMap();
        CreateMap<TaskProcess, TaskProcessGetDto>();
        // Replies reuses this same map, so nested reply threads convert recursively as deep as the
        // source data goes.
        CreateMap<TicketComment, CommentDto>()
            .ForMember(dest => dest.Replies, opt =>
                opt.MapFrom(src => src.Replies));
        #endregion

        #region Project
        CreateMap<Project, ProjectDto>();

        // Edits flow into Project and can be read back as the edit DTO, while read views use the
        // one-way ProjectDto map above.
        CreateMap<EditProjectDto, Project>().ReverseMap();
        #endregion
    }
}

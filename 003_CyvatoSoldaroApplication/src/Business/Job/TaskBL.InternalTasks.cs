/*
 * Internal-task operations through the unit of work. They validate follower lists, list and count
 * tasks for dashboards and year-ranged charts, compute per-assignee statistics, create tasks with
 * a default type, and record detail and follower edits as TaskMasterTrack rows. They also serve
 * the filtered grid or Excel listing and run the update flow that sends notifications. Most reads
 * load rows with EF Core and finish grouping in memory after ToListAsync. A task's assignee is the
 * follower flagged IsAssigned. Edits add their track rows before the DTO is mapped over the
 * entity, so that one SaveChangesAsync commits the change and its history together.
 */
using AutoMapper;
using MediatR;
 
using Cyvato.Soldaro.Application.Dtos.Job;
using Cyvato.Soldaro.Application.Handlers.Validations.Jod;
using Cyvato.Soldaro.Application.Handlers.Validations.Task;
using Cyvato.Soldaro.Application.IBusiness.Job;
using Cyvato.Soldaro.Core.Common.Enums;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Authentication;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using Cyvato.Soldaro.Core.IBusiness.Common;
using Cyvato.Soldaro.Core.IRepository.Common;
using Cyvato.Soldaro.Core.IServices.Common;
using Cyvato.Soldaro.Infrastructure.Repository.TaskModule;
using Cyvato.Soldaro.Infrastructure.Services.Common;
 
using Application.Common.Errors;
using Application.Common.Pagination;
using Core.Common.Exceptions;
using Microsoft.EntityFrameworkCore;

namespace Cyvato.Soldaro.Application.Business.Job
{
    public partial class TaskBL : EntitiesBusinessCommon<TaskMaster, GetTaskMasterDto, UpdateTaskMasterDto, PaginationParam>
                         , ITaskBL
    {
        #region utils
        /// <summary>
        /// Turns the requested users into follower rows for creator. It checks each id against the
        /// user repository, one query per user, and stops with a BadRequestException at the first
        /// unknown or missing id.
        /// </summary>
        private async Task<List<TaskMasterFollower>> BuildFollower(List<UpdateTaskMasterUserDto> users, int creator)
        {
            var taskUsers = new List<TaskMasterFollower>();

            foreach (var user in users)
            {
                // The existence query runs before the null check, so a null id is looked up first
                // and then reaches the "required" branch.
                var exist = await _unitOfWork.IUserRepository
                                             .await_Any(x => x.Id == user.Id);
                if (user.Id != null && exist == true)
                {
                    // A missing AddedAt defaults to the local current time, and the value is
                    // written back into the caller's DTO.
                    if (user.AddedAt == null)
                        user.AddedAt = DateTime.Now;

                    taskUsers.Add(new TaskMasterFollower
                    {
                        UserId = (int)user.Id,
                        AddedAt = (DateTime)user.AddedAt,
                        AddedById = creator
                    });
                }
                else if (user.Id != null && exist == false)
                {
                    throw new BadRequestException("ID de usuario " + user.Id + " dentro del arreglo es inválido");
                }
                else if (user.Id == null)
                {
                    throw new BadRequestException("ID de usuario es requerido dentro del arreglo");
                }
            }

            return taskUsers;
        }

        #endregion utils

        #region internal task
        public async Task<List<TaskListDto>> GetTaskMasterList(bool active)
        {
            // Returns every task whose Status is Active, mapped to list DTOs.
            var tasks = await _unitOfWork.Repository<TaskMaster>().Entities
                                         .Where(x => x.Status == EntityStatus.Active)
                                         .ToListAsync();

            var taskDto = _mapper.Map<List<TaskListDto>>(tasks);

            return taskDto;
        }

        public async Task<GetTaskMasterDto> GetTaskMasterById(int id)
        {
            // GetTaskMasterBase supplies the task, and its loaded Attachments, Comments and
            // Follower collections are read below.
            var taskMaster = await GetTaskMasterBase(id);

            var taskDto = _mapper.Map<GetTaskMasterDto>(taskMaster);

            taskDto.AttachmentsCount = taskMaster.Attachments
                                                 .Count;
            taskDto.CommentsCount = taskMaster.Comments
                                                 .Count;
            // SubTasksCount counts every task whose SourceTaskId is this id, archived ones
            // included. SubTasksCreated counts the same tasks but leaves archived ones out.
            taskDto.SubTasksCount = await _unitOfWork.Repository<TaskMaster>()
                                                     .Entities
                                                     .CountAsync(x => x.SourceTaskId == id);

            taskDto.SubTasksCreated = await _unitOfWork.Repository<TaskMaster>()
                                                       .Entities
                                                       .CountAsync(x => x.SourceTaskId == id
                                                                     && x.Status != EntityStatus.Archived);

            // The assignee is the user of the first follower flagged IsAssigned, or null when
            // there is none.
            taskDto.Assign = taskMaster.Follower
                                       .Where(s => s.IsAssigned)
                                       .Select(s => s.User)
                                       .FirstOrDefault();

            // SubStart and SubEnd each come from a non-archived subtask. No ordering is applied,
            // so which subtask supplies the value is decided by the database, and the two queries
            // are independent.
            taskDto.Track.SubStart = await _unitOfWork.Repository<TaskMaster>()
                                                      .Entities
                                                      .Where(x => x.SourceTaskId == id
                                                               && x.Status != EntityStatus.Archived)
                                                      .Select(x => x.Detail.Start)
                                                      .FirstOrDefaultAsync();

            taskDto.Track.SubEnd = await _unitOfWork.Repository<TaskMaster>()
                                                    .Entities
                                                    .Where(x => x.SourceTaskId == id
                                                             && x.Status != EntityStatus.Archived)
                                                    .Select(x => x.Detail.End)
                                                    .FirstOrDefaultAsync();

            return taskDto;
        }

        public async Task<ICollection<SummaryTaskDto>> GetTaskMasterDashboard()
        {
            // SQL counts the non-archived tasks per detail status.
            var result = await _unitOfWork.Repository<TaskMaster>()
                                          .Entities
                                          .Where(x => x.Status != EntityStatus.Archived)
                                          .GroupBy(x => x.Detail.Status)
                                          .Select(group => new
                                          {
                                              Status = group.Key,
                                              Count = group.Count()
                                          })
                                          .ToListAsync();

            // The keys are already unique after the SQL grouping, so each in-memory group holds
            // one row and Sum returns that row's count. For example, {Created: 3} and {Finished:
            // 5} come back unchanged as SummaryTaskDto values.
            return result.GroupBy(group => group.Status)
                         .Select(group => new SummaryTaskDto()
                         {
                             Status = group.Key,
                             Count = group.Sum(g => g.Status == group.Key
                                                  ? g.Count
                                                  : 0)
                         })
                         .ToList();
        }

        #endregion internal task

        #region task track
        public async Task<ICollection<GetTaskTrackDto.TasktrackDto>> GetTaskMasterChartByRange(PaginationParam paginationParam)
        {
            // Fallback span in years, used when neither the request nor the data gives a usable
            // range.
            int yearDefault = 5;

            // Every track row of every task is loaded here only to find the earliest and latest
            // Ongoing or Closed entry.
            var allDetail = await _unitOfWork.Repository<TaskMaster>()
                                             .Entities.SelectMany(x => x.Detail.Track)
                                             .ToListAsync();

            // DefaultIfEmpty means that with no Ongoing or Closed rows, both maxDate and minDate
            // become the current time and yearsDif is 0.
            var maxDate = allDetail.Where(x => x.Change == TaskDecision.Ongoing
                                            || x.Change == TaskDecision.Closed)
                                   .Select(x => x.AddedAt).DefaultIfEmpty(DateTime.Now).Max();

            var minDate = allDetail.Where(x => x.Change == TaskDecision.Ongoing
                                            || x.Change == TaskDecision.Closed)
                                   .Select(x => x.AddedAt).DefaultIfEmpty(DateTime.Now).Min();

            int yearsDif = maxDate.Year - minDate.Year;

            int endYear;
            int startYear;

            // An explicit range needs both DateFrom and DateTo and uses only their years.
            // Otherwise, data spanning 1 to 5 years uses its own first and last year. A spread of
            // 0 or more than 5 falls back to the current year minus 5 through the current year,
            // which is six calendar years.
            if (paginationParam.DateFrom != null
                && paginationParam.DateTo != null)
            {
                startYear = paginationParam.DateFrom.Value.Year;
                endYear = paginationParam.DateTo.Value.Year;
            }
            else if (yearsDif != 0 && yearsDif <= yearDefault)
            {
                startYear = minDate.Year;
                endYear = maxDate.Year;
            }
            else
            {
                startYear = DateTime.Now.Year - yearDefault;
                endYear = DateTime.Now.Year;
            }

            // The year filter runs in SQL. The ToString and Convert round trip drops the time
            // part, so entries are grouped per day.
            var track = await _unitOfWork.Repository<TaskMaster>()
                                         .Entities
                                         .SelectMany(x => x.Detail.Track)
                                         .Where(x => (startYear <= x.AddedAt.Year && x.AddedAt.Year <= endYear))
                                         .Select(x => new
                                         {
                                             Change = x.Change,
                                             AddedAt = Convert.ToDateTime(x.AddedAt.ToString("dd-MM-yyyy")),
                                         }).ToListAsync();

            // Produces one chart point per change type per day with its count, ordered by date.
            var query = track.GroupBy(x => new { x.Change, x.AddedAt })
                             .Select(g => new GetTaskTrackDto.TasktrackDto()
                             {
                                 ChangeStr = g.Key.Change.ToString(),
                                 date = g.Key.AddedAt,
                                 Count = g.Count()
                             })
                             .OrderBy(x => x.date)
                             .ToList();

            return query;
        }

        public async Task<ICollection<GetTaskTrackDto.TaskTrackAssignmetGroupedDto>> GetTaskByAssignment(PaginationParam paginationParam)
        {
            // Tasks are grouped by Id and status, so each group is effectively one task. Each row
            // keeps that task's assigned follower id and its latest track time. Tasks without an
            // assigned follower yield 0 and are dropped by the Where.
            var assignment = await _unitOfWork.Repository<TaskMaster>()
                                              .Entities
                                              .GroupBy(x => new { x.Id, x.Detail.Status })
                                              .Select(x => new
                                              {
                                                  AssignId = x.Select(g => g.Follower
                                                                            .FirstOrDefault(g => g.IsAssigned).UserId)
                                                              .FirstOrDefault(),
                                                  Status = x.Key.Status,
                                                  AddedAt = x.Select(g => g.Detail.Track)
                                                             .SelectMany(g => g)
                                                             .Select(g => g.AddedAt)
                                                             .Max()
                                              })
                                              .Where(x => x.AssignId != 0)
                                              .ToListAsync();

            // These ids are the assignees that have at least one task. Repeats are kept, which
            // does not change the Contains test below.
            var assignIds = assignment.Select(a => a.AssignId).ToList();

            // Every task whose assigned follower is one of those ids is loaded. Each row carries a
            // count of 1 and a finished flag of 1 or 0, so plain sums give the totals.
            var data = await _unitOfWork.Repository<TaskMaster>()
                                        .Entities
                                        .Where(x => assignIds.Contains(x.Follower
                                                                                       .Single(f => f.IsAssigned)
                                                                                       .UserId))
                                        .Select(x => new
                                        {
                                            AssignId = x.Follower
                                                        .Single(x => x.IsAssigned)
                                                        .UserId,
                                            assignName = x.Follower
                                                          .Single(x => x.IsAssigned)
                                                          .User.UserName,
                                            StatusTaskDetail = x.Detail
                                                                .Status,
                                            AllTask = 1,
                                            AllFinished = x.Detail.Status == Status.Finished ? 1 : 0
                                        })
                                        .ToListAsync();


            // Totals are taken per assignee. For example, assignee 7 with three tasks, one of them
            // Finished, gives AllTask 3 and AllFinished 1. Results are ordered by assignee id.
            var taskQuery = data.GroupBy(a => a.AssignId)
                                .Select(a => new GetTaskTrackDto.TaskTrackAssignmetGroupedDto()
                                {
                                    assignName = a.FirstOrDefault().assignName,
                                    AssignId = a.FirstOrDefault().AssignId,
                                    AllTask = a.Sum(t => t.AllTask),
                                    AllFinished = a.Sum(t => t.AllFinished)
                                })
                                .OrderBy(x => x.AssignId)
                                .ToList();

            return taskQuery;
        }

        public async Task<ICollection<GetTaskTrackDto.TasktrackAssignmetHistoryGroupedDto>> GetTaskByAssignmentHistory(PaginationParam paginationParam)
        {
            // Uses the same per-task projection as GetTaskByAssignment, with the assignee's user
            // name added.
            var assignment = await _unitOfWork.Repository<TaskMaster>()
                                              .Entities
                                              .GroupBy(x => new { x.Id, x.Detail.Status })
                                              .Select(x => new
                                              {
                                                  AssignId = x.Select(g => g.Follower
                                                                            .FirstOrDefault(g => g.IsAssigned).UserId)
                                                              .FirstOrDefault(),
                                                  assignName = x.Select(g => g.Follower
                                                                               .FirstOrDefault(x => x.IsAssigned)
                                                                               .User.UserName)
                                                                .FirstOrDefault(),
                                                  Status = x.Key.Status,
                                                  AddedAt = x.Select(g => g.Detail.Track)
                                                             .SelectMany(g => g)
                                                             .Select(g => g.AddedAt)
                                                             .Max()
                                              })
                                              .Where(x=> x.AssignId !=0)
                                              .ToListAsync();

            // The date window applies to each task's latest track time, inclusive at both ends. If
            // DateFrom or DateTo is null, the lifted comparison is false and the result is empty.
            // Each assignee's date is the day of the first row in its group, and the result is
            // ordered by that date.
            var taskQuery = assignment.Where(x => (paginationParam.DateFrom <= x.AddedAt && x.AddedAt <= paginationParam.DateTo))
                                      .GroupBy(a => a.AssignId)
                                      .Select(a => new GetTaskTrackDto.TasktrackAssignmetHistoryGroupedDto()
                                      {
                                          date = a.Select(d => Convert.ToDateTime(d.AddedAt.Date.ToString("dd-MM-yyyy"))).First(),
                                          assignName = a.FirstOrDefault().assignName,
                                          AssignId = a.FirstOrDefault().AssignId,
                                          AllTask = a.Count(),
                                          AllFinished = a.Where(x => x.Status == Status.Finished).Count()
                                      })
                                      .OrderBy(x => x.date)
                                      .ToList();

            return taskQuery;
        }
        #endregion task track

        public override async Task<GeneralResponse> Create(GetTaskMasterDto dto, int creator)
        {
            // Every new task is linked to the task type with code "Gestion_dactivite", and that
            // type is created on first use.
            var task = _mapper.Map<TaskMaster>(dto);

            var type = await _unitOfWork.Repository<TaskType>()
                                        .Entities
                                        .FirstOrDefaultAsync(x => x.Code == "Gestion_dactivite");

            if (type == null)
            {
                var typeType = new TaskType()
                {
                    Code = "Gestion_dactivite",
                    Value = "Gestion d'activité"
                };
                type = await _unitOfWork.Repository<TaskType>()
                                        .Add(typeType);
            }
            // The mapping is added through task.Types rather than saved separately, so EF Core can
            // fill in the foreign key when the task is inserted.
            task.Types.Add(new TaskMasterTypeMapping
            {
                TaskMasterId = task.Id,
                TaskTypeId = type.Id,
            });

            await _unitOfWork.Repository<TaskMaster>()
                             .Add(task);

            var taskId = task.Id;

            // One save commits the task, its type mapping and a newly created type together.
            await _unitOfWork.SaveChangesAsync();

            return (new GeneralResponse(true, null, taskId));
        }

        public async Task<ICollection<HistoryTaskProgressDto>> GetTaskMasterReports(int id)
        {
            // Comments are grouped by the calendar day they were created, and each day's group is
            // mapped to one history DTO.
            var taskMaster = await TaskMasterWithIncludes(id);

            var trackGroups = taskMaster.Comments
                                        .GroupBy(x => x.Created.AddedAt.Date);

            var history = _mapper.Map<ICollection<HistoryTaskProgressDto>>(trackGroups);

            return history;
        }

        public async Task<GeneralResponse> DeleteTaskMaster(int id)
        {
            // Deleting is a soft delete. Setting Archived removes the task from the dashboard,
            // chart and subtask counts, which all skip archived tasks. GetTaskMasterBase returns a
            // tracked entity, so CompleteAsync persists the change.
            var taskMaster = await GetTaskMasterBase(id);

            taskMaster.Status = EntityStatus.Archived;

            await _unitOfWork.CompleteAsync();
            return new GeneralResponse(true, null);
        }

        /// <summary>
        /// Compares each editable field of the stored detail with the request. Each field that
        /// differs adds an Update track row naming the attribute; for example, a changed Title and
        /// Priority add two rows.
        /// </summary>
        public async Task<GeneralResponse> UpdateDetailTask(UpdateTaskMasterDetailDto dto)
        {
            var task = await GetTaskMasterBase(dto.Id);

            var detail = task.Detail;

            if (detail.Title != dto.Title)
                task.Track.Add(new TaskMasterTrack()
                {
                    Change = TaskDecision.Update,
                    AddedAt = DateTime.Now,
                    ChangedAttribute = "Title"
                });

            if (detail.Goal != dto.Goal)
                task.Track.Add(new TaskMasterTrack()
                {
                    Change = TaskDecision.Update,
                    AddedAt = DateTime.Now,
                    ChangedAttribute = "Goal"
                });

            if (detail.Emergency != dto.Emergency)
                task.Track.Add(new TaskMasterTrack()
                {
                    Change = TaskDecision.Update,
                    AddedAt = DateTime.Now,
                    ChangedAttribute = "Emergency"
                });

            if (detail.Start != dto.Start)
                task.Track.Add(new TaskMasterTrack()
                {
                    Change = TaskDecision.Update,
                    AddedAt = DateTime.Now,
                    ChangedAttribute = "Start"
                });

            if ((detail.End != dto.End))
                task.Track.Add(new TaskMasterTrack()
                {
                    Change = TaskDecision.Update,
                    AddedAt = DateTime.Now,
                    ChangedAttribute = "End"
                });

            if ((detail.Description != dto.Description))
                task.Track.Add(new TaskMasterTrack()
                {
                    Change = TaskDecision.Update,
                    AddedAt = DateTime.Now,
                    ChangedAttribute = "Description"
                });

            if (detail.Priority != dto.Priority)
                task.Track.Add(new TaskMasterTrack()
                {
                    Change = TaskDecision.Update,
                    AddedAt = DateTime.Now,
                    ChangedAttribute = "Priority"
                });

            if (detail.Step != dto.Step)
                task.Track.Add(new TaskMasterTrack()
                {
                    Change = TaskDecision.Update,
                    AddedAt = DateTime.Now,
                    ChangedAttribute = "Step"
                });

            if (detail.Attachments != dto.Attachments)
                task.Track.Add(new TaskMasterTrack()
                {
                    Change = TaskDecision.Update,
                    AddedAt = DateTime.Now,
                    ChangedAttribute = "Attachments"
                });

            _mapper.Map(dto, detail);

            _unitOfWork.GenericRepository<TaskDetail>()
                       .Update(detail);

            // The detail changes and the new track rows are saved in one SaveChangesAsync.
            await _unitOfWork.SaveChangesAsync();

            return (new GeneralResponse(true, null));
        }

        /// <summary>
        /// Replaces the follower list with the validated request list. The current assigned
        /// follower is kept by appending it, so followers can be changed here without losing the
        /// assignee.
        /// </summary>
        public async Task<GeneralResponse> UpdateFollowerTask(UpdateTaskMasterFollowerDto dto)
        {
            var task = await GetTaskMasterBase(dto.Id);

            // BuildFollower throws on the first invalid id, which leaves the task unchanged.
            var followerUpdate = await BuildFollower(dto.Follower, dto.Creator);

            var assignedFollower = task.Follower
                                       .FirstOrDefault(s => s.IsAssigned);

            if (assignedFollower != null)
                followerUpdate.Add(assignedFollower);

            // Sorted id sequences are compared, so order does not matter but repeats do. For
            // example, current [3 assigned, 5] and request [5, 8] give the new list [5, 8, 3];
            // sorted [3, 5] against [3, 5, 8] differ, so an UpdateFollower track is added. A
            // request that already includes the assignee lists that id twice, and the sequences
            // differ.
            if (!task.Follower.Select(f => f.UserId).OrderBy(i => i)
                     .SequenceEqual(followerUpdate.Select(f => f.UserId).OrderBy(i => i)))
                task.Track.Add(new TaskMasterTrack()
                {
                    Change = TaskDecision.UpdateFollower,
                    AddedAt = DateTime.Now,
                });

            task.Follower = followerUpdate;

            _unitOfWork.GenericRepository<TaskMaster>()
                       .Update(task);

            await _unitOfWork.SaveChangesAsync();

            return (new GeneralResponse(true, null));
        }

        public async Task<ICollection<TaskTrackDto>> CreateDateChart(PaginationParam paginationParam, int totalyear, IEnumerable<TaskDtoChart> taskDtoCharts)
        {
            // Sums the supplied chart rows per user name, so several rows for one user collapse
            // into a single row with totals.
            var taskQuery = taskDtoCharts.GroupBy(a => a.UserName)
                                         .Select(a => new TaskTrackDto()
                                         {
                                             UserName = a.FirstOrDefault().UserName,
                                             Total = a.Sum(a => a.Total),
                                             NumberStart = a.Sum(a => a.NumberStart),
                                             NumberInProgress = a.Sum(a => a.NumberInProgress),
                                             NumberFinished = a.Sum(a => a.NumberFinished),
                                             NumberFinishedAnother = a.Sum(a => a.NumberFinishedAnother),
                                         })
                                         .ToList();

            return taskQuery;
        }


        /// <summary>
        /// GET TASK BY ASSIGNMENT CHART V
        /// </summary>
        public async Task<IEnumerable<TaskTrackDto>> GetTaskByAssignmentChart(TaskParam paginationParam)
        {
            // Only tasks whose Decision grants access are counted. SelectMany yields one row per
            // task and assigned follower, and the rows are then filtered in memory.
            var tasks = await _unitOfWork.Repository<TaskMaster>()
                                               .Entities
                                               .Include(x => x.Decision)
                                               .Where(st =>  st.Decision.HasAccess == Decision.Granted)
                                               .SelectMany(t => t.Follower, (t, f) => new { t, f })
                                               .Where(a => a.f.IsAssigned == true)
                                               .ToListAsync();


            //If it's a consultant, then the task must contain him
            if (paginationParam.isConsultant)
            {
                // A consultant sees only the rows where they are the assigned follower.
                int user = _unitOfWork.GetUserBL().ID;
                tasks = tasks.Where(a => a.f.UserId == user).ToList();
            }

            //filter by assignments
            if (paginationParam.AssigmentId.Count > 0)
            {
                // A non-empty AssigmentId list keeps only rows whose assigned follower is in it.
                // An empty list keeps all rows.
                tasks = tasks.Where(a => Enumerable.Contains(paginationParam.AssigmentId, a.f.UserId))
                             .ToList();
            }

            //Get data from task
            var taskL = tasks.Select(a => new TaskTrackDto()
                             {
                                 IsUserInCharge = a.t.Follower.FirstOrDefault(x => x.IsAssigned).UserId,
                                 UserName = a.f.User.UserName,
                                 Total = 1,
                                 NumberStart = a.t.Decision.StatusType.ToString() == "Created" ? 1 : 0,
                                 NumberInProgress = a.t.Decision.StatusType.ToString() == "InProgress" ? 1 : 0,
                                 NumberFinished = a.t.Decision.StatusType.ToString() == "Finished" ? 1 : 0,
                                 NumberFinishedAnother = a.t.Decision.StatusType.ToString() == "Status" ? 1 : 0
                             })
                             .ToList();

            // Each row counts 1 toward Total and 1 toward the column whose name matches the
            // decision's StatusType. Rows are then grouped by the task's first assigned follower.
            // For example, a user with one Created and one Finished task gets Total 2, NumberStart
            // 1 and NumberFinished 1.
            var taskGroups = taskL.GroupBy(a => a.IsUserInCharge )
                                  .Select(a => new TaskTrackDto()
                                  {
                                      UserName = a.FirstOrDefault().UserName,
                                      Total = a.Sum(a => a.Total),
                                      NumberStart = a.Sum(a => a.NumberStart),
                                      NumberInProgress = a.Sum(a => a.NumberInProgress),
                                      NumberFinished = a.Sum(a => a.NumberFinished),
                                      NumberFinishedAnother = a.Sum(a => a.NumberFinishedAnother),
                                  })
                                  .ToList();

            return taskGroups;
        }


        #region List - Update - Delete
        /// <summary>
        /// LIST INTERNAL TASK GRID
        /// </summary>
        public override async Task<GeneralResponse> List(PaginationParam paginationParam)
        {
            // Callers must pass a TaskParam. With any other PaginationParam, param is null and the
            // first access to it throws.
            var param = paginationParam as TaskParam;

            // The shared predicate is built from the request. A "creator" multi-filter value that
            // does not parse as an int is ignored.
            var filter = PredicateExtension.BuildPredicate<TaskMaster>(paginationParam);

            if (paginationParam.MultiFilter.ContainsKey("creator"))
            {
                int creator = 0;

                var existCreator = int.TryParse(paginationParam.MultiFilter["creator"].ToString(), out creator);

                if (existCreator)
                    filter = filter.And(x => x.CreatedById == creator);
            }

            // The query is ordered by Id, and that order stays unless the Status sort below
            // replaces it.
            var  tasksPag  = _unitOfWork.Repository<TaskMaster>()
                                      .Entities
                                      .Include(c => c.Detail)
                                      .Include(c => c.Decision)
                                      .Include(a => a.Type)
                                      .Where(filter)
                                      .OrderBy(a => a.Id);

            // The whole filtered set is loaded. The status filter and the access rules below then
            // work on this in-memory list.
            var tasks = tasksPag.ToList();

            // An empty statusCollection means no status filter.
            if (param.statusCollection.Any())
            {
                tasks = tasks.Where(a => param.statusCollection.Contains(a.Decision.StatusType))
                             .ToList();
            }

            //if mine tasks is false then task who assigned is lloged user
            if (param.HaveAccess)
            {
                // Joining the in-memory list with the TaskDetail DbSet runs as LINQ to Objects, so
                // TaskDetail rows are read to find the tasks whose detail lists the user as an
                // assignee.
                int user = _unitOfWork.GetUserBL().ID;

                //Validate if exist into de listCopy - get a copy list
                var tasksManyAssigments = tasks;

                //Assignme into de listCopy
                var assign = (from task in tasksManyAssigments
                              join detail in _unitOfWork.Repository<TaskDetail>().Entities
                              on task.DetailId.Value equals detail.Id
                              where detail.Assigns.Any(x => x.AssignId == user )
                              select task).ToList();

                // When MineTasks and MineCopyTasks are both false, the list is rebuilt from the
                // database as the tasks where the user is the assigned follower and that passed
                // the assignee join. When only MineCopyTasks is set, the join result is used as
                // is. When MineTasks is true, the list is left unchanged.
                if (param.MineTasks == false && !param.MineCopyTasks)
                {
                    tasks = await _unitOfWork.Repository<TaskMaster>()
                                         .Entities
                                         .Include(c => c.Detail).Include(c => c.Decision).Include(a => a.Type)
                                         .Include(a => a.Follower).ThenInclude(b => b.User)
                                         .SelectMany(t => t.Follower, (t, f) => new { t, f })
                                         .Where(a => a.f.IsAssigned == true)
                                         .Where(a => a.f.UserId == user)
                                         .Where(a => assign.Contains(a.t))
                                         .Select(t => t.t)
                                         .Where(filter)
                                         .OrderBy(a => a.Id)
                                         .ToListAsync();
                }
                else if (param.MineTasks == false && param.MineCopyTasks)
                {
                    tasks = assign.ToList();
                }
            }

            //AS ACESS THE COPY
            if (param.MineCopyTasks)
            {
                // The copy filter runs after the access rules and keeps only tasks whose detail
                // lists the user among those informed.
                var tasksManyAssigments = tasks;
                int user = _unitOfWork.GetUserBL().ID;

                var filterInform = (from task in tasksManyAssigments
                                    join detail in _unitOfWork.Repository<TaskDetail>().Entities 
                                    on task.DetailId.Value equals detail.Id
                                    where detail.Inform.Any(x => x.InformId == user)
                                    select task );

                tasks = filterInform.ToList();
            }

            //AS A CONSULTANT ONLY GET THEN TASK HIS GOT
            if (param.isConsultant)
            {
                // The consultant rule runs last and rebuilds the list from whatever tasks are
                // left. It keeps only those where the user is both listed in the detail's
                // assignees and the assigned follower.
                int user = _unitOfWork.GetUserBL().ID;

                //Validate if exist into de listCopy - get copy list
                var listCopy = tasks;

                var assign = (from task in listCopy
                              join detail in _unitOfWork.Repository<TaskDetail>().Entities
                              on task.DetailId.Value equals detail.Id
                              where detail.Assigns.Any(x => x.AssignId == user)
                              select task).ToList();


                tasks = await _unitOfWork.Repository<TaskMaster>()
                                         .Entities
                                         .Include(c => c.Detail).Include(c => c.Decision).Include(a => a.Type)
                                         .Include(a => a.Follower).ThenInclude(b => b.User)
                                         .SelectMany(t => t.Follower, (t, f) => new { t, f })
                                         .Where(a => a.f.IsAssigned == true)
                                         .Where(a => a.f.UserId == user)
                                         .Where(a => assign.Contains(a.t))
                                         .Select(t => t.t)
                                         .Where(filter)
                                         .OrderBy(a => a.Id)
                                         .ToListAsync();
            }


            // Builds one grid row per task. project is the first type's value or an empty string,
            // creator is the name of the follower added by the task's creator, and assign lists
            // every assigned follower.
            var list = tasks.Select(a => new
            {
                created = a.Created.AddedAt,
                project = a.Type.Count > 0 ? a.Type.First().TaskType.Value : "",
                a.Id,
                taskId = $"#{a.Id}",
                a.Detail.Title,
                a.Detail.Description,
                a.Detail.Goal,
                a.Detail.Emergency,
                a.Type,
                creator = a.Follower.Where(f => f.AddedById == a.CreatedById).Select(b => $"{b.User.FirstName} {b.User.LastName}").FirstOrDefault(),
                assign = a.Follower.Where(x => x.IsAssigned).Select(x => new { x.User.Id, x.User.FirstName, x.User.LastName }),
                a.Detail.Start,
                a.Detail.End,
                a.Detail.Status,
                a.Detail.Step,
                a.Decision.StatusType
            });

            if (param.isExcel == true)
            {
                // For Excel, a null Goal becomes an empty string, and a non-zero Step is shown as
                // "step n of 6" after the status. An End whose date is the default 0001-01-01 is
                // exported as null.
                var listExcel = list.Select(a => new
                {
                    CreationDate = a.created,
                    a.project,
                    a.taskId,
                    a.Title,
                    Goal = a.Goal != null ? a.Goal : "",
                    a.Description,
                    Status = a.Step == 0 ? a.Status.ToString() : $"{a.Status} - Étape {a.Step} sur 6 ",
                    a.Emergency,
                    a.creator,
                    a.assign,
                    a.Start.Date,
                    End = a.End.Value.Date.ToString("yyyy-MM-dd") == "0001-01-01" ? (DateTime?)null : a.End.Value.Date
                });

                // The Excel data is returned without paging or the Status sort.
                return new GeneralResponse(success: true, data: listExcel);
            }
            else
            {
                //Sort By Status
                var status = param.SortType == "ASC" ? "asc" : "desc";
                // Only the Status field is sortable here. SortType "ASC" sorts ascending and any
                // other value sorts descending, while other sort fields keep the Id order.
                if (param.SortField == "Status")
                {
                    list = status == "asc" ? list.OrderBy(a => a.StatusType) : list.OrderByDescending(a => a.StatusType);
                }

                // NumberOfRecords is the count after every filter. PageSize and PageNumber are
                // passed through, and Data holds every matching row.
                var listEntryPagination = new PaginationEntry<object>()
                {
                    Data = list,
                    NumberOfRecords = tasks.Count,
                    PageSize = param.PageSize,
                    PageNumber = param.PageNumber,
                };

                return new GeneralResponse(success: true, data: listEntryPagination);
            }

        }

        /// <summary>
        /// UPDATE A TASK
        /// </summary>
        public override async Task<GeneralResponse> Update(UpdateTaskMasterDto dtoUpdate)
        {
            //get task and the detail
            var task = await _unitOfWork.GetTask()
                                        .Entities
                                        .Include(a => a.Detail)
                                        .Include(a => a.Comments).ThenInclude(a => a.Create)
                                        .Include(a => a.Comments).ThenInclude(a => a.Followers)
                                        .Where(t => t.Id == dtoUpdate.Id)
                                        .FirstOrDefaultAsync();
            //the user and the actual detail
            int user = _unitOfWork.GetUserBL().ID;
            // Updates a task's detail and then handles the follow-up: assignee and inform lists,
            // notifications for other details, admin templates, and a final-validation email.
            // Everything is committed by the SaveAsync at the end.
            var actualDetail = task.Detail;


            #region Update and Date - Assign-Inform

            //BUILD UPDATE
            var updateDto = (dynamic)dtoUpdate;
            // Both objects are handled as dynamic so their properties can be read by reflection
            // and passed to the Update and Build helpers.
            var oldData = (dynamic)actualDetail;

            // statusTask keeps the detail's status from before the update. The notification
            // queries and templates below compare against this earlier value.
            int statusTask = 0;

            //Verify the status when is saved, will be one time saved each one.
            var trackExist = _unitOfWork.GetTask()
                                        .Entities
                                        .Include(a => a.Track)
                                        .Where(t => t.Id == dtoUpdate.Id)
                                        .Where(a => a.Track.Any(x => x.ChangedAttribute == "InProgress"));

            // When the request type has an InProgress or Finished property and no "InProgress"
            // track row exists yet for this task, the request's Status is set to 2. trackExist is
            // deferred, so each Any() runs its own query.
            var propertiesTrack = updateDto.GetType().GetProperties();

            foreach (var prop in propertiesTrack)
            {
                if (prop.Name == "InProgress")
                {
                    if (trackExist.Any() == false)
                        updateDto.Status = 2;
                }
                
                if (prop.Name == "Finished")
                {
                    if (trackExist.Any() == false)
                        updateDto.Status = 2;
                }
            }

            // Status is read from the stored detail here, before the Update call writes the
            // request over oldData. Moving this loop below that call would capture the new status
            // instead.
            var properties = oldData.GetType().GetProperties();

            foreach (var prop in properties)
            {
                if (prop.Name == "Status")

                    statusTask = Convert.ToInt32(oldData.GetType().GetProperty(prop.Name).GetValue(oldData, null));
            }

            //Updated
            Update(ref oldData, updateDto);

            //Save data
            var task1 = Build(updateDto);

            // The built object is stamped with the acting user as AddedById.
            if (User != null)
                task1.AddedById = user;

            //Verify
            task1.Update();

            #endregion Update and Date - Assign-Inform

            //ASSIGN TASK - INFORM
            var resultAssign = await AssignTask(updateDto.Id, user, updateDto.Assign, actualDetail.Id);
            // The assignee and inform lists are written for the detail. Either one failing stops
            // the update with a BadRequestException, code 310 for assign and 312 for inform.
            var resultInform = await InformArray(updateDto.Id, user, updateDto.Inform, actualDetail.Id);

            if (resultAssign == false)
                throw new BadRequestException("310: Error ayant une tâche assignée", null);

            if (resultInform == false)
                throw new BadRequestException("312: Error ayant une tâche informée", null);

            #region Children Tasks

            //Notificate children tasks
            var props = oldData.GetType().GetProperties();

            foreach (var prop in props)
            {
                if (prop.Name == "Start" || prop.Name == "End" || prop.Name == "Status")
                {
                    List<TaskDetail> laterTasks = new List<TaskDetail>();

                    if (prop.Name == "Start")
                    {
                        var last = oldData.GetType().GetProperty(prop.Name).GetValue(oldData, null);
                        // The cut-off is 23:59 on the day of the Start value read from oldData at
                        // this point.
                        var lastStart = new DateTime(last.Year, last.Month, last.Day, 23, 59, 00);

                        // Selects the details that start on a later day than this detail's start
                        // and before that cut-off.
                        laterTasks = await _unitOfWork.GetTaskDetail()
                                                      .Entities
                                                      .Include(x => x.Assigns)
                                                      .Where(a => a.Start.Date > actualDetail.Start.Date
                                                               && a.Start < lastStart)
                                                      .ToListAsync();

                    }
                    else if (prop.Name == "End")
                    {
                        var last = oldData.GetType().GetProperty(prop.Name).GetValue(oldData, null);
                        var lastEnd = new DateTime(last.Year, last.Month, last.Day, 23, 59, 00);

                        // Selects the details that both start and end before 23:59 on the day of
                        // the End value.
                        laterTasks = await _unitOfWork.GetTaskDetail()
                                                      .Entities
                                                      .Include(x => x.Assigns)
                                                      .Where(a => a.Start < lastEnd
                                                               && a.End < lastEnd)
                                                      .ToListAsync();
                    }

                    else if (prop.Name == "Status")
                    {
                        // Selects every detail still in Created status when the detail's previous
                        // status was Created. For any other previous status, the condition is
                        // false and nothing is selected.
                        laterTasks = await _unitOfWork.GetTaskDetail()
                                                      .Entities
                                                      .Include(x => x.Assigns)
                                                      .Where(a => a.Status == Status.Created
                                                               && statusTask == (int)Status.Created)
                                                      .ToListAsync();
                    }

                    if (laterTasks.Count() > 0)
                    {
                        // Reloads this detail with its task so its current status and id can go
                        // into the history row.
                        var idRelation = await _unitOfWork.GetTaskDetail()
                                                          .Entities
                                                          .Include(x => x.Task)
                                                          .Where(a => a.Id == actualDetail.Id)
                                                          .FirstOrDefaultAsync();

                        // Picks each selected detail's first entry with AssignedOrInformed equal
                        // to 1. A detail with no such entry yields null in this list.
                        var assigns = laterTasks
                                            .Select(x => x.Assigns.FirstOrDefault(x => x.AssignedOrInformed == 1))
                                            .ToList();

                        //create the task-status history
                        var taskHistoryInformed = new TaskStatusHistory(statusTask, idRelation.Status, idRelation.Id);
                        // One status-history row per update records the previous and current
                        // status of this detail, however many details were selected.
                        await _unitOfWork.Repository<TaskStatusHistory>().Add(taskHistoryInformed);

                        // Each selected assignee receives an inform email. Its link token is this
                        // detail id, the task id and a fixed suffix, encrypted together.
                        foreach (var a in assigns)
                        {
                            //To			
                            var RecipientList = new List<string>
                                {
                                    $@"{a.Assign.Email}"
                                };



                            //Cyphe Text
                            var cipherText = Encryption.Encrypt($"{actualDetail.Id}-{task.Id}-InformUpdate-1");

                            //Send Message
                            var body = CreateBody.SendAssignInform(dtoUpdate.Id, cipherText, User.GetName(),
                                                                   assigns, actualDetail, TaskAssignInform.Inform,
                                                                   statusTask, $"{actualDetail.End}");
                            // The subject combines the inform prefix, the task number and the
                            // detail title.
                            string @subject = $"{EmailSubject.Inform}: #{task.Id} {actualDetail.Title}";

                            //Save the notification
                            var notification = new SaveNotification(_unitOfWork.GetTaskHistoryStatus(),
                                            @subject, body, actualDetail.Id,
                                            (actualDetail.Status != Status.Status
                                             ? (StatusTask)actualDetail.Status
                                             : (StatusTask)actualDetail.Status)
                                            , a.AssignId, $"{Email.Normal}", $"{RecipientList}",
                                            (dynamic)laterTasks,
                                            (int)TaskTemplateType.Assign,
                                                              default);

                            // Each notification is saved and sent inside the loop, one per
                            // selected assignee.
                            notification.Send();
                        }
                    }

                    // Stops after the first matching property.
                    break;
                }
            }

            #endregion Children Tasks

            #region Update some fields sumary

            /*Update summary fields*/
            var taskData = await _unitOfWork.Repository<TaskMaster>()
                                  .Entities
                                  .Include(a => a.Follower)
                                  .Include(a => a.Detail)
                                  .FirstOrDefaultAsync(x => x.Id == dtoUpdate.Id);

            #endregion Update some fields sumary

            // Created, Finished and Status outcomes trigger an admin notification built from the
            // task reloaded with its followers and detail. Created uses the CompleteTask template
            // and the others use CloseTask. The template type is Finished for Created and
            // Finished, and Cancel for Status.
            if (task1.Status == Status.Created
                || task1.Status == Status.Finished
                || task1.Status == Status.Status)
            {
                //Send notification to admin about close task
                var template = task1.Status == Status.Created ? Template.CompleteTask : Template.CloseTask;
                // The days string passed to the template is "48" for Created, "3" for Finished and
                // "7" for the remaining Status case.
                var days = (task1.Status == Status.Created) ? "48" : ((task1.Status == Status.Finished) ? "3" : "7");

                //Read template
                try
                {
                    // The template key combines the task id, a fixed 2 and the previous status.
                    var bodyAdmin = await Template.ReadFileAsync($@"{task.Id}-2-{statusTask}", days, task, actualDetail.Id, template);

                    //Save the notification
                    var notification = new SaveNotification(_unitOfWork.GetTaskHistoryStatus(),
                                    bodyAdmin.subject, bodyAdmin.body, taskData.Detail.Id,
                                    (actualDetail.Status != Status.Status
                                     ? (StatusTask)actualDetail.Status
                                     : (StatusTask)actualDetail.Status)
                                    , 1 , $"{Email.Support}", $"{(int)TaskTemplateType.Admin}",
                                    (dynamic)taskData,
                                    (task1.Status == Status.Created)
                                     ? (int)TaskTemplateType.Finished
                                     : (task1.Status == Status.Finished)
                                        ? (int)TaskTemplateType.Finished
                                        : (task1.Status == Status.Status)
                                            ? (int)TaskTemplateType.Cancel
                                            : (int)TaskTemplateType.None,
                                                      default);

                    notification.Send();
                }
                catch (Exception ex)
                {
                }

            }

            // A task marked IsFinished also sends the final-validation template to the support
            // address.
            if (task1.IsFinished == true)
            {
                //Send mail to confirm final admin validation
                var bodyAdmin = await Template.ReadFileAsync($@"{task.Id}-2", string.Empty, task, actualDetail.Id,
                                                             Template.FinishAdminValidation);
                SendEmail.Send($"{Email.Support}", $"{EmailSubject.SubjectFinalValidation}", $"{bodyAdmin.body}",
                               Email.None, null, $"{Email.Support}", default);
            }

            // A single SaveAsync commits the detail update, the assign and inform changes and any
            // status-history row.
            await _unitOfWork.SaveAsync();
            return new GeneralResponse(true, null, null);
        }

        /// <summary>
        /// DELETE A TASK
        /// </summary>
        public override async Task<GeneralResponse> Delete(UpdateTaskMasterDto dtoUpdate)
        {
            // Build turns the request into the domain object and Delete marks it. The change is
            // persisted only by the SaveAsync that follows.
            var task1 = Build(dtoUpdate);
            task1.Delete();

            await _unitOfWork.SaveAsync();
            return new GeneralResponse(true, null, null);
        }

        #endregion List - Update - Delete
    }
}

/*
 * Exposes the task and ticket endpoints under api/Task. Each action passes its route, query, body
 * or form input to the injected ITaskBL and wraps the result in an HTTP response. The controller
 * keeps no state beyond that business object, so actions need no particular call order. Every
 * action requires the tasklist.view policy except CheckTaskCount. Results return as 200 whatever
 * they contain, with three exceptions: ReassignTask turns an unsuccessful response into 400, the
 * two task deletions return 204 with no body, and the team report comes back as raw PDF bytes.
 */
using Application.Common.Pagination;
using Cyvato.Soldaro.Application.Dtos.Job;
using Cyvato.Soldaro.Application.IBusiness.Job;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using Cyvato.Soldaro.CoreWebApi.ActionFilters;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Cyvato.Soldaro.WebApi.Controllers.Job
{
    /// <summary>
    /// With [ApiController], complex parameters that have no source attribute, such as TaskParam,
    /// SlotTaskDto or PriorityDto, bind from the JSON body. Invalid model state produces an
    /// automatic 400 before the action runs.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    [Authorize(Policy = "tasklist.view")]
    public class TaskController : ControllerBase
    {
        /// <summary>
        /// This is the only dependency. It is injected through the constructor, so ITaskBL must be
        /// registered in the dependency injection container.
        /// </summary>
        private readonly ITaskBL _taskBL;

        public TaskController(ITaskBL taskBusiness)
        {
            _taskBL = taskBusiness;
        }

        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(int id)
        {
            var model = await _taskBL.GetByIdAsync(id);
            return Ok(model);
        }


        [HttpGet("GetTicketById/{id}")]
        public async Task<IActionResult> GetTicketById(int id)
        {
            var model = await _taskBL.GetTicketByIdAsync(id);
            return Ok(model);
        }

        /// <summary>
        /// Both segments are required. The enum type can be given in the route by name or by
        /// numeric value, and a value that cannot be converted fails model binding.
        /// </summary>
        [HttpGet("GetByAssigneeId/{assigneeId}/{type}")]
        public async Task<IActionResult> GetByAssigneeId(int assigneeId, TaskType type)
        {
            var result = await _taskBL.GetTasksByAssigneeIdAsync(assigneeId, type);

            return Ok(result);
        }

        /// <summary>
        /// ServiceFilter resolves ValidationFilterAttribute from the dependency injection container
        /// on each request. The filter must be registered as a service, or the request throws
        /// before reaching the action.
        /// </summary>
        [HttpPost("register")]
        [ServiceFilter(typeof(ValidationFilterAttribute))]
        public async Task<IActionResult> CreateTask([FromBody] UpdateTaskMasterDto dto)
        {
            GeneralResponse model = await _taskBL.Register(dto);
            return Ok(model);
        }

        /// <summary>
        /// The DTO binds from form fields rather than JSON, so clients must post form data, for
        /// example multipart when sending files.
        /// </summary>
        [HttpPost("registerTicketSupport")]
        [ServiceFilter(typeof(ValidationFilterAttribute))]
        public async Task<IActionResult> CreateTickeSupport([FromForm] UpdateTicketSupportDto dto)
        {
            GeneralResponse model = await _taskBL.RegisterTicketSupport(dto);
            return Ok(model);
        }

        [HttpPost("EditTiket/{id}")]
        [ServiceFilter(typeof(ValidationFilterAttribute))]
        public async Task<IActionResult> UpdateTicket([FromForm] UpdateTicketSupportDto dto)
        {
            GeneralResponse model = await _taskBL.UpdateTicketSupportAsync(dto);

            return Ok(model);
        }


        [HttpPost("AddComment")]
        public async Task<IActionResult> AddComment([FromBody] AddCommentDto dto)
        {
            GeneralResponse model = await _taskBL.AddComment(dto);
            return Ok(model);
        }


        /// <summary>
        /// Like the ticket endpoints, this binds from form data rather than a JSON body.
        /// </summary>
        [HttpPost("AddAttachment")]
        public async Task<IActionResult> AddAttachment([FromForm] AddTicketAttachmentDto dto)
        {
            GeneralResponse model = await _taskBL.AddAttachmentAsync(dto);
            return Ok(model);
        }

        /// <summary>
        /// The path is taken from a single route segment and passed to the business layer
        /// unchanged.
        /// </summary>
        [HttpDelete("DeleteAttachmentByPath/{imagePath}")]
        public async Task<IActionResult> DeleteAttachmentByPath(string imagePath)
        {
            GeneralResponse response = await _taskBL.RemoveAttachmentAsync(imagePath);
            return Ok(response);
        }


        [HttpPost("Edit/{id}")]
        [ServiceFilter(typeof(ValidationFilterAttribute))]
        public async Task<IActionResult> UpdateTask([FromBody] UpdateTaskMasterDto dto)
        {
            GeneralResponse model = await _taskBL.UpdateTaskAsync(dto);
            return Ok(model);
        }

        /// <summary>
        /// Reassignment is the only action that maps the business result's Success flag to the
        /// status code. A false value returns 400 with the same response object, so callers still
        /// receive its details.
        /// </summary>
        [HttpPost("ReAssignTask")]
        public async Task<IActionResult> ReassignTask([FromBody] TaskReassignDto dto)
        {
            GeneralResponse result = await _taskBL.ReassignTaskAsync(dto);

            if (!result.Success)
            {
                return BadRequest(result);
            }

            return Ok(result);
        }


        /// <summary>
        /// The soft delete is awaited, and the client always receives 204 No Content. Nothing from
        /// the business call is sent back.
        /// </summary>
        [HttpDelete("DeleteTask/{id}")]
        public async Task<IActionResult> DeleteTask(int id)
        {
            await _taskBL.DeleteSoftById(id);
            return NoContent();
        }

        /// <summary>
        /// This deletes a task detail row by its own id rather than by the parent task id, and it
        /// also answers 204.
        /// </summary>
        [HttpDelete("DeleteTaskDetail/{id}")]
        public async Task<IActionResult> DeleteTaskDetail(int id)
        {
            await _taskBL.DeleteSoftByTaskDetailId(id);
            return NoContent();
        }


        /// <summary>
        /// This makes the same business call as GetById, exposed under a second route.
        /// </summary>
        [HttpGet("GetTaskById/{id}")]
        public async Task<IActionResult> GetTaskById(int id)
        {
            var model = await _taskBL.GetByIdAsync(id);
            return Ok(model);
        }


        /// <summary>
        /// This action is bound to the controller's base route with POST, so the paging and filter
        /// parameters arrive as a JSON body.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> GetAllTasks(TaskParam pagination)
        {
            GeneralResponsePagination result = await _taskBL.GetAll(pagination);

            return Ok(result);
        }

        /// <summary>
        /// Unlike GetAllTasks, the same TaskParam type is read from the query string here, so
        /// filters travel as URL parameters.
        /// </summary>
        [HttpGet("GetCurrentUserTasks")]
        public async Task<IActionResult> GetCurrentUserTasks([FromQuery] TaskParam pagination)
        {
            GeneralResponsePagination result = await _taskBL.GetCurrentUserTask(pagination);

            return Ok(result);
        }

        [HttpGet("TaskStatistics/{type}")]
        public async Task<IActionResult> GetTaskStatusCounts(TaskType type)
        {
            GeneralResponse response = await _taskBL.GetTaskStatusCountsAsync(type);

            return Ok(response);
        }


        [HttpPost("GetTaskEmpty")]
        public async Task<IActionResult> GetTaskEmpty(SlotTaskDto slotTaskDto)
        {
            GeneralResponse result = await _taskBL.GetTaskEmpty(slotTaskDto);

            return Ok(result);
        }

        [HttpPost("AssignTaskByShift")]
        public async Task<IActionResult> AssignTaskByShift(SlotTaskDto slotTaskDto)
        {
            GeneralResponse result = await _taskBL.AssignTaskByShift(slotTaskDto);

            return Ok(result);
        }

        /// <summary>
        /// No input is taken. Which tasks count as pending, and how they are assigned, is decided
        /// entirely by the business layer.
        /// </summary>
        [HttpPost("AssignPendingTasks")]
        public async Task<IActionResult> AssignPendingTasks()
        {
            GeneralResponse result = await _taskBL.AssignPendingTasks();

            return Ok(result);
        }


        [HttpGet("GetTaskLookUp")]
        public async Task<IActionResult> TaskLookUp()
        {
            GeneralResponse model = await _taskBL.TaskLookUps();
            return Ok(model);
        }

        [HttpPost("UpdatePriority")]
        public async Task<IActionResult> UpdatePriority(PriorityDto priorityDto)
        {
            GeneralResponse model = await _taskBL.UpdatePriority(priorityDto);
            return Ok(model);
        }

        [HttpPost("UpdateStatus")]
        public async Task<IActionResult> UpdateStatus(StatusDto StatusDto)
        {
            GeneralResponse model = await _taskBL.UpdateStatus(StatusDto);
            return Ok(model);
        }

        [HttpGet("GetTaskDetail/{id}")]
        public async Task<IActionResult> GetTaskDetail(int id)
        {
            GeneralResponse model = await _taskBL.GetTaskDetail(id);
            return Ok(model);
        }

        [HttpGet("GetCompleteToggleTaskDetail/{id}")]
        public async Task<IActionResult> GetCompleteToggleTaskDetail(int id)
        {
            GeneralResponse model = await _taskBL.GetCompleteToggleTaskDetail(id);
            return Ok(model);
        }

        [HttpPost("AddUpdateDetailTask")]
        public async Task<IActionResult> AddUpdateDetailTask(TaskDetailEditDto taskDetailEditDto)
        {
            GeneralResponse model = await _taskBL.AddUpdateDetailTask(taskDetailEditDto);
            return Ok(model);
        }


        [HttpPost("GetDetailList")]
        public async Task<IActionResult> GetDetailList([FromBody] TaskDetailParam taskDetailParam)
        {
            GeneralResponse model = await _taskBL.GetDetailList(taskDetailParam);
            return Ok(model);
        }

        [HttpGet("GetDetailById/{id}")]
        public async Task<IActionResult> GetDetailByIdAsync(int id)
        {
            GeneralResponse model = await _taskBL.GetDetailByIdAsync(id);
            return Ok(model);
        }

        /// <summary>
        /// The body is a bare JSON array of ids, for example [4, 9, 12]. The params keyword only
        /// affects C# callers and does not change binding.
        /// </summary>
        [HttpPost("DeleteRange")]
        public async Task<IActionResult> DeleteRange([FromBody] params int[] arrayObject)
        {
            GeneralResponse model = await _taskBL.DeleteRange(arrayObject);
            return Ok(model);
        }

        [HttpGet("GetTaskTrack/{id}")]
        public async Task<IActionResult> GetTaskTrack(int id)
        {
            GeneralResponse model = await _taskBL.GetTaskTrack(id);
            return Ok(model);
        }

        [HttpPost("ChangeTaskStatus")]
        public async Task<IActionResult> ChangeTaskStatus(TaskDetailStatusDto taskDetailStatusDto)
        {
            GeneralResponse model = await _taskBL.ChangeTaskStatus(taskDetailStatusDto);
            return Ok(model);
        }


        /// <summary>
        /// The body is a JSON array, so several followers can be added in one request.
        /// </summary>
        [HttpPost("AddTaskFollower")]
        public async Task<IActionResult> AddTaskFollower(List<TaskMasterFollowerAddDto> dtos)
        {
            GeneralResponse model = await _taskBL.AddTaskFollower(dtos);
            return Ok(model);
        }



        /// <summary>
        /// The result is returned as whatever type the business method produces, rather than a
        /// declared GeneralResponse.
        /// </summary>
        [HttpPost("UpdateTaskDetailsOrder")]
        public async Task<IActionResult> UpdateTaskDetailsOrder([FromBody] UpdateTaskDetailsOrderDto taskOrderUpdates)
        {
            var result = await _taskBL.UpdateTaskDetailsOrderAsync(taskOrderUpdates);

            return Ok(result);
        }


        [HttpPost("RemoveTaskFollower")]
        public async Task<IActionResult> RemoveTaskFollower(FollowerEmployeeDto taskDetailStatusDto)
        {
            GeneralResponse model = await _taskBL.RemoveTaskFollower(taskDetailStatusDto);
            return Ok(model);
        }

        /// <summary>
        /// The export result is wrapped in the usual response object rather than returned as a
        /// file, unlike the PDF report below.
        /// </summary>
        [HttpPost("TaskExportExcel")]
        public async Task<IActionResult> TaskExportExcel(TaskParam taskParam)
        {
            GeneralResponse model = await _taskBL.TaskExportExcel(taskParam);

            return Ok(model);
        }

        [HttpPost("TaskStatisticsTeam")]
        public async Task<IActionResult> TaskStatisticsTeam(TaskParam paginationParam)
        {
            GeneralResponse model = await _taskBL.TaskStatisticsTeam(paginationParam);
            return Ok(model);
        }

        [HttpPost("TaskDetail")]
        public async Task<IActionResult> TaskDetail(TaskParam paginationParam)
        {
            GeneralResponsePagination model = await _taskBL.TaskDetail(paginationParam);
            return Ok(model);
        }


        [HttpPost("TaskClassicReport")]
        public async Task<IActionResult> TaskClassicReport(TaskParam pagination)
        {
            GeneralResponsePagination model = await _taskBL.TaskClassicReport(pagination);
            return Ok(model);
        }



        [HttpGet("GetTaskUser")]
        public async Task<IActionResult> GetTaskUser()
        {
            var result = await _taskBL.GetTaskUser();

            return Ok(result);
        }


        /// <summary>
        /// The business layer returns the finished document as bytes. File() sends them with the
        /// given content type and no download file name.
        /// </summary>
        [HttpPost("TaskTeamReportPdf")]
        public async Task<IActionResult> GetTaskTeamReportPdf(TaskParam paginationParam)
        {
            var pdfBytes = await _taskBL.GetTaskTeamReportPdf(paginationParam);

            // Return the PDF as a file
            return File(pdfBytes, "application/Pdf");


        }


        /// <summary>
        /// [AllowAnonymous] overrides the class-level tasklist.view policy, so this count check
        /// runs for unauthenticated callers too.
        /// </summary>
        [HttpPost("CheckTaskCount")]
        [AllowAnonymous]
        public async Task<IActionResult> CheckTaskCount(TaskCountParam dto)
        {
            GeneralResponse model = await _taskBL.CheckTaskCount(dto);
            return Ok(model);
        }

    }
}

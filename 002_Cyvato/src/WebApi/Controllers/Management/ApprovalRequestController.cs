/*
 * Exposes approval-request operations under api/ApprovalRequest. Each action hands its input to
 * the injected IApprovalRequestBL and returns that result unchanged as a 200 response. Status
 * codes, business rules and error handling all come from the business layer or the framework
 * pipeline, because no action here inspects what it gets back. Separate actions create a request,
 * send it to approval, approve, reject or roll it back, and delete it, but this controller imposes
 * no order between them.
 */
using System.Threading;
using System.Threading.Tasks;
using Application.Common.Pagination;
using Cyvato.Soldaro.Application.Dtos.Store;
using Cyvato.Soldaro.Application.IBusiness.CRM.Review;
using Microsoft.AspNetCore.Mvc;

namespace WebApi.Controllers.Management
{
    [ApiController]
    [Route("api/[controller]")]
    public class ApprovalRequestController : ControllerBase
    {
        /// <summary>
        /// The only dependency, and every action goes through it.
        /// </summary>
        private readonly IApprovalRequestBL _repo;

        public ApprovalRequestController(IApprovalRequestBL Repo)
        {
            _repo = Repo;
        }

        /// <summary>
        /// Because this read is a POST, its paging and filter criteria come from the JSON body.
        /// </summary>
        [HttpPost("Get")]
        public async Task<IActionResult> Get([FromBody] ApprovalRequestParam paginationParam, CancellationToken cancellationToken)
        {
            var result = await _repo.Get(paginationParam);
            return Ok(result);
        }

        /// <summary>
        /// Takes no parameters, so which steps come back depends entirely on how the business layer
        /// resolves the current user.
        /// </summary>
        [HttpPost("GetPendingApprovalStepsForUser")]
        public async Task<IActionResult> GetPendingApprovalStepsForUser()
        {
           var response =  await _repo.GetPendingApprovalStepsForUserAsync();
            return Ok(response);
        }

        /// <summary>
        /// Shares the "{id}" template with DeleteById, so the HTTP verb (GET or DELETE) alone
        /// decides which action runs.
        /// </summary>
        [HttpGet("{id}")]
        public async Task<ActionResult> GetById(int id)
        {
            var result = await _repo.GetByIdAsync(id);
            return Ok(result);
        }


        [HttpPost("Register")]
        public async Task<IActionResult> Register([FromBody] EditApprovalRequestDto registerDto)
        {
            var response = await _repo.CreateApprovalRequestAsync(registerDto);
            return Ok(response);
        }


        /// <summary>
        /// Approve, Reject and RollBack all take the same ApprovalRequestActionDto and differ only
        /// in the business method they call.
        /// </summary>
        [HttpPut("Approve")]
        public async Task<IActionResult> Approve([FromBody]ApprovalRequestActionDto dto)
        {
            var response = await _repo.ApproveAsync(dto);
            return Ok(response);
        }

        [HttpPut("Reject")]
        public async Task<IActionResult> Reject([FromBody] ApprovalRequestActionDto dto)
        {
            var response = await _repo.RejectAsync(dto);
            return Ok(response);
        }

        [HttpPut("RollBack")]
        public async Task<IActionResult> RollBackAsync([FromBody] ApprovalRequestActionDto dto)
        {
            var response = await _repo.RollBackAsync(dto);
            return Ok(response);
        }

        /// <summary>
        /// Calls the soft-delete variant, DeleteSoftById.
        /// </summary>
        [HttpDelete("{id}")]
        public async Task<IActionResult> DeleteById(int id)
        {
            var response = await _repo.DeleteSoftById(id);
            return Ok(response);
        }

        /// <summary>
        /// The body must be a bare JSON array of ids, for example [3, 7, 9]. The params keyword
        /// plays no part in binding.
        /// </summary>
        [HttpPost("DeleteRange")]
        public async Task<IActionResult> DeleteRange([FromBody] params int[] arrayObject)
        {
            var response = await _repo.DeleteRangeSoft(arrayObject);
            return Ok(response);
        }

        [HttpGet("GetApprovalRequestCount")]
        public async Task<ActionResult> GetApprovalRequestCount()
        {
            // Passes a fixed false, so callers of this endpoint cannot ask for the count with the
            // other flag value.
            var response = await _repo.GetApprovalRequestCount(false);
            return Ok(response);
        }

        [HttpPost("SendToApproval/{id}")]
        public async Task<ActionResult> SendToApproval(int id)
        {
            var response = await _repo.SendToApproval(id);
            return Ok(response);
        }

        [HttpGet("GetRequestLookups")]
        public async Task<ActionResult> GetRequestLookups()
        {
            var response = await _repo.GetRequestLookups();
            return Ok(response);
        }

        /// <summary>
        /// No binding attribute is needed: under [ApiController], a complex parameter such as
        /// ApprovalTrackDto is read from the body by default.
        /// </summary>
        [HttpPost("GetApprovalStepsByMaster")]
        public async Task<ActionResult> GetApprovalStepsByMaster(ApprovalTrackDto approvalTrackDto)
        {
            var response = await _repo.GetApprovalStepsByMaster(approvalTrackDto);
            return Ok(response);
        }

        [HttpGet("GetApprovalRequestSteps/{id}")]
        public async Task<ActionResult> GetApprovalRequestSteps(int id)
        {
            var response = await _repo.GetApprovalRequestStepsAsync(id);
            return Ok(response);
        }
    }
}

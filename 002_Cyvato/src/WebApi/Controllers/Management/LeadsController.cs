/*
 * Handles lead records under api/Leads behind the leads.view authorization policy. Listing,
 * lookup, registration, edits and deletes are forwarded to the injected ILeadsBL. Each action
 * makes one business call and returns its result with a 200 status; the lookup is the only call
 * made without awaiting.
 */
using System.Threading.Tasks;
using Cyvato.Soldaro.Application.Dtos.CRM;
using Cyvato.Soldaro.Application.IBusiness.CRM.Review;
using Cyvato.Soldaro.Core.Common.Response;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Authorization;


namespace WebApi.Controllers.Management
{
    [ApiController]
    [Route("api/[controller]")]
[Authorize(Policy = "leads.view")]
  public class LeadsController : ControllerBase
    {
        private readonly ILeadsBL _repo;
        public LeadsController(ILeadsBL Repo)
        {
            _repo = Repo;
        }

        /// <summary>
        /// The LeadParam filter arrives in the POST body, and the paginated result comes back as
        /// GeneralResponsePagination.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> Get(LeadParam paginationParam, System.Threading.CancellationToken cancellationToken)
        {
            GeneralResponsePagination response = await _repo.Get(paginationParam);
            return Ok(response);
        }

        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(int id)
        {
            GeneralResponse response = await _repo.GetByIdAsync(id);
            return Ok(response);
        }

        /// <summary>
        /// The lookup result is passed to Ok as returned, with no await, so whatever LeadsLookUp
        /// yields is serialized directly.
        /// </summary>
        [HttpGet("LeadsLookUp")]
        public IActionResult LeadsLookUp()
        {
            var response = _repo.LeadsLookUp();
            return Ok(response);
        }

        [HttpPost("register")]
        public async Task<IActionResult> Register(LeadsEditDto registerDto)
        {
            GeneralResponse response = await _repo.Register(registerDto);
            return Ok(response);
        }

        [HttpPut("Edit/{id}")]
        public async Task<IActionResult> Edit(int id,LeadsEditDto entityEdit)
        {
            GeneralResponse response = await _repo.Edit(id,entityEdit);
            return Ok(response);
        }

        [HttpDelete("{id}")]
        public async Task<IActionResult> DeleteById(int id)
        {
            GeneralResponse response = await _repo.DeleteSoftById(id);
            return Ok(response);
        }

        /// <summary>
        /// Takes a JSON array of lead ids such as [4, 8] from the body and hands the whole array to
        /// DeleteRangeSoft in one call.
        /// </summary>
        [HttpPost("DeleteRange")]
        public async Task<IActionResult> DeleteRange([FromBody] params int[] arrayObject)
        {
            GeneralResponse response = await _repo.DeleteRangeSoft(arrayObject);
            return Ok(response);
        }


    }


}

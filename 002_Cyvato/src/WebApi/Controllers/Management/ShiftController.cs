/*
 * Manages shifts under api/Shift by passing each request to IShiftBL. Most actions send back the
 * business result as a 200 response. The actions that attach or detach times and users return an
 * empty 204. Shifts themselves are created, edited, toggled and deleted by id. Time links are
 * added and removed with AddShiftTimeWorkDto bodies, and user links with AddShiftUserDto bodies.
 */
using System.Threading.Tasks;
using Application.Common.Pagination;
using Cyvato.Soldaro.Application.Dtos.ShiftDto;
using Cyvato.Soldaro.Application.IBusiness.Job;
using Cyvato.Soldaro.Core.Common.Interface;
using Hangfire;
using Microsoft.AspNetCore.Mvc;

namespace WebApi.Controllers.Management
{
    [ApiController]
    [Route("api/[controller]")]
    public class ShiftController : ControllerBase
    {
        private readonly IShiftBL _repo;
        /// <summary>
        /// Protected rather than private, so controllers derived from this one can reach the
        /// logger.
        /// </summary>
        protected readonly ILogCustom _logger;

        public ShiftController(IShiftBL ShiftRepositoryBusiness, ILogCustom logger)
        {
            _repo = ShiftRepositoryBusiness;
            _logger = logger;
        }

        /// <summary>
        /// Has no route template, so this answers POST api/Shift with paging read from the body.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> GetAllListAsync(PaginationParam paginationParam)
        {
            var result = await _repo.Get(paginationParam);
            return Ok(result);
        }

        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(int id)
        {
            var result = await _repo.GetByIdAsync(id);
            return Ok(result);
        }

        [HttpPost("register")]
        public async Task<IActionResult> Register([FromBody] AddShiftDto registerDto)
        {
            var response = await _repo.Register(registerDto);
            return Ok(response);
        }

        /// <summary>
        /// Reached with a GET on UpdateActive/{id}. How the shift's active state changes is decided
        /// by UpdateActive in the business layer.
        /// </summary>
        [HttpGet("UpdateActive/{id}")]
        public async Task<IActionResult> UpdateActive(int id)
        {
            var response = await _repo.UpdateActive(id);
            return Ok(response);
        }

        /// <summary>
        /// Nothing from AddShiftTimeAsync is returned to the client, which receives 204 with no
        /// body.
        /// </summary>
        [HttpPost("AddShiftTime")]
        public async Task<IActionResult> AddShiftTime(AddShiftTimeWorkDto dto)
        {
           await _repo.AddShiftTimeAsync(dto);
            return NoContent();
        }

        [HttpPost("AddShiftUser")]
        public async Task<IActionResult> AddShiftUser(AddShiftUserDto dto)
        {
            await _repo.AddShiftUserAsync(dto);
            return NoContent();
        }

        /// <summary>
        /// Edit here is a POST, not a PUT, and it reuses AddShiftDto from Register.
        /// </summary>
        [HttpPost("Edit/{id}")]
        public async Task<IActionResult> Edit(int id, AddShiftDto entityEdit)
        {
            var response = await _repo.Edit(id, entityEdit);
            return Ok(response);
        }

        [HttpDelete("{id}")]
        public async Task<IActionResult> DeleteById(int id)
        {
            var respose = await _repo.DeleteById(id);
            return Ok(respose);
        }

        /// <summary>
        /// Despite the "ById" name, there is no route id: this DELETE binds its DTO from a JSON
        /// body through [ApiController] inference, so the client must send a body with the request.
        /// </summary>
        [HttpDelete("DeleteShiftTimeById")]
        public async Task<IActionResult> DeleteShiftTimeById(AddShiftTimeWorkDto dto)
        {
            await _repo.DeleteTimeFromShiftById(dto);
            return NoContent();
        }

        /// <summary>
        /// Same pattern as the time removal: the user link to remove is identified by an
        /// AddShiftUserDto body.
        /// </summary>
        [HttpDelete("DeleteShiftUserById")]
        public async Task<IActionResult> DeleteShiftUserById(AddShiftUserDto dto)
        {
            await _repo.DeleteuserFromShiftById(dto);
            return NoContent();
        }

        /// <summary>
        /// The body must be a bare JSON array of ids.
        /// </summary>
        [HttpPost("DeleteRange")]
        public async Task<IActionResult> DeleteRange([FromBody] params int[] arrayObject)
        {
            var respose = await _repo.DeleteRange(arrayObject);
            return Ok(respose);
        }

        [HttpGet("ShiftLookUp")]
        public async Task<IActionResult> ShiftLookUp()
        {
            var result = await _repo.ShiftLookUp();
            return Ok(result);
        }
    }
}

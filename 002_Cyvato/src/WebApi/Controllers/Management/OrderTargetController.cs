/*
 * Serves order targets under api/OrderTarget. It delegates listing, lookup, creation, editing and
 * deletion to IOrderTargetBL and returns each result with a 200 status. Deletion goes through
 * DeleteSoftById and DeleteRangeSoft. Register and Edit share the same OrderTargetEditDto, and
 * Edit also takes the id from the route.
 */
using System.Threading;
using System.Threading.Tasks;
using Application.Common.Pagination;
using Cyvato.Soldaro.Application.Dtos.Order;
using Cyvato.Soldaro.Application.IBusiness.CRM.Review;
using Microsoft.AspNetCore.Mvc;

namespace WebApi.Controllers.Management
{
    [ApiController]
    [Route("api/[controller]")]
    public class OrderTargetController : ControllerBase
    {
        private readonly IOrderTargetBL _repo;

        public OrderTargetController(IOrderTargetBL Repo)
        {
            _repo = Repo;
        }

        /// <summary>
        /// With no route template, this list action answers POST on the controller root,
        /// api/OrderTarget. [ApiController] inference reads the parameter from the body.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> Get(OrderTargetParam paginationParam, CancellationToken cancellationToken)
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

        /// <summary>
        /// Route matching is case-insensitive, so "register" here behaves the same as "Register" in
        /// the other controllers.
        /// </summary>
        [HttpPost("register")]
        public async Task<IActionResult> Register(OrderTargetEditDto registerDto)
        {
            var response = await _repo.Register(registerDto);
            return Ok(response);
        }

        [HttpPut("Edit/{id}")]
        public async Task<IActionResult> Edit(int id, OrderTargetEditDto entityEdit)
        {
            var response = await _repo.Edit(id, entityEdit);
            return Ok(response);
        }

        [HttpDelete("{id}")]
        public async Task<IActionResult> DeleteById(int id)
        {
            var response = await _repo.DeleteSoftById(id);
            return Ok(response);
        }

        /// <summary>
        /// Expects a bare JSON array of ids in the body.
        /// </summary>
        [HttpPost("DeleteRange")]
        public async Task<IActionResult> DeleteRange([FromBody] params int[] arrayObject)
        {
            var response = await _repo.DeleteRangeSoft(arrayObject);
            return Ok(response);
        }
    }
}

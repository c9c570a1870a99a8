/*
 * Maps HTTP requests for visit objectives onto the visit-objective service. The actions cover
 * create, read by id, paged listing, a drop-down list, edit, single delete and bulk delete. Every
 * action forwards its input and wraps the result in 200 OK, whatever the service returns.
 */
using Cyvato.Soldaro.Application.Dtos.Sales;
using Cyvato.Soldaro.Application.IBusiness.Sales;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;

namespace Cyvato.Soldaro.WebApi.Controllers.Sales
{

    [Route("api/[controller]")]
    [ApiController]
    public class VisitObjectiveController : ControllerBase
    {
        private readonly IVisitObjectiveBL _VisitObjectiveService;

        public VisitObjectiveController(IVisitObjectiveBL VisitObjectiveService)
        {

            _VisitObjectiveService = VisitObjectiveService;
        }

        /// <summary>
        /// Reads the dto from a JSON request body, unlike the form-bound registration in the
        /// category controller.
        /// </summary>
        [HttpPost("Register")]
        public async Task<IActionResult> Register([FromBody] EditVisitObjectiveDto VisitObjectiveEditDto)
        {
            var response = await _VisitObjectiveService.Register(VisitObjectiveEditDto);

            return Ok(response);
        }



        [HttpGet("{id}")]

        public async Task<IActionResult> GetById(int id)
        {

            var response = await _VisitObjectiveService.GetByIdAsync(id);
            return Ok(response);

        }


        /// <summary>
        /// Handles POST to api/VisitObjective with no extra segment. With the ApiController
        /// attribute, the complex VisitObjectiveParam parameter is bound from the body by default.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> GetAll(VisitObjectiveParam paginationParam)
        {
            var response = await _VisitObjectiveService.Get(paginationParam);

            return Ok(response);
        }

        /// <summary>
        /// Takes no input, so despite the method name the result is whatever VisitObjectiveList
        /// returns for all callers.
        /// </summary>
        [HttpGet("GetDropDown")]

        public async Task<IActionResult> GetVisitObjectivesByDepartment()
        {

            var response = await _VisitObjectiveService.VisitObjectiveList();
            return Ok(response);

        }


        /// <summary>
        /// Takes the id from the route and the new values from the body, and passes both to Edit.
        /// </summary>
        [HttpPut("Edit/{id}")]

        public async Task<IActionResult> Edit(int id, [FromBody] EditVisitObjectiveDto VisitObjectiveEditDto)
        {
            var response = await _VisitObjectiveService.Edit(id, VisitObjectiveEditDto);

            return Ok(response);

        }

        [HttpDelete("{id}")]

        public async Task<IActionResult> SoftDelete(int id)
        {

            var response = await _VisitObjectiveService.DeleteSoftById(id);

            return Ok(response);

        }


        /// <summary>
        /// The body must be a JSON array such as [3, 7]. The whole array goes to DeleteRangeSoft in
        /// one call.
        /// </summary>
        [HttpPost("DeleteRange")]

        public async Task<IActionResult> DeleteRange([FromBody] params int[] arrayObject)
        {
            var response =await _VisitObjectiveService.DeleteRangeSoft(arrayObject);
            return Ok(response);
        }


    }




}

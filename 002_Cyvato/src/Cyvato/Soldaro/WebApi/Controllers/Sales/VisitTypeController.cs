/*
 * Maps HTTP requests for visit types onto the visit-type service, with the same endpoint set as
 * the visit-objective controller. Each action makes one awaited service call and returns the
 * result in 200 OK. No state is kept beyond the injected service, and no action checks its input.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Cyvato.Soldaro.Application.Dtos;
using Cyvato.Soldaro.Application.IBusiness;
using Cyvato.Soldaro.Application.Dtos.Sales;
using Microsoft.Extensions.Localization;
using Cyvato.Soldaro.Application.IBusiness.Sales;

namespace Cyvato.Soldaro.WebApi.Controllers.Sales
{

    [Route("api/[controller]")]
    [ApiController]
    public class VisitTypeController : ControllerBase
    {
        private readonly IVisitTypeBL _VisitTypeService;

        /// <summary>
        /// Stores the injected service, which every action below uses.
        /// </summary>
        public VisitTypeController(IVisitTypeBL VisitTypeService)
        {

            _VisitTypeService = VisitTypeService;
        }

        /// <summary>
        /// Expects a JSON body matching EditVisitTypeDto; a malformed body gets an automatic 400
        /// from the ApiController attribute.
        /// </summary>
        [HttpPost("Register")]
        public async Task<IActionResult> Register([FromBody] EditVisitTypeDto VisitTypeEditDto)
        {
            var response = await _VisitTypeService.Register(VisitTypeEditDto);

            return Ok(response);
        }
     

        [HttpGet("{id}")]

        public async Task<IActionResult> GetById(int id)
        {

            var response = await _VisitTypeService.GetByIdAsync(id);
            return Ok(response);

        }


        /// <summary>
        /// Handles POST to api/VisitType with no extra segment, and VisitTypeParam is inferred as
        /// body-bound. The paging rules are applied by Get in the service.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> GetAll(VisitTypeParam paginationParam)
        {
            var response = await _VisitTypeService.Get(paginationParam);

            return Ok(response);
        }

        /// <summary>
        /// Calls VisitTypeList with no argument, so no department filter is passed from this
        /// action.
        /// </summary>
        [HttpGet("GetDropDown")]

        public async Task<IActionResult> GetVisitTypesByDepartment()
        {

            var response = await _VisitTypeService.VisitTypeList();
            return Ok(response);

        }


        /// <summary>
        /// The route id and the body are separate inputs; this action does not compare the id
        /// against anything in the dto.
        /// </summary>
        [HttpPut("Edit/{id}")]

        public async Task<IActionResult> Edit(int id, [FromBody] EditVisitTypeDto VisitTypeEditDto)
        {
            var response = await _VisitTypeService.Edit(id, VisitTypeEditDto);

            return Ok(response);

        }

        /// <summary>
        /// Shares the {id} template with GetById, and the DELETE verb selects this action.
        /// </summary>
        [HttpDelete("{id}")]

        public async Task<IActionResult> SoftDelete(int id)
        {

            var response = await _VisitTypeService.DeleteSoftById(id);

            return Ok(response);

        }


        /// <summary>
        /// Reads a JSON array of ints from the body, for example [1, 2], and hands it to
        /// DeleteRangeSoft as one call.
        /// </summary>
        [HttpPost("DeleteRange")]

        public async Task<IActionResult> DeleteRange([FromBody] params int[] arrayObject)
        {
            var response =await _VisitTypeService.DeleteRangeSoft(arrayObject);
            return Ok(response);
        }

      
    }




}

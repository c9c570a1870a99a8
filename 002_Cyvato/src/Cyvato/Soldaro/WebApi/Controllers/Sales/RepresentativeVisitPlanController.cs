/*
 * Exposes HTTP endpoints for visit plan master records under api/RepresentativeVisitPlan. Each
 * action passes its route value or bound DTO to the injected IRepresentativeVisitPlanMasterBL and
 * wraps whatever the service returns in Ok. Every outcome therefore reaches the client with status
 * 200, and callers must read the response body to detect failure. The service reference set in the
 * constructor is the only state. Actions tagged with ServiceFilter resolve
 * ValidationFilterAttribute from the dependency injection container, so that filter type must be
 * registered there.
 */
using Cyvato.Soldaro.Application.Dtos.Sales;
using Cyvato.Soldaro.Application.IBusiness.Sales;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.IBusiness.Common;
using Cyvato.Soldaro.CoreWebApi.ActionFilters;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;

namespace Cyvato.Soldaro.WebApi.Controllers.Sales
{
    [Route("api/[controller]")]
    [ApiController]
    public class RepresentativeVisitPlanController : ControllerBase
    {
        /// <summary>
        /// Assigned once by constructor injection and used by every action.
        /// </summary>
        private readonly IRepresentativeVisitPlanMasterBL _RepresentativeVisitPlanMasterService;
        public RepresentativeVisitPlanController(IRepresentativeVisitPlanMasterBL RepresentativeVisitPlanMasterService)
        {
            _RepresentativeVisitPlanMasterService = RepresentativeVisitPlanMasterService;
        }
        /// <summary>
        /// endpoint for add new RepresentativeVisitPlanMaster
        /// </summary>
        [HttpPost("Register")]
        [ServiceFilter(typeof(ValidationFilterAttribute))]
        public async Task<IActionResult> Register([FromBody] EditRepresentativeVisitPlanMasterDto RepresentativeVisitPlanMasterEditDto)
        {
            // The body is bound from JSON. Edit reuses the same DTO type and takes the record id
            // from the route instead.
            GeneralResponse result = await _RepresentativeVisitPlanMasterService.Register(RepresentativeVisitPlanMasterEditDto);
            return Ok(result);
        }

        /// <summary>
        /// Literal GET templates such as GetLookups and GetPLanStatusCount take precedence over
        /// this parameter segment, so GET api/RepresentativeVisitPlan/GetLookups never reaches
        /// here. A non-integer segment fails binding, and ApiController answers 400 before the
        /// service is called.
        /// </summary>
        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(int id)
        {
            GeneralResponse result = await _RepresentativeVisitPlanMasterService.GetByIdAsync(id);
            return Ok(result);
        }
        [HttpGet("GetVisitDashboardCountsAsync/{salesPersonId}")]
        public async Task<IActionResult> GetVisitDashboardCountsAsync(int salesPersonId)
        {
            GeneralResponse result = await _RepresentativeVisitPlanMasterService.GetVisitDashboardCountsAsync(salesPersonId);
            return Ok(result);
        }

        /// <summary>
        /// Having no template, this answers POST api/RepresentativeVisitPlan itself. The parameter
        /// has no source attribute, so ApiController binds it from the request body.
        /// </summary>
        [HttpPost]
        [ServiceFilter(typeof(ValidationFilterAttribute))]
        [Authorize(Policy = "visitPlan.view")]
        public async Task<IActionResult> GetAll(RepresentativeVisitPlanMasterParam paginationParam)
        {


            GeneralResponsePagination result = await _RepresentativeVisitPlanMasterService.Get(paginationParam);
            return Ok(result);
        }
        [HttpGet("GetLookups")]
        public async Task<IActionResult> GetLookups()
        {
            GeneralResponse result = await _RepresentativeVisitPlanMasterService.GetLookups();
            return Ok(result);
        }

        [HttpPost("CalculateVisits")]
        [ServiceFilter(typeof(ValidationFilterAttribute))]
        public async Task<IActionResult> CalculateVisits(VisitCalcDto dto)
        {
            var result = await _RepresentativeVisitPlanMasterService.CalculateVisits(dto);
            return Ok(result);
        }
        /// <summary>
        /// This overload of CalculateVisits is chosen by its CopyPlan route template and forwards
        /// to the service's CopyPlan. C# accepts both methods because their parameter types differ.
        /// </summary>
        [HttpPost("CopyPlan")]
        [ServiceFilter(typeof(ValidationFilterAttribute))]
        public async Task<IActionResult> CalculateVisits(CopyPlan dto)
        {
            var result = await _RepresentativeVisitPlanMasterService.CopyPlan(dto);
            return Ok(result);
        }
        [HttpPost("ChangeStatus")]
        [ServiceFilter(typeof(ValidationFilterAttribute))]
        public async Task<IActionResult> ChangeStatus(ChangeStatusVM dto)
        {
            var result = await _RepresentativeVisitPlanMasterService.ChangeStatus(dto);
            return Ok(result);
        }

        [HttpPut("Edit/{id}")]
        [ServiceFilter(typeof(ValidationFilterAttribute))]
        public async Task<IActionResult> Edit(int id, [FromBody] EditRepresentativeVisitPlanMasterDto RepresentativeVisitPlanMasterEditDto)
        {
            GeneralResponse result = await _RepresentativeVisitPlanMasterService.Edit(id, RepresentativeVisitPlanMasterEditDto);
            return Ok(result);
        }

        [HttpDelete("{id}")]
        public async Task<IActionResult> SoftDelete(int id)
        {
            GeneralResponse result = await _RepresentativeVisitPlanMasterService.DeleteSoftById(id);
            return Ok(result);
        }
        /// <summary>
        /// This action and GetAll are the only ones in this class that carry the visitPlan.view
        /// policy attribute.
        /// </summary>
        [HttpGet("GetPLanStatusCount")]
        [Authorize(Policy = "visitPlan.view")]
        public async Task<IActionResult> GetPLanStatusCount()
        {
            GeneralResponse result = await _RepresentativeVisitPlanMasterService.GetPLanStatusCount();
            return Ok(result);
        }

        /// <summary>
        /// Expects a JSON array of ids in the body, for example [3, 7], which is handed whole to
        /// DeleteRangeSoft.
        /// </summary>
        [HttpPost("DeleteRange")]
        public async Task<IActionResult> DeleteRange([FromBody] params int[] arrayObject)
        {
            GeneralResponse result = await _RepresentativeVisitPlanMasterService.DeleteRangeSoft(arrayObject);
            return Ok(result);
        }

    }
}

/*
 * Exposes HTTP endpoints for individual planned visits under api/RepresentativeVisitPlanDetail.
 * They cover creation, editing, status and type changes, comments, files, views, paged lists,
 * reports and soft deletion. Each action hands its route id or bound DTO straight to the injected
 * IRepresentativeVisitPlanDetailBL and wraps the service result in Ok. Every outcome is therefore
 * sent with status 200, and failure must be read from the response body. The service reference set
 * in the constructor is the only state, and no call order is enforced here. No action in this
 * class uses ValidationFilterAttribute.
 */
using Cyvato.Soldaro.Application.Dtos.Sales;
using Cyvato.Soldaro.Application.IBusiness.Sales;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.IBusiness.Common;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;

namespace Cyvato.Soldaro.WebApi.Controllers.Sales
{
    [Route("api/[controller]")]
    [ApiController]
    public class RepresentativeVisitPlanDetailController : ControllerBase
    {
        private readonly IRepresentativeVisitPlanDetailBL _RepresentativeVisitPlanDetailService;
        public RepresentativeVisitPlanDetailController(IRepresentativeVisitPlanDetailBL RepresentativeVisitPlanDetailService)
        {
            _RepresentativeVisitPlanDetailService = RepresentativeVisitPlanDetailService;
        }
        /// <summary>
        /// endpoint for add new RepresentativeVisitPlanDetail
        /// </summary>
        [HttpPost("Register")]

        public async Task<IActionResult> Register([FromBody] EditRepresentativeVisitPlanDetailDto RepresentativeVisitPlanDetailEditDto)
        {
           // The body DTO goes to the service unchanged. Edit reuses this DTO type and takes the
           // record id from the route.
           GeneralResponse result = await _RepresentativeVisitPlanDetailService.Register(RepresentativeVisitPlanDetailEditDto);
            return Ok(result);
        }

        /// <summary>
        /// Clients call the AddVisitComment route, not the method name AddComment. The DTO has no
        /// source attribute, so ApiController binds it from the JSON body.
        /// </summary>
        [HttpPost("AddVisitComment")]
        public async Task<IActionResult> AddComment(AddVisitCommentDto visitCommentDto)
        {
            GeneralResponse result = await _RepresentativeVisitPlanDetailService.AddComment(visitCommentDto);


            return Ok(result);
        }

        /// <summary>
        /// FromForm binds the DTO from form fields, such as a multipart upload, instead of a JSON
        /// body.
        /// </summary>
        [HttpPost("AddVisitFile")]
        public async Task<IActionResult> AddVisitFile([FromForm] AddVisitFileDto dto)
        {
            GeneralResponse result = await _RepresentativeVisitPlanDetailService.AddVisitFile(dto);


            return Ok(result);
        }

        /// <summary>
        /// Literal GET routes such as GetVisitCount take precedence over this parameter template,
        /// so that path is never read as an id. A non-integer id fails binding, and ApiController
        /// answers 400.
        /// </summary>
        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(int id)
        {
            GeneralResponse result = await _RepresentativeVisitPlanDetailService.GetByIdAsync(id);
            return Ok(result);
        }
        /// <summary>
        /// GetVisitView, GetVisitSummary and GetVisitAction each take a route id and call a
        /// different service query.
        /// </summary>
        [HttpGet("GetVisitView/{id}")]
        public async Task<IActionResult> GetVisitView(int id)
        {
            GeneralResponse result = await _RepresentativeVisitPlanDetailService.GetVisitView(id);
            return Ok(result);
        }
        [HttpGet("GetVisitSummary/{id}")]
        public async Task<IActionResult> GetVisitSummary(int id)
        {
            GeneralResponse result = await _RepresentativeVisitPlanDetailService.GetVisitSummary(id);
            return Ok(result);
        }
        [HttpGet("GetVisitAction/{id}")]
        public async Task<IActionResult> GetVisitAction(int id)
        {
            GeneralResponse result = await _RepresentativeVisitPlanDetailService.GetVisitAction(id);
            return Ok(result);
        }

        /// <summary>
        /// Answers POST api/RepresentativeVisitPlanDetail, with filter and paging values in the
        /// body, and carries the visits.view policy. GetVisitDetailsAsync below accepts the same
        /// parameter type under its own route without a policy attribute.
        /// </summary>
        [HttpPost]
        [Authorize(Policy = "visits.view")]
        public async Task<IActionResult> GetAll(RepresentativeVisitPlanDetailParam paginationParam)
        {
            GeneralResponsePagination result = await _RepresentativeVisitPlanDetailService.Get(paginationParam);
            return Ok(result);
        }
        [HttpPost("GetVisitDetailsAsync")]
        public async Task<IActionResult> GetVisitDetailsAsync(RepresentativeVisitPlanDetailParam paginationParam)
        {
            GeneralResponsePagination result = await _RepresentativeVisitPlanDetailService.GetVisitDetailsAsync(paginationParam);
            return Ok(result);
        }
        /// <summary>
        /// The route segment GetAssignedSalesisitsDetails maps to GetSalesRepVisitsDetails. Unlike
        /// the other list actions, it returns GeneralResponse rather than
        /// GeneralResponsePagination.
        /// </summary>
        [HttpPost("GetAssignedSalesisitsDetails")]
        public async Task<IActionResult> GetSalesRepVisitsDetails(VisitDetailsFilterParam paginationParam)
        {
            GeneralResponse result = await _RepresentativeVisitPlanDetailService.GetSalesRepVisitsDetails(paginationParam);
            return Ok(result);
        }
		/// <summary>
		/// The visit id comes from the route segment. A non-integer segment is rejected with 400
		/// before the service runs.
		/// </summary>
		[HttpGet("GetVisitPath/{visitId}")]
		public async Task<IActionResult> GetVisitPath(int visitId)
		{
			GeneralResponse result = await _RepresentativeVisitPlanDetailService.GetVisitPath(visitId);
			return Ok(result);
		}

		[HttpPut("Edit/{id}")]
        public async Task<IActionResult> Edit(int id, [FromBody] EditRepresentativeVisitPlanDetailDto RepresentativeVisitPlanDetailEditDto)
        {
            GeneralResponse result = await _RepresentativeVisitPlanDetailService.Edit(id, RepresentativeVisitPlanDetailEditDto);
            return Ok(result);
        }

        /// <summary>
        /// Status and comment updates take their ids inside the body DTO rather than from the
        /// route, unlike Edit.
        /// </summary>
        [HttpPut("UpdateVisitStatus")]
        public async Task<IActionResult> UpdateVisitStatus(UpdateVisitStatusDto updateVisitStatusDto)
        {
            GeneralResponse result = await _RepresentativeVisitPlanDetailService.UpdateVisitStatus(updateVisitStatusDto);
            return Ok(result);
        }
        [HttpPut("UpdateVisitComment")]
        public async Task<IActionResult> UpdateComment(EditVisitCommentDto visitCommentDto)
        {
            GeneralResponse result = await _RepresentativeVisitPlanDetailService.UpdateComment(visitCommentDto);

            return Ok(result);
        }

        [HttpPut("CancelVisit")]
        public async Task<IActionResult> CancelVisit(CancelVisitDto cancelVisit)
        {
            GeneralResponse result = await _RepresentativeVisitPlanDetailService.CancelVisit(cancelVisit);
            return Ok(result);
        }
        [HttpPut("ReschadualVisit")]
        public async Task<IActionResult> ReschadualVisit(ReSchadualVisitDto reschadualVisit)
        {
            GeneralResponse result = await _RepresentativeVisitPlanDetailService.ReschadualVisit(reschadualVisit);
            return Ok(result);
        }

        /// <summary>
        /// SetPositiveVisit and SetNegativeVisit both call SetVisitType and differ only in the
        /// TypeStatusVisit value they pass, Positive or Negative.
        /// </summary>
        [HttpPut("SetPositiveVisit/{id}")]
        public async Task<IActionResult> SetPositiveVisit(int id)
        {
            GeneralResponse result = await _RepresentativeVisitPlanDetailService.SetVisitType(id, Core.Entities.Sales.TypeStatusVisit.Positive);
            return Ok(result);
        }

        [HttpPut("SetNegativeVisit/{id}")]
        public async Task<IActionResult> SetNegativeVisit(int id)
        {
            GeneralResponse result = await _RepresentativeVisitPlanDetailService.SetVisitType(id, Core.Entities.Sales.TypeStatusVisit.Negative);
            return Ok(result);
        }

        /// <summary>
        /// Clients must call this route with the DeleteImaegById spelling as written.
        /// </summary>
        [HttpDelete("DeleteImaegById/{id}")]
        public async Task<IActionResult> DeleteImaegById(int id)
        {
            GeneralResponse result = await _RepresentativeVisitPlanDetailService.DeleteImaegById(id);
            return Ok(result);
        }
        /// <summary>
        /// Uses the Delete/{id} template, whereas the master controller deletes at DELETE {id}.
        /// </summary>
        [HttpDelete("Delete/{id}")]
        public async Task<IActionResult> SoftDelete(int id)
        {
            GeneralResponse result = await _RepresentativeVisitPlanDetailService.DeleteSoftById(id);
            return Ok(result);
        }

        /// <summary>
        /// The body is a JSON array of ids, for example [4, 9], all passed in one call to
        /// DeleteRangeSoft.
        /// </summary>
        [HttpPost("DeleteRange")]
        public async Task<IActionResult> DeleteRange([FromBody] params int[] arrayObject)
        {

            GeneralResponse result = await _RepresentativeVisitPlanDetailService.DeleteRangeSoft(arrayObject);
            return Ok(result);
        }
        [HttpDelete("DeleteVisitComment/{id}")]
        public async Task<IActionResult> DeleteCommentById(int id)
        {
            GeneralResponse result = await _RepresentativeVisitPlanDetailService.DeleteCommentById(id);
            return Ok(result);
        }
        [HttpGet("GetVisitCount")]
        [Authorize(Policy = "visits.view")]
        public async Task<IActionResult> GetVisitCount()
        {
            GeneralResponse result = await _RepresentativeVisitPlanDetailService.GetVisitCount();
            return Ok(result);
        }
        [HttpGet("VisitReport/{id}")]
        public async Task<IActionResult> VisitReport(int id)
        {
            // Wraps the awaited service result in Ok directly, without naming its type as the
            // other actions do.
            return Ok(await _RepresentativeVisitPlanDetailService.VisitReport(id));
        }
    }
}

/*
 * Serves api/VisitRescheduleReason with the same set of operations for visit reschedule reasons:
 * register, get by id, paged listing, drop-down list, edit, single soft delete and bulk soft
 * delete. Every action only forwards its route or body values to IVisitRescheduleReasonBL and
 * wraps whatever it returns in Ok, so callers must read the outcome from the response object, not
 * the HTTP status.
 */
using Application.Common.Pagination;
using Cyvato.Soldaro.Application.Dtos.Sales;
using Cyvato.Soldaro.Application.IBusiness.Sales;
using Cyvato.Soldaro.Core.Common.Response;
using Microsoft.AspNetCore.Mvc;

namespace Cyvato.Soldaro.WebApi.Controllers.Sales;

[Route("api/[controller]")]
[ApiController]
public class VisitRescheduleReasonController : ControllerBase
{
    private readonly IVisitRescheduleReasonBL _VisitRescheduleReasonService;
    public VisitRescheduleReasonController(IVisitRescheduleReasonBL VisitRescheduleReasonService)
    {
        _VisitRescheduleReasonService = VisitRescheduleReasonService;
    }

    [HttpPost("Register")]
    public async Task<IActionResult> Register([FromBody] VisitRescheduleReasonEditDto VisitRescheduleReasonEditDto)
    {
        GeneralResponse generalResponse = await _VisitRescheduleReasonService.Register(VisitRescheduleReasonEditDto);
        return Ok(generalResponse);
    }

    [HttpGet("{id}")]
    public async Task<IActionResult> GetById(int id)
    {
        GeneralResponse generalResponse = await _VisitRescheduleReasonService.GetByIdAsync(id);
        return Ok(generalResponse);
    }

    /// <summary>
    /// A POST with no sub-route is the paged list; the PaginationParam arrives in the request body
    /// because [ApiController] infers body binding for complex types.
    /// </summary>
    [HttpPost]
    public async Task<IActionResult> GetAll(PaginationParam paginationParam)
    {
        GeneralResponsePagination generalResponse = await _VisitRescheduleReasonService.Get(paginationParam);
        return Ok(generalResponse);
    }

    [HttpGet("GetDropDown")]
    public async Task<IActionResult> GetVisitRescheduleReasonsByDepartment()
    {
        GeneralResponse generalResponse = await _VisitRescheduleReasonService.GetDropDown();
        return Ok(generalResponse);
    }
    /// <summary>
    /// The id comes from the route and the new values from the body; both are passed separately to
    /// Edit.
    /// </summary>
    [HttpPut("Edit/{id}")]
    public async Task<IActionResult> Edit(int id, [FromBody] VisitRescheduleReasonEditDto VisitRescheduleReasonEditDto)
    {
        GeneralResponse generalResponse = await _VisitRescheduleReasonService.Edit(id, VisitRescheduleReasonEditDto);
        return Ok(generalResponse);
    }

    [HttpDelete("{id}")]
    public async Task<IActionResult> SoftDelete(int id)
    {

        GeneralResponse generalResponse = await _VisitRescheduleReasonService.DeleteSoftById(id);
        return Ok(generalResponse);
    }

    /// <summary>
    /// Expects a JSON array of ids in the body, for example [4, 9], and soft-deletes them in one
    /// business call.
    /// </summary>
    [HttpPost("DeleteRange")]
    public async Task<IActionResult> DeleteRange([FromBody] params int[] arrayObject)
    {
        GeneralResponse generalResponse = await _VisitRescheduleReasonService.DeleteRangeSoft(arrayObject);
        return Ok(generalResponse);
    }

}

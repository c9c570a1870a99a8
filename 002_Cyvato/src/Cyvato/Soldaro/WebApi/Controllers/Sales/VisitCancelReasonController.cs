/*
 * Exposes HTTP endpoints under api/VisitCancelReason for creating, reading, paging, listing for a
 * drop-down, editing and soft-deleting visit cancel reasons. Each action hands its input to the
 * injected IVisitCancelReasonBL and returns the result object in a 200 OK, so success or failure
 * of the business operation travels inside the GeneralResponse body, not in the HTTP status.
 */
using Application.Common.Pagination;
using Cyvato.Soldaro.Application.Dtos.Sales;
using Cyvato.Soldaro.Application.IBusiness.Sales;
using Cyvato.Soldaro.Core.Common.Response;
using Microsoft.AspNetCore.Mvc;

namespace Cyvato.Soldaro.WebApi.Controllers.Sales;

[Route("api/[controller]")]
[ApiController]
public class VisitCancelReasonController : ControllerBase
{
    private readonly IVisitCancelReasonBL _VisitCancelReasonService;
    public VisitCancelReasonController(IVisitCancelReasonBL VisitCancelReasonService)
    {
        _VisitCancelReasonService = VisitCancelReasonService;
    }

    [HttpPost("Register")]
    public async Task<IActionResult> Register([FromBody] VisitCancelReasonEditDto VisitCancelReasonEditDto)
    {
        GeneralResponse generalResponse = await _VisitCancelReasonService.Register(VisitCancelReasonEditDto);
        return Ok(generalResponse);
    }

    [HttpGet("{id}")]
    public async Task<IActionResult> GetById(int id)
    {
        GeneralResponse generalResponse = await _VisitCancelReasonService.GetByIdAsync(id);
        return Ok(generalResponse);
    }

    /// <summary>
    /// Paging is a POST to the bare controller route; [ApiController] binds the complex
    /// PaginationParam from the JSON body, so callers send the paging options as a body, not as a
    /// query string.
    /// </summary>
    [HttpPost]
    public async Task<IActionResult> GetAll(PaginationParam paginationParam)
    {
        GeneralResponsePagination generalResponse = await _VisitCancelReasonService.Get(paginationParam);
        return Ok(generalResponse);
    }

    /// <summary>
    /// No department value is taken or passed on; the full drop-down list comes from the business
    /// layer.
    /// </summary>
    [HttpGet("GetDropDown")]
    public async Task<IActionResult> GetVisitCancelReasonsByDepartment()
    {
        GeneralResponse generalResponse = await _VisitCancelReasonService.GetDropDown();
        return Ok(generalResponse);
    }
    [HttpPut("Edit/{id}")]
    public async Task<IActionResult> Edit(int id, [FromBody] VisitCancelReasonEditDto VisitCancelReasonEditDto)
    {
        GeneralResponse generalResponse = await _VisitCancelReasonService.Edit(id, VisitCancelReasonEditDto);
        return Ok(generalResponse);
    }

    [HttpDelete("{id}")]
    public async Task<IActionResult> SoftDelete(int id)
    {

        GeneralResponse generalResponse = await _VisitCancelReasonService.DeleteSoftById(id);
        return Ok(generalResponse);
    }

    /// <summary>
    /// The body is a plain JSON array of ids, such as [3, 7], which goes as is to the bulk soft
    /// delete.
    /// </summary>
    [HttpPost("DeleteRange")]
    public async Task<IActionResult> DeleteRange([FromBody] params int[] arrayObject)
    {
        GeneralResponse generalResponse = await _VisitCancelReasonService.DeleteRangeSoft(arrayObject);
        return Ok(generalResponse);
    }

}

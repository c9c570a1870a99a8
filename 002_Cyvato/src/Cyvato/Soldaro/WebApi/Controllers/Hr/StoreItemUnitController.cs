/*
 * Exposes store item unit operations over HTTP: each action passes its route or body input to the
 * injected IStoreItemUnitBL and wraps the service's response in 200 OK, so callers read success or
 * failure from the response object rather than the status code.
 */
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Application.IBusiness.Hr;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.IBusiness.Common;
using Microsoft.AspNetCore.Mvc;

namespace Cyvato.Soldaro.WebApi.Controllers.Hr;

/// <summary>
/// [controller] resolves to the class name minus "Controller", giving the base path
/// api/StoreItemUnit.
/// </summary>
[Route("api/[controller]")]
[ApiController]
public class StoreItemUnitController : ControllerBase
{
    private readonly IStoreItemUnitBL _StoreItemUnitService;

    public StoreItemUnitController(IStoreItemUnitBL StoreItemUnitService)
    {
        _StoreItemUnitService = StoreItemUnitService;
    }
    [HttpPost("Register")]
    public IActionResult Register([FromBody] EditStoreItemUnitDto StoreItemUnitEditDto)
    {
        // Calls the service synchronously, so the request thread waits until registration
        // finishes.
        GeneralResponse result = _StoreItemUnitService.RegisterNoAsync(StoreItemUnitEditDto);
        return Ok(result);
    }

    /// <summary>
    /// A non-integer id fails model binding, and ApiController then answers 400 before this action
    /// runs.
    /// </summary>
    [HttpGet("{id}")]
    public async Task<IActionResult> GetById(int id)
    {
        GeneralResponse responseresponse = await _StoreItemUnitService.GetByIdAsync(id);
        return Ok(responseresponse);
    }

    /// <summary>
    /// Plain POST on the base route; ApiController binds this complex parameter from the request
    /// body.
    /// </summary>
    [HttpPost]
    public async Task<IActionResult> GetAll(StoreItemUnitParam paginationParam)
    {
        GeneralResponsePagination result = await _StoreItemUnitService.Get(paginationParam);
        return Ok(result);
    }

    [HttpGet("GetDropDown")]
    public async Task<IActionResult> GetStoreItemUnitDropDowns()
    {
        GeneralResponse result = await _StoreItemUnitService.GetDropDown();
        return Ok(result);
    }

    [HttpPost("Edit/{id}")]
    public async Task<IActionResult> Edit(int id, [FromBody] EditStoreItemUnitDto StoreItemUnitEditDto)
    {
        GeneralResponse result = await _StoreItemUnitService.Edit(id, StoreItemUnitEditDto);
        return Ok(result);
    }

    [HttpDelete("SoftDelete/{id}")]
    public async Task<IActionResult> SoftDelete(int id)
    {
        GeneralResponse result = await _StoreItemUnitService.DeleteSoftById(id);
        return Ok(result);
    }
}

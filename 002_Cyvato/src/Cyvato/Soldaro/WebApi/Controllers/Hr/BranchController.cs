/*
 * Serves branch records under api/Branch: register, get by id, paged list, dropdown list, edit and
 * soft delete. Each action delegates to IBranchBL and returns its result in a 200 response.
 */
namespace Cyvato.Soldaro.WebApi.Controllers.Hr;

using global::Application.Common.Pagination;
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Application.IBusiness.Hr;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.IBusiness.Common;
using Microsoft.AspNetCore.Mvc;

[Route("api/[controller]")]
[ApiController]
public class BranchController : ControllerBase
{
    private readonly IBranchBL _branchService;

    public BranchController(IBranchBL BranchService)
    {
        _branchService = BranchService;
    }

    /// <summary>
    /// Unlike the Register actions in the other controllers, this one awaits an asynchronous
    /// Register call.
    /// </summary>
    [HttpPost("Register")]
    public async Task<IActionResult> Register([FromBody] EditBranchDto BranchEditDto)
    {
        var response = await _branchService.Register(BranchEditDto);

        return Ok(response);
    }

    [HttpGet("{id}")]
    public async Task<IActionResult> GetById(int id)
    {
        var response = await _branchService.GetByIdAsync(id);

        return Ok(response);
    }

    [HttpPost]
    public async Task<IActionResult> GetAll(BranchParam paginationParam)
    {
        var result = await _branchService.Get(paginationParam);

        return Ok(result);
    }

    /// <summary>
    /// The GetDropDown route is served by a method named GetBranchsByDepartment, which calls
    /// Branchs() with no arguments.
    /// </summary>
    [HttpGet("GetDropDown")]
    public async Task<IActionResult> GetBranchsByDepartment()
    {
        var respons = await _branchService.Branchs();

        return Ok(respons);
    }


    [HttpPost("Edit/{id}")]
    public async Task<IActionResult> Edit(int id, [FromBody] EditBranchDto BranchEditDto)
    {
        var response = await _branchService.Edit(id, BranchEditDto);

        return Ok(response);
    }


    /// <summary>
    /// Removal goes through DeleteSoftById, and the route name SoftDelete distinguishes it from a
    /// hard delete.
    /// </summary>
    [HttpDelete("SoftDelete/{id}")]
    public async Task<IActionResult> SoftDelete(int id)
    {
        var response = await _branchService.DeleteSoftById(id);

        return Ok(response);
    }
}

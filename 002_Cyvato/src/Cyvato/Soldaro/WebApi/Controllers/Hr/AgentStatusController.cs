/*
 * Exposes HTTP endpoints under api/AgentStatus to register, read, list, edit and delete agent
 * status entries and to fetch a dropdown list. Each action hands its input to IAgentStatusBL and
 * returns the result in a 200 response.
 */
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Application.IBusiness.Hr;
using Cyvato.Soldaro.Core.Entities.Hr;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;

namespace Cyvato.Soldaro.WebApi.Controllers.Hr;

[Route("api/[controller]")]
[ApiController]
public class AgentStatusController : ControllerBase
{
    private readonly IAgentStatusBL _AgentStatusBL;

    public AgentStatusController(IAgentStatusBL AgentStatusBL)
    {
        _AgentStatusBL = AgentStatusBL;
    }

    /// <summary>
    /// Reads the DTO from the JSON body and calls RegisterLookupNoAsync synchronously, while the
    /// other actions await their service calls.
    /// </summary>
    [HttpPost("Register")]
    public IActionResult Register([FromBody] AgentStatusEditDto EmployeeHolidayEditDto)
    {
        var response = _AgentStatusBL.RegisterLookupNoAsync(EmployeeHolidayEditDto);

        return Ok(response);
    }
    [HttpGet("{id}")]
    public async Task<IActionResult> GetById(int id)
    {
        var response = await _AgentStatusBL.GetByIdAsync(id);


        return Ok(response);
    }
    /// <summary>
    /// The list query uses POST so that paging and filter fields travel in the body as an
    /// EmployeeHolidayParam.
    /// </summary>
    [HttpPost]
    public async Task<IActionResult> GetAll(EmployeeHolidayParam paginationParam)
    {
        var result = await _AgentStatusBL.Get(paginationParam);


        return Ok(result);
    }

    [HttpGet("GetDropDown")]
    public async Task<IActionResult> GetDropDown()
    {
        var respons = await _AgentStatusBL.GetDropDown();

        return Ok(respons);
    }


    /// <summary>
    /// Edits use POST, with the id in the route and the changed fields in the JSON body.
    /// </summary>
    [HttpPost("Edit/{id}")]
    public async Task<IActionResult> Edit(int id, [FromBody] AgentStatusEditDto EmployeeHolidayEditDto)
    {
        var response = await _AgentStatusBL.Edit(id, EmployeeHolidayEditDto);

        return Ok(response);
    }



    /// <summary>
    /// Calls DeleteById, whereas the agent and branch controllers call soft-delete methods.
    /// </summary>
    [HttpDelete("Delete/{id}")]
    public async Task<IActionResult> DeleteById(int id)
    {
        var response = await _AgentStatusBL.DeleteById(id);

        return Ok(response);
    }
}

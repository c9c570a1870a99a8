/*
 * Exposes HTTP endpoints under api/Agent for agent records, their orders, invoices, payments,
 * balances, locations and lookups. Each action passes its route, form or body input to one
 * IAgentBL method and returns that method's result in a 200 response, so validation, persistence
 * and error handling sit in the business layer. The class-level Authorize attribute requires an
 * authenticated caller for every action, and several listing actions add a named policy on top of
 * it.
 */
namespace Cyvato.Soldaro.WebApi.Controllers.Hr;

using System.Security.Claims;
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Application.Dtos.Order;
using Cyvato.Soldaro.Application.IBusiness.Hr;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

[Route("api/[controller]")]
[ApiController]
[Authorize]
public class AgentController : ControllerBase
{
    /// <summary>
    /// Business-layer service supplied by dependency injection; every action uses it and it is
    /// never reassigned.
    /// </summary>
    private readonly IAgentBL _AgentService;

    public AgentController(IAgentBL AgentService)
    {
        _AgentService = AgentService;
    }

    /// <summary>
    /// FromForm reads the DTO from form fields rather than JSON. RegisterLookupNoAsync is called
    /// synchronously, and its return value goes straight into Ok.
    /// </summary>
    [HttpPost("Register")]
    public IActionResult Register([FromForm] AgentEditDto AgentEditDto)
    {
        var response = _AgentService.RegisterLookupNoAsync(AgentEditDto);

        return Ok(response);
    }

    /// <summary>
    /// The id segment must bind to an int; a non-numeric value fails model binding, and
    /// ApiController's automatic model-state check returns 400 before the action runs.
    /// </summary>
    [HttpGet("{id}")]
    public async Task<IActionResult> GetById(int id)
    {
        var response = await _AgentService.GetByIdAsync(id);


        return Ok(response);
    }

    [HttpGet("GetForEditById/{id}")]
    public async Task<IActionResult> GetForEditById(int id)
    {
        var response = await _AgentService.GetForEditByIdAsync(id);

        return Ok(response);
    }
    [HttpGet("GetByMobile/{mobile}")]
    public async Task<IActionResult> GetByMobile(string mobile)
    {
        var response = await _AgentService.GetByMobileAsync(mobile);

        return Ok(response);
    }

    /// <summary>
    /// Complex parameters without a source attribute are read from the JSON body through
    /// ApiController inference, and the same holds for the other POST actions that take param
    /// objects.
    /// </summary>
    [HttpPost("ClientOrders")]
    public async Task<IActionResult> ClientOrders(OrderByAgentParam param)
    {
        var response = await _AgentService.GetOrdersByAgent(param);

        return Ok(response);
    }

    [HttpPost("ClientInvoices")]
    public async Task<IActionResult> ClientInvoices(InvoiceParam param)
    {
        var response = await _AgentService.GetInvoicesByAgent(param);

        return Ok(response);
    }

    [HttpGet("ClientPayments/{clientCode}")]
    public async Task<ActionResult> ClientPayments(int clientCode)
    {
        var response = await _AgentService.GetPaymentsByAgentAsync(clientCode);

        return Ok(response);
    }

    /// <summary>
    /// GetAll, GetClientStatement, GetAllCompany and GetCrmMyClient all call Get and differ only in
    /// route, parameter type and policy. The compiler picks the Get overload that matches each
    /// parameter's static type.
    /// </summary>
    [HttpPost]
    [Authorize(Policy = "CrmClient.view")]
    public async Task<IActionResult> GetAll(AgentParam paginationParam)
    {
        var result = await _AgentService.Get(paginationParam);
        return Ok(result);
    }

    [HttpPost("GetClientStatement")]
    [Authorize(Policy = "clientAccount.view")]
    public async Task<IActionResult> GetClientStatement(ClientStatementParam paginationParam)
    {
        var result = await _AgentService.Get(paginationParam);
        return Ok(result);
    }

    /// <summary>
    /// Carries no policy of its own and overwrites two request fields before querying. CheckRole is
    /// forced to false and SalesPersonId is taken from the caller's EmployeeId claim, so any values
    /// the client sent for them are discarded.
    /// </summary>
    [HttpPost("GetAgentDashboardAll")]
    public async Task<IActionResult> GetAgentDashboardAll(AgentParam paginationParam)
    {
        paginationParam.CheckRole = false;
        // int.Parse throws ArgumentNullException when the EmployeeId claim is missing and
        // FormatException when it is not an integer; a claim value of "12" becomes 12.
        paginationParam.SalesPersonId = int.Parse(HttpContext.User.FindFirstValue("EmployeeId"));
        var result = await _AgentService.Get(paginationParam);
        return Ok(result);
    }

    [HttpPost("clientCompany")]
    [Authorize(Policy = "CrmCompanyClient.view")]
    public async Task<IActionResult> GetAllCompany(AgentParam paginationParam)
    {
        var result = await _AgentService.Get(paginationParam);
        return Ok(result);
    }

    [HttpPost("myClient")]
    [Authorize(Policy = "CrmMyClient.view")]
    public async Task<IActionResult> GetCrmMyClient(AgentParam paginationParam)
    {
        var result = await _AgentService.Get(paginationParam);
        return Ok(result);
    }

    [HttpPut("Edit/{id}")]
    public async Task<IActionResult> Edit(int id, [FromForm] AgentEditDto AgentEditDto)
    {
        var response = await _AgentService.Edit(id, AgentEditDto);

        return Ok(response);
    }

    [HttpPut("CalculateAndSaveClientBalanceAsync/{id}")]
    public async Task<IActionResult> CalculateAndSaveClientBalanceAsync(int id)
    {
        var response = await _AgentService.CalculateAndSaveClientBalanceAsync(id);

        return Ok(response);
    }

    [HttpPut("CalculateAndSaveAllClientsBalanceAsync")]
    public async Task<IActionResult> CalculateAndSaveAllClientsBalanceAsync()
    {
        var response = await _AgentService.CalculateAndSaveAllClientsBalanceAsync();

        return Ok(response);
    }

    /// <summary>
    /// ServiceFilter resolves ValidationFilterAttribute from the dependency-injection container on
    /// each request, so that type must be registered as a service or the action fails at run time.
    /// </summary>
    [HttpPut("AgentSalesEdit/{id}")]
    [ServiceFilter(typeof(CoreWebApi.ActionFilters.ValidationFilterAttribute))]
    public async Task<IActionResult> AgentSalesEdit(int id, [FromForm] AgentSalesEditDto AgentEditDto)
    {
        var response = await _AgentService.AgentSalesEdit(id, AgentEditDto);

        return Ok(response);
    }

    [HttpDelete("Delete/{id}")]
    public async Task<IActionResult> SoftDelete(int id)
    {
        var response = await _AgentService.DeleteSoftById(id);
        return Ok(response);
    }

    /// <summary>
    /// The params modifier has no effect on binding, so the body must be a JSON array of ids such
    /// as [3, 7, 9].
    /// </summary>
    [HttpPost("DeleteRange")]
    public async Task<IActionResult> DeleteRange([FromBody] params int[] arrayObject)
    {
        var response = await _AgentService.DeleteRangeSoft(arrayObject);
        return Ok(response);
    }

    [HttpGet("AgentLookUps")]
    public async Task<IActionResult> AgentLookUps()
    {
        var respons = await _AgentService.AgentLookUps();

        return Ok(respons);
    }

    /// <summary>
    /// This action runs the same validation filter. EditLocation below has no filter, so only
    /// ApiController's automatic model-state check applies there.
    /// </summary>
    [HttpPost("AddLocation")]
    [ServiceFilter(typeof(CoreWebApi.ActionFilters.ValidationFilterAttribute))]
    public IActionResult AddLocation(LocationEditDto locationEditDto)
    {
        var response = _AgentService.AddLocation(locationEditDto);
        return Ok(response);
    }

    [HttpPut("EditLocation")]
    public IActionResult EditLocation(LocationEditDto locationEditDto)
    {
        var response = _AgentService.EditLocation(locationEditDto);
        return Ok(response);
    }

    [HttpDelete("DeleteLocation/{id}")]
    public IActionResult DeleteLocation(int id)
    {
        var response = _AgentService.DeleteLocation(id);
        return Ok(response);
    }

    /// <summary>
    /// This method reuses the name AgentLookUps as an overload of the GET action above. Their
    /// different verbs and routes keep them apart, and this one calls GetClientSearch.
    /// </summary>
    [HttpPost("GetClientSearch")]
    public async Task<IActionResult> AgentLookUps(SearchAgentParam param)
    {
        var respons = await _AgentService.GetClientSearch(param);

        return Ok(respons);
    }

    [HttpGet("GetClientInfo/{id}")]
    public async Task<IActionResult> GetClientInfo(int id)
    {
        var respons = await _AgentService.GetClientInfo(id);

        return Ok(respons);
    }

    [HttpGet("GetClientLocations/{id}")]
    public async Task<IActionResult> GetClientLocations(int id)
    {
        var respons = await _AgentService.GetClientLocations(id);

        return Ok(respons);
    }

    [HttpGet("GetAgentTypeCount")]
    public async Task<IActionResult> GetAgentTypeCount()
    {
        var respons = await _AgentService.GetAgentTypeCount();

        return Ok(respons);
    }

    [HttpGet("GetClientSummary/{id}")]
    public async Task<IActionResult> GetClientSummary(int id)
    {
        var respons = await _AgentService.GetClientSummary(id);

        return Ok(respons);
    }

    [HttpGet("CustomerCompanyLookUps")]
    public async Task<IActionResult> CustomerCompanyLookUps()
    {
        var respons = await _AgentService.CustomerCompanyLookUps();

        return Ok(respons);
    }

    [HttpPost("GetClientDropDown")]
    public async Task<IActionResult> GetClientDropDown(SearchDropdwonParam param)
    {
        var respons = await _AgentService.GetClientDropDown(param);

        return Ok(respons);
    }

    /// <summary>
    /// UpdateActive and UpdateComplete take only the id from the route and leave every other
    /// decision to the service.
    /// </summary>
    [HttpGet("UpdateActive/{id}")]
    public async Task<IActionResult> UpdateActive(int id)
    {
        var respons = await _AgentService.UpdateActive(id);

        return Ok(respons);
    }

    [HttpGet("GetClientCompanyInfo/{id}")]
    public async Task<IActionResult> GetClientCompanyInfo(int id)
    {
        var respons = await _AgentService.GetClientCompanyInfo(id);

        return Ok(respons);
    }

    [HttpGet("UpdateComplete/{id}")]
    public async Task<IActionResult> UpdateComplete(int id)
    {
        var respons = await _AgentService.UpdateComplete(id);

        return Ok(respons);
    }
}

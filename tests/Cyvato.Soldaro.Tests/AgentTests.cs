using System.Net;
using System.Net.Http.Json;
using Xunit;
using static Cyvato.Soldaro.Tests.OrderRows;

namespace Cyvato.Soldaro.Tests;

/// <summary>Customers (agents), their locations and add statuses.</summary>
[Collection("program")]
public class AgentTests(ProgramFixture program)
{
    [Fact]
    public async Task Client_is_registered_read_found_by_mobile_listed_and_edited_with_its_locations()
    {
        var client = await program.ClientAs();
        var rows = new OrderRows(program, client);
        var city = await rows.City();
        var mobile = Mobile();
        var name = Unique("Client");
        var agent = await rows.Agent(city, mobile, name);

        var got = await client.GetAsync($"/api/Agent/{agent}").Data();
        Assert.Equal(name, got.GetProperty("agentName").GetString());
        Assert.Equal(agent, (await client.GetAsync($"/api/Agent/GetForEditById/{agent}").Data()).GetProperty("agentCode").GetInt32());
        var list = await client.Post("/api/Agent", new { agentName = name, pageNumber = 1, pageSize = 10 }).Data();
        Assert.Equal(city, Assert.Single(list.EnumerateArray()).GetProperty("cityCode").GetInt32());

        var licence = program.Read(db => db.TbAgents.Single(a => a.AgentCode == agent).NumberMunicipalLicense);
        var edit = Form(("AgentCode", agent), ("AgentName", name), ("Mobile", mobile), ("CityCode", city), ("NumberMunicipalLicense", licence), ("Lat", "24.7"), ("Lng", "46.6"),
            ("AgentLocations[0].AgentLocationCode", 0), ("AgentLocations[0].CityCode", city), ("AgentLocations[0].Name", "Branch"));
        await client.PutAsync($"/api/Agent/Edit/{agent}", edit).Data();
        var locations = program.Read(db => db.TbAgentLocations.Where(l => l.AgentCode == agent).OrderBy(l => l.Name).ToList());
        Assert.Equal(new[] { "Address", "Branch" }, locations.Select(l => l.Name));
        Assert.True(locations[0].IsMain);
        Assert.Equal("24.7", locations[0].Lat);

        var byMobile = await client.GetAsync($"/api/Agent/GetByMobile/{mobile}").Data();
        Assert.Equal(2, byMobile.GetProperty("locations").GetArrayLength());
    }

    [Fact]
    public async Task A_municipal_licence_number_belongs_to_one_client_and_listing_needs_its_permission()
    {
        var client = await program.ClientAs();
        var city = await new OrderRows(program, client).City();
        var licence = Random.Shared.NextInt64(1, long.MaxValue);
        MultipartFormDataContent Register() => Form(("AgentName", Unique("Client")), ("CityCode", city), ("NumberMunicipalLicense", licence));
        await client.PostAsync("/api/Agent/Register", Register()).Data();
        var refused = await client.PostAsync("/api/Agent/Register", Register()).Json();
        Assert.False(refused.GetProperty("success").GetBoolean());
        Assert.Equal(1, program.Read(db => db.TbAgents.Count(a => a.NumberMunicipalLicense == licence)));

        var clerk = await program.ClientAs("agent-clerk", "order.view");
        Assert.Equal(HttpStatusCode.Forbidden, (await clerk.Post("/api/Agent", new { pageNumber = 1, pageSize = 10 })).StatusCode);
    }

    [Fact]
    public async Task A_location_for_a_new_client_makes_the_client_and_locations_are_edited_and_deleted()
    {
        var client = await program.ClientAs();
        var city = await new OrderRows(program, client).City();
        var name = Unique("Walk-in");
        await client.Post("/api/Agent/AddLocation", new { agentCode = 0, agentName = name, mobile = Mobile(), cityCode = city, name = "Home", lat = "1", lng = "2", isMain = true }).Data();
        var agent = program.Read(db => db.TbAgents.Single(a => a.AgentName == name).AgentCode);
        var location = program.Read(db => db.TbAgentLocations.Single(l => l.AgentCode == agent));
        Assert.True(location.IsMain);

        await client.PutAsJsonAsync("/api/Agent/EditLocation", new { id = location.Id, agentCode = agent, cityCode = city, name = "Home", lat = "3", lng = "4" }).Data();
        var listed = await client.GetAsync($"/api/Agent/GetClientLocations/{agent}").Data();
        Assert.Equal("3", Assert.Single(listed.EnumerateArray()).GetProperty("lat").GetString());

        await client.DeleteAsync($"/api/Agent/DeleteLocation/{location.Id}").Data();
        Assert.False(program.Read(db => db.TbAgentLocations.Any(l => l.AgentCode == agent)));
        var missing = await client.DeleteAsync($"/api/Agent/DeleteLocation/{location.Id}").Json();
        Assert.False(missing.GetProperty("success").GetBoolean());
    }

    [Fact]
    public async Task Active_and_complete_flags_toggle_and_an_inactive_client_has_no_summary()
    {
        var client = await program.ClientAs();
        var agent = await new OrderRows(program, client).Agent(await new OrderRows(program, client).City());

        Assert.True((await client.GetAsync($"/api/Agent/GetClientSummary/{agent}").Json()).GetProperty("success").GetBoolean());
        await client.GetAsync($"/api/Agent/UpdateActive/{agent}").Data();
        await client.GetAsync($"/api/Agent/UpdateComplete/{agent}").Data();
        var stored = program.Read(db => db.TbAgents.Single(a => a.AgentCode == agent));
        Assert.False(stored.IsActive);
        Assert.False(stored.IsComplete);
        Assert.False((await client.GetAsync($"/api/Agent/GetClientSummary/{agent}").Json()).GetProperty("success").GetBoolean());
        await client.PutAsync($"/api/Agent/AgentSalesEdit/{agent}", Form(("AgentName", stored.AgentName), ("CityCode", stored.CityCode), ("VATNumber", "300"))).Data();
        Assert.Equal((true, "300"), program.Read(db => db.TbAgents.Where(a => a.AgentCode == agent).Select(a => new Tuple<bool, string?>(a.IsComplete, a.VATNumber)).Single()).ToValueTuple());
        await client.DeleteAsync($"/api/Agent/Delete/{agent}").Data();
        Assert.True(program.Read(db => db.TbAgents.Single(a => a.AgentCode == agent).IsDeleted));

        var counts = await client.GetAsync("/api/Agent/GetAgentTypeCount").Data();
        Assert.True(counts.GetProperty("countIndividual").GetInt32() >= 1);
    }

    [Fact]
    public async Task Company_clients_are_searched_by_name_or_number_a_salesperson_sees_only_his_own_and_an_incomplete_one_reports_its_missing_fields()
    {
        var client = await program.ClientAs();
        var rows = new OrderRows(program, client);
        var city = await rows.City();
        var name = "Company " + new string(Guid.NewGuid().ToString("N")[..10].Select(c => (char)('a' + c % 26)).ToArray());
        await client.PostAsync("/api/Agent/Register", Form(("AgentName", name), ("CityCode", city), ("ClientType", 1),
            ("Mobile", "0599" + Random.Shared.Next(100000, 999999)), ("NumberMunicipalLicense", Random.Shared.NextInt64(1, long.MaxValue)))).Data();
        var agent = program.Read(db => db.TbAgents.Single(a => a.AgentName == name));

        var byName = await client.Post("/api/Agent/GetClientSearch", new { search = name }).Data();
        Assert.Equal(agent.AgentCode, Assert.Single(byName.EnumerateArray()).GetProperty("id").GetInt32());
        var byMobile = await client.Post("/api/Agent/GetClientSearch", new { search = agent.Mobile }).Data();
        Assert.Contains(byMobile.EnumerateArray(), c => c.GetProperty("id").GetInt32() == agent.AgentCode);
        var info = await client.GetAsync($"/api/Agent/GetClientInfo/{agent.AgentCode}").Data();
        Assert.False(info.GetProperty("isValid").GetBoolean());
        Assert.Contains("vatNumber", info.GetProperty("errors").EnumerateArray().Select(e => e.GetString()));

        var salesman = await rows.Employee(group: 9);
        await client.PostAsync("/api/Agent/Register", Form(("AgentName", name + " own"), ("CityCode", city), ("ClientType", 1), ("SalesPersonId", salesman),
            ("NumberMunicipalLicense", Random.Shared.NextInt64(1, long.MaxValue)))).Data();
        var seller = await program.ClientAs("seller-" + salesman, "CrmCompanyClient.view", new { type = "SalesPerson", employeeId = salesman });
        Assert.Equal(2, (await client.Post("/api/Agent/GetClientDropDown", new { search = name }).Data()).GetArrayLength());
        Assert.Equal(name + " own", Assert.Single((await seller.Post("/api/Agent/GetClientSearch", new { search = name }).Data()).EnumerateArray()).GetProperty("name").GetString());
        var dashboard = await seller.Post("/api/Agent/GetAgentDashboardAll", new { pageNumber = 1, pageSize = 10 }).Data();
        Assert.Equal(name + " own", Assert.Single(dashboard.EnumerateArray()).GetProperty("agentName").GetString());
    }

    [Fact]
    public async Task Client_balance_is_the_opening_balance_when_nothing_is_invoiced_or_collected()
    {
        var client = await program.ClientAs();
        var city = await new OrderRows(program, client).City();
        var name = Unique("Client");
        await client.PostAsync("/api/Agent/Register", Form(("AgentName", name), ("CityCode", city), ("OpenBalance", 250),
            ("NumberMunicipalLicense", Random.Shared.NextInt64(1, long.MaxValue)))).Data();
        var agent = program.Read(db => db.TbAgents.Single(a => a.AgentName == name).AgentCode);

        await client.PutAsync($"/api/Agent/CalculateAndSaveClientBalanceAsync/{agent}", null).Data();
        Assert.Equal(250m, program.Read(db => db.TbAgents.Single(a => a.AgentCode == agent).TotalBalance));
    }

    [Fact]
    public async Task Client_add_status_is_registered_listed_edited_and_deleted()
    {
        var client = await program.ClientAs();
        var name = Unique("Status");
        await client.Post("/api/AgentStatus/Register", new { agentAddStatusName = name }).Data();
        var list = await client.Post("/api/AgentStatus", new { filterValue = name, pageNumber = 1, pageSize = 10 }).Data();
        var code = Assert.Single(list.EnumerateArray()).GetProperty("agentAddStatusCode").GetInt32();

        await client.Post($"/api/AgentStatus/Edit/{code}", new { agentAddStatusCode = code, agentAddStatusName = name + " 2" }).Data();
        Assert.Equal(name + " 2", (await client.GetAsync($"/api/AgentStatus/{code}").Data()).GetProperty("agentAddStatusName").GetString());
        Assert.Contains((await client.GetAsync("/api/AgentStatus/GetDropDown").Data()).EnumerateArray(), s => s.GetProperty("code").GetInt32() == code);

        await client.DeleteAsync($"/api/AgentStatus/Delete/{code}").Data();
        Assert.False((await client.GetAsync($"/api/AgentStatus/{code}").Json()).GetProperty("success").GetBoolean());
    }
}

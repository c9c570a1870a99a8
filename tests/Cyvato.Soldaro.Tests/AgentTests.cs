/*
 * Drives the Agent and AgentStatus HTTP endpoints and checks each outcome twice: once in the
 * response JSON and once by reading the stored rows through program.Read. Every test gets its HTTP
 * client, an OrderRows helper bound to that client and a city code from Start, and registers any
 * clients it needs in that city. The class sits in the "program" xUnit collection, so all its
 * tests share one fixture and one database. For that reason each test builds its own rows under
 * generated names and mobiles, and looks up only those rows.
 */
using System.Net;
using System.Net.Http.Json;
using Xunit;
using static Cyvato.Soldaro.Tests.OrderRows;

namespace Cyvato.Soldaro.Tests;

/// <summary>Customers (agents): register, edit, locations, flags, search and visibility, balance, add statuses.</summary>
[Collection("program")]
public class AgentTests(ProgramFixture program)
{
    /// <summary>
    /// The city is fetched through the OrderRows helper after that helper is bound to the client,
    /// so the city lookup runs as the same signed-in user.
    /// </summary>
    private async Task<(HttpClient, OrderRows, int City)> Start()
    {
        var client = await program.ClientAs();
        var rows = new OrderRows(program, client);
        return (client, rows, await rows.City());
    }

    [Fact]
    public async Task Client_is_registered_read_found_by_mobile_listed_and_edited_with_its_locations()
    {
        var (client, rows, city) = await Start();
        var (mobile, name) = (Mobile(), Unique("Client"));
        var agent = await rows.Agent(city, mobile, name);

        Assert.Equal(name, (await client.GetAsync($"/api/Agent/{agent}").Data()).GetProperty("agentName").GetString());
        Assert.Equal(agent, (await client.GetAsync($"/api/Agent/GetForEditById/{agent}").Data()).GetProperty("agentCode").GetInt32());
        // Posting a filter with only agentName to the list endpoint must return exactly one item,
        // so the generated name has to be unique across the shared database.
        Assert.Equal(city, (await client.Post("/api/Agent", new { agentName = name }).Data()).Items().Single().GetProperty("cityCode").GetInt32());

        // The edit form resends the stored municipal licence number, which is read straight from
        // the database because no response above carries it.
        var licence = program.Read(db => db.TbAgents.Single(a => a.AgentCode == agent).NumberMunicipalLicense);
        // AgentLocationCode 0 adds a new location named Branch. The top-level Lat lands on the
        // main location, as the next assertion shows.
        await client.PutAsync($"/api/Agent/Edit/{agent}", Form(("AgentCode", agent), ("AgentName", name), ("Mobile", mobile), ("CityCode", city),
            ("NumberMunicipalLicense", licence), ("Lat", "24.7"), ("AgentLocations[0].AgentLocationCode", 0), ("AgentLocations[0].CityCode", city),
            ("AgentLocations[0].Name", "Branch"))).Data();
        var locations = program.Read(db => db.TbAgentLocations.Where(l => l.AgentCode == agent).OrderBy(l => l.Name).ToList());
        // Ordering by name puts Address before Branch. The main location takes Lat 24.7 and the
        // branch keeps a null Lat.
        Assert.Equal(new[] { ("Address", true, "24.7"), ("Branch", false, null) }, locations.Select(l => (l.Name, l.IsMain == true, l.Lat)));
        // With a branch in the same city, an edit moves the main location and leaves the branch.
        await client.PutAsync($"/api/Agent/Edit/{agent}", Form(("AgentCode", agent), ("AgentName", name), ("Mobile", mobile), ("CityCode", city),
            ("NumberMunicipalLicense", licence), ("Lat", "24.8"), ("AgentLocations[0].AgentLocationCode", locations[1].Id), ("AgentLocations[0].CityCode", city),
            ("AgentLocations[0].Name", "Branch"))).Data();
        // The second edit passes the branch's stored Id. The list still has two rows, so the
        // branch is updated and not duplicated, and only the main Lat changes to 24.8.
        Assert.Equal(new[] { ("Address", true, "24.8"), ("Branch", false, null) },
            program.Read(db => db.TbAgentLocations.Where(l => l.AgentCode == agent).OrderBy(l => l.Name).ToList()).Select(l => (l.Name, l.IsMain == true, l.Lat)));
        Assert.Equal(2, (await client.GetAsync($"/api/Agent/GetByMobile/{mobile}").Data()).GetProperty("locations").GetArrayLength());
    }

    [Fact]
    public async Task A_municipal_licence_number_belongs_to_one_client_and_listing_needs_its_permission()
    {
        var (client, rows, city) = await Start();
        var licence = Licence();
        await rows.Agent(city, more: ("NumberMunicipalLicense", licence));
        // A second client with the same licence is refused through success false in the JSON body,
        // not through an HTTP error status, and only one stored row keeps that licence.
        var refused = await client.PostAsync("/api/Agent/Register", Form(("AgentName", Unique("Client")), ("CityCode", city), ("NumberMunicipalLicense", licence))).Json();
        Assert.False(refused.GetProperty("success").GetBoolean());
        Assert.Equal(1, program.Read(db => db.TbAgents.Count(a => a.NumberMunicipalLicense == licence)));

        // This user holds only order.view, so listing clients is rejected with 403 Forbidden.
        var clerk = await program.ClientAs("agent-clerk", "order.view");
        Assert.Equal(HttpStatusCode.Forbidden, (await clerk.Post("/api/Agent", new { })).StatusCode);
    }

    [Fact]
    public async Task A_location_for_a_new_client_makes_the_client_and_locations_are_edited_and_deleted()
    {
        var (client, _, city) = await Start();
        var name = Unique("Walk-in");
        // agentCode 0 together with client fields creates the client and its main location in one
        // call. The client is then found by its generated name.
        await client.Post("/api/Agent/AddLocation", new { agentCode = 0, agentName = name, mobile = Mobile(), cityCode = city, name = "Home", lat = "1", lng = "2", isMain = true }).Data();
        var agent = program.Read(db => db.TbAgents.Single(a => a.AgentName == name).AgentCode);
        var location = program.Read(db => db.TbAgentLocations.Single(l => l.AgentCode == agent && l.IsMain == true));

        await client.PutAsJsonAsync("/api/Agent/EditLocation", new { id = location.Id, agentCode = agent, cityCode = city, name = "Home", lat = "3", lng = "4" }).Data();
        Assert.Equal("3", (await client.GetAsync($"/api/Agent/GetClientLocations/{agent}").Data()).Items().Single().GetProperty("lat").GetString());
        await client.DeleteAsync($"/api/Agent/DeleteLocation/{location.Id}").Data();
        // After the delete no location row is left for the client at all, unlike the client delete
        // further on, which only sets IsDeleted.
        Assert.False(program.Read(db => db.TbAgentLocations.Any(l => l.AgentCode == agent)));
        // Deleting the same location id a second time reports failure.
        Assert.False((await client.DeleteAsync($"/api/Agent/DeleteLocation/{location.Id}").Json()).GetProperty("success").GetBoolean());
    }

    [Fact]
    public async Task Active_and_complete_flags_toggle_a_sales_edit_completes_and_a_client_is_soft_deleted()
    {
        var (client, rows, city) = await Start();
        var agent = await rows.Agent(city);
        // Stored rereads the row on every call, so each assertion sees the values after the latest
        // request.
        Core.Entities.Hr.TbAgent Stored() => program.Read(db => db.TbAgents.Single(a => a.AgentCode == agent));

        await client.GetAsync($"/api/Agent/GetClientSummary/{agent}").Data();
        await client.GetAsync($"/api/Agent/UpdateActive/{agent}").Data();
        await client.GetAsync($"/api/Agent/UpdateComplete/{agent}").Data();
        // One call each to UpdateActive and UpdateComplete leaves both flags false.
        Assert.Equal((false, false), (Stored().IsActive, Stored().IsComplete));
        // With both flags off, the summary that succeeded before the toggles is refused.
        Assert.False((await client.GetAsync($"/api/Agent/GetClientSummary/{agent}").Json()).GetProperty("success").GetBoolean());

        // A sales edit that supplies VATNumber sets IsComplete back to true.
        await client.PutAsync($"/api/Agent/AgentSalesEdit/{agent}", Form(("AgentName", Stored().AgentName), ("CityCode", city), ("VATNumber", "300"))).Data();
        Assert.Equal((true, "300"), (Stored().IsComplete, Stored().VATNumber));
        async Task<int> Individuals() => (await client.GetAsync("/api/Agent/GetAgentTypeCount").Data()).GetProperty("countIndividual").GetInt32();
        var before = await Individuals();
        await client.DeleteAsync($"/api/Agent/Delete/{agent}").Data();
        // Delete keeps the row with IsDeleted set, and the individual count drops by exactly one.
        // This relies on the default client type being counted as individual.
        Assert.Equal((true, before - 1), (Stored().IsDeleted, await Individuals()));
    }

    [Fact]
    public async Task Company_clients_are_searched_by_name_or_number_a_salesperson_sees_only_his_own_and_missing_fields_are_reported()
    {
        var (client, rows, city) = await Start();
        // Hex characters are mapped to letters by char code mod 26, so the name has no digits. For
        // example '0' (48) gives 48 % 26 = 22, which is 'w', and 'a' (97) gives 19, which is 't'.
        var name = "Company " + new string(Guid.NewGuid().ToString("N")[..10].Select(c => (char)('a' + c % 26)).ToArray());
        // ClientType 1 marks a company client. The mobile is "0599" followed by six random digits.
        var agent = await rows.Agent(city, "0599" + Random.Shared.Next(100000, 999999), name, ("ClientType", 1));
        Task<HttpResponseMessage> Search(HttpClient user, string text) => user.Post("/api/Agent/GetClientSearch", new { search = text });

        Assert.Equal(agent, (await Search(client, name).Data()).Items().Single().GetProperty("id").GetInt32());
        var mobile = program.Read(db => db.TbAgents.Single(a => a.AgentCode == agent).Mobile);
        // The mobile search only has to include this client, because other rows may match the same
        // digits.
        Assert.Contains((await Search(client, mobile!).Data()).Items(), c => c.GetProperty("id").GetInt32() == agent);
        var info = await client.GetAsync($"/api/Agent/GetClientInfo/{agent}").Data();
        Assert.False(info.GetProperty("isValid").GetBoolean());
        // The new company was registered without a VAT number, so GetClientInfo reports it invalid
        // and names vatNumber among the errors.
        Assert.Contains("vatNumber", info.GetProperty("errors").Items().Select(e => e.GetString()));

        var salesman = await rows.Employee(group: 9);
        // The second client's name extends the first, so a search on name matches both. Only this
        // one is assigned to the salesman.
        await rows.Agent(city, name: name + " own", more: [("ClientType", 1), ("SalesPersonId", salesman)]);
        var seller = await program.ClientAs("seller-" + salesman, "CrmCompanyClient.view", new { type = "SalesPerson", employeeId = salesman });
        // The admin dropdown sees both companies, while the seller's search and dashboard return
        // only the client assigned to him.
        Assert.Equal(2, (await client.Post("/api/Agent/GetClientDropDown", new { search = name }).Data()).GetArrayLength());
        Assert.Equal(name + " own", (await Search(seller, name).Data()).Items().Single().GetProperty("name").GetString());
        Assert.Equal(name + " own", (await seller.Post("/api/Agent/GetAgentDashboardAll", new { }).Data()).Items().Single().GetProperty("agentName").GetString());
    }

    [Fact]
    public async Task Client_balance_is_the_opening_balance_when_nothing_is_invoiced_or_collected()
    {
        var (client, rows, city) = await Start();
        var agent = await rows.Agent(city, more: ("OpenBalance", 250));
        await client.PutAsync($"/api/Agent/CalculateAndSaveClientBalanceAsync/{agent}", null).Data();
        // OpenBalance 250 with no invoices or collections gives a TotalBalance of 250.
        Assert.Equal(250m, program.Read(db => db.TbAgents.Single(a => a.AgentCode == agent).TotalBalance));
    }

    [Fact]
    public async Task Client_add_status_is_registered_listed_edited_and_deleted()
    {
        var client = await program.ClientAs();
        var name = Unique("Status");
        await client.Post("/api/AgentStatus/Register", new { agentAddStatusName = name }).Data();
        var code = (await client.Post("/api/AgentStatus", new { filterValue = name }).Data()).Items().Single().GetProperty("agentAddStatusCode").GetInt32();

        // Edit here is a POST to Edit/{code}, not a PUT as in the Agent edits.
        await client.Post($"/api/AgentStatus/Edit/{code}", new { agentAddStatusCode = code, agentAddStatusName = name + " 2" }).Data();
        Assert.Equal(name + " 2", (await client.GetAsync($"/api/AgentStatus/{code}").Data()).GetProperty("agentAddStatusName").GetString());
        Assert.Contains((await client.GetAsync("/api/AgentStatus/GetDropDown").Data()).Items(), s => s.GetProperty("code").GetInt32() == code);
        await client.DeleteAsync($"/api/AgentStatus/Delete/{code}").Data();
        // After deletion, reading the status by code reports success false.
        Assert.False((await client.GetAsync($"/api/AgentStatus/{code}").Json()).GetProperty("success").GetBoolean());
    }
}

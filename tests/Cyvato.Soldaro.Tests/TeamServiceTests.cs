/*
 * Exercises the order lookups end to end over HTTP. Each test calls Start for an admin client and
 * an OrderRows helper bound to the same fixture and client, and builds its prerequisite rows
 * through that helper: a category before its service, and a city, category and shifts before a
 * team. It checks results through the routes and directly in the database through program.Read.
 * Some edits are multipart forms of PascalCase keys, namely service categories and services; the
 * rest send camelCase JSON.
 */
using System.Net.Http.Json;
using Xunit;
using static Cyvato.Soldaro.Tests.OrderRows;

namespace Cyvato.Soldaro.Tests;

/// <summary>The lookups orders rest on: service categories, services, store items, service types, shifts, teams and their members, employees, cities.</summary>
[Collection("program")]
public class TeamServiceTests(ProgramFixture program)
{
    /// <summary>
    /// A fresh client per test, with OrderRows using the same client, so the rows it creates go
    /// through the same signed-in user.
    /// </summary>
    private async Task<(HttpClient, OrderRows)> Start()
    {
        var client = await program.ClientAs();
        return (client, new OrderRows(program, client));
    }

    [Fact]
    public async Task Service_category_is_listed_edited_and_kept_while_it_has_services()
    {
        var (client, rows) = await Start();
        // The helper returns only the code, so the name used for filtering is read from the
        // database.
        var category = await rows.Category();
        var name = program.Read(db => db.TbServiceCategories.Single(c => c.ServiceCategoryCode == category).ServiceCategoryName);
        Assert.Single((await client.Post("/api/ServiceCategory", new { filterValue = name }).Data()).Items());

        // Service categories are edited with POST and a multipart form.
        await client.PostAsync($"/api/ServiceCategory/Edit/{category}", Form(("ServiceCategoryName", name + " 2"), ("IsActive", true))).Data();
        Assert.Equal(name + " 2", (await client.GetAsync($"/api/ServiceCategory/{category}").Data()).GetProperty("serviceCategoryName").GetString());
        // Adding a service puts the category in use.
        await rows.Service(category);
        // While the category has a service, DeleteRange answers success false and the row is left
        // undeleted.
        Assert.False((await client.Post("/api/ServiceCategory/DeleteRange", new[] { category }).Json()).GetProperty("success").GetBoolean());
        Assert.False(program.Read(db => db.TbServiceCategories.Single(c => c.ServiceCategoryCode == category).IsDeleted));
    }

    [Fact]
    public async Task Service_is_registered_read_listed_edited_and_soft_deleted()
    {
        var (client, rows) = await Start();
        var category = await rows.Category();
        var service = await rows.Service(category, 75);

        var got = await client.GetAsync($"/api/Service/{service}").Data();
        // One tuple compares the price, 75, and the first platform value, 1.
        Assert.Equal((75m, 1), (got.GetProperty("price").GetDecimal(), got.GetProperty("servicePlatForms")[0].GetInt32()));
        // A list filtered by category names the publish state "Published".
        Assert.Equal("Published", (await client.Post("/api/Service", new { serviceCategoryId = category }).Data())[0].GetProperty("servicePublishName").GetString());

        // Services are edited with PUT and a multipart form; the indexed key
        // ServicePlatForms[0].Platform binds one list element.
        await client.PutAsync($"/api/Service/Edit/{service}", Form(("ServiceCode", service), ("ServiceCategoryCode", category), ("ServiceName", Unique("Service")),
            ("Price", 80), ("IsActive", true), ("ServicePublish", 1), ("ServicePlatForms[0].Platform", 1))).Data();
        // A count of one shows the edit left a single platform row, not a second one beside the
        // row read back above.
        Assert.Equal(1, program.Read(db => db.Set<Core.Entities.Lookup.ServicePlatForm>().Count(p => p.ServiceId == service)));
        // The drop-down entry for this code carries the new price of 80.
        Assert.Equal(80m, Item(await client.GetAsync("/api/Service/GetDropDown").Data(), "code", service).GetProperty("price").GetDecimal());
        await client.DeleteAsync($"/api/Service/Delete/{service}").Data();
        // After deletion, reading the service by code answers success false.
        Assert.False((await client.GetAsync($"/api/Service/{service}").Json()).GetProperty("success").GetBoolean());
    }

    [Fact]
    public async Task Store_items_are_offered_by_store_category_and_kept_apart_from_visit_services()
    {
        var (client, rows) = await Start();
        var store = await rows.Category(store: true);
        var item = await rows.Service(store, 12, store: true);
        // True when the list holds an entry whose id is the given code.
        bool Lists(System.Text.Json.JsonElement list, int code) => list.Items().Any(c => c.GetProperty("id").GetInt32() == code);

        // servicesByCategory takes an array of category codes and returns the item with its price
        // of 12.
        Assert.Equal(12m, Item(await client.Post("/api/Service/servicesByCategory", new { serviceCategoryCodes = new[] { store } }).Data(), "id", item).GetProperty("price").GetDecimal());
        Assert.True(Lists((await client.GetAsync("/api/Service/GetServiceList/0/0").Data()).GetProperty("categories"), store));
        Assert.True(Lists(await client.GetAsync("/api/Service/GetItemDropDown").Data(), item));
        // Asking by type true lists store categories, while ServiceCategoryLookUp leaves them out.
        Assert.True(Lists(await client.GetAsync("/api/ServiceCategory/GetServiceCategoryByType/true").Data(), store));
        Assert.False(Lists(await client.GetAsync("/api/ServiceCategory/ServiceCategoryLookUp").Data(), store));
        // The isStoreItem filter within the store category gives exactly this item.
        Assert.Equal(item, (await client.Post("/api/Service", new { isStoreItem = true, serviceCategoryId = store }).Data()).Items().Single().GetProperty("serviceCode").GetInt32());
    }

    [Fact]
    public async Task Service_type_and_shift_are_registered_listed_edited_and_deleted()
    {
        var (client, rows) = await Start();
        var type = Unique("Type");
        await client.Post("/api/ServiceType/Register", new { serviceTypeName = type, isActive = true }).Data();
        // The code is taken from the first row of the filtered page.
        var code = (await client.Post("/api/ServiceType", new { filterValue = type }).Data())[0].GetProperty("serviceTypeCode").GetInt32();
        await client.PutAsJsonAsync($"/api/ServiceType/Edit/{code}", new { serviceTypeCode = code, serviceTypeName = type + " 2", isActive = true }).Data();
        Assert.Equal(type + " 2", (await client.GetAsync($"/api/ServiceType/{code}").Data()).GetProperty("serviceTypeName").GetString());
        await client.DeleteAsync($"/api/ServiceType/Delete/{code}").Data();
        // The service type's Delete removes the row, unlike the team's soft delete below.
        Assert.False(program.Read(db => db.TbServiceTypes.Any(t => t.ServiceTypeCode == code)));

        var shift = await rows.WorkTime();
        var name = program.Read(db => db.TbWorkTimes.Single(w => w.WorkTimeCode == shift).WorkTime);
        Assert.Equal(shift, (await client.Post("/api/WorkTime", new { filterValue = name }).Data())[0].GetProperty("workTimeCode").GetInt32());
        // The body carries no code; the route supplies it.
        await client.PutAsJsonAsync($"/api/WorkTime/Edit/{shift}", new { workTime = name, workTime24 = "08:00", isActive = true }).Data();
        // workTime24 reads back exactly as sent.
        Assert.Equal("08:00", (await client.GetAsync($"/api/WorkTime/{shift}").Data()).GetProperty("workTime24").GetString());
        await client.DeleteAsync($"/api/WorkTime/Delete/{shift}").Data();
        Assert.DoesNotContain((await client.GetAsync("/api/WorkTime/GetDropDown").Data()).Items(), e => e.GetProperty("code").GetInt32() == shift);
    }

    [Fact]
    public async Task Team_with_categories_shifts_and_a_member_is_registered_read_edited_listed_and_soft_deleted()
    {
        var (client, rows) = await Start();
        var city = await rows.City();
        // Two shifts let the edit swap the first for the second.
        var (category, shift, shift2) = (await rows.Category(), await rows.WorkTime(), await rows.WorkTime());
        var name = Unique("Team");
        var team = await rows.Team(city, category, shift, name);
        var got = await client.GetAsync($"/api/Team/{team}").Data();
        // The team reads back with the category and shift it was registered with.
        Assert.Equal((category, shift), (got.GetProperty("teamServiceCategories")[0].GetInt32(), got.GetProperty("teamWorkTimes")[0].GetInt32()));

        // The edit keeps the category, swaps to shift2 and adds one day off with weekDay 5.
        await client.PutAsJsonAsync($"/api/Team/Edit/{team}", new { teamName = name, cityCode = city, isActive = true, teamServiceCategories = new[] { new { serviceCategoryCode = category } },
            teamWorkTimes = new[] { new { workTimeCode = shift2 } }, teamDayOff = new[] { new { weekDay = 5 } } }).Data();
        // The team list names weekDay 5 "friday".
        Assert.Equal("friday", (await client.Post("/api/Team", new { filterValue = name }).Data())[0].GetProperty("teamDayOff")[0].GetString());
        // Only shift2 remains, so the edit replaces the team's work-time rows rather than adding
        // to them.
        Assert.Equal(new[] { shift2 }, program.Read(db => db.Set<Core.Entities.Soldaro.TbTeamWorkTime>().Where(w => w.TeamCode == team).Select(w => w.WorkTimeCode).ToList()));
        // TeamLookUp's cityDropDown includes the new city.
        Assert.Contains((await client.GetAsync("/api/Team/TeamLookUp").Data()).GetProperty("cityDropDown").Items(), c => c.GetProperty("id").GetInt32() == city);

        var employee = await rows.Employee();
        var member = await rows.TeamEmployee(team, employee);
        Assert.Equal(employee, (await client.GetAsync($"/api/TeamEmployee/{member}").Data()).GetProperty("employeeCode").GetInt32());
        Assert.Equal(member, (await client.Post("/api/TeamEmployee", new { teamCode = team }).Data()).Items().Single().GetProperty("teamEmployeeCode").GetInt32());
        // Team members are edited with POST and a JSON body; isResponsible goes to false.
        await client.Post($"/api/TeamEmployee/Edit/{member}", new { teamCode = team, employeeCode = employee, isResponsible = false, dateFrom = "2024-01-01", isActive = true }).Data();
        Assert.False(program.Read(db => db.TbTeamEmployees.Single(t => t.TeamEmployeeCode == member).IsResponsible));

        await client.DeleteAsync($"/api/Team/Delete/{team}").Data();
        // The team row remains, marked IsDeleted.
        Assert.True(program.Read(db => db.TbTeams.Single(t => t.TeamCode == team).IsDeleted));
    }

    [Fact]
    public async Task Employee_is_registered_read_listed_edited_and_found_by_type()
    {
        var (client, rows) = await Start();
        var name = Unique("Employee");
        var employee = await rows.Employee(name);

        // The employee made by the helper reads back with exactly one day off, 5.
        Assert.Equal(5, (await client.GetAsync($"/api/Employee/{employee}").Data()).GetProperty("employeeDayOff").Items().Single().GetInt32());
        // Group 3 is listed as "TeamLeader", and the same name selects the employee in
        // GetAllByType.
        Assert.Equal("TeamLeader", (await client.Post("/api/Employee", new { employeeName = name, employeeGroup = 3 }).Data())[0].GetProperty("employeeGroupName").GetString());
        await client.Post($"/api/Employee/Edit/{employee}", new { employeeName = name, mobile = "0500000001", employeeType = 1, employeeGroup = 3, isActive = true }).Data();
        Assert.Equal("0500000001", program.Read(db => db.TbEmployees.Single(e => e.EmployeeCode == employee).Mobile));
        Assert.Contains((await client.GetAsync("/api/Employee/GetAllByType/TeamLeader").Data()).Items(), e => e.GetProperty("id").GetInt32() == employee);
    }

    [Fact]
    public async Task City_list_is_paged_for_anyone()
    {
        // Only the row helper is needed, to create the city.
        var (_, rows) = await Start();
        var city = await rows.City();
        // A client from CreateClient carries no token, and the TbCity list still answers; pageSize
        // 1000 keeps the new city on the one page.
        var body = await program.CreateClient().Post("/api/TbCity", new { pageSize = 1000 }).Json();
        Assert.Contains(body.GetProperty("data").Items(), c => c.GetProperty("cityCode").GetInt32() == city);
    }
}

using System.Net.Http.Json;
using Xunit;
using static Cyvato.Soldaro.Tests.OrderRows;

namespace Cyvato.Soldaro.Tests;

/// <summary>The lookups orders rest on: service categories, services, service types, shifts, teams, employees, cities.</summary>
[Collection("program")]
public class TeamServiceTests(ProgramFixture program)
{
    [Fact]
    public async Task Service_category_is_registered_listed_edited_and_kept_while_it_has_services()
    {
        var client = await program.ClientAs();
        var rows = new OrderRows(program, client);
        var category = await rows.Category();
        var name = program.Read(db => db.TbServiceCategories.Single(c => c.ServiceCategoryCode == category).ServiceCategoryName);

        var list = await client.Post("/api/ServiceCategory", new { filterValue = name, pageNumber = 1, pageSize = 10, isStoreItem = false }).Data();
        Assert.Equal(category, Item(list, "serviceCategoryCode", category).GetProperty("serviceCategoryCode").GetInt32());

        await client.PostAsync($"/api/ServiceCategory/Edit/{category}", Form(("ServiceCategoryName", name + " 2"), ("IsActive", true))).Data();
        var got = await client.GetAsync($"/api/ServiceCategory/{category}").Data();
        Assert.Equal(name + " 2", got.GetProperty("serviceCategoryName").GetString());
        var lookup = await client.GetAsync("/api/ServiceCategory/ServiceCategoryLookUp").Data();
        Assert.Contains(lookup.EnumerateArray(), e => e.ToString().Contains(name + " 2"));

        await rows.Service(category);
        var refused = await client.Post("/api/ServiceCategory/DeleteRange", new[] { category }).Json();
        Assert.False(refused.GetProperty("success").GetBoolean());
        Assert.False(program.Read(db => db.TbServiceCategories.Single(c => c.ServiceCategoryCode == category).IsDeleted));
    }

    [Fact]
    public async Task Service_is_registered_read_listed_edited_and_soft_deleted()
    {
        var client = await program.ClientAs();
        var rows = new OrderRows(program, client);
        var category = await rows.Category();
        var service = await rows.Service(category, 75);

        var got = await client.GetAsync($"/api/Service/{service}").Data();
        Assert.Equal(75m, got.GetProperty("price").GetDecimal());
        Assert.Equal(1, got.GetProperty("servicePlatForms")[0].GetInt32());

        var list = await client.Post("/api/Service", new { serviceCategoryId = category, pageNumber = 1, pageSize = 10 }).Data();
        Assert.Equal("Published", Item(list, "serviceCode", service).GetProperty("servicePublishName").GetString());

        var edit = await client.PutAsync($"/api/Service/Edit/{service}", Form(("ServiceCode", service), ("ServiceCategoryCode", category),
            ("ServiceName", "Renamed " + service), ("Price", 80), ("IsActive", true), ("ServicePublish", 1), ("ServicePlatForms[0].Platform", 1)));
        await Task.FromResult(edit).Data();
        Assert.Equal(80m, program.Read(db => db.TbServices.Single(s => s.ServiceCode == service).Price));
        Assert.Single(program.Read(db => db.Set<Core.Entities.Lookup.ServicePlatForm>().Where(p => p.ServiceId == service).ToList()));

        var dropDown = await client.GetAsync("/api/Service/GetDropDown").Data();
        Assert.Equal(80m, Item(dropDown, "code", service).GetProperty("price").GetDecimal());

        await client.DeleteAsync($"/api/Service/Delete/{service}").Data();
        var missing = await client.GetAsync($"/api/Service/{service}").Json();
        Assert.False(missing.GetProperty("success").GetBoolean());
    }

    [Fact]
    public async Task Service_type_and_shift_are_registered_listed_edited_and_deleted()
    {
        var client = await program.ClientAs();
        var type = Unique("Type");
        await client.Post("/api/ServiceType/Register", new { serviceTypeName = type, isActive = true }).Data();
        var list = await client.Post("/api/ServiceType", new { filterValue = type, pageNumber = 1, pageSize = 10 }).Data();
        var code = list[0].GetProperty("serviceTypeCode").GetInt32();
        await client.PutAsJsonAsync($"/api/ServiceType/Edit/{code}", new { serviceTypeCode = code, serviceTypeName = type + " 2", isActive = true }).Data();
        Assert.Equal(type + " 2", (await client.GetAsync($"/api/ServiceType/{code}").Data()).GetProperty("serviceTypeName").GetString());
        await client.DeleteAsync($"/api/ServiceType/Delete/{code}").Data();
        Assert.False(program.Read(db => db.TbServiceTypes.Any(t => t.ServiceTypeCode == code)));

        var rows = new OrderRows(program, client);
        var shiftName = Unique("Shift");
        var shift = await rows.WorkTime(shiftName);
        var shifts = await client.Post("/api/WorkTime", new { filterValue = shiftName, pageNumber = 1, pageSize = 10 }).Data();
        Assert.Equal(shift, shifts[0].GetProperty("workTimeCode").GetInt32());
        await client.PutAsJsonAsync($"/api/WorkTime/Edit/{shift}", new { workTime = shiftName, workTime24 = "08:00", isActive = true }).Data();
        Assert.Equal("08:00", (await client.GetAsync($"/api/WorkTime/{shift}").Data()).GetProperty("workTime24").GetString());
        await client.DeleteAsync($"/api/WorkTime/Delete/{shift}").Data();
        Assert.DoesNotContain((await client.GetAsync("/api/WorkTime/GetDropDown").Data()).EnumerateArray(), e => e.GetProperty("code").GetInt32() == shift);
    }

    [Fact]
    public async Task Team_is_registered_with_categories_and_shifts_read_edited_listed_and_soft_deleted()
    {
        var client = await program.ClientAs();
        var rows = new OrderRows(program, client);
        var city = await rows.City();
        var (category, shift, shift2) = (await rows.Category(), await rows.WorkTime(), await rows.WorkTime());
        var name = Unique("Team");
        var team = await rows.Team(city, category, shift, name);

        var got = await client.GetAsync($"/api/Team/{team}").Data();
        Assert.Equal(category, got.GetProperty("teamServiceCategories")[0].GetInt32());
        Assert.Equal(shift, got.GetProperty("teamWorkTimes")[0].GetInt32());

        await client.PutAsJsonAsync($"/api/Team/Edit/{team}", new
        {
            teamName = name, cityCode = city, isActive = true,
            teamServiceCategories = new[] { new { serviceCategoryCode = category } },
            teamWorkTimes = new[] { new { workTimeCode = shift2 } },
            teamDayOff = new[] { new { weekDay = 5 } },
        }).Data();
        var edited = await client.Post("/api/Team", new { filterValue = name, pageNumber = 1, pageSize = 10 }).Data();
        Assert.Equal(new[] { "friday" }, edited[0].GetProperty("teamDayOff").EnumerateArray().Select(d => d.GetString()));
        Assert.Equal(new[] { shift2 }, program.Read(db => db.Set<Core.Entities.Soldaro.TbTeamWorkTime>().Where(w => w.TeamCode == team).Select(w => w.WorkTimeCode).ToList()));

        var lookup = await client.GetAsync("/api/Team/TeamLookUp").Data();
        Assert.Contains(lookup.GetProperty("cityDropDown").EnumerateArray(), c => c.GetProperty("id").GetInt32() == city);

        await client.DeleteAsync($"/api/Team/Delete/{team}").Data();
        Assert.True(program.Read(db => db.TbTeams.Single(t => t.TeamCode == team).IsDeleted));
    }

    [Fact]
    public async Task Employee_is_registered_read_listed_edited_and_found_by_type()
    {
        var client = await program.ClientAs();
        var rows = new OrderRows(program, client);
        var name = Unique("Employee");
        var employee = await rows.Employee(name);

        var got = await client.GetAsync($"/api/Employee/{employee}").Data();
        Assert.Equal(new[] { 5 }, got.GetProperty("employeeDayOff").EnumerateArray().Select(d => d.GetInt32()));
        var list = await client.Post("/api/Employee", new { employeeName = name, employeeGroup = 3, pageNumber = 1, pageSize = 10 }).Data();
        Assert.Equal("TeamLeader", list[0].GetProperty("employeeGroupName").GetString());

        await client.Post($"/api/Employee/Edit/{employee}", new { employeeName = name, mobile = "0500000001", employeeType = 1, employeeGroup = 3, isActive = true }).Data();
        Assert.Equal("0500000001", program.Read(db => db.TbEmployees.Single(e => e.EmployeeCode == employee).Mobile));

        var byType = await client.GetAsync("/api/Employee/GetAllByType/TeamLeader").Data();
        Assert.Contains(byType.EnumerateArray(), e => e.GetProperty("id").GetInt32() == employee);
    }

    [Fact]
    public async Task Team_member_is_registered_read_and_listed_by_team()
    {
        var client = await program.ClientAs();
        var rows = new OrderRows(program, client);
        var team = await rows.Team(await rows.City(), await rows.Category(), await rows.WorkTime());
        var employee = await rows.Employee();
        var member = await rows.TeamEmployee(team, employee);

        var got = await client.GetAsync($"/api/TeamEmployee/{member}").Data();
        Assert.Equal(employee, got.GetProperty("employeeCode").GetInt32());
        var list = await client.Post("/api/TeamEmployee", new { teamCode = team, pageNumber = 1, pageSize = 10 }).Data();
        Assert.Equal(member, Assert.Single(list.EnumerateArray()).GetProperty("teamEmployeeCode").GetInt32());
        await client.Post($"/api/TeamEmployee/Edit/{member}", new { teamCode = team, employeeCode = employee, isResponsible = false, dateFrom = "2024-01-01", isActive = true }).Data();
        Assert.False(program.Read(db => db.TbTeamEmployees.Single(t => t.TeamEmployeeCode == member).IsResponsible));
    }

    [Fact]
    public async Task City_list_is_paged_for_anyone()
    {
        var client = await program.ClientAs();
        var name = Unique("City");
        await new OrderRows(program, client).City(name);
        var anonymous = program.CreateClient();
        var body = await anonymous.Post("/api/TbCity", new { pageNumber = 1, pageSize = 1000 }).Json();
        Assert.Contains(body.GetProperty("data").EnumerateArray(), c => c.GetProperty("cityName").GetString() == name);
    }
}

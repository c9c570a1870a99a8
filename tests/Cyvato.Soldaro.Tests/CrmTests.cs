using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Cyvato.Soldaro.Core.Entities.Customers;
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Core.Entities.Stores;
using Xunit;
using Cyvato.Soldaro.Core.Entities.Hr;
using Agent = Cyvato.Soldaro.Core.Entities.Hr.TbAgent;

namespace Cyvato.Soldaro.Tests;

public record Holder(int PositionId, int EmployeeCode, string Name, HttpClient Client);

/// <summary>Makes the rows of this area through the program's routes.</summary>
public class Crm(ProgramFixture program, HttpClient admin)
{
    public static string Unique(string prefix) => prefix + "-" + Guid.NewGuid().ToString("N")[..8];

    public static async Task<HttpClient> Admin(ProgramFixture program, string user = "admin", string permissions = "*", object? more = null)
    {
        var client = await program.ClientAs(user, permissions, more);
        client.DefaultRequestHeaders.AcceptLanguage.ParseAdd("en");
        return client;
    }

    public static MultipartFormDataContent Form(object fields)
    {
        var form = new MultipartFormDataContent();
        foreach (var p in fields.GetType().GetProperties().Where(p => p.GetValue(fields) != null))
            form.Add(new StringContent(Convert.ToString(p.GetValue(fields), System.Globalization.CultureInfo.InvariantCulture) ?? ""), p.Name);
        return form;
    }

    public async Task<int> Department(int? parent = null)
    {
        var name = Unique("dept");
        await admin.Post("/api/Department/Register", new { nameEn = name, nameAr = name, parentDepartmentId = parent }).Data();
        return program.Read(db => db.Departments.Single(d => d.NameEn == name).Id);
    }

    public async Task<int> PositionName()
    {
        var name = Unique("title");
        await admin.Post("/api/PositionName/Register", new { nameEn = name, nameAr = name, isActive = true }).Data();
        return program.Read(db => db.PositionNames.Single(p => p.NameEn == name).Id);
    }

    public async Task<int> Position(int department, bool isHead)
    {
        var title = await PositionName();
        await admin.Post("/api/Position/Register", new { departmentId = department, positionNameId = title, isHead }).Data();
        return program.Read(db => db.Positions.Single(p => p.PositionNameId == title).Id);
    }

    /// <summary>A position, the employee holding it, and a client signed in as that employee.</summary>
    public async Task<Holder> Holder(int department, bool isHead)
    {
        var position = await Position(department, isHead);
        var name = Unique("emp");
        await admin.Post("/api/Employee/Register", new { employeeName = name, positionId = position, isActive = true }).Data();
        var code = program.Read(db => db.TbEmployees.Single(e => e.EmployeeName == name).EmployeeCode);
        return new Holder(position, code, name, await Admin(program, name, "*", new { employeeId = code, positionId = position }));
    }

    /// <summary>No route makes transaction types: the one row is added through the program's context.</summary>
    public int TransactionType(RequestType type, bool active = true) => program.Read(db =>
    {
        var row = active ? db.ApprovalTransactionTypes.FirstOrDefault(t => t.Type == type && t.IsActive) : null;
        if (row == null)
        {
            db.Add(row = new ApprovalTransactionType { NameAr = type.ToString(), NameEn = type.ToString(), IsActive = active, Type = type });
            db.SaveChanges();
        }
        return row.Id;
    });

    /// <summary>The approval setting of this request type, registered or edited to these steps.</summary>
    public async Task Setting(RequestType type, bool hierarchy, params int[] positions)
    {
        var typeId = TransactionType(type);
        var steps = positions.Select((p, i) => new { stepOrder = i + 1, positionId = p }).ToArray();
        var id = program.Read(db => db.ApprovalSettings.Where(s => s.ApprovalTransactionTypeId == typeId).Select(s => (int?)s.Id).FirstOrDefault());
        if (id == null)
            await admin.Post("/api/ApprovalSetting/Register", new { approvalTransactionTypeId = typeId, isHierarchy = hierarchy, steps }).Data();
        else
            await admin.PutAsJsonAsync($"/api/ApprovalSetting/Edit/{id}", new { approvalTransactionTypeId = typeId, isHierarchy = hierarchy, steps }).Data();
    }

    public async Task<int> ClientGroup(int limit = 0, bool active = true)
    {
        var name = Unique("group");
        await admin.Post("/api/ClientGroup/Register", new { nameEn = name, nameAr = name, clientLimitDefault = limit, isActive = active }).Data();
        return program.Read(db => db.ClientGroups.Single(g => g.NameEn == name).Id);
    }

    public async Task<int> City()
    {
        var name = Unique("city");
        await admin.Post("/api/City/Register", new { cityName = name, isActive = true }).Data();
        return program.Read(db => db.TbCities.Single(c => c.CityName == name).CityCode);
    }

    public async Task<(int Id, string Name)> CustomerRequest(int group, int city)
    {
        var name = Unique("shop");
        var id = await admin.PostAsync("/api/CustomerRequest/Register", Form(CustomerFields(name, group, city))).Data();
        return (id.GetInt32(), name);
    }

    /// <summary>An opened customer account gets price list 16 and add status 1: made where missing.</summary>
    public async Task AccountDefaults()
    {
        if (!program.Read(db => db.Set<TbAgentAddStatus>().Any(s => s.AgentAddStatusCode == 1)))
            await admin.Post("/api/AgentStatus/Register", new { agentAddStatusCode = 1, agentAddStatusName = "new" }).Data();
        while (!program.Read(db => db.Set<PriceListMaster>().Any(p => p.Id == 16)))
            if ((await admin.Post("/api/PriceList/Register", new { name = Unique("prices"), notes = "n", isActive = true }).Data()).GetInt32() > 16)
                break;
    }

    public static object CustomerFields(string name, int group, int city, string district = "North", int? id = null) => new
    {
        id, customerName = name, commercialRegistrationNumber = name, graduateNumber = "g", primaryPhoneNumber = "0500000000",
        clientGroupId = group, customerSize = (int)CustomerSize.Small, currentLocation = "loc", buildingNumber = "12", subNumber = "3",
        postalCode = "11564", district, cityId = city, taxNumber = "300", lng = "46.7", lat = "24.7",
        numberMunicipalLicense = Random.Shared.NextInt64(1, long.MaxValue)
    };
}

[Collection("program")]
public class CrmTests(ProgramFixture program)
{
    private static bool Ok(JsonElement body) => body.GetProperty("success").GetBoolean();
    private static IEnumerable<string?> Names(JsonElement list, string field = "nameEn") =>
        list.EnumerateArray().Select(e => e.GetProperty(field).GetString());

    [Fact]
    public async Task Departments_and_positions_keep_one_head_per_department()
    {
        var admin = await Crm.Admin(program);
        var org = new Crm(program, admin);
        var parent = await org.Department();
        var dept = await org.Department(parent);
        var parentName = program.Read(db => db.Departments.Single(d => d.Id == parent).NameEn);

        var children = await admin.Post("/api/Department", new { parentDepartmentNameEn = parentName }).Data();
        Assert.Equal(dept, children.EnumerateArray().Single().GetProperty("id").GetInt32());
        await admin.Post($"/api/Department/Edit/{dept}", new { id = dept, nameEn = "renamed " + parentName, nameAr = "x", parentDepartmentId = parent }).Data();
        Assert.Equal("renamed " + parentName, program.Read(db => db.Departments.Single(d => d.Id == dept).NameEn));

        var head = await org.Position(dept, true);
        Assert.Equal(head, program.Read(db => db.Departments.Single(d => d.Id == dept).HeadOfDepartmentId));
        var title = await org.PositionName();
        var second = await admin.Post("/api/Position/Register", new { departmentId = dept, positionNameId = title, isHead = true }).Json();
        Assert.False(Ok(second));
        var member = await org.Position(dept, false);
        var promote = await admin.Post($"/api/Position/Edit/{member}", new { id = member, departmentId = dept, positionNameId = title, isHead = true }).Json();
        Assert.False(Ok(promote));

        await admin.Post($"/api/Position/Edit/{head}", new { id = head, departmentId = dept, positionNameId = title, isHead = false }).Data();
        Assert.Null(program.Read(db => db.Departments.Single(d => d.Id == dept).HeadOfDepartmentId));
        await admin.Post($"/api/Position/Edit/{member}", new { id = member, departmentId = dept, positionNameId = title, isHead = true }).Data();
        Assert.Equal(member, program.Read(db => db.Departments.Single(d => d.Id == dept).HeadOfDepartmentId));

        var positions = await admin.Post("/api/Position", new { departmentId = dept }).Data();
        Assert.Equal(2, positions.GetArrayLength());
        var heads = await admin.GetAsync("/api/Position/GetHeadDropDown").Data();
        Assert.Contains(heads.EnumerateArray(), h => h.GetProperty("id").GetInt32() == member);
        Assert.DoesNotContain((await admin.GetAsync("/api/Position/GetHeadDropDown").Data()).EnumerateArray(), h => h.GetProperty("id").GetInt32() == head);
        Assert.Equal(title, (await admin.GetAsync($"/api/Position/{member}").Data()).GetProperty("positionNameId").GetInt32());
        await admin.DeleteAsync($"/api/Position/SoftDelete/{head}").Data();
        Assert.Single((await admin.Post("/api/Position", new { departmentId = dept }).Data()).EnumerateArray());
        await admin.DeleteAsync($"/api/Department/SoftDelete/{dept}").Data();
        Assert.DoesNotContain((await admin.GetAsync("/api/Department/GetDropDown").Data()).EnumerateArray(), d => d.GetProperty("id").GetInt32() == dept);
        Assert.True((await admin.GetAsync("/api/Department/GetOrganizationalStructure").Data()).GetProperty("id").GetInt32() > 0);
    }

    [Fact]
    public async Task Position_names_are_listed_edited_and_dropped_from_the_drop_down()
    {
        var admin = await Crm.Admin(program);
        var id = await new Crm(program, admin).PositionName();
        var name = program.Read(db => db.PositionNames.Single(p => p.Id == id).NameEn);
        Assert.Single((await admin.Post("/api/PositionName", new { nameEn = name }).Data()).EnumerateArray());
        await admin.PutAsJsonAsync($"/api/PositionName/Edit/{id}", new { id, nameEn = name, nameAr = "ar", isActive = false }).Data();
        Assert.DoesNotContain(name, Names(await admin.GetAsync("/api/PositionName/GetDropDown").Data()));
        Assert.Equal("ar", (await admin.GetAsync($"/api/PositionName/{id}").Data()).GetProperty("nameAr").GetString());
        await admin.DeleteAsync($"/api/PositionName/{id}").Data();
        Assert.Empty((await admin.Post("/api/PositionName", new { nameEn = name }).Data()).EnumerateArray());
    }

    [Fact]
    public async Task Client_groups_offer_only_active_ones_in_the_drop_down()
    {
        var admin = await Crm.Admin(program);
        var org = new Crm(program, admin);
        var active = await org.ClientGroup(500);
        var inactive = await org.ClientGroup(0, active: false);
        var ids = (await admin.GetAsync("/api/ClientGroup/GetDropDown").Data()).EnumerateArray().Select(g => g.GetProperty("id").GetInt32()).ToList();
        Assert.Contains(active, ids);
        Assert.DoesNotContain(inactive, ids);

        await admin.PutAsJsonAsync($"/api/ClientGroup/Edit/{inactive}", new { id = inactive, nameEn = "g", nameAr = "g", clientLimitDefault = 900, isActive = true }).Data();
        Assert.Equal(900, (await admin.GetAsync($"/api/ClientGroup/{inactive}").Data()).GetProperty("clientLimitDefault").GetInt32());
        await admin.DeleteAsync($"/api/ClientGroup/SoftDelete/{active}").Data();
        var listed = await admin.Post("/api/ClientGroup", new { pageSize = 1000 }).Data();
        Assert.DoesNotContain(listed.EnumerateArray(), g => g.GetProperty("id").GetInt32() == active);
    }

    [Fact]
    public async Task Fiscal_positions_and_taxes_are_tied_to_branches()
    {
        var admin = await Crm.Admin(program);
        var branch = Crm.Unique("branch");
        await admin.Post("/api/Branch/Register", new { name = branch, apiId = "b1" }).Data();
        var branchId = (await admin.Post("/api/Branch", new { name = branch }).Data()).EnumerateArray().Single().GetProperty("id").GetInt32();
        await admin.Post($"/api/Branch/Edit/{branchId}", new { id = branchId, name = branch, apiId = "b2" }).Data();
        Assert.Equal("b2", (await admin.GetAsync($"/api/Branch/{branchId}").Data()).GetProperty("apiId").GetString());
        Assert.Contains(branch, Names(await admin.GetAsync("/api/Branch/GetDropDown").Data(), "name"));
        var other = Crm.Unique("branch");
        await admin.Post("/api/Branch/Register", new { name = other, apiId = "b3" }).Data();
        var otherId = (await admin.Post("/api/Branch", new { name = other }).Data()).EnumerateArray().Single().GetProperty("id").GetInt32();

        var fiscal = Crm.Unique("fiscal");
        await admin.Post("/api/FiscalPosition/Register", new { name = fiscal, sequence = 1, apiId = "f", branchPositions = new[] { new { branchId } } }).Data();
        var fiscalId = (await admin.Post("/api/FiscalPosition", new { name = fiscal }).Data()).EnumerateArray().Single().GetProperty("id").GetInt32();
        Assert.Equal(branch, (await admin.GetAsync($"/api/FiscalPosition/{fiscalId}").Data()).GetProperty("branchPositions")[0].GetProperty("branchName").GetString());
        await admin.Post($"/api/FiscalPosition/Edit/{fiscalId}", new { id = fiscalId, name = fiscal, sequence = 2, apiId = "f", branchPositions = new[] { new { branchId = otherId } } }).Data();
        var edited = await admin.GetAsync($"/api/FiscalPosition/{fiscalId}").Data();
        Assert.Equal((2, other), (edited.GetProperty("sequence").GetInt32(), edited.GetProperty("branchPositions").EnumerateArray().Single().GetProperty("branchName").GetString()));
        Assert.Contains(fiscal, Names(await admin.GetAsync("/api/FiscalPosition/GetDropDown").Data(), "name"));
        await admin.DeleteAsync($"/api/FiscalPosition/SoftDelete/{fiscalId}").Data();

        var tax = Crm.Unique("vat");
        await admin.Post("/api/TaxesID/Register", new { name = tax, type = 10, isActive = true, labelOnInvoices = "VAT", apiId = "t", branchTaxes = new[] { new { branchId } } }).Data();
        var taxId = (await admin.Post("/api/TaxesID", new { name = tax }).Data()).EnumerateArray().Single().GetProperty("id").GetInt32();
        await admin.Post($"/api/TaxesID/Edit/{taxId}", new { id = taxId, name = tax, type = 10, isActive = false, labelOnInvoices = "VAT15", apiId = "t", branchTaxes = new[] { new { branchId = otherId } } }).Data();
        var taxRead = await admin.GetAsync($"/api/TaxesID/{taxId}").Data();
        Assert.Equal(("VAT15", other), (taxRead.GetProperty("labelOnInvoices").GetString(), taxRead.GetProperty("branchTaxes").EnumerateArray().Single().GetProperty("branchName").GetString()));
        Assert.Contains(tax, Names(await admin.GetAsync("/api/TaxesID/GetDropDown").Data(), "name"));
        await admin.DeleteAsync($"/api/TaxesID/SoftDelete/{taxId}").Data();
        await admin.DeleteAsync($"/api/Branch/SoftDelete/{otherId}").Data();
        Assert.Empty((await admin.Post("/api/TaxesID", new { name = tax }).Data()).EnumerateArray());
    }

    [Fact]
    public async Task A_customer_request_is_registered_edited_sent_counted_and_deleted()
    {
        var admin = await Crm.Admin(program);
        var org = new Crm(program, admin);
        var approver = await org.Holder(await org.Department(), true);
        await org.Setting(RequestType.OpenCustomerAccount, false, approver.PositionId);
        var group = await org.ClientGroup();
        var city = await org.City();
        var before = await admin.GetAsync("/api/CustomerRequest/GetRequestCount").Data();

        var (id, name) = await org.CustomerRequest(group, city);
        Assert.Equal(1, program.Read(db => db.ApprovalRequests.Count(r => r.MasterId == id && r.Type == RequestType.OpenCustomerAccount)));
        var read = await admin.GetAsync($"/api/CustomerRequest/{id}").Data();
        Assert.Equal(name, read.GetProperty("customerName").GetString());
        var listed = await admin.Post("/api/CustomerRequest", new { customerName = name, clientGroupId = group }).Data();
        Assert.Single(listed.EnumerateArray());
        var after = await admin.GetAsync("/api/CustomerRequest/GetRequestCount").Data();
        Assert.Equal(before.GetProperty("totalCustomerRequest").GetInt32() + 1, after.GetProperty("totalCustomerRequest").GetInt32());

        await admin.PostAsync($"/api/CustomerRequest/Edit/{id}", Crm.Form(Crm.CustomerFields(name, group, city, "South", id))).Data();
        Assert.Equal("South", program.Read(db => db.Set<CustomerRequest>().Single(c => c.Id == id).District));
        await admin.PutAsync($"/api/CustomerRequest/Send/{id}", null).Data();
        Assert.Equal(2, program.Read(db => db.ApprovalRequests.Count(r => r.MasterId == id && r.Type == RequestType.OpenCustomerAccount)));
        Assert.Equal(RequestPersonStatus.UnderReview, program.Read(db => db.Set<CustomerRequest>().Single(c => c.Id == id).Status));

        var lookups = await admin.GetAsync("/api/CustomerRequest/GetLookups").Data();
        Assert.Contains(lookups.GetProperty("clientGroupList").EnumerateArray(), g => g.GetProperty("id").GetInt32() == group);
        await admin.DeleteAsync($"/api/CustomerRequest/Delete/{id}").Data();
        Assert.Empty((await admin.Post("/api/CustomerRequest", new { customerName = name }).Data()).EnumerateArray());

        var stranger = await Crm.Admin(program, Crm.Unique("user"), "leads.view");
        Assert.Equal(HttpStatusCode.Forbidden, (await stranger.PostAsJsonAsync("/api/CustomerRequest", new { })).StatusCode);
    }

    [Fact]
    public async Task Leads_are_registered_filtered_edited_and_guarded_by_their_permission()
    {
        var admin = await Crm.Admin(program);
        var city = await new Crm(program, admin).City();
        var name = Crm.Unique("lead");
        await admin.Post("/api/Leads/register", new { cityId = city, mobile = "0555", name, email = "a@b.c", leadsTypes = 3, vipNumber = 7 }).Data();
        var list = await admin.Post("/api/Leads", new { name, leadsTypes = 3 }).Data();
        var id = list.EnumerateArray().Single().GetProperty("id").GetInt32();
        Assert.Empty((await admin.Post("/api/Leads", new { name, leadsTypes = 1 }).Data()).EnumerateArray());

        await admin.PutAsJsonAsync($"/api/Leads/Edit/{id}", new { id, cityId = city, mobile = "0666", name, email = "a@b.c", leadsTypes = 2 }).Data();
        Assert.Equal("0666", (await admin.GetAsync($"/api/Leads/{id}").Data()).GetProperty("mobile").GetString());
        var lookups = await admin.GetAsync("/api/Leads/LeadsLookUp").Data();
        Assert.Equal(3, lookups.GetProperty("types").GetArrayLength());
        await admin.DeleteAsync($"/api/Leads/{id}").Data();
        Assert.True(program.Read(db => db.Leads.Single(l => l.Id == id).IsDeleted));

        var stranger = await Crm.Admin(program, Crm.Unique("user"), "customerRequest.view");
        Assert.Equal(HttpStatusCode.Forbidden, (await stranger.GetAsync($"/api/Leads/{id}")).StatusCode);
    }

    [Fact]
    public async Task Projects_list_by_date_window_and_offer_active_ones()
    {
        var admin = await Crm.Admin(program);
        var name = Crm.Unique("project");
        await admin.Post("/api/Project/register", new { nameEn = name, nameAr = name, isActive = true, startDate = "2031-03-05", endDate = "2031-03-20" }).Data();
        var inside = await admin.Post("/api/Project", new { nameEn = name, startDate = "2031-03-01", endDate = "2031-03-31" }).Data();
        var id = inside.EnumerateArray().Single().GetProperty("id").GetInt32();
        Assert.Empty((await admin.Post("/api/Project", new { nameEn = name, startDate = "2031-03-10", endDate = "2031-03-31" }).Data()).EnumerateArray());
        Assert.Contains(name, Names(await admin.GetAsync("/api/Project/GetDropDown").Data()));

        await admin.PutAsJsonAsync($"/api/Project/Edit/{id}", new { id, nameEn = name, nameAr = name, isActive = false, startDate = "2031-03-05" }).Data();
        Assert.DoesNotContain(name, Names(await admin.GetAsync("/api/Project/GetDropDown").Data()));
        Assert.False((await admin.GetAsync($"/api/Project/{id}").Data()).GetProperty("isActive").GetBoolean());
        await admin.Post("/api/Project/DeleteRange", new[] { id }).Data();
        Assert.True(program.Read(db => db.Projects.Single(p => p.Id == id).IsDeleted));
    }

    [Fact]
    public async Task Targets_refuse_a_second_one_inside_the_same_period()
    {
        var admin = await Crm.Admin(program);
        var org = new Crm(program, admin);
        var holder = await org.Holder(await org.Department(), false);
        object Target(string from, string to, int cost, int type = 80, int? id = null) => new { id, employeeId = holder.EmployeeCode, dateFrom = from, dateTo = to, cost, quantity = 1, targetType = type, repeatType = 10, note = "n" };

        await admin.Post("/api/EmployeeTarget/register", Target("2032-01-10", "2032-01-20", 400)).Data();
        Assert.False(Ok(await admin.Post("/api/EmployeeTarget/register", Target("2032-01-01", "2032-01-31", 500)).Json()));
        await admin.Post("/api/EmployeeTarget/register", Target("2032-01-01", "2032-01-31", 600, 70)).Data();
        var list = await admin.Post("/api/EmployeeTarget", new { employeeName = holder.Name }).Data();
        Assert.Equal(new[] { 400m, 600m }, list.EnumerateArray().Select(t => t.GetProperty("cost").GetDecimal()).Order());
        var first = list.EnumerateArray().Single(t => t.GetProperty("cost").GetDecimal() == 400m).GetProperty("id").GetInt32();
        await admin.Post($"/api/EmployeeTarget/Edit/{first}", Target("2032-01-10", "2032-01-20", 450, id: first)).Data();
        Assert.Equal(450m, (await admin.GetAsync($"/api/EmployeeTarget/{first}").Data()).GetProperty("cost").GetDecimal());
        var month = await holder.Client.GetAsync("/api/EmployeeTarget/GetOrderVisitTarget/0").Data();
        Assert.Equal((450m, 0m), (month.GetProperty("monthCost").GetDecimal(), month.GetProperty("percentage").GetDecimal()));

        var city = await org.City();
        var team = Crm.Unique("team");
        await admin.Post("/api/Team/Register", new { teamName = team, cityCode = city, target = 1, isActive = true }).Data();
        var teamId = program.Read(db => db.TbTeams.Single(t => t.TeamName == team).TeamCode);
        object Team(int team, string from, string to, int? id = null) => new { id, teamId = team, dateFrom = from, dateTo = to, cost = 100, note = "n" };
        Assert.False(Ok(await admin.Post("/api/TeamTarget/register", Team(-1, "2032-01-01", "2032-01-31")).Json()));
        await admin.Post("/api/TeamTarget/register", Team(teamId, "2032-01-10", "2032-01-20")).Data();
        Assert.False(Ok(await admin.Post("/api/TeamTarget/register", Team(teamId, "2032-01-01", "2032-01-31")).Json()));
        var teamTarget = (await admin.Post("/api/TeamTarget", new { teamName = team }).Data()).EnumerateArray().Single().GetProperty("id").GetInt32();
        await admin.PutAsJsonAsync($"/api/TeamTarget/Edit/{teamTarget}", Team(teamId, "2032-01-05", "2032-01-25", teamTarget)).Data();
        await admin.DeleteAsync($"/api/TeamTarget/{teamTarget}").Data();

        var note = Crm.Unique("order");
        await admin.Post("/api/OrderTarget/register", new { dateFrom = "2033-01-01", dateTo = "2033-01-31", cost = 321, note }).Data();
        var orderTarget = (await admin.Post("/api/OrderTarget", new { note, dateFrom = "2033-01-15" }).Data()).EnumerateArray().Single().GetProperty("id").GetInt32();
        Assert.Empty((await admin.Post("/api/OrderTarget", new { note, dateFrom = "2033-02-01" }).Data()).EnumerateArray());
        await admin.PutAsJsonAsync($"/api/OrderTarget/Edit/{orderTarget}", new { id = orderTarget, dateFrom = "2033-01-01", dateTo = "2033-01-31", cost = 123, note }).Data();
        Assert.Equal(123m, (await admin.GetAsync($"/api/OrderTarget/{orderTarget}").Data()).GetProperty("cost").GetDecimal());
        await admin.DeleteAsync($"/api/OrderTarget/{orderTarget}").Data();
    }

    [Fact]
    public async Task A_client_review_grades_its_answers_by_the_result_bands()
    {
        var admin = await Crm.Admin(program);
        var question = Crm.Unique("question");
        await admin.Post("/api/ReviewQuestion/register", new { nameAr = question, nameEn = question, isActive = true, sort = 1, point = 5, answerType = 0, isRequired = true }).Data();
        var questionId = (await admin.Post("/api/ReviewQuestion", new { nameEn = question }).Data()).EnumerateArray().Single().GetProperty("id").GetInt32();
        await admin.PutAsJsonAsync($"/api/ReviewQuestion/Edit/{questionId}", new { id = questionId, nameAr = question, nameEn = question, isActive = true, sort = 2, point = 5, answerType = 0, isRequired = true }).Data();
        await admin.Post("/api/ReviewAnswer/register", new { reviewQuestionId = questionId, nameAr = "good", nameEn = "good", point = 5, sort = 1 }).Data();
        var answers = await admin.Post("/api/ReviewAnswer", new { reviewQuestionId = questionId }).Data();
        var answerId = answers.EnumerateArray().Single().GetProperty("id").GetInt32();
        await admin.PutAsJsonAsync($"/api/ReviewAnswer/Edit/{answerId}", new { id = answerId, reviewQuestionId = questionId, nameAr = "bad", nameEn = "bad", point = 1, sort = 1 }).Data();
        Assert.Equal("bad", (await admin.GetAsync($"/api/ReviewAnswer/{answerId}").Data()).GetProperty("nameEn").GetString());
        Assert.Equal(3, (await admin.GetAsync("/api/ReviewAnswer/GetAnswerTypes").Data()).GetArrayLength());
        await admin.DeleteAsync($"/api/ReviewAnswer/{answerId}").Data();

        // Bands far from any other test's scores, so only these can match.
        var band = Crm.Unique("band");
        await admin.Post("/api/ClientReviewFinalResult/register", new { nameAr = band, nameEn = band, isActive = true, scoreFrom = 9001, scoreTo = 9100, color = "red" }).Data();
        var bandId = (await admin.Post("/api/ClientReviewFinalResult", new { nameEn = band }).Data()).EnumerateArray().Single().GetProperty("id").GetInt32();
        await admin.PutAsJsonAsync($"/api/ClientReviewFinalResult/Edit/{bandId}", new { id = bandId, nameAr = band, nameEn = band, isActive = true, scoreFrom = 9001, scoreTo = 9200, color = "green" }).Data();
        var action = Crm.Unique("call");
        await admin.Post("/api/ClientReviewActionDoing/register", new { nameAr = action, nameEn = action, isActive = true }).Data();
        var actionId = (await admin.Post("/api/ClientReviewActionDoing", new { nameEn = action }).Data()).EnumerateArray().Single().GetProperty("id").GetInt32();
        await admin.PutAsJsonAsync($"/api/ClientReviewActionDoing/Edit/{actionId}", new { id = actionId, nameAr = action, nameEn = action, isActive = false }).Data();
        Assert.False((await admin.GetAsync($"/api/ClientReviewActionDoing/{actionId}").Data()).GetProperty("isActive").GetBoolean());

        var city = await new Crm(program, admin).City();
        var client = Crm.Unique("client");
        await admin.PostAsync("/api/Agent/Register", Crm.Form(new { agentName = client, mobile = "0511", cityCode = city })).Data();
        var clientId = program.Read(db => db.Set<Agent>().Single(a => a.AgentName == client).AgentCode);

        await admin.Post("/api/ClientReview/register", new { isCalc = true, clientId, clientPrice = 10, clientReviewAnswers = new[] { new { reviewQuestionId = questionId, value = "9150" } } }).Data();
        var rows = await admin.Post("/api/ClientReview", new { clientId }).Data();
        var row = rows.EnumerateArray().Single();
        Assert.Equal((band, bandId), (row.GetProperty("startStatusName").GetString(), row.GetProperty("endStatusId").GetInt32()));
        var answer = row.GetProperty("id").GetInt32();
        await admin.Post("/api/ClientReview/ClientReviewQuestionEdit", new { id = answer, clientReviewActionDoingId = actionId, endStatusId = bandId, note = "called", value = "9150" }).Data();
        var read = await admin.GetAsync($"/api/ClientReview/{answer}").Data();
        Assert.Equal((actionId, client), (read.GetProperty("clientReviewActionDoingId").GetInt32(), read.GetProperty("clientName").GetString()));

        var chart = await admin.Post("/api/ClientReview/ClientReviewChartCount", new { dateFrom = DateTime.Now.AddDays(-1), dateTo = DateTime.Now.AddDays(1), questionId }).Data();
        var bandIndex = chart.GetProperty("types").EnumerateArray().Select(t => t.GetProperty("id").GetInt32()).ToList().IndexOf(bandId);
        Assert.Equal(1, chart.GetProperty("typeCounts")[bandIndex].GetInt32());
        var lookups = await admin.GetAsync("/api/ClientReview/ClientReviewLookUp").Data();
        Assert.Contains(lookups.GetProperty("clientReviewFinalResult").EnumerateArray(), r => r.GetProperty("id").GetInt32() == bandId);

        var review = program.Read(db => db.ClientReviews.Single(r => r.ClientId == clientId).Id);
        await admin.Post("/api/ClientReview/ClientReviewActionMisMatchEdit", new { id = review, actionMismatch = "refund" }).Data();
        Assert.Equal("refund", (await admin.GetAsync($"/api/ClientReview/GetClientReviewActionMisMatch/{review}").Data()).GetProperty("actionMismatch").GetString());
        var prices = await admin.GetAsync("/api/ClientReview/ClientReviewPriceCount").Data();
        Assert.True(prices.GetProperty("reviewCount").GetInt32() >= 1);
        await admin.DeleteAsync($"/api/ClientReviewFinalResult/{bandId}").Data();
        await admin.DeleteAsync($"/api/ClientReviewActionDoing/{actionId}").Data();
        await admin.DeleteAsync($"/api/ReviewQuestion/{questionId}").Data();

        var stranger = await Crm.Admin(program, Crm.Unique("user"), "leads.view");
        Assert.Equal(HttpStatusCode.Forbidden, (await stranger.GetAsync("/api/ClientReview/ClientReviewLookUp")).StatusCode);
    }
}

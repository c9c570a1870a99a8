/*
 * Integration tests drive the program's HTTP routes for departments, positions, client groups,
 * branches, fiscal positions, taxes, customer requests, leads, projects, targets and client
 * reviews. They check the results both in the JSON replies and by reading the database through
 * program.Read. Crm builds prerequisite rows: each helper posts a row under a name made by Unique,
 * awaits the reply, and then finds the new id by querying on that name. Holder chains Position and
 * PositionName and signs in a client as the new employee. The CrmApi extensions turn JSON list
 * replies into ids, and every test filters by its own names because all tests share one database.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Cyvato.Soldaro.Core.Entities.Customers;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Core.Entities.Stores;
using Xunit;

namespace Cyvato.Soldaro.Tests;

/// <summary>
/// EmployeeCode is the code read back from TbEmployees. Client is signed in under the employee's
/// name and carries that code and PositionId.
/// </summary>
public record Holder(int PositionId, int EmployeeCode, string Name, HttpClient Client);

/// <summary>Makes the rows of this area through the program's routes.</summary>
public class Crm(ProgramFixture program, HttpClient admin)
{
    /// <summary>
    /// Builds a client through program.ClientAs with a user name, a permission string ("*" by
    /// default) and an optional extra object. It also asks for English replies, so assertions that
    /// compare text such as the "VIP" lead type name get English values.
    /// </summary>
    public static async Task<HttpClient> Admin(ProgramFixture program, string user = "admin", string permissions = "*", object? more = null)
    {
        var client = await program.ClientAs(user, permissions, more);
        client.DefaultRequestHeaders.AcceptLanguage.ParseAdd("en");
        return client;
    }

    /// <summary>
    /// Registers a department under a unique name, optionally under a parent. It then reads its id
    /// by NameEn, and Single throws if that name matched no row or several rows in the shared
    /// database.
    /// </summary>
    public async Task<int> Department(int? parent = null)
    {
        var name = Unique("dept");
        await admin.Post("/api/Department/Register", new { nameEn = name, nameAr = name, parentDepartmentId = parent }).Data();
        return program.Read(db => db.Departments.Single(d => d.NameEn == name).Id);
    }

    /// <summary>
    /// Same register-then-read-by-name pattern as Department, for an active position title.
    /// </summary>
    public async Task<int> PositionName()
    {
        var name = Unique("title");
        await admin.Post("/api/PositionName/Register", new { nameEn = name, nameAr = name, isActive = true }).Data();
        return program.Read(db => db.PositionNames.Single(p => p.NameEn == name).Id);
    }

    /// <summary>
    /// A fresh title is made for every position, so the lookup by PositionNameId finds exactly this
    /// one position.
    /// </summary>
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
        // The employee is found again by its unique name to learn the code the program assigned.
        var code = program.Read(db => db.TbEmployees.Single(e => e.EmployeeName == name).EmployeeCode);
        // The holder's client signs in under the employee name with all permissions, and the extra
        // object passes the employee code and position to ClientAs.
        return new Holder(position, code, name, await Admin(program, name, "*", new { employeeId = code, positionId = position }));
    }

    /// <summary>The transaction type the program seeds at start for this request type.</summary>
    public int TransactionType(RequestType type) => program.Read(db => db.ApprovalTransactionTypes.Single(t => t.Type == type && t.IsActive).Id);

    /// <summary>The approval setting of this request type, registered or edited to these steps.</summary>
    public async Task Setting(RequestType type, bool hierarchy, params int[] positions)
    {
        // The seeded transaction type must exist and be active exactly once, or TransactionType
        // throws.
        var typeId = TransactionType(type);
        // Steps are numbered from 1 in the order the positions are given; for example, positions 7
        // and 9 become step 1 for 7 and step 2 for 9.
        var body = new { approvalTransactionTypeId = typeId, isHierarchy = hierarchy, steps = positions.Select((p, i) => new { stepOrder = i + 1, positionId = p }) };
        // Casting to int? makes FirstOrDefault give null rather than 0 when no setting exists for
        // the type yet.
        var id = program.Read(db => db.ApprovalSettings.Where(s => s.ApprovalTransactionTypeId == typeId).Select(s => (int?)s.Id).FirstOrDefault());
        // With no setting yet, the steps are registered by POST; otherwise the existing setting is
        // replaced through a PUT to its Edit route.
        await (id == null ? admin.Post("/api/ApprovalSetting/Register", body) : admin.PutAsJsonAsync($"/api/ApprovalSetting/Edit/{id}", body)).Data();
    }

    /// <summary>
    /// Defaults give an active group with a default client limit of 0.
    /// </summary>
    public async Task<int> ClientGroup(int limit = 0, bool active = true)
    {
        var name = Unique("group");
        await admin.Post("/api/ClientGroup/Register", new { nameEn = name, nameAr = name, clientLimitDefault = limit, isActive = active }).Data();
        return program.Read(db => db.ClientGroups.Single(g => g.NameEn == name).Id);
    }

    public async Task<(int Id, string Name)> CustomerRequest(int group, int city)
    {
        var name = Unique("shop");
        // The request is sent as a form, and the reply data is the new id itself, so no database
        // lookup is needed; the unique name is returned for later filtering.
        return ((await admin.PostAsync("/api/CustomerRequest/Register", FormOf(CustomerFields(name, group, city))).Data()).GetInt32(), name);
    }

    /// <summary>
    /// id stays null when registering and is set when the same fields are reused for an edit.
    /// numberMunicipalLicense is drawn at random on every call, edits included, between 1 and just
    /// below long.MaxValue.
    /// </summary>
    public static object CustomerFields(string name, int group, int city, string district = "North", int? id = null) => new
    {
        id, customerName = name, commercialRegistrationNumber = name, graduateNumber = "g", primaryPhoneNumber = "0500",
        clientGroupId = group, customerSize = (int)CustomerSize.Small, currentLocation = "loc", buildingNumber = "12", subNumber = "3",
        postalCode = "11564", district, cityId = city, taxNumber = "300", lng = "46.7", lat = "24.7",
        numberMunicipalLicense = Random.Shared.NextInt64(1, long.MaxValue)
    };

    /// <summary>An opened customer account gets price list 16 and add status 1: made where missing.</summary>
    public async Task AccountDefaults()
    {
        // The add status with code 1 is registered only when no status with that code exists.
        if (!program.Read(db => db.Set<TbAgentAddStatus>().Any(s => s.AgentAddStatusCode == 1)))
            await admin.Post("/api/AgentStatus/Register", new { agentAddStatusName = "new" }).Data(); // the first status made takes code 1
        // Price lists are registered until one with id 16 exists; for example, if the last id is
        // 10, six lists are made. The loop stops early if a new id comes back above 16, which
        // keeps it from running forever when 16 was passed over.
        while (!program.Read(db => db.Set<PriceListMaster>().Any(p => p.Id == 16)))
            if ((await admin.Post("/api/PriceList/Register", new { name = Unique("prices"), notes = "n", isActive = true }).Data()).GetInt32() > 16)
                break;
    }
}

public static class CrmApi
{
    /// <summary>
    /// Reads the "id" property of every element; the reply must be a JSON array whose elements all
    /// carry an integer id.
    /// </summary>
    public static IEnumerable<int> Ids(this JsonElement list) => list.EnumerateArray().Select(e => e.GetProperty("id").GetInt32());

    /// <summary>
    /// Expects the list to hold exactly one row, which holds after filtering by a name unique to
    /// the test; otherwise Single throws.
    /// </summary>
    public static int One(this JsonElement list) => list.Ids().Single();
}

/// <summary>
/// All tests in the "program" collection share the ProgramFixture, and xUnit does not run tests of
/// one collection in parallel.
/// </summary>
[Collection("program")]
public class CrmTests(ProgramFixture program)
{
    /// <summary>
    /// Gives null while the department has no head position.
    /// </summary>
    private int? Head(int dept) => program.Read(db => db.Departments.Single(d => d.Id == dept).HeadOfDepartmentId);

    [Fact]
    public async Task Departments_and_positions_keep_one_head_per_department()
    {
        var admin = await Crm.Admin(program);
        var org = new Crm(program, admin);
        // A fresh parent with one child, so filtering by the parent's name must return only that
        // child.
        var parent = await org.Department();
        var dept = await org.Department(parent);
        var parentName = program.Read(db => db.Departments.Single(d => d.Id == parent).NameEn);
        Assert.Equal(dept, (await admin.Post("/api/Department", new { parentDepartmentNameEn = parentName }).Data()).One());
        // Department edits go through POST with the id both in the route and in the body.
        await admin.Post($"/api/Department/Edit/{dept}", new { id = dept, nameEn = "sub " + parentName, nameAr = "x", parentDepartmentId = parent }).Data();
        Assert.Equal("sub " + parentName, program.Read(db => db.Departments.Single(d => d.Id == dept).NameEn));

        // Registering a head position makes it the department's head.
        var head = await org.Position(dept, true);
        Assert.Equal(head, Head(dept));
        var title = await org.PositionName();
        // A second head position for the same department is sent through Refused, not Data.
        await admin.Post("/api/Position/Register", new { departmentId = dept, positionNameId = title, isHead = true }).Refused();
        var member = await org.Position(dept, false);
        object Edit(int id, bool isHead) => new { id, departmentId = dept, positionNameId = title, isHead };
        // The plain member cannot become head while another head position is in place.
        await admin.Post($"/api/Position/Edit/{member}", Edit(member, true)).Refused();
        // Demoting the current head clears HeadOfDepartmentId, and only after that can the member
        // be promoted.
        await admin.Post($"/api/Position/Edit/{head}", Edit(head, false)).Data();
        Assert.Null(Head(dept));
        await admin.Post($"/api/Position/Edit/{member}", Edit(member, true)).Data();
        Assert.Equal(member, Head(dept));
        // The head drop-down lists the new head and no longer lists the demoted position.
        var heads = (await admin.Get("/api/Position/GetHeadDropDown")).Ids().ToList();
        Assert.Contains(member, heads);
        Assert.DoesNotContain(head, heads);

        await admin.DeleteAsync($"/api/Position/SoftDelete/{head}").Data();
        // After the old head is deleted, listing the department's positions gives just the member.
        Assert.Equal(member, (await admin.Post("/api/Position", new { departmentId = dept }).Data()).One());
        await admin.DeleteAsync($"/api/Department/SoftDelete/{dept}").Data();
        Assert.DoesNotContain(dept, (await admin.Get("/api/Department/GetDropDown")).Ids());
    }

    [Fact]
    public async Task Position_names_and_client_groups_leave_the_drop_down_when_inactive()
    {
        var admin = await Crm.Admin(program);
        var org = new Crm(program, admin);
        var title = await org.PositionName();
        // Making the title inactive takes it out of the drop-down. The later delete leaves the row
        // in place with IsDeleted set.
        await admin.Put($"/api/PositionName/Edit/{title}", new { id = title, nameEn = "t", nameAr = "ar", isActive = false }).Data();
        Assert.DoesNotContain(title, (await admin.Get("/api/PositionName/GetDropDown")).Ids());
        await admin.DeleteAsync($"/api/PositionName/{title}").Data();
        Assert.True(program.Read(db => db.PositionNames.Single(p => p.Id == title).IsDeleted));

        // Two groups, one active with limit 500 and one inactive, show which of them the drop-down
        // offers.
        var active = await org.ClientGroup(500);
        var inactive = await org.ClientGroup(0, active: false);
        var offered = (await admin.Get("/api/ClientGroup/GetDropDown")).Ids().ToList();
        Assert.Contains(active, offered);
        Assert.DoesNotContain(inactive, offered);
        // Reactivating the group also changes its default limit to 900, which the read-back shows.
        await admin.Put($"/api/ClientGroup/Edit/{inactive}", new { id = inactive, nameEn = "g", nameAr = "g", clientLimitDefault = 900, isActive = true }).Data();
        Assert.Equal("900", (await admin.Get($"/api/ClientGroup/{inactive}")).S("clientLimitDefault"));
        await admin.DeleteAsync($"/api/ClientGroup/SoftDelete/{active}").Data();
        // The list is asked for with a page size of 1000 so the deleted group would be found if it
        // were still listed.
        Assert.DoesNotContain(active, (await admin.Post("/api/ClientGroup", new { pageSize = 1000 }).Data()).Ids());
    }

    [Fact]
    public async Task Fiscal_positions_and_taxes_are_tied_to_branches()
    {
        var admin = await Crm.Admin(program);
        // Registers a branch under a unique name and finds its id by listing branches filtered by
        // that name.
        async Task<(int, string)> Branch()
        {
            var name = Unique("branch");
            await admin.Post("/api/Branch/Register", new { name, apiId = "b1" }).Data();
            return ((await admin.Post("/api/Branch", new { name }).Data()).One(), name);
        }
        var (branchId, branch) = await Branch();
        var (otherId, other) = await Branch();

        var fiscal = Unique("fiscal");
        // The fiscal position is tied to the first branch through branchPositions.
        await admin.Post("/api/FiscalPosition/Register", new { name = fiscal, sequence = 1, apiId = "f", branchPositions = new[] { new { branchId } } }).Data();
        var fiscalId = (await admin.Post("/api/FiscalPosition", new { name = fiscal }).Data()).One();
        Assert.Equal(branch, (await admin.Get($"/api/FiscalPosition/{fiscalId}")).GetProperty("branchPositions")[0].S("branchName"));
        // The edit sends only the other branch, and the read-back shows a single branch link, so
        // editing replaces the links rather than adding to them.
        await admin.Post($"/api/FiscalPosition/Edit/{fiscalId}", new { id = fiscalId, name = fiscal, sequence = 2, apiId = "f", branchPositions = new[] { new { branchId = otherId } } }).Data();
        var edited = await admin.Get($"/api/FiscalPosition/{fiscalId}");
        Assert.Equal(("2", other), (edited.S("sequence"), edited.GetProperty("branchPositions").EnumerateArray().Single().S("branchName")));
        await admin.DeleteAsync($"/api/FiscalPosition/SoftDelete/{fiscalId}").Data();

        var tax = Unique("vat");
        // Taxes follow the same pattern: tied to the first branch, then edited to the other branch
        // with a new label and made inactive.
        await admin.Post("/api/TaxesID/Register", new { name = tax, type = 10, isActive = true, labelOnInvoices = "VAT", apiId = "t", branchTaxes = new[] { new { branchId } } }).Data();
        var taxId = (await admin.Post("/api/TaxesID", new { name = tax }).Data()).One();
        await admin.Post($"/api/TaxesID/Edit/{taxId}", new { id = taxId, name = tax, type = 10, isActive = false, labelOnInvoices = "VAT15", apiId = "t", branchTaxes = new[] { new { branchId = otherId } } }).Data();
        var taxRead = await admin.Get($"/api/TaxesID/{taxId}");
        Assert.Equal(("VAT15", other), (taxRead.S("labelOnInvoices"), taxRead.GetProperty("branchTaxes").EnumerateArray().Single().S("branchName")));
        await admin.DeleteAsync($"/api/TaxesID/SoftDelete/{taxId}").Data();
        // Once the other branch is deleted, it drops out of the branch drop-down.
        await admin.DeleteAsync($"/api/Branch/SoftDelete/{otherId}").Data();
        Assert.DoesNotContain(otherId, (await admin.Get("/api/Branch/GetDropDown")).Ids());
    }

    [Fact]
    public async Task A_customer_request_is_registered_for_approval_edited_sent_again_and_deleted()
    {
        var admin = await Crm.Admin(program);
        var org = new Crm(program, admin);
        // A one-step approval setting for opening customer accounts, whose single step is the head
        // position of a new department.
        await org.Setting(RequestType.OpenCustomerAccount, false, (await org.Holder(await org.Department(), true)).PositionId);
        var group = await org.ClientGroup();
        var city = await program.City(admin);
        // Counts the approval requests raised for one customer request.
        int Approvals(int master) => program.Read(db => db.ApprovalRequests.Count(r => r.MasterId == master && r.Type == RequestType.OpenCustomerAccount));
        CustomerRequest Row(int id) => program.Read(db => db.Set<CustomerRequest>().Single(c => c.Id == id));

        // The present-request count is taken before registering so the later check can compare
        // against it.
        var before = (await admin.Get("/api/CustomerRequest/GetRequestCount")).GetProperty("presentRequest").GetInt32();
        var (id, name) = await org.CustomerRequest(group, city);
        // Registering the request raises one approval request.
        Assert.Equal(1, Approvals(id));
        Assert.Equal(id, (await admin.Post("/api/CustomerRequest", new { customerName = name, clientGroupId = group }).Data()).One());

        // The edit resends every field with the id and a new district.
        await admin.PostAsync($"/api/CustomerRequest/Edit/{id}", FormOf(Crm.CustomerFields(name, group, city, "South", id))).Data();
        Assert.Equal("South", Row(id).District);
        // Sending the request raises a second approval and sets its status to UnderReview.
        await admin.PutAsync($"/api/CustomerRequest/Send/{id}", null).Data();
        Assert.Equal((2, RequestPersonStatus.UnderReview), (Approvals(id), Row(id).Status));
        Assert.Equal(before + 1, (await admin.Get("/api/CustomerRequest/GetRequestCount")).GetProperty("presentRequest").GetInt32());
        // A user holding only leads.view is forbidden to delete or list customer requests, and the
        // row stays undeleted.
        var stranger = await Crm.Admin(program, Unique("user"), "leads.view");
        Assert.Equal(HttpStatusCode.Forbidden, (await stranger.DeleteAsync($"/api/CustomerRequest/Delete/{id}")).StatusCode);
        Assert.False(Row(id).IsDeleted);
        await admin.DeleteAsync($"/api/CustomerRequest/Delete/{id}").Data();
        // After a permitted delete, filtering by the request's name returns an empty list.
        Assert.Empty((await admin.Post("/api/CustomerRequest", new { customerName = name }).Data()).EnumerateArray());

        Assert.Equal(HttpStatusCode.Forbidden, (await stranger.PostAsJsonAsync("/api/CustomerRequest", new { })).StatusCode);
    }

    [Fact]
    public async Task Leads_are_registered_filtered_edited_and_guarded_by_their_permission()
    {
        var admin = await Crm.Admin(program);
        var (city, channel) = (await program.City(admin), await new OrderRows(program, admin).Channel());
        var name = Unique("lead");
        // Builds the lead body; id is null when registering and set when editing.
        object Lead(string mobile, int type, int? id = null) => new { id, cityId = city, channelId = channel, mobile, name, email = "a@b.c", leadsTypes = type };
        await admin.Post("/api/Leads/register", Lead("0555", 3)).Data();
        // Filtering by name and type 3 finds the one new lead.
        var lead = (await admin.Post("/api/Leads", new { name, leadsTypes = 3 }).Data()).EnumerateArray().Single();
        var id = lead.GetProperty("id").GetInt32();
        // The list shows the city and channel names looked up from their codes, and type 3 reads
        // as "VIP".
        Assert.Equal((program.Read(db => db.TbCities.Single(c => c.CityCode == city).CityName), program.Read(db => db.TbChannels.Single(c => c.ChannelCode == channel).ChannelName), "VIP"),
            (lead.S("cityName"), lead.S("channelName"), lead.S("leadsTypeName")));
        // The same name filtered by type 1 gives nothing, so the type filter applies.
        Assert.Empty((await admin.Post("/api/Leads", new { name, leadsTypes = 1 }).Data()).EnumerateArray());
        await admin.Put($"/api/Leads/Edit/{id}", Lead("0666", 2, id)).Data();
        Assert.Equal("0666", (await admin.Get($"/api/Leads/{id}")).S("mobile"));
        await admin.DeleteAsync($"/api/Leads/{id}").Data();
        Assert.True(program.Read(db => db.Leads.Single(l => l.Id == id).IsDeleted));

        // A user with only customerRequest.view is forbidden to read a lead.
        var stranger = await Crm.Admin(program, Unique("user"), "customerRequest.view");
        Assert.Equal(HttpStatusCode.Forbidden, (await stranger.GetAsync($"/api/Leads/{id}")).StatusCode);
    }

    [Fact]
    public async Task Projects_list_by_date_window_and_offer_active_ones()
    {
        var admin = await Crm.Admin(program);
        var name = Unique("project");
        // The project runs from 5 to 20 March 2031.
        await admin.Post("/api/Project/register", new { nameEn = name, nameAr = name, isActive = true, startDate = "2031-03-05", endDate = "2031-03-20" }).Data();
        // A window from 1 to 31 March finds it.
        var id = (await admin.Post("/api/Project", new { nameEn = name, startDate = "2031-03-01", endDate = "2031-03-31" }).Data()).One();
        // A window from 10 March leaves it out, though the project runs to the 20th.
        Assert.Empty((await admin.Post("/api/Project", new { nameEn = name, startDate = "2031-03-10", endDate = "2031-03-31" }).Data()).EnumerateArray());
        Assert.Contains(id, (await admin.Get("/api/Project/GetDropDown")).Ids());

        // Making it inactive removes it from the drop-down, and isActive reads back as "False".
        await admin.Put($"/api/Project/Edit/{id}", new { id, nameEn = name, nameAr = name, isActive = false, startDate = "2031-03-05" }).Data();
        Assert.Equal("False", (await admin.Get($"/api/Project/{id}")).S("isActive"));
        Assert.DoesNotContain(id, (await admin.Get("/api/Project/GetDropDown")).Ids());
        // DeleteRange takes an array of ids, and the row remains with IsDeleted set.
        await admin.Post("/api/Project/DeleteRange", new[] { id }).Data();
        Assert.True(program.Read(db => db.Projects.Single(p => p.Id == id).IsDeleted));
    }

    [Fact]
    public async Task Targets_refuse_a_second_one_inside_the_same_period()
    {
        var admin = await Crm.Admin(program);
        var org = new Crm(program, admin);
        var holder = await org.Holder(await org.Department(), false);
        // Builds the target body for the holder. The type defaults to OrderMaintenance, and id is
        // null unless editing.
        object Target(string from, string to, int cost, int type = (int)TargetType.OrderMaintenance, int? id = null) =>
            new { id, employeeId = holder.EmployeeCode, dateFrom = from, dateTo = to, cost, quantity = 1, targetType = type, repeatType = 10, note = "n" };
        // A target from 10 to 20 January 2032. A period that encloses it and one that overlaps it
        // are both refused for the same type.
        await admin.Post("/api/EmployeeTarget/register", Target("2032-01-10", "2032-01-20", 400)).Data();
        await admin.Post("/api/EmployeeTarget/register", Target("2032-01-01", "2032-01-31", 500)).Refused();
        await admin.Post("/api/EmployeeTarget/register", Target("2032-01-15", "2032-01-25", 500)).Refused();
        // The enclosing period is accepted for the Collection type, so the overlap check holds
        // only within one target type.
        await admin.Post("/api/EmployeeTarget/register", Target("2032-01-01", "2032-01-31", 600, (int)TargetType.Collection)).Data();
        var list = await admin.Post("/api/EmployeeTarget", new { employeeName = holder.Name, targetType = TargetType.OrderMaintenance }).Data();
        var first = list.One();
        Assert.Equal(holder.Name, list[0].S("employeeName"));
        await admin.Post($"/api/EmployeeTarget/Edit/{first}", Target("2032-01-10", "2032-01-20", 450, id: first)).Data();
        Assert.Equal("450", (await admin.Get($"/api/EmployeeTarget/{first}")).S("cost"));
        // Months from the current month to January 2032; for example, from March 2030 it is 24 + 1
        // - 3 = 22.
        var january2032 = (2032 - DateTime.Now.Year) * 12 + 1 - DateTime.Now.Month;
        var month = await holder.Client.GetAsync($"/api/EmployeeTarget/GetOrderVisitTarget/{january2032}").Data();
        // The holder's client sees the edited cost of 450 for that month and a percentage of 0.
        Assert.Equal(("450", "0"), (month.S("monthCost"), month.S("percentage")));
        // Offset 0 asks for the current month, where this holder's targets show a monthly cost of
        // 0.
        Assert.Equal("0", (await holder.Client.GetAsync("/api/EmployeeTarget/GetOrderVisitTarget/0").Data()).S("monthCost"));

        var team = Unique("team");
        await admin.Post("/api/Team/Register", new { teamName = team, cityCode = await program.City(admin), target = 1, isActive = true }).Data();
        var teamId = program.Read(db => db.TbTeams.Single(t => t.TeamName == team).TeamCode);
        object Team(int team, string from, string to, int? id = null) => new { id, teamId = team, dateFrom = from, dateTo = to, cost = 100, note = "n" };
        // A team target for team -1 is refused.
        await admin.Post("/api/TeamTarget/register", Team(-1, "2032-01-01", "2032-01-31")).Refused();
        // Team targets keep the same overlap rule as employee targets.
        await admin.Post("/api/TeamTarget/register", Team(teamId, "2032-01-10", "2032-01-20")).Data();
        await admin.Post("/api/TeamTarget/register", Team(teamId, "2032-01-01", "2032-01-31")).Refused();
        await admin.Post("/api/TeamTarget/register", Team(teamId, "2032-01-15", "2032-01-25")).Refused();
        var teamTargets = await admin.Post("/api/TeamTarget", new { teamName = team }).Data();
        var teamTarget = teamTargets.One();
        Assert.Equal(team, teamTargets[0].S("teamName"));
        // Editing the target to a wider 5 to 25 January window is accepted though it covers its
        // own earlier period.
        await admin.Put($"/api/TeamTarget/Edit/{teamTarget}", Team(teamId, "2032-01-05", "2032-01-25", teamTarget)).Data();

        var note = Unique("order");
        await admin.Post("/api/OrderTarget/register", new { dateFrom = "2033-01-01", dateTo = "2033-01-31", cost = 321, note }).Data();
        // A dateFrom inside January finds the order target, and 1 February does not.
        var orderTarget = (await admin.Post("/api/OrderTarget", new { note, dateFrom = "2033-01-15" }).Data()).One();
        Assert.Empty((await admin.Post("/api/OrderTarget", new { note, dateFrom = "2033-02-01" }).Data()).EnumerateArray());
        await admin.Put($"/api/OrderTarget/Edit/{orderTarget}", new { id = orderTarget, dateFrom = "2033-01-01", dateTo = "2033-01-31", cost = 123, note }).Data();
        await admin.DeleteAsync($"/api/OrderTarget/{orderTarget}").Data();
        Assert.Empty((await admin.Post("/api/OrderTarget", new { note }).Data()).EnumerateArray());
    }

    [Fact]
    public async Task A_client_review_grades_its_answers_by_the_result_bands()
    {
        var admin = await Crm.Admin(program);
        var question = Unique("question");
        // Builds a question worth 5 points with answer type 0; id is set only when editing.
        object Question(int sort, int? id = null) => new { id, nameAr = question, nameEn = question, isActive = true, sort, point = 5, answerType = 0 };
        await admin.Post("/api/ReviewQuestion/register", Question(1)).Data();
        var questionId = (await admin.Post("/api/ReviewQuestion", new { nameEn = question }).Data()).One();
        await admin.Put($"/api/ReviewQuestion/Edit/{questionId}", Question(2, questionId)).Data();
        await admin.Post("/api/ReviewAnswer/register", new { reviewQuestionId = questionId, nameAr = "good", nameEn = "good" }).Data();
        var answerId = (await admin.Post("/api/ReviewAnswer", new { reviewQuestionId = questionId }).Data()).One();

        // A band far from any other test's scores, so only it can match.
        var band = Unique("band");
        await admin.Post("/api/ClientReviewFinalResult/register", new { nameAr = band, nameEn = band, isActive = true, scoreFrom = 9001, scoreTo = 9100, color = "red" }).Data();
        var bandId = (await admin.Post("/api/ClientReviewFinalResult", new { nameEn = band }).Data()).One();
        // The band is widened from 9001–9100 to 9001–9200, and the answer value 9150 fits only the
        // widened band.
        await admin.Put($"/api/ClientReviewFinalResult/Edit/{bandId}", new { id = bandId, nameAr = band, nameEn = band, isActive = true, scoreFrom = 9001, scoreTo = 9200, color = "green" }).Data();
        Assert.Contains(bandId, (await admin.Get("/api/ClientReview/ClientReviewLookUp")).GetProperty("clientReviewFinalResult").Ids());
        var action = Unique("call");
        await admin.Post("/api/ClientReviewActionDoing/register", new { nameAr = action, nameEn = action, isActive = true }).Data();
        var actionId = (await admin.Post("/api/ClientReviewActionDoing", new { nameEn = action }).Data()).One();

        var client = Unique("client");
        // The client is registered as an agent through a form, with a random municipal licence
        // number.
        await admin.PostAsync("/api/Agent/Register", FormOf(new { agentName = client, mobile = "0511", cityCode = await program.City(admin), numberMunicipalLicense = Random.Shared.NextInt64(1, long.MaxValue) })).Data();
        var clientId = program.Read(db => db.Set<TbAgent>().Single(a => a.AgentName == client).AgentCode);
        // One review with isCalc set and the answer "9150", which should land in the test's band.
        await admin.Post("/api/ClientReview/register", new { isCalc = true, clientId, clientPrice = 10, clientReviewAnswers = new[] { new { reviewQuestionId = questionId, value = "9150" } } }).Data();
        var row = (await admin.Post("/api/ClientReview", new { clientId }).Data()).EnumerateArray().Single();
        var price = (await admin.Post("/api/ClientReview/GetClientReviewPrice", new { filterValue = client }).Data()).EnumerateArray().Single();
        Assert.Equal((client, "0511"), (price.S("clientName"), price.S("mobile")));
        // The review row shows the band as its start status name and the band's id as its end
        // status.
        Assert.Equal((band, bandId.ToString()), (row.S("startStatusName"), row.S("endStatusId")));
        var answer = row.GetProperty("id").GetInt32();
        // Editing the answer sets the action taken and the end status, which the read-back shows.
        await admin.Post("/api/ClientReview/ClientReviewQuestionEdit", new { id = answer, clientReviewActionDoingId = actionId, endStatusId = bandId, value = "9150" }).Data();
        var read = await admin.Get($"/api/ClientReview/{answer}");
        Assert.Equal((actionId.ToString(), client), (read.S("clientReviewActionDoingId"), read.S("clientName")));

        // The chart window runs from a day before now to a day after, for this question only.
        var chart = await admin.Post("/api/ClientReview/ClientReviewChartCount", new { dateFrom = DateTime.Now.AddDays(-1), dateTo = DateTime.Now.AddDays(1), questionId }).Data();
        // types and typeCounts line up by position, so the band's index in types picks its count,
        // expected to be 1.
        Assert.Equal(1, chart.GetProperty("typeCounts")[chart.GetProperty("types").Ids().ToList().IndexOf(bandId)].GetInt32());

        // An answer that is no number still registers.
        await admin.Post("/api/ClientReview/register", new { isCalc = true, clientId, clientPrice = 10, clientReviewAnswers = new[] { new { reviewQuestionId = questionId, value = "yes" } } }).Data();

        // A user with only leads.view is forbidden to read the review lookup.
        var stranger = await Crm.Admin(program, Unique("user"), "leads.view");
        Assert.Equal(HttpStatusCode.Forbidden, (await stranger.GetAsync("/api/ClientReview/ClientReviewLookUp")).StatusCode);
    }
}

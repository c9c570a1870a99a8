using System.Net.Http.Json;
using System.Text.Json;
using Cyvato.Soldaro.Core.Entities.Sales;
using Xunit;

namespace Cyvato.Soldaro.Tests;

[Collection("program")]
public class VisitTests(ProgramFixture program)
{
    [Fact]
    public async Task Visit_lookups_register_list_edit_drop_down_and_delete()
    {
        var c = await program.ClientAs();
        foreach (var route in new[] { "VisitType", "VisitObjective", "VisitCancelReason", "VisitRescheduleReason" })
        {
            var name = SalesRows.Name(route);
            await c.Post($"/api/{route}/Register", new { nameEn = name, nameAr = name, color = "red", isActive = true }).Data();
            var newest = new { filterType = "Id", sortType = "desc", pageSize = 50 };
            var id = (await c.Post($"/api/{route}", newest).Data()).Find("nameEn", name).GetProperty("id").GetInt32();

            await c.PutAsJsonAsync($"/api/{route}/Edit/{id}", new { id, nameEn = name + "x", nameAr = name, color = "blue", isActive = true }).Data();
            Assert.Equal(name + "x", (await c.GetAsync($"/api/{route}/{id}").Data()).GetProperty("nameEn").GetString());
            Assert.Contains((await c.GetAsync($"/api/{route}/GetDropDown").Data()).EnumerateArray(), l => l.GetProperty("id").GetInt32() == id);

            await c.DeleteAsync($"/api/{route}/{id}").Data();
            Assert.DoesNotContain((await c.Post($"/api/{route}", newest).Data()).EnumerateArray(), l => l.GetProperty("id").GetInt32() == id);
        }
    }

    [Fact]
    public async Task Visit_plan_registers_refuses_overlaps_is_approved_copied_and_counted()
    {
        var c = await program.ClientAs(SalesRows.Name("planner"), "visitPlan.view");
        var admin = await program.ClientAs();
        var plan = await Visits.Plan(program, admin);
        var view = await c.GetAsync($"/api/RepresentativeVisitPlan/{plan.Id}").Data();
        Assert.Equal(plan.Client, view.GetProperty("visits").EnumerateArray().Single().GetProperty("clientId").GetInt32());

        var overlap = await admin.Post("/api/RepresentativeVisitPlan/Register", new { name = "again", dateFrom = plan.From.AddDays(1), dateTo = plan.From.AddDays(9), salesPersonId = plan.Rep }).Json();
        Assert.False(overlap.GetProperty("success").GetBoolean());

        await c.Post("/api/RepresentativeVisitPlan/ChangeStatus", new { id = plan.Id, status = 20 }).Data();
        var listed = (await c.Post("/api/RepresentativeVisitPlan", new { salesPersonId = plan.Rep }).Data()).EnumerateArray().Single();
        Assert.Equal((20, 1), (listed.GetProperty("status").GetInt32(), listed.GetProperty("visitsCount").GetInt32()));
        Assert.True((await c.GetAsync("/api/RepresentativeVisitPlan/GetPLanStatusCount").Data()).GetProperty("approvedCount").GetInt32() >= 1);

        var copy = (await c.Post("/api/RepresentativeVisitPlan/CopyPlan", new { id = plan.Id, name = "next", dateFrom = plan.From.AddMonths(1), dateTo = plan.From.AddMonths(1).AddDays(6) }).Data()).GetInt32();
        var copied = program.Read(db => db.Set<RepresentativeVisitPlanDetail>().Single(v => v.RepresentativeVisitPlanMasterId == copy));
        Assert.Equal((plan.From.AddMonths(1), VisitStatus.Schedule), (copied.Date, copied.Status));
        Assert.False((await c.Post("/api/RepresentativeVisitPlan/CopyPlan", new { id = plan.Id, name = "x", dateFrom = plan.From, dateTo = plan.From }).Json()).GetProperty("success").GetBoolean());
        Assert.Equal(2, (await c.GetAsync($"/api/RepresentativeVisitPlan/GetVisitDashboardCountsAsync/{plan.Rep}").Data()).GetProperty("scheduled").GetInt32());

        await c.PutAsJsonAsync($"/api/RepresentativeVisitPlan/Edit/{copy}", new { id = copy, name = "renamed", dateFrom = plan.From.AddMonths(1), dateTo = plan.From.AddMonths(1).AddDays(6), salesPersonId = plan.Rep }).Data();
        Assert.Equal("renamed", program.Read(db => db.Set<RepresentativeVisitPlanMaster>().Single(p => p.Id == copy).Name));
        Assert.Contains((await c.GetAsync("/api/RepresentativeVisitPlan/GetLookups").Data()).GetProperty("salesReps").EnumerateArray(), r => r.GetProperty("id").GetInt32() == plan.Rep);
        await c.DeleteAsync($"/api/RepresentativeVisitPlan/{copy}").Data();
        await c.Post("/api/RepresentativeVisitPlan/DeleteRange", new[] { plan.Id }).Data();
        Assert.Empty((await c.Post("/api/RepresentativeVisitPlan", new { salesPersonId = plan.Rep }).Data()).EnumerateArray());
    }

    [Fact]
    public async Task Visits_are_spread_over_the_days_by_the_daily_count()
    {
        var c = await program.ClientAs();
        var city = await program.City(c);
        var clients = new[] { (await program.Client(c, city)).Id, (await program.Client(c, city)).Id, (await program.Client(c, city)).Id };
        var result = await c.Post("/api/RepresentativeVisitPlan/CalculateVisits", new { clientIds = clients, dateFrom = DateTime.Today, dateTo = DateTime.Today.AddDays(1), totalVisitDaily = 2, visitTypeId = 1 }).Json();
        var visits = result.GetProperty("visits").EnumerateArray().ToList();
        Assert.Equal(4, result.GetProperty("totalVisits").GetInt32());
        Assert.Equal(new[] { 0, 0, 1, 1 }, visits.Select(v => (v.GetProperty("date").GetDateTime() - DateTime.Today).Days));
        Assert.Equal(visits[0].GetProperty("clientId").GetInt32(), visits[3].GetProperty("clientId").GetInt32());
        Assert.Equal(3, visits.Take(3).Select(v => v.GetProperty("clientId").GetInt32()).Distinct().Count());
    }

    [Fact]
    public async Task Visit_is_added_only_to_an_approved_plan_on_a_free_day_and_reads_back()
    {
        var admin = await program.ClientAs();
        var plan = await Visits.Plan(program, admin);
        var c = await program.ClientAs(SalesRows.Name("rep"), "visits.view,visits.viewByAssign", new { type = "SalesPerson", employeeId = plan.Rep });
        object Visit(int day) => new { clientId = plan.Client, date = plan.From.AddDays(day), visitTypeId = plan.Type, representativeVisitPlanMasterId = plan.Id, sort = 2, salesPersonNote = "n", note = "n", visitObjectivePlans = new[] { new { visitObjectiveId = plan.Objective } } };

        Assert.False((await c.Post("/api/RepresentativeVisitPlanDetail/Register", Visit(2)).Json()).GetProperty("success").GetBoolean());
        await admin.Post("/api/RepresentativeVisitPlan/ChangeStatus", new { id = plan.Id, status = 20 }).Data();
        Assert.False((await c.Post("/api/RepresentativeVisitPlanDetail/Register", Visit(0)).Json()).GetProperty("success").GetBoolean());
        var id = (await c.Post("/api/RepresentativeVisitPlanDetail/Register", Visit(2)).Data()).GetInt32();

        var read = await c.GetAsync($"/api/RepresentativeVisitPlanDetail/{id}").Data();
        Assert.Equal((plan.Client, 10), (read.GetProperty("clientId").GetInt32(), read.GetProperty("status").GetInt32()));
        Assert.Equal(plan.Objective, read.GetProperty("visitObjectivePlans").EnumerateArray().Single().GetInt32());
        Assert.Equal(plan.Id, (await c.GetAsync($"/api/RepresentativeVisitPlanDetail/GetVisitView/{id}").Data()).GetProperty("representativeVisitPlanMasterId").GetInt32());
        var report = await c.GetAsync($"/api/RepresentativeVisitPlanDetail/VisitReport/{id}").Data();
        Assert.Equal((0, 0), (report.GetProperty("visit").GetProperty("ordersCount").GetInt32(), report.GetProperty("actions").GetProperty("ordersCount").GetInt32()));

        Assert.Equal(2, (await c.Post("/api/RepresentativeVisitPlanDetail", new { clientId = plan.Client }).Data()).GetArrayLength());
        Assert.Equal(2, (await c.Post("/api/RepresentativeVisitPlanDetail/GetVisitDetailsAsync", new { clientId = plan.Client }).Data()).GetArrayLength());
        Assert.Equal(2, (await c.GetAsync("/api/RepresentativeVisitPlanDetail/GetVisitCount").Data()).GetProperty("total").GetInt32());
        var details = await c.Post("/api/RepresentativeVisitPlanDetail/GetAssignedSalesisitsDetails", new { clientName = plan.ClientName }).Data();
        Assert.Equal(2, details.GetArrayLength());

        await c.PutAsync($"/api/RepresentativeVisitPlanDetail/SetPositiveVisit/{id}", null).Data();
        Assert.Equal(TypeStatusVisit.Positive, program.Read(db => db.Set<RepresentativeVisitPlanDetail>().Single(v => v.Id == id).Type));
        await c.PutAsJsonAsync($"/api/RepresentativeVisitPlanDetail/Edit/{id}", new { id, clientId = plan.Client, date = plan.From.AddDays(3), visitTypeId = plan.Type, representativeVisitPlanMasterId = plan.Id, salesPersonNote = "moved", visitObjectivePlans = new[] { new { visitObjectiveId = plan.Objective } } }).Data();
        Assert.Equal(plan.From.AddDays(3), program.Read(db => db.Set<RepresentativeVisitPlanDetail>().Single(v => v.Id == id).Date));
    }

    [Fact]
    public async Task Visit_status_cancel_and_reschedule_keep_their_reasons_and_stop_at_a_completed_visit()
    {
        var admin = await program.ClientAs();
        var plan = await Visits.Plan(program, admin, visits: 3);
        var (first, second, third) = program.Read(db =>
        {
            var ids = db.Set<RepresentativeVisitPlanDetail>().Where(v => v.RepresentativeVisitPlanMasterId == plan.Id).OrderBy(v => v.Date).Select(v => v.Id).ToList();
            return (ids[0], ids[1], ids[2]);
        });
        var (cancel, reschedule) = (await Visits.Lookup(program, admin, "VisitCancelReason"), await Visits.Lookup(program, admin, "VisitRescheduleReason"));

        await admin.PutAsJsonAsync("/api/RepresentativeVisitPlanDetail/UpdateVisitStatus", new { id = first, status = 30, note = "done" }).Data();
        Assert.False((await admin.PutAsJsonAsync("/api/RepresentativeVisitPlanDetail/CancelVisit", new { id = first, cancelReasonId = cancel }).Json()).GetProperty("success").GetBoolean());
        Assert.False((await admin.PutAsJsonAsync("/api/RepresentativeVisitPlanDetail/UpdateVisitStatus", new { id = first, status = 20 }).Json()).GetProperty("success").GetBoolean());

        await admin.PutAsJsonAsync("/api/RepresentativeVisitPlanDetail/CancelVisit", new { id = second, cancelReasonId = cancel, note = "closed" }).Data();
        await admin.PutAsJsonAsync("/api/RepresentativeVisitPlanDetail/ReschadualVisit", new { id = third, reschadualReasonId = reschedule, date = plan.From.AddDays(6), note = "later" }).Data();
        await admin.PutAsJsonAsync("/api/RepresentativeVisitPlanDetail/UpdateVisitStatus", new { id = third, status = 100, note = "late" }).Data();

        var rows = program.Read(db => db.Set<RepresentativeVisitPlanDetail>().Where(v => v.RepresentativeVisitPlanMasterId == plan.Id).ToDictionary(v => v.Id));
        Assert.Equal((VisitStatus.Complete, "done"), (rows[first].Status, rows[first].SalesPersonNote));
        Assert.Equal((VisitStatus.Cancel, cancel, "closed"), (rows[second].Status, rows[second].VisitCancelReasonId!.Value, rows[second].CancelReasonNote));
        Assert.Equal((VisitStatus.Delay, reschedule, plan.From.AddDays(6)), (rows[third].Status, rows[third].VisitRescheduleReasonId!.Value, rows[third].Date));
        var names = await admin.GetAsync($"/api/RepresentativeVisitPlanDetail/{second}").Data();
        Assert.False(string.IsNullOrEmpty(names.GetProperty("visitCancelReasonNameEn").GetString()));
    }

    [Fact]
    public async Task Visit_comments_pictures_and_categories_are_added_changed_and_removed()
    {
        var admin = await program.ClientAs();
        var plan = await Visits.Plan(program, admin);
        var visit = program.Read(db => db.Set<RepresentativeVisitPlanDetail>().Single(v => v.RepresentativeVisitPlanMasterId == plan.Id).Id);

        await admin.Post("/api/RepresentativeVisitPlanDetail/AddVisitComment", new { visitId = visit, message = "hello" }).Data();
        var comment = (await admin.GetAsync($"/api/RepresentativeVisitPlanDetail/{visit}").Data()).GetProperty("visitComments").EnumerateArray().Single().GetProperty("id").GetInt32();
        await admin.PutAsJsonAsync("/api/RepresentativeVisitPlanDetail/UpdateVisitComment", new { id = comment, message = "changed" }).Data();
        Assert.Equal("changed", program.Read(db => db.Set<VisitComment>().Single(m => m.Id == comment).Message));
        await admin.DeleteAsync($"/api/RepresentativeVisitPlanDetail/DeleteVisitComment/{comment}").Data();
        Assert.True(program.Read(db => db.Set<VisitComment>().Single(m => m.Id == comment).IsDeleted));

        var form = SalesRows.Form(("VisitId", $"{visit}"));
        form.Add(new ByteArrayContent(new byte[] { 0x89, 0x50, 0x4E, 0x47 }), "File", "shelf.png");
        var path = (await admin.PostAsync("/api/RepresentativeVisitPlanDetail/AddVisitFile", form).Data()).GetString();
        Assert.Equal(path, (await admin.GetAsync($"/api/RepresentativeVisitPlanDetail/GetVisitPath/{visit}").Data()).GetString());
        await admin.DeleteAsync($"/api/RepresentativeVisitPlanDetail/DeleteImaegById/{visit}").Data();
        Assert.Null(program.Read(db => db.Set<RepresentativeVisitPlanDetail>().Single(v => v.Id == visit).Path));

        var category = SalesRows.Name("shelf");
        await admin.PostAsync("/api/ServiceCategory/Register", SalesRows.Form(("ServiceCategoryName", category), ("IsItemStore", "true"), ("IsActive", "true"))).Data();
        var categoryId = program.Read(db => db.TbServiceCategories.Single(x => x.ServiceCategoryName == category).ServiceCategoryCode);
        Assert.Contains((await admin.GetAsync("/api/VisitCategory/GetSeviceCategory").Data()).EnumerateArray(), s => s.GetProperty("id").GetInt32() == categoryId);
        await admin.PostAsync("/api/VisitCategory/Register", SalesRows.Form(("[0].Id", "0"), ("[0].VisitId", $"{visit}"), ("[0].ServiceCategoryId", $"{categoryId}"), ("[0].Quantity", "4"))).Data();
        var shown = (await admin.GetAsync($"/api/VisitCategory/GetBySevice/{visit}").Data()).EnumerateArray().Single();
        Assert.Equal(category, shown.GetProperty("categoryName").GetString());
        Assert.Equal(4, (await admin.GetAsync($"/api/VisitCategory/{visit}").Data()).GetProperty("quantity").GetInt32());
        await admin.DeleteAsync($"/api/VisitCategory/{shown.GetProperty("id").GetInt32()}").Data();
        Assert.Empty((await admin.GetAsync($"/api/VisitCategory/GetBySevice/{visit}").Data()).EnumerateArray());

        await admin.DeleteAsync($"/api/RepresentativeVisitPlanDetail/Delete/{visit}").Data();
        Assert.True(program.Read(db => db.Set<RepresentativeVisitPlanDetail>().Single(v => v.Id == visit).IsDeleted));
    }
}

public record Plan(int Id, int Rep, int Client, string ClientName, int Type, int Objective, DateTime From);

public static class Visits
{
    public static async Task<int> Lookup(ProgramFixture p, HttpClient c, string route)
    {
        var name = SalesRows.Name(route);
        await c.Post($"/api/{route}/Register", new { nameEn = name, nameAr = name, color = "red", isActive = true }).Data();
        return (await c.Post($"/api/{route}", new { filterType = "Id", sortType = "desc", pageSize = 50 }).Data()).Find("nameEn", name).GetProperty("id").GetInt32();
    }

    /// <summary>A draft week plan of a new sales person with one visit a day to a new client.</summary>
    public static async Task<Plan> Plan(ProgramFixture p, HttpClient c, int visits = 1)
    {
        var (rep, client) = (await p.Employee(c), await p.Client(c));
        var (type, objective) = (await Lookup(p, c, "VisitType"), await Lookup(p, c, "VisitObjective"));
        var from = DateTime.Today.AddDays(7);
        var id = (await c.Post("/api/RepresentativeVisitPlan/Register", new
        {
            name = SalesRows.Name("plan"), dateFrom = from, dateTo = from.AddDays(6), salesPersonId = rep, totalVisitDaily = 1,
            visits = Enumerable.Range(0, visits).Select(day => new { clientId = client.Id, date = from.AddDays(day), visitTypeId = type, status = 10, sort = day + 1, salesPersonNote = "", note = "", visitObjectivePlans = new[] { new { visitObjectiveId = objective } } }),
        }).Data()).GetInt32();
        return new Plan(id, rep, client.Id, client.Name, type, objective, from);
    }
}

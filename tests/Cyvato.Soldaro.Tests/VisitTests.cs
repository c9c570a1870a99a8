/*
 * Exercises the sales visit routes end to end: the four visit lookups; visit plans with their
 * approval, copying and counts; the spreading of visits over days; and single visits with their
 * status changes, comments, picture and categories. Visits.Plan builds each test's plan for a new
 * sales person and a new client. Visits.Lookup registers a lookup and finds its id in the newest
 * page of the list. Visit and VisitsOf read details straight from the database, so tests can check
 * stored fields such as notes, reasons and IsDeleted. A plan starts as a draft, and a visit can
 * only be added once ChangeStatus has set it to 20.
 */
using System.Net.Http.Json;
using Cyvato.Soldaro.Core.Entities.Sales;
using Xunit;

namespace Cyvato.Soldaro.Tests;

[Collection("program")]
public class VisitTests(ProgramFixture program)
{
    RepresentativeVisitPlanDetail Visit(int id) => program.Read(db => db.Set<RepresentativeVisitPlanDetail>().Single(v => v.Id == id));
    /// <summary>
    /// VisitsOf orders by date, so with Plan's visits on consecutive days, index 0 is the first
    /// day, index 1 the second, and so on.
    /// </summary>
    List<int> VisitsOf(int plan) => program.Read(db => db.Set<RepresentativeVisitPlanDetail>().Where(v => v.RepresentativeVisitPlanMasterId == plan).OrderBy(v => v.Date).Select(v => v.Id).ToList());

    [Fact]
    public async Task Visit_lookups_register_list_edit_drop_down_and_delete()
    {
        var c = await program.ClientAs();
        // Each lookup goes through the same cycle: register, edit, read, drop-down, delete, list.
        foreach (var route in new[] { "VisitType", "VisitObjective", "VisitCancelReason", "VisitRescheduleReason" })
        {
            var id = await Visits.Lookup(c, route);
            await c.Put($"/api/{route}/Edit/{id}", new { id, nameEn = "renamed", nameAr = "ar", isActive = true }).Data();
            Assert.Equal("renamed", (await c.Get($"/api/{route}/{id}")).S("nameEn"));
            // The drop-down gives the Arabic text as name for the two reason lookups but as nameAr
            // for the others, so the edited "ar" is looked up under the field each route uses.
            Assert.Equal("ar", (await c.Get($"/api/{route}/GetDropDown")).Find("id", id).S(route.EndsWith("Reason") ? "name" : "nameAr"));
            await c.Del($"/api/{route}/{id}");
            // After the delete, the id is missing from the first page of the newest-first list,
            // where a fresh lookup would otherwise appear.
            Assert.False((await c.Ok($"/api/{route}", Visits.Newest)).Has(id));
        }
    }

    [Fact]
    public async Task Visit_plan_registers_refuses_overlaps_is_approved_copied_and_counted()
    {
        // The planner has only visitPlan.view yet reads, approves, copies, edits and deletes the
        // plan below; the admin builds the plan first.
        var c = await program.ClientAs(Unique("planner"), "visitPlan.view");
        var admin = await program.ClientAs();
        var plan = await Visits.Plan(program, admin);
        Assert.Equal(plan.Client, (await c.Get($"/api/RepresentativeVisitPlan/{plan.Id}")).GetProperty("visits").Rows().Single().I("clientId"));
        // A second plan for the same sales person over days 1 to 9 overlaps the draft's days 0 to
        // 6 and is refused.
        await admin.Post("/api/RepresentativeVisitPlan/Register", new { name = "again", dateFrom = plan.From.AddDays(1), dateTo = plan.From.AddDays(9), salesPersonId = plan.Rep }).Refused();

        // Status 20 approves the plan. GetPLanStatusCount is only required to be at least 1, as
        // approved plans of other tests may also be counted.
        await c.Ok("/api/RepresentativeVisitPlan/ChangeStatus", new { id = plan.Id, status = 20 });
        var listed = (await c.Ok("/api/RepresentativeVisitPlan", new { salesPersonId = plan.Rep })).Rows().Single();
        Assert.Equal((20, 1), (listed.I("status"), listed.I("visitsCount")));
        Assert.True((await c.Get("/api/RepresentativeVisitPlan/GetPLanStatusCount")).I("approvedCount") >= 1);

        // A copy moves each visit as far as the new plan starts after the old, as a scheduled visit of a draft plan; it must not overlap either.
        var next = plan.From.AddDays(40);
        // The copy starts 40 days after the original, so its single visit on day 0 moves 40 days
        // to next and comes back as Schedule.
        var copy = (await c.Ok("/api/RepresentativeVisitPlan/CopyPlan", new { id = plan.Id, name = "next", dateFrom = next, dateTo = next.AddDays(6) })).Id();
        Assert.Equal((next, VisitStatus.Schedule), (Visit(VisitsOf(copy).Single()).Date, Visit(VisitsOf(copy).Single()).Status));
        // Copying onto the original's own start day overlaps it and is refused.
        await c.Post("/api/RepresentativeVisitPlan/CopyPlan", new { id = plan.Id, name = "x", dateFrom = plan.From, dateTo = plan.From }).Refused();
        // The sales person's dashboard now counts two scheduled visits: the original's and the
        // copy's.
        Assert.Equal(2, (await c.Get($"/api/RepresentativeVisitPlan/GetVisitDashboardCountsAsync/{plan.Rep}")).I("scheduled"));

        await c.Put($"/api/RepresentativeVisitPlan/Edit/{copy}", new { id = copy, name = "renamed", dateFrom = next, dateTo = next.AddDays(6), salesPersonId = plan.Rep }).Data();
        Assert.Equal("renamed", program.Read(db => db.Set<RepresentativeVisitPlanMaster>().Single(p => p.Id == copy).Name));
        // DeleteRange takes a bare array of plan ids and removes both, leaving the sales person
        // with no plans listed.
        await c.Ok("/api/RepresentativeVisitPlan/DeleteRange", new[] { plan.Id, copy });
        Assert.Empty((await c.Ok("/api/RepresentativeVisitPlan", new { salesPersonId = plan.Rep })).Rows());
    }

    [Fact]
    public async Task Visits_are_spread_over_the_days_by_the_daily_count()
    {
        var c = await program.ClientAs();
        var city = await program.City(c);
        var clients = new[] { (await program.Client(c, city)).Id, (await program.Client(c, city)).Id, (await program.Client(c, city)).Id };
        // Three clients over two days at two visits a day give four slots, on days 0, 0, 1 and 1.
        // The clients are taken in turn, so the fourth slot goes back to the first client.
        var result = await c.Post("/api/RepresentativeVisitPlan/CalculateVisits", new { clientIds = clients, dateFrom = DateTime.Today, dateTo = DateTime.Today.AddDays(1), totalVisitDaily = 2, visitTypeId = 1 }).Json();
        var visits = result.GetProperty("visits").Rows();
        Assert.Equal(new[] { 0, 0, 1, 1 }, visits.Select(v => (v.GetProperty("date").GetDateTime() - DateTime.Today).Days));
        Assert.Equal(3, visits.Take(3).Select(v => v.I("clientId")).Distinct().Count());
        Assert.Equal(visits[0].I("clientId"), visits[3].I("clientId"));
    }

    [Fact]
    public async Task Visit_is_added_only_to_an_approved_plan_on_a_free_day_and_reads_back()
    {
        var admin = await program.ClientAs();
        var plan = await Visits.Plan(program, admin);
        // This user sees visits assigned to them and, through employeeId, is the plan's own sales
        // person.
        var c = await program.ClientAs(Unique("rep"), "visits.view,visits.viewByAssign", new { type = "SalesPerson", employeeId = plan.Rep });
        // Body builds a visit on a day offset of the plan, with the plan's client, type and
        // objective; passing id makes it an edit body.
        object Body(int day, int? id = null) => new { id, clientId = plan.Client, date = plan.From.AddDays(day), visitTypeId = plan.Type, representativeVisitPlanMasterId = plan.Id, salesPersonNote = "n", visitObjectivePlans = new[] { new { visitObjectiveId = plan.Objective } } };

        // Adding to a draft plan is refused. After approval, day 0 is still refused because the
        // plan already has its visit that day, while day 2 is free.
        await c.Post("/api/RepresentativeVisitPlanDetail/Register", Body(2)).Refused();
        await admin.Ok("/api/RepresentativeVisitPlan/ChangeStatus", new { id = plan.Id, status = 20 });
        await c.Post("/api/RepresentativeVisitPlanDetail/Register", Body(0)).Refused();
        var id = (await c.Ok("/api/RepresentativeVisitPlanDetail/Register", Body(2))).Id();

        var read = await c.Get($"/api/RepresentativeVisitPlanDetail/{id}");
        // The new visit reads back with status 10, and its one objective comes back as a bare
        // number.
        Assert.Equal((plan.Client, 10, plan.Objective), (read.I("clientId"), read.I("status"), read.GetProperty("visitObjectivePlans").Rows().Single().GetInt32()));
        Assert.Equal(plan.Id, (await c.Get($"/api/RepresentativeVisitPlanDetail/GetVisitView/{id}")).I("representativeVisitPlanMasterId"));
        var report = await c.Get($"/api/RepresentativeVisitPlanDetail/VisitReport/{id}");
        Assert.Equal((0, 0), (report.GetProperty("visit").I("ordersCount"), report.GetProperty("actions").I("ordersCount")));
        // The client now has two visits, the plan's and the new one, in the list, in the count and
        // in the assigned list filtered by client name.
        Assert.Equal(2, (await c.Ok("/api/RepresentativeVisitPlanDetail", new { clientId = plan.Client })).GetArrayLength());
        Assert.Equal(2, (await c.Get("/api/RepresentativeVisitPlanDetail/GetVisitCount")).I("total"));
        Assert.Equal(2, (await c.Ok("/api/RepresentativeVisitPlanDetail/GetAssignedSalesisitsDetails", new { clientName = plan.ClientName })).GetArrayLength());

        // SetPositiveVisit marks the visit's Type as Positive. The edit body with the id then
        // moves the visit from day 2 to day 3.
        await c.Put($"/api/RepresentativeVisitPlanDetail/SetPositiveVisit/{id}").Data();
        Assert.Equal(TypeStatusVisit.Positive, Visit(id).Type);
        await c.Put($"/api/RepresentativeVisitPlanDetail/Edit/{id}", Body(3, id)).Data();
        Assert.Equal(plan.From.AddDays(3), Visit(id).Date);

        // A user who sees the visits they made sees the one they add.
        var creator = await program.ClientAs(Unique("rep"), "visits.view,visits.viewByCreate", new { type = "SalesPerson", employeeId = plan.Rep });
        await creator.Ok("/api/RepresentativeVisitPlanDetail/Register", Body(4));
        // The creator's count is 1: only its own day-4 visit, not the plan's visit or the one the
        // assigned user added.
        Assert.Equal(1, (await creator.Get("/api/RepresentativeVisitPlanDetail/GetVisitCount")).I("total"));
    }

    [Fact]
    public async Task Visit_status_cancel_and_reschedule_keep_their_reasons_and_stop_at_a_completed_visit()
    {
        var c = await program.ClientAs();
        var plan = await Visits.Plan(program, c, visits: 3);
        // The three plan visits on days 0, 1 and 2 become, in date order, the completed, the
        // cancelled and the rescheduled one.
        var (done, cancelled, moved) = (VisitsOf(plan.Id)[0], VisitsOf(plan.Id)[1], VisitsOf(plan.Id)[2]);
        var (cancel, reschedule) = (await Visits.Lookup(c, "VisitCancelReason"), await Visits.Lookup(c, "VisitRescheduleReason"));
        const string detail = "/api/RepresentativeVisitPlanDetail/";

        // Status 30 completes the visit and stores the note as SalesPersonNote. A completed visit
        // then refuses both cancelling and a new status.
        await c.Put(detail + "UpdateVisitStatus", new { id = done, status = 30, note = "done" }).Data();
        await c.PutAsJsonAsync(detail + "CancelVisit", new { id = done, cancelReasonId = cancel }).Refused();
        await c.PutAsJsonAsync(detail + "UpdateVisitStatus", new { id = done, status = 20 }).Refused();
        // Cancelling sets Cancel and keeps the reason id and the note as CancelReasonNote.
        await c.Put(detail + "CancelVisit", new { id = cancelled, cancelReasonId = cancel, note = "closed" }).Data();
        // Rescheduling moves the date to day 6, keeps the reason and sets Delay. The later status
        // 100 is answered as success, yet the visit is still expected as Delay.
        await c.Put(detail + "ReschadualVisit", new { id = moved, reschadualReasonId = reschedule, date = plan.From.AddDays(6), note = "later" }).Data();
        await c.Put(detail + "UpdateVisitStatus", new { id = moved, status = 100 }).Data();

        Assert.Equal((VisitStatus.Complete, "done"), (Visit(done).Status, Visit(done).SalesPersonNote));
        Assert.Equal((VisitStatus.Cancel, cancel, "closed"), (Visit(cancelled).Status, Visit(cancelled).VisitCancelReasonId!.Value, Visit(cancelled).CancelReasonNote));
        Assert.Equal((VisitStatus.Delay, reschedule, plan.From.AddDays(6)), (Visit(moved).Status, Visit(moved).VisitRescheduleReasonId!.Value, Visit(moved).Date));
        // The read names the cancel reason by its English name, which Lookup built from the route
        // name.
        Assert.StartsWith("VisitCancelReason-", (await c.Get(detail + cancelled)).S("visitCancelReasonNameEn"));
    }

    [Fact]
    public async Task Visit_comments_pictures_and_categories_are_added_changed_and_removed()
    {
        var c = await program.ClientAs();
        var plan = await Visits.Plan(program, c);
        var visit = VisitsOf(plan.Id).Single();
        const string detail = "/api/RepresentativeVisitPlanDetail/";
        // A comment of the plan's own sales person is the main one.
        var rep = await program.ClientAs(Unique("rep"), "", new { type = "SalesPerson", employeeId = plan.Rep });
        await rep.Ok(detail + "AddVisitComment", new { visitId = visit, message = "mine" });
        await c.Ok(detail + "AddVisitComment", new { visitId = visit, message = "hello" });
        // Comments are keyed by message, so the two can be told apart whatever order they come in.
        var comments = (await c.Get(detail + visit)).GetProperty("visitComments").Rows().ToDictionary(m => m.S("message")!);
        Assert.Equal((true, false), (comments["mine"].GetProperty("isMain").GetBoolean(), comments["hello"].GetProperty("isMain").GetBoolean()));
        var comment = comments["hello"].Id();
        // Updating and then deleting the comment leaves its row with the changed message and
        // IsDeleted set.
        await c.Put(detail + "UpdateVisitComment", new { id = comment, message = "changed" }).Data();
        await c.Del(detail + $"DeleteVisitComment/{comment}");
        var saved = program.Read(db => db.Set<VisitComment>().Single(m => m.Id == comment));
        Assert.Equal(("changed", true), (saved.Message, saved.IsDeleted));

        // The picture goes as a multipart form with VisitId and a File part. The answer is the
        // stored path, which GetVisitPath returns for the visit.
        var form = Form(("VisitId", $"{visit}"));
        form.Add(new ByteArrayContent(new byte[] { 0x89, 0x50, 0x4E, 0x47 }), "File", "shelf.png");
        var path = (await c.PostAsync(detail + "AddVisitFile", form).Data()).GetString();
        Assert.Equal(path, (await c.Get(detail + $"GetVisitPath/{visit}")).GetString());
        // DeleteImaegById takes the visit's id, not a file id, and clears the visit's Path.
        await c.Del(detail + $"DeleteImaegById/{visit}");
        Assert.Null(Visit(visit).Path);

        var category = await program.Category(c);
        Assert.True((await c.Get("/api/VisitCategory/GetSeviceCategory")).Has(category));
        // The indexed field names bind to a list of one visit category. Id 0 makes it a new row
        // for the visit, with quantity 4.
        await c.PostAsync("/api/VisitCategory/Register", Form(("[0].Id", "0"), ("[0].VisitId", $"{visit}"), ("[0].ServiceCategoryId", $"{category}"), ("[0].Quantity", "4"))).Data();
        var shown = (await c.Get($"/api/VisitCategory/GetBySevice/{visit}")).Rows().Single();
        Assert.Equal((category, 4), (shown.I("serviceCategoryId"), (await c.Get($"/api/VisitCategory/{visit}")).I("quantity")));
        // The category row is deleted by its own id from GetBySevice, after which the visit has
        // none.
        await c.Del($"/api/VisitCategory/{shown.Id()}");
        Assert.Empty((await c.Get($"/api/VisitCategory/GetBySevice/{visit}")).Rows());

        // Deleting the visit keeps its row with IsDeleted set.
        await c.Del(detail + $"Delete/{visit}");
        Assert.True(Visit(visit).IsDeleted);
    }
}

/// <summary>
/// Carries what visit tests need to build bodies: the plan id, the sales person's employee id, the
/// client and its name, the visit type, the objective and the plan's first day.
/// </summary>
public record Plan(int Id, int Rep, int Client, string ClientName, int Type, int Objective, DateTime From);

public static class Visits
{
    /// <summary>
    /// Asks for the first 50 rows sorted by Id descending, so a lookup registered just before is on
    /// that page.
    /// </summary>
    public static readonly object Newest = new { filterType = "Id", sortType = "desc", pageSize = 50 };

    /// <summary>
    /// Registers a lookup under a unique name made from the route and finds its id by that English
    /// name in the newest page.
    /// </summary>
    public static async Task<int> Lookup(HttpClient c, string route)
    {
        var name = Unique(route);
        await c.Ok($"/api/{route}/Register", new { nameEn = name, nameAr = name, isActive = true });
        return (await c.Ok($"/api/{route}", Newest)).Find("nameEn", name).Id();
    }

    /// <summary>A draft week plan, a week ahead, of a new sales person with one visit a day to a new client.</summary>
    public static async Task<Plan> Plan(ProgramFixture p, HttpClient c, int visits = 1)
    {
        // Each plan gets a new employee as sales person and a new client, so plans of different
        // tests never share a sales person's dates.
        var (rep, client) = (await p.Employee(c), await p.Client(c));
        var (type, objective, from) = (await Lookup(c, "VisitType"), await Lookup(c, "VisitObjective"), DateTime.Today.AddDays(7));
        // The plan spans seven days from a week ahead. Each visit is placed one per day from the
        // first day, with status 10, sort order day + 1 and one objective.
        var id = (await c.Ok("/api/RepresentativeVisitPlan/Register", new
        {
            name = Unique("plan"), dateFrom = from, dateTo = from.AddDays(6), salesPersonId = rep, totalVisitDaily = 1,
            visits = Enumerable.Range(0, visits).Select(day => new { clientId = client.Id, date = from.AddDays(day), visitTypeId = type, status = 10, sort = day + 1, salesPersonNote = "", visitObjectivePlans = new[] { new { visitObjectiveId = objective } } }),
        })).Id();
        return new Plan(id, rep, client.Id, client.Name, type, objective, from);
    }
}

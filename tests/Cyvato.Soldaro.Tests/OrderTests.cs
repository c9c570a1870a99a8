/*
 * Walks service orders through the API. Orders are registered and edited from multipart forms,
 * moved through confirm, assign, cancel and reopen, invoiced, and read back in lists, grids,
 * reports and landing routes. OrderRows makes the supporting rows through the same routes and
 * reads their codes back by name, and Place bundles them. Most tests begin with Start, register an
 * order with Order and finish it with Invoice. The asserted prices follow OrderForm's line of 100
 * × 2 with 15% tax, so 230 gross.
 */
using System.Globalization;
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Cyvato.Soldaro.Core.Entities.Order;
using Xunit;
using static Cyvato.Soldaro.Tests.OrderRows;

namespace Cyvato.Soldaro.Tests;

/// <summary>Orders: register, edit, desk workflow, booking grid, pending requests, invoices, assignments, reports, evaluations, expenses, landing pages.</summary>
[Collection("program")]
public class OrderTests(ProgramFixture program)
{
    /// <summary>
    /// Local date. Orders dated today come out confirmed and assigned in the first test, while
    /// later dates in the landing test do not.
    /// </summary>
    private static readonly DateTime Today = DateTime.Now.Date;

    /// <summary>
    /// Gives a signed-in admin client, a fresh Place and a client agent of its city.
    /// </summary>
    private async Task<(HttpClient, OrderRows, Place, int Agent)> Start()
    {
        var client = await program.ClientAs();
        var rows = new OrderRows(program, client);
        var p = await rows.Place();
        return (client, rows, p, await rows.Agent(p.City));
    }

    /// <summary>
    /// Reads the order row afresh on every call, so each assertion sees the state after the
    /// preceding route.
    /// </summary>
    private TbOrder Order(int code) => program.Read(db => db.TbOrders.Single(o => o.OrderCode == code));

    /// <summary>
    /// Registered for today, the order is confirmed and assigned with the given agent and city. The
    /// form's "null" notes text is stored as empty.
    /// </summary>
    [Fact]
    public async Task Order_for_today_is_confirmed_assigned_priced_by_quantity_and_read_back_for_editing()
    {
        var (client, rows, p, agent) = await Start();
        var code = await rows.Order(p, agent, Today);

        Assert.Equal((true, true, agent, p.City, ""), (Order(code).IsConfirmed, Order(code).IsAssign, Order(code).AgentCode, Order(code).CityCode, Order(code).Notes));
        // The stored service price is the line total, 100 × 2 = 200, while GetById gives back the
        // unit price 100 for editing.
        Assert.Equal(200m, program.Read(db => db.TbOrderServices.Single(s => s.OrderCode == code).Price));
        var edit = await client.GetAsync($"/api/Order/GetById/{code}").Data();
        Assert.Equal(100m, edit.GetProperty("orderServices").Items().Single().GetProperty("price").GetDecimal());
        Assert.Equal((p.Category, agent), (edit.GetProperty("serviceCategoryCode")[0].GetInt32(), edit.GetProperty("agent").GetProperty("agentCode").GetInt32()));
        // Registration also links the order location to an agent location.
        Assert.NotNull(program.Read(db => db.TbOrderLocations.Single(l => l.OrderCode == code).AgentLocationId));
        Assert.Equal("admin", (await client.GetAsync($"/api/Order/GetOrderTimeLine/{code}").Data()).GetProperty("createdBy").GetString());
        Assert.Equal(p.Service, (await client.GetAsync($"/api/Order/GetOrderDetails/{code}").Data()).GetProperty("tbOrderServices")[0].GetProperty("serviceCode").GetInt32());
        var name = program.Read(db => db.TbAgents.Single(a => a.AgentCode == agent).AgentName);
        Assert.Equal(name, Item(await client.Post("/api/Order/GetOrdersByReview", new { pageSize = 1000 }).Data(), "orderCode", code).GetProperty("agentName").GetString());
        // Read with Json, which gives the whole answer, so teamStatusList sits at its top level.
        var day = await client.GetAsync($"/api/Order/GetCityWithOrdersAndTeams/{Today:yyyy-MM-dd}").Json();
        Assert.Contains(day.GetProperty("teamStatusList").Items(), t => t.GetProperty("isFound").GetBoolean());
    }

    /// <summary>
    /// Agent code 0 with a name and mobile makes a new client. The pending code marks that request
    /// IsNewOrder. Dated three days out, the order stays unconfirmed and unassigned.
    /// </summary>
    [Fact]
    public async Task Order_for_a_new_client_from_a_landing_request_makes_the_client_and_marks_the_request()
    {
        var (_, rows, p, _) = await Start();
        var mobile = Mobile();
        // The landing route is called with a client that has not signed in.
        await program.CreateClient().PostAsync("/api/Landing/RegisterPendingOrder", Form(("Name", "Caller"), ("CityCode", p.City), ("Mobile", mobile))).Data();
        var pending = program.Read(db => db.TbPendings.Single(x => x.Mobile == mobile).PendingCode);

        var code = await rows.Order(p, 0, Today.AddDays(3), ("PendingCode", pending), ("Agent.AgentName", "New " + mobile), ("Agent.Mobile", mobile));

        Assert.False(Order(code).IsConfirmed || Order(code).IsAssign);
        Assert.Equal("New " + mobile, program.Read(db => db.TbAgents.Single(a => a.AgentCode == Order(code).AgentCode).AgentName));
        Assert.True(program.Read(db => db.TbPendings.Single(x => x.PendingCode == pending).IsNewOrder));
    }

    /// <summary>
    /// Each step acts on the order code in the path. Rolling back a confirm clears ConfirmedBy.
    /// Assigning sets enRouteToCustomer, and rolling back returns the order to callClientAndSure.
    /// After team status 3 and SaveNoAnswer, the order is at startWork and marked for review.
    /// </summary>
    [Fact]
    public async Task Desk_workflow_confirms_assigns_rolls_back_cancels_and_reopens_and_the_counts_follow()
    {
        var (client, rows, p, agent) = await Start();
        var code = await rows.Order(p, agent, Today.AddDays(1));
        Task Put(string step) => client.PutAsync($"/api/Order/{step}/{code}", null).Data();

        await Put("SureOrder");
        Assert.True(Order(code).IsConfirmed);
        await Put("SureOrderRollBack");
        Assert.Null(Order(code).ConfirmedBy);
        await Put("AssignOrder");
        Assert.Equal((true, TeamStatus.enRouteToCustomer), (Order(code).IsAssign, Order(code).TeamStatus));
        await Put("AssignOrderRollBack");
        Assert.Equal((false, TeamStatus.callClientAndSure), (Order(code).IsAssign, Order(code).TeamStatus));
        await client.PutAsJsonAsync("/api/Order/ChangeTeamStatus", new { orderCode = code, teamStatus = 3 }).Data();
        await client.GetAsync($"/api/Order/SaveNoAnswer/{code}").Data();
        Assert.Equal((TeamStatus.startWork, true), (Order(code).TeamStatus, Order(code).IsReview));

        // The cancel count is read before and after because other tests share the database. One
        // cancel adds exactly one.
        var cancelled = (await client.GetAsync("/api/Order/OrderCount").Data()).GetProperty("orderCancel").GetInt32();
        await client.PutAsJsonAsync("/api/Order/CancelOrder", new { orderId = code, cancelReasonCode = await rows.CancelReason() }).Data();
        Assert.Equal(cancelled + 1, (await client.GetAsync("/api/Order/OrderCount").Data()).GetProperty("orderCancel").GetInt32());
        // Reopening with a return reason leaves the order assigned and reopened, and no longer
        // cancelled.
        await client.PutAsJsonAsync("/api/Order/ReopenOrder", new { orderId = code, returnReasonCode = await rows.ReturnReason() }).Data();
        Assert.Equal((true, true, false), (Order(code).IsReopen, Order(code).IsAssign, Order(code).IsCancel));

        // Each desk step answers success false for an order code that does not exist.
        foreach (var step in new[] { "SureOrder", "SureOrderRollBack", "AssignOrder", "RemoveAssign", "AssignOrderRollBack" })
            Assert.False((await client.PutAsync($"/api/Order/{step}/999999", null).Json()).GetProperty("success").GetBoolean());
        var outsider = await program.ClientAs("order-outsider", "pending.view");
        // A user holding only pending.view is refused the order count with 403.
        Assert.Equal(HttpStatusCode.Forbidden, (await outsider.GetAsync("/api/Order/OrderCount")).StatusCode);
    }

    /// <summary>
    /// A service line's stored price follows its quantity: 3 × 100 gives 300. The extra line is
    /// added at 50, and the order keeps a single team row.
    /// </summary>
    [Fact]
    public async Task Edit_reprices_a_service_adds_one_and_a_finished_order_cannot_be_edited()
    {
        var (client, rows, p, agent) = await Start();
        var code = await rows.Order(p, agent, Today.AddDays(2));
        var extra = await rows.Service(p.Category, 50);
        var (line, team, place) = program.Read(db => (db.TbOrderServices.Single(s => s.OrderCode == code).OrderServiceCode,
            db.TbOrderTeams.Single(t => t.OrderCode == code).OrderTeamCode, db.TbOrderLocations.Single(l => l.OrderCode == code).OrderLocationCode));
        // Sends the full order form plus the existing service line, team and location codes, so
        // the edit updates those rows in place. Entries in more are appended after the others.
        MultipartFormDataContent Edit(params (string, object?)[] more) => Form(OrderForm(p, agent, Today.AddDays(2), [("OrderCode", code),
            ("OrderServices[0].OrderServiceCode", line), ("OrderServices[0].Quantity", 3), ("OrderTeams[0].OrderTeamCode", team),
            ("OrderLocations[0].OrderLocationCode", place), ("OrderLocations[0].OrderCode", code), .. more]));

        await client.PostAsync("/api/Order/EditOrder", Edit(("OrderServices[1].ServiceCode", extra), ("OrderServices[1].ServiceName", "Extra"),
            ("OrderServices[1].Price", 50), ("Notes", "second visit"))).Data();

        Assert.Equal(new[] { (p.Service, 300m), (extra, 50m) }, program.Read(db => db.TbOrderServices.Where(s => s.OrderCode == code)
            .OrderBy(s => s.OrderServiceCode).Select(s => new { s.ServiceCode, s.Price }).ToList()).Select(s => (s.ServiceCode, s.Price)));
        Assert.Equal(("second visit", 1), (Order(code).Notes, program.Read(db => db.TbOrderTeams.Count(t => t.OrderCode == code))));
        await rows.Invoice(code, p, (p.Service, 100m, 3m));
        // Once the invoice finishes the order, the same edit answers "OrderIsFinished" instead of
        // saving.
        Assert.Equal("OrderIsFinished", (await client.PostAsync("/api/Order/EditOrder", Edit()).Json()).GetProperty("message").GetString());
    }

    [Fact]
    public async Task Order_lists_and_invoice_reads_show_orders_made_through_the_routes_with_their_names()
    {
        var (client, rows, p, agent) = await Start();
        var (first, second) = (await rows.Order(p, agent, Today.AddDays(4)), await rows.Order(p, agent, Today.AddDays(5)));
        // The second order is invoiced with discount type 1, an amount of 10: 200 − 10 = 190, and
        // 15% tax on 190 is 28.50.
        await rows.Invoice(second, p, 1, (p.Service, 100m, 2m));
        // The names follow the listed fields in order: [0] agent, [1] city, [3] team, [5] service,
        // with "admin" as the creator.
        var names = program.Read(db => new[] { db.TbAgents.Single(a => a.AgentCode == agent).AgentName, db.TbCities.Single(c => c.CityCode == p.City).CityName,
            db.TbChannels.Single(c => c.ChannelCode == p.Channel).ChannelName, db.TbTeams.Single(t => t.TeamCode == p.Team).TeamName,
            db.TbWorkTimes.Single(w => w.WorkTimeCode == p.Shift).WorkTime, db.TbServices.Single(s => s.ServiceCode == p.Service).ServiceName, "admin" });
        var (payment, invoice) = program.Read(db => (db.TbPaymentTypes.Single(t => t.PaymentTypeCode == p.PaymentType).PaymentTypeName, db.TbInvoices.Single(i => i.OrderCode == second).InvoiceCode));
        async Task<int[]> Codes(string route, object filter) => (await client.Post(route, filter).Data()).Items().Select(o => o.GetProperty("orderCode").GetInt32()).ToArray();

        var listed = await client.Post("/api/Order", new { cityCode = p.City, filterType = "VisitDate", sortType = "asc" }).Data();
        Assert.Equal(new[] { first, second }, listed.Items().Select(o => o.GetProperty("orderCode").GetInt32()));
        Assert.Equal(names, new[] { "agentName", "cityName", "channelName", "teamNames", "workTimes", "servicesName", "creationUser" }.Select(n => listed[0].S(n)));
        // totalTaxNet joins the gross 200, the tax 28.50 and the net 190 + 28.50 = 218.50 with
        // '#'.
        Assert.Equal((payment, "200#28.50#218.50", "190"), (listed[1].S("paymentTypeName"), listed[1].S("totalTaxNet"), listed[1].S("priceAfterDiscount")));
        // Only the invoiced order has a payment type, so the payment filter finds it alone.
        Assert.Equal(new[] { second }, await Codes("/api/Order", new { paymentTypeName = payment }));
        // The two orders are 4 and 5 days out, so visit-date order puts second first when
        // descending.
        Assert.Equal(new[] { second, first }, await Codes("/api/Order", new { teamName = names[3], serviceName = names[5], filterType = "VisitDate", sortType = "desc" }));
        Assert.Equal(new[] { second, first }, await Codes("/api/Order/GetAfterSale", new { agentName = names[0] }));
        Assert.Equal(new[] { second, first }, await Codes("/api/Agent/ClientOrders", new { agentCode = agent, cityName = names[1] }));

        var byOrder = await client.GetAsync($"/api/Invoice/GetByCode/{second}").Data();
        Assert.Equal((invoice, names[0], payment), (byOrder.GetProperty("invoiceCode").GetInt32(), byOrder.S("agentName"), byOrder.S("paymentTypeName")));
        Assert.Equal(names[5], byOrder.GetProperty("services").Items().Single().S("name"));
        Assert.Equal(second, (await client.GetAsync($"/api/Invoice/GetByInvoiceCode/{invoice}").Data()).GetProperty("orderCode").GetInt32());
        var details = await client.GetAsync($"/api/Order/GetOrderDetails/{second}").Data();
        Assert.Equal((invoice, names[0]), (details.GetProperty("invoiceData").GetProperty("invoiceCode").GetInt32(), details.S("agentName")));
    }

    /// <summary>
    /// A second team of the same city, category and shift takes the visit's weekday off. In that
    /// shift's row, cell 0 is p.Team's booked cell with the order id, and cell 1 is the off team's
    /// holiday.
    /// </summary>
    [Fact]
    public async Task Booking_grid_shows_a_booked_cell_with_its_taxed_price_a_free_cell_and_a_team_day_off()
    {
        var (client, rows, p, agent) = await Start();
        var visit = Today.AddDays(7);
        var offTeam = await rows.Team(p.City, p.Category, p.Shift, dayOff: (int)visit.DayOfWeek);
        var code = await rows.Order(p, agent, visit);
        Task<JsonElement> Grid(DateTime date) => client.Post("/api/Order/GetAvailableTime", new { cityId = p.City, date, serviceCategoryId = new[] { p.Category } }).Data();

        var grid = await Grid(visit);
        Assert.Equal(new[] { p.Team, offTeam }, grid.GetProperty("teamsOfCity").Items().Select(t => t.GetProperty("teamCode").GetInt32()));
        var cells = grid.GetProperty("times").Items().Single(t => t.GetProperty("availableTimes")[0].GetProperty("timeId").GetInt32() == p.Shift).GetProperty("availableTimes");
        Assert.Equal((code, false, true), (cells[0].GetProperty("orderId").GetInt32(), cells[0].GetProperty("isAvaliable").GetBoolean(), cells[1].GetProperty("isHoliday").GetBoolean()));
        // The booked cell's service name ends with the taxed price, 200 plus 15% = 230, and \D
        // allows either decimal separator.
        Assert.Matches(@"\(230\D00\)$", cells[0].GetProperty("serviceName").GetString());
        // The day after has no booking, so p.Team's first cell is free.
        var free = (await Grid(visit.AddDays(1))).GetProperty("times").Items().SelectMany(t => t.GetProperty("availableTimes").Items()).First(c => c.GetProperty("teamId").GetInt32() == p.Team);
        Assert.True(free.GetProperty("isAvaliable").GetBoolean());
    }

    /// <summary>
    /// Every list is filtered by the fresh mobile, so only this request is seen. A single
    /// call-counter update moves the request from the pending list to the recall list and raises
    /// the recall count by one.
    /// </summary>
    [Fact]
    public async Task Pending_request_is_listed_called_back_moved_to_recall_and_turned_into_a_lead()
    {
        var client = await program.ClientAs();
        var city = await new OrderRows(program, client).City();
        var mobile = Mobile();
        await client.Post("/api/Order/RegisterPendingOrder", new { name = "Caller", cityCode = city, mobile }).Data();
        Task<JsonElement> List(string which) => client.Post($"/api/OrderPending/GetAll{which}Order", new { mobile }).Data();
        var pending = (await List("Pending")).Items().Single().GetProperty("pendingCode").GetInt32();
        var recall = (await client.GetAsync("/api/OrderPending/GetCountPending").Data()).GetProperty("recall").GetInt32();

        Assert.Equal(1, (await client.PutAsync($"/api/Order/updateCallCounter/{pending}", null).Data()).GetProperty("callCounter").GetInt32());
        Assert.Equal((0, 1), ((await List("Pending")).GetArrayLength(), (await List("Recall")).GetArrayLength()));
        Assert.Equal(recall + 1, (await client.GetAsync("/api/OrderPending/GetCountPending").Data()).GetProperty("recall").GetInt32());
        await client.GetAsync($"/api/OrderPending/GetCallHistory/{pending}").Data();

        // GoLead marks the request an inquiry, makes a lead for that mobile and city, and takes it
        // off the recall list.
        await client.GetAsync($"/api/Order/GoLead/{pending}").Data();
        Assert.True(program.Read(db => db.TbPendings.Single(x => x.PendingCode == pending).IsInquiry && db.Leads.Any(l => l.Mobile == mobile && l.CityId == city)));
        Assert.Empty((await List("Recall")).Items());
        // A user with only pending.view may count and list pending requests but gets 403 on the
        // recall list.
        var caller = await program.ClientAs("pending-only", "pending.view");
        await caller.GetAsync("/api/OrderPending/GetCountPending").Data();
        await caller.Post("/api/OrderPending/GetAllPendingOrder", new { mobile }).Data();
        Assert.Equal(HttpStatusCode.Forbidden, (await caller.Post("/api/OrderPending/GetAllRecallOrder", new { mobile })).StatusCode);
    }

    /// <summary>
    /// The order is registered with a cash payment of 50 and an attached receipt file. The invoice
    /// is saved by a TeamLeader user tied to the team's one member, and that user adds the extra
    /// service at 40.
    /// </summary>
    [Fact]
    public async Task Invoice_finishes_the_order_with_discount_and_tax_and_feeds_the_payment_and_dashboard_lists()
    {
        var (client, rows, p, agent) = await Start();
        var form = Form(OrderForm(p, agent, Today, ("OrderPayments[0].PaymentTypeCode", p.PaymentType), ("OrderPayments[0].Value", 50),
            ("OrderPayments[0].PaymentType", "cash"), ("OrderPayments[0].Url", "-")));
        form.Add(new ByteArrayContent([1, 2, 3]), "OrderPayments[0].File", "receipt.png");
        var code = (await client.PostAsync("/api/Order/RegisterNewOrder", form).Data()).GetProperty("id").GetInt32();
        var extra = await rows.Service(p.Category, 40);
        var member = program.Read(db => db.TbTeamEmployees.Single(t => t.TeamCode == p.Team).EmployeeCode);
        var worker = await program.ClientAs("worker-" + member, "order.view", new { type = "TeamLeader", employeeId = member, teamCode = p.Team });

        // The default 10% discount gives total 240, then 240 − 24 = 216, then 15% tax = 32.4 and
        // net 248.4.
        await new OrderRows(program, worker).Invoice(code, p, (p.Service, 100m, 2m), (extra, 40m, 1m));

        Assert.Equal((true, TeamStatus.requestFinished, p.Team), (Order(code).IsFinish, Order(code).TeamStatus, Order(code).TeamCode));
        var added = (await client.Post("/api/Invoice/GetTeamServices", new { teamCode = p.Team }).Data()).Items().Single();
        Assert.Equal((code, member, 40m), (added.GetProperty("orderCode").GetInt32(), added.GetProperty("addedByEmployeeCode").GetInt32(), added.GetProperty("price").GetDecimal()));
        Assert.Equal(new[] { 40m, 200m }, program.Read(db => db.TbOrderServices.Where(s => s.OrderCode == code).Select(s => s.Price).OrderBy(x => x).ToList()));
        var invoice = program.Read(db => db.TbInvoices.Single(i => i.OrderCode == code));
        Assert.Equal((240m, 32.4m, 248.4m), (invoice.Total, invoice.Tax, invoice.Net));
        Assert.Equal(248.4m, (await client.Post("/api/Invoice/GetInvoices", new { orderCode = code }).Data())[0].GetProperty("net").GetDecimal());
        Assert.Single((await client.Post("/api/Agent/ClientInvoices", new { agentCode = agent }).Data()).Items());
        Assert.Equal(50m, (await client.Post("/api/Invoice/GetOrderPayments", new { orderCode = code }).Data())[0].GetProperty("value").GetDecimal());
        Assert.Equal(50m, (await client.GetAsync($"/api/Agent/ClientPayments/{agent}").Data())[0].GetProperty("value").GetDecimal());
        Assert.EndsWith(".png", program.Read(db => db.TbOrderPayments.Single(x => x.OrderCode == code).AttachRecietPath));

        // The filter covers today and tomorrow, and narrowing it to today alone still finds the
        // one order.
        var filter = new { cityCode = p.City, dateFrom = Today, dateTo = Today.AddDays(1) };
        Assert.Equal(1, (await client.Post("/api/Order/GetTotalOrderSummaryChart", filter).Data()).GetProperty("totalOrder").GetInt32());
        Assert.Equal(1, (await client.Post("/api/Order/GetTotalOrderSummaryChart", filter with { dateTo = Today }).Data()).GetProperty("totalOrder").GetInt32());
        // A day without orders keeps its place in the series.
        var daily = await client.Post("/api/Order/GetDailySummary", filter with { dateFrom = Today.AddDays(-1) }).Json();
        // The series runs yesterday, today and tomorrow. Only today holds the invoice total 240,
        // counted before discount.
        Assert.Equal(new[] { 0m, 240m, 0m }, daily.GetProperty("invoiceAmount").GetProperty("data").EnumerateArray().Select(d => d.GetDecimal()));
        Assert.Equal(1, (await client.Post("/api/Order/GetTotalOrderTableSummaryChart", filter).Data())[0].GetProperty("numberOfOrders").GetInt32());
        // The extra service was used once, so its quantity in the category summary is 1.
        Assert.Equal(1, Item(await client.Post("/api/Order/servicesByCategory", new[] { p.Category }).Data(), "code", extra).GetProperty("quantityValue").GetInt32());
    }

    /// <summary>
    /// Invoiced at 2 × 100 with 10% off, the order is then reopened. Editing it with IsReopen and
    /// quantity 1 clears IsReopen and IsFinish and confirms it again.
    /// </summary>
    [Fact]
    public async Task Editing_a_reopened_order_rebuilds_and_cancels_its_invoice_and_confirms_it_again()
    {
        var (client, rows, p, agent) = await Start();
        var code = await rows.Order(p, agent, Today.AddDays(1));
        await rows.Invoice(code, p, (p.Service, 100m, 2m));
        await client.PutAsJsonAsync("/api/Order/ReopenOrder", new { orderId = code, returnReasonCode = await rows.ReturnReason() }).Data();
        var line = program.Read(db => db.TbOrderServices.Single(s => s.OrderCode == code).OrderServiceCode);

        await client.PostAsync("/api/Order/EditOrder", Form(OrderForm(p, agent, Today.AddDays(1), ("OrderCode", code), ("IsReopen", true),
            ("OrderServices[0].OrderServiceCode", line), ("OrderServices[0].Quantity", 1)))).Data();

        Assert.Equal((false, false, true), (Order(code).IsReopen, Order(code).IsFinish, Order(code).IsConfirmed));
        var invoice = program.Read(db => db.TbInvoices.Single(i => i.OrderCode == code));
        // The invoice is marked cancelled and holds amounts rebuilt for one unit with no discount:
        // 100, tax 15, net 115.
        Assert.Equal((true, 100m, 15m, 115m), (invoice.IsCancel, invoice.Total, invoice.Tax, invoice.Net));
    }

    /// <summary>
    /// The leader user is tied to the team only by teamCode. Today's order was assigned at
    /// registration, so it is the one order in the leader's assigned list.
    /// </summary>
    [Fact]
    public async Task Team_leader_sees_the_assigned_orders_of_its_team_and_the_daily_report_values_them()
    {
        var (client, rows, p, agent) = await Start();
        var code = await rows.Order(p, agent, Today);
        var leader = await program.ClientAs("leader-" + p.Team, "order.view,order.viewByAssign", new { type = "TeamLeader", teamCode = p.Team });

        Assert.Equal(code, (await leader.Post("/api/OrderAssign", new { }).Data()).Items().Single().GetProperty("orderCode").GetInt32());
        var details = await leader.Post("/api/OrderAssign/GetOrderDetails", new { orderId = code, teamId = p.Team }).Data();
        Assert.Equal(program.Read(db => db.TbTeams.Single(t => t.TeamCode == p.Team).TeamName), details.GetProperty("teamNames").GetString());
        // The latitude comes from OrderForm's first location and is kept as text.
        Assert.Equal("24.71", (await leader.Post("/api/OrderAssign/GetMappAssignedAll", new { }).Data())[0].GetProperty("orderLocations")[0].GetProperty("lat").GetString());
        // Past the last page both lists still give the one order's total, not the page number.
        foreach (var list in new[] { "/api/OrderAssign", "/api/OrderAssign/GetMappAssignedAll" })
            Assert.Equal(1, (await leader.Post(list, new { pageNumber = 3 }).Json()).GetProperty("totalItems").GetInt32());

        // In the daily report by city, the shift's cell holds the order code as text and the total
        // 230, which is 200 plus 15%.
        var report = await client.Post("/api/OrderReport/GetTeamByCity", new { dateFrom = Today, dateTo = Today, cityId = p.City }).Data();
        var cell = report.GetProperty("teams").Items().Single(t => t.GetProperty("timeCode").GetInt32() == p.Shift).GetProperty("orderTeamTimeDailys")[0];
        Assert.Equal((code.ToString(), 230m), (cell.GetProperty("orderCode").GetString(), cell.GetProperty("total").GetDecimal()));
        Assert.Contains((await client.GetAsync("/api/OrderReport/DailyLookups").Data()).GetProperty("teams").Items(), t => t.GetProperty("id").GetInt32() == p.Team);
    }

    /// <summary>
    /// Registering the evaluation from the pending request marks the request IsEvaluation and
    /// stores the service price of 90. The evaluator user has only priceEval.view and is used for
    /// the list.
    /// </summary>
    [Fact]
    public async Task Price_evaluation_is_registered_from_a_pending_request_assigned_finished_and_cancelled()
    {
        var (client, rows, p, agent) = await Start();
        var mobile = Mobile();
        await client.Post("/api/Order/RegisterPendingOrder", new { name = "Caller", cityCode = p.City, mobile }).Data();
        var pending = program.Read(db => db.TbPendings.Single(x => x.Mobile == mobile).PendingCode);
        var desk = await program.ClientAs("evaluator", "priceEval.view");
        Task<JsonElement> List(object filter) => desk.Post("/api/Evaluation", filter).Data();

        await client.Post("/api/Evaluation/Register", new { pendingCode = pending, agentCode = agent, agentName = "Client", cityCode = p.City,
            evaluationServices = new[] { new { serviceCode = p.Service, price = 90 } } }).Data();
        var code = program.Read(db => db.TbEvaluations.Single(e => e.PendingCode == pending).EvaluationCode);
        Assert.True(program.Read(db => db.TbPendings.Single(x => x.PendingCode == pending).IsEvaluation));
        Assert.Equal(90m, (await client.GetAsync($"/api/Evaluation/{code}").Data()).GetProperty("evaluationservices").Items().Single().GetProperty("price").GetDecimal());
        Assert.Equal(program.Read(db => db.TbAgents.Single(a => a.AgentCode == agent).AgentName),
            (await List(new { evaluationCode = code, isEvaluationPrice = true })).Items().Single().GetProperty("agentName").GetString());

        // The stage flags in the filter pick the list: assigning moves the evaluation into the
        // assigned list, and finishing moves it into the finished list.
        await client.PutAsJsonAsync("/api/Evaluation/ChangeAssignTeam", new { code, teamCode = p.Team, assignDate = Today }).Data();
        Assert.Single((await List(new { evaluationCode = code, isEvaluationAssign = true })).Items());
        // The agreed price is sent and stored as the text "500".
        await client.PostAsync("/api/Evaluation/SaveEvaluationFinish", Form(("EvaluationCode", code), ("TeamReqNum", 2), ("AgreedPrice", "500"))).Data();
        Assert.True(program.Read(db => db.TbEvaluations.Single(e => e.EvaluationCode == code).IsFinish && db.TbEvaluationFinishes.Any(f => f.EvaluationCode == code && f.AgreedPrice == "500")));
        Assert.Single((await List(new { evaluationCode = code, isEvaluationFinish = true })).Items());
        await client.PutAsJsonAsync("/api/Evaluation/RemoveEvaluateOrder", new { id = code, cancelReasonCode = await rows.CancelReason() }).Data();
        Assert.True(program.Read(db => db.TbEvaluations.Single(e => e.EvaluationCode == code).IsCancel));
    }

    /// <summary>
    /// Register and Edit take forms, while the list takes JSON.
    /// </summary>
    [Fact]
    public async Task Order_expense_is_registered_listed_by_item_edited_and_soft_deleted()
    {
        var client = await program.ClientAs();
        var item = Unique("Fuel");
        await client.Post("/api/ExpensesItem/Register", new { expensesItemName = item, isActive = true }).Data();
        var itemCode = program.Read(db => db.TbExpensesItems.Single(i => i.ExpensesItemName == item).ExpensesItemCode);
        var day = Today.ToString("yyyy-MM-dd");
        // The filter sends the item name in upper case and still finds the row, so the name match
        // ignores case.
        Task<JsonElement> List() => client.Post("/api/ExpensesOrder", new { expensesItemName = item.ToUpper() }).Data();

        await client.PostAsync("/api/ExpensesOrder/Register", Form(("ExpensesItemCode", itemCode), ("ExpensesValue", 35), ("ExpensesDate", day))).Data();
        var code = program.Read(db => db.TbExpensesOrders.Single(e => e.ExpensesItemCode == itemCode).ExpensesOrderCode);
        Assert.Equal(35m, (await List()).Items().Single().GetProperty("expensesValue").GetDecimal());
        await client.PutAsync($"/api/ExpensesOrder/Edit/{code}", Form(("ExpensesOrderCode", code), ("ExpensesItemCode", itemCode), ("ExpensesValue", 40), ("ExpensesDate", day))).Data();
        var got = await client.GetAsync($"/api/ExpensesOrder/{code}").Data();
        // Editing the value to 40 keeps the creator, admin.
        Assert.Equal((40m, "admin"), (got.GetProperty("expensesValue").GetDecimal(), got.GetProperty("createdUserName").GetString()));
        await client.DeleteAsync($"/api/ExpensesOrder/Delete/{code}").Data();
        Assert.Empty((await List()).Items());
    }

    /// <summary>
    /// The landing routes are called with a client that has not signed in. The category holds two
    /// services, the place's and the most-wanted one.
    /// </summary>
    [Fact]
    public async Task Landing_pages_offer_categories_services_the_city_of_a_point_free_times_and_save_a_visit_location()
    {
        var (client, rows, p, agent) = await Start();
        var wanted = await rows.Service(p.Category, 60, mostWanted: true);
        var near = Unique("Near");
        // The new city is centred at 21.5, 39.2 with radius 0.3. The point 21.6, 39.3 is answered
        // with this city, and the point 10, 10 answers success false.
        await client.Post("/api/City/Register", new { cityName = near, isActive = true, lat = 21.5, lng = 39.2, radius = 0.3 }).Data();
        var code = await rows.Order(p, agent, Today.AddDays(1));
        var web = program.CreateClient();

        Assert.Contains((await web.GetAsync("/api/Landing/GetServiceCategory").Data()).Items(), c => c.GetProperty("id").GetInt32() == p.Category);
        Assert.Equal(2, (await web.GetAsync($"/api/Landing/GetServiceByCategoryId/{p.Category}").Data()).GetArrayLength());
        Assert.Contains((await web.GetAsync("/api/V1/web/PlatformLanding/GetServiceIsMostWanted").Data()).Items(), s => s.GetProperty("id").GetInt32() == wanted);
        Assert.Equal(near, (await web.GetAsync("/api/V1/web/PlatformLanding/GetCityByLocation/21.6/39.3").Data()).GetProperty("cityName").GetString());
        Assert.False((await web.GetAsync("/api/Landing/GetCityByLocation/10/10").Json()).GetProperty("success").GetBoolean());
        var mobile = program.Read(db => db.TbAgents.Single(a => a.AgentCode == agent).Mobile);
        Assert.Equal(agent, (await web.GetAsync($"/api/Landing/GetAgentByMobile/{mobile}").Data()).GetProperty("id").GetInt32());

        // SaveLocation overwrites the order location's latitude. Tomorrow's free-time grid still
        // includes the order's cell with its id.
        await web.Post("/api/Landing/SaveLocation", new { orderCode = code, latitude = "21.55", longitude = "39.25" }).Data();
        Assert.Equal("21.55", program.Read(db => db.TbOrderLocations.Single(l => l.OrderCode == code).Lat));
        var times = await web.Post("/api/V1/web/PlatformLanding/AvailableTime", new { cityId = p.City, date = Today.AddDays(1), serviceCategoryId = new[] { p.Category } }).Data();
        Assert.Contains(times.GetProperty("times").Items().SelectMany(t => t.GetProperty("availableTimes").Items()), c => c.GetProperty("orderId").ToString() == code.ToString());
    }
}

/// <summary>A city with a team (one member) serving one category on one shift, a service of it, a channel and a payment type.</summary>
public record Place(int City, int Category, int Service, int Shift, int Team, int Channel, int PaymentType);

/// <summary>Makes the rows of the orders and customers area through the program's routes.</summary>
public class OrderRows(ProgramFixture program, HttpClient client)
{
    /// <summary>
    /// Ten digits in local form, "05" plus 8 digits. The messaging tests turn these into "966" plus
    /// the digits after the 0.
    /// </summary>
    public static string Mobile() => "05" + Random.Shared.Next(10000000, 99999999);

    /// <summary>
    /// Any positive long below long.MaxValue, drawn again for each client.
    /// </summary>
    public static long Licence() => Random.Shared.NextInt64(1, long.MaxValue);

    /// <summary>
    /// Single throws when no element or more than one carries the value.
    /// </summary>
    public static JsonElement Item(JsonElement list, string property, int value) => list.Items().Single(e => e.GetProperty(property).GetInt32() == value);

    /// <summary>Registers a named lookup row (JSON) and answers its code, read back by name.</summary>
    private async Task<int> Lookup(string route, string field, Func<Infrastructure.Data.AppDbContext, string, int> code)
    {
        // The route-based name is also the lookup key. The symbol takes its last eight characters,
        // so a name shorter than eight throws. The read uses Single, so a second row with the same
        // name would throw as well.
        var name = Unique(route);
        await client.Post($"/api/{route}/Register", new Dictionary<string, object> { [field] = name, ["isActive"] = true, ["symbol"] = name[^8..] }).Data();
        return program.Read(db => code(db, name));
    }

    /// <summary>
    /// Each lookup gives its route, its JSON name field and how to find the new row's code by that
    /// name.
    /// </summary>
    public Task<int> City() => Lookup("City", "cityName", (db, n) => db.TbCities.Single(c => c.CityName == n).CityCode);
    public Task<int> Channel() => Lookup("Channel", "channelName", (db, n) => db.TbChannels.Single(c => c.ChannelName == n).ChannelCode);
    public Task<int> PaymentType() => Lookup("PaymentType", "paymentTypeName", (db, n) => db.TbPaymentTypes.Single(c => c.PaymentTypeName == n).PaymentTypeCode);
    public Task<int> CancelReason() => Lookup("CancelReason", "cancelReasonName", (db, n) => db.TbCancelReasons.Single(c => c.CancelReasonName == n).CancelReasonCode);
    public Task<int> ReturnReason() => Lookup("ReturnReason", "returnReasonName", (db, n) => db.TbReturnReasons.Single(c => c.ReturnReasonName == n).ReturnReasonCode);
    public Task<int> WorkTime() => Lookup("WorkTime", "workTime", (db, n) => db.TbWorkTimes.Single(c => c.WorkTime == n).WorkTimeCode);

    public async Task<int> Category(bool store = false)
    {
        var name = Unique("Category");
        // Registered as a multipart form; store sets IsItemStore.
        await client.PostAsync("/api/ServiceCategory/Register", Form(("ServiceCategoryName", name), ("IsItemStore", store), ("IsActive", true))).Data();
        return program.Read(db => db.TbServiceCategories.Single(c => c.ServiceCategoryName == name).ServiceCategoryCode);
    }

    public async Task<int> Service(int category, decimal price = 100, bool mostWanted = false, bool store = false)
    {
        var name = Unique("Service");
        // The default price 100 matches OrderForm's unit price. Each service is registered with
        // one time unit and published on platform 1.
        await client.PostAsync("/api/Service/Register", Form(("ServiceCategoryCode", category), ("ServiceName", name), ("Price", price), ("TimeCount", 1),
            ("IsActive", true), ("IsMostWanted", mostWanted), ("IsStore", store), ("ServicePublish", 1), ("ServicePlatForms[0].Platform", 1))).Data();
        return program.Read(db => db.TbServices.Single(c => c.ServiceName == name).ServiceCode);
    }

    public async Task<int> Team(int city, int category, int workTime, string? name = null, int? dayOff = null)
    {
        name ??= Unique("Team");
        await client.Post("/api/Team/Register", new
        {
            teamName = name, cityCode = city, isActive = true, teamServiceCategories = new[] { new { serviceCategoryCode = category } },
            teamWorkTimes = new[] { new { workTimeCode = workTime } }, teamDayOff = dayOff == null ? [] : new[] { new { weekDay = dayOff } },
        }).Data();
        return program.Read(db => db.TbTeams.Single(c => c.TeamName == name).TeamCode);
    }

    public async Task<int> Employee(string? name = null, int group = 3)
    {
        name ??= Unique("Employee");
        // Every employee gets a fresh mobile and weekday 5 off.
        await client.Post("/api/Employee/Register", new { employeeName = name, mobile = Mobile(), employeeType = 1, employeeGroup = group, isActive = true,
            employeeDayOff = new[] { new { weekDay = 5 } } }).Data();
        return program.Read(db => db.TbEmployees.Single(c => c.EmployeeName == name).EmployeeCode);
    }

    public async Task<int> TeamEmployee(int team, int employee)
    {
        await client.Post("/api/TeamEmployee/Register", new { teamCode = team, employeeCode = employee, isResponsible = true, dateFrom = "2024-01-01", isActive = true }).Data();
        // Max picks the newest link when the same team and employee pair was registered before.
        return program.Read(db => db.TbTeamEmployees.Where(c => c.TeamCode == team && c.EmployeeCode == employee).Max(c => c.TeamEmployeeCode));
    }

    public async Task<int> Agent(int city, string? mobile = null, string? name = null, params (string, object?)[] more)
    {
        name ??= Unique("Client");
        // Entries in more are sent after the defaults.
        await client.PostAsync("/api/Agent/Register", Form([("AgentName", name), ("Mobile", mobile ?? Mobile()), ("CityCode", city), ("NumberMunicipalLicense", Licence()), .. more])).Data();
        return program.Read(db => db.TbAgents.Single(c => c.AgentName == name).AgentCode);
    }

    public async Task<Place> Place()
    {
        // City, category and shift come first because the team needs all three. The team then gets
        // its one member before the service, channel and payment type are made.
        var (city, category, shift) = (await City(), await Category(), await WorkTime());
        var team = await Team(city, category, shift);
        await TeamEmployee(team, await Employee());
        return new Place(city, category, await Service(category), shift, team, await Channel(), await PaymentType());
    }

    /// <summary>The form of an order of the place's service (unit price 100, quantity 2) by its team on its shift, at one location.</summary>
    public static (string, object?)[] OrderForm(Place p, int agent, DateTime? visit, params (string, object?)[] more) =>
    [
        ("CityCode", p.City), ("ChannelCode", p.Channel), ("Notes", "null"), ("VisitDate", visit?.ToString("yyyy-MM-dd")),
        ("Agent.AgentCode", agent), ("Agent.AgentName", "Client"), ("Agent.CityCode", p.City),
        ("OrderServices[0].ServiceCode", p.Service), ("OrderServices[0].ServiceName", "Service"), ("OrderServices[0].Price", 100), ("OrderServices[0].Quantity", 2),
        ("OrderTeams[0].TeamCode", p.Team), ("OrderTeams[0].WorkTimeCode", p.Shift),
        ("OrderLocations[0].CityId", p.City), ("OrderLocations[0].Lat", "24.71"), ("OrderLocations[0].Lng", "46.67"), .. more,
    ];

    /// <summary>
    /// Answers the "id" from the registration route, which the tests then use as the order code.
    /// </summary>
    public async Task<int> Order(Place p, int agent, DateTime? visit, params (string, object?)[] more) =>
        (await client.PostAsync("/api/Order/RegisterNewOrder", Form(OrderForm(p, agent, visit, more))).Data()).GetProperty("id").GetInt32();

    /// <summary>Finishes an order with an invoice of (service, unit price, quantity) lines and a 10 % discount.</summary>
    public Task Invoice(int order, Place p, params (int Service, decimal Price, decimal Quantity)[] lines) => Invoice(order, p, 2, lines);

    /// <summary>The same with a discount of 10 of this type (1 an amount, 2 a percentage).</summary>
    public Task Invoice(int order, Place p, int discountType, params (int Service, decimal Price, decimal Quantity)[] lines) =>
        client.PostAsync("/api/Invoice/SaveInvoice", Form([("OrderCode", order), ("Order.OrderCode", order), ("PaymentTypeCode", p.PaymentType),
            ("DiscountType", discountType), ("DiscountAdd", 10), .. lines.SelectMany((l, i) => new (string, object?)[] { ($"InvoiceService[{i}].ServiceCode", l.Service),
            ($"InvoiceService[{i}].Price", l.Price), ($"InvoiceService[{i}].Quantity", l.Quantity) })])).Data();
}

public static class JsonItems
{
    /// <summary>
    /// Copies the array's elements, and throws if the element is not an array.
    /// </summary>
    public static JsonElement[] Items(this JsonElement list) => list.EnumerateArray().ToArray();
}

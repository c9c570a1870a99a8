using System.Net;
using System.Net.Http.Json;
using Xunit;
using static Cyvato.Soldaro.Tests.OrderRows;

namespace Cyvato.Soldaro.Tests;

/// <summary>Orders: registration, editing, the desk workflow, the booking grid, pending requests, assignments and reports.</summary>
[Collection("program")]
public class OrderTests(ProgramFixture program)
{
    private static readonly DateTime Today = DateTime.Now.Date;

    [Fact]
    public async Task Order_for_today_is_registered_confirmed_and_assigned_and_read_back_for_editing()
    {
        var client = await program.ClientAs();
        var rows = new OrderRows(program, client);
        var p = await rows.Place();
        var agent = await rows.Agent(p.City);

        var code = await rows.Order(p, agent, Today);

        var order = program.Read(db => db.TbOrders.Single(o => o.OrderCode == code));
        Assert.True(order.IsConfirmed && order.IsAssign);
        Assert.Equal((agent, p.City, ""), (order.AgentCode, order.CityCode, order.Notes));
        Assert.Equal(200m, program.Read(db => db.TbOrderServices.Single(s => s.OrderCode == code).Price));
        Assert.Equal(p.Team, program.Read(db => db.TbOrderTeams.Single(t => t.OrderCode == code).TeamCode));

        var edit = await client.GetAsync($"/api/Order/GetById/{code}").Data();
        var service = Assert.Single(edit.GetProperty("orderServices").EnumerateArray());
        Assert.Equal(100m, service.GetProperty("price").GetDecimal());
        Assert.Equal(new[] { p.Category }, edit.GetProperty("serviceCategoryCode").EnumerateArray().Select(c => c.GetInt32()));
        Assert.Equal(agent, edit.GetProperty("agent").GetProperty("agentCode").GetInt32());
        Assert.NotNull(program.Read(db => db.TbOrderLocations.Single(l => l.OrderCode == code).AgentLocationId));

        var timeline = await client.GetAsync($"/api/Order/GetOrderTimeLine/{code}").Data();
        Assert.Equal("admin", timeline.GetProperty("createdBy").GetString());
        var details = await client.GetAsync($"/api/Order/GetOrderDetails/{code}").Data();
        Assert.Equal(p.Service, Assert.Single(details.GetProperty("tbOrderServices").EnumerateArray()).GetProperty("serviceCode").GetInt32());
        var day = await client.GetAsync($"/api/Order/GetCityWithOrdersAndTeams/{Today:yyyy-MM-dd}").Json();
        Assert.True(day.GetProperty("teamStatusList").EnumerateArray().Any(t => t.GetProperty("isFound").GetBoolean()));
    }

    [Fact]
    public async Task Order_for_a_new_client_from_a_pending_request_makes_the_client_and_marks_the_request()
    {
        var client = await program.ClientAs();
        var rows = new OrderRows(program, client);
        var p = await rows.Place();
        var mobile = Mobile();
        await program.CreateClient().PostAsync("/api/Landing/RegisterPendingOrder", Form(("Name", "Caller"), ("CityCode", p.City), ("Mobile", mobile))).Data();
        var pending = program.Read(db => db.TbPendings.Single(x => x.Mobile == mobile).PendingCode);

        var code = await rows.Order(p, 0, Today.AddDays(3), ("PendingCode", pending), ("Agent.AgentName", "New " + mobile), ("Agent.Mobile", mobile));

        var order = program.Read(db => db.TbOrders.Single(o => o.OrderCode == code));
        Assert.False(order.IsConfirmed || order.IsAssign);
        Assert.Equal("New " + mobile, program.Read(db => db.TbAgents.Single(a => a.AgentCode == order.AgentCode).AgentName));
        Assert.True(program.Read(db => db.TbPendings.Single(x => x.PendingCode == pending).IsNewOrder));
    }

    [Fact]
    public async Task Desk_workflow_confirms_assigns_rolls_back_cancels_and_reopens_and_the_counts_follow()
    {
        var client = await program.ClientAs();
        var rows = new OrderRows(program, client);
        var p = await rows.Place();
        var code = await rows.Order(p, await rows.Agent(p.City), Today.AddDays(1));
        Core.Entities.Order.TbOrder Order() => program.Read(db => db.TbOrders.Single(o => o.OrderCode == code));

        await client.PutAsync($"/api/Order/SureOrder/{code}", null).Data();
        Assert.True(Order().IsConfirmed);
        await client.PutAsync($"/api/Order/SureOrderRollBack/{code}", null).Data();
        Assert.Null(Order().ConfirmedBy);
        await client.PutAsync($"/api/Order/AssignOrder/{code}", null).Data();
        Assert.Equal((true, Core.Entities.Order.TeamStatus.enRouteToCustomer), (Order().IsAssign, Order().TeamStatus));
        await client.PutAsync($"/api/Order/AssignOrderRollBack/{code}", null).Data();
        Assert.Equal((false, Core.Entities.Order.TeamStatus.callClientAndSure), (Order().IsAssign, Order().TeamStatus));

        await client.PutAsJsonAsync("/api/Order/ChangeTeamStatus", new { orderCode = code, teamStatus = 3, teamStatusNotes = "started" }).Data();
        Assert.Equal(Core.Entities.Order.TeamStatus.startWork, Order().TeamStatus);

        var before = await client.GetAsync("/api/Order/OrderCount").Data();
        await client.PutAsJsonAsync("/api/Order/CancelOrder", new { orderId = code, cancelReasonCode = await rows.CancelReason() }).Data();
        Assert.True(Order().IsCancel);
        var after = await client.GetAsync("/api/Order/OrderCount").Data();
        Assert.Equal(before.GetProperty("orderCancel").GetInt32() + 1, after.GetProperty("orderCancel").GetInt32());

        await client.PutAsJsonAsync("/api/Order/ReopenOrder", new { orderId = code, returnReasonCode = await rows.ReturnReason(), reopenNotes = "again" }).Data();
        Assert.Equal((true, true, false), (Order().IsReopen, Order().IsAssign, Order().IsCancel));

        foreach (var step in new[] { "SureOrder", "SureOrderRollBack", "AssignOrder", "RemoveAssign", "AssignOrderRollBack" })
            Assert.False((await client.PutAsync($"/api/Order/{step}/999999", null).Json()).GetProperty("success").GetBoolean());
        var clerk = await program.ClientAs("order-outsider", "pending.view");
        Assert.Equal(HttpStatusCode.Forbidden, (await clerk.GetAsync("/api/Order/OrderCount")).StatusCode);
    }

    [Fact]
    public async Task Edit_reprices_services_adds_one_and_a_finished_order_cannot_be_edited()
    {
        var client = await program.ClientAs();
        var rows = new OrderRows(program, client);
        var p = await rows.Place();
        var agent = await rows.Agent(p.City);
        var code = await rows.Order(p, agent, Today.AddDays(2));
        var extra = await rows.Service(p.Category, 50);
        var (line, team, location) = program.Read(db => (db.TbOrderServices.Single(s => s.OrderCode == code).OrderServiceCode,
            db.TbOrderTeams.Single(t => t.OrderCode == code).OrderTeamCode, db.TbOrderLocations.Single(l => l.OrderCode == code).OrderLocationCode));
        (string, object?)[] Edit(params (string, object?)[] more) => OrderForm(p, agent, Today.AddDays(2), [("OrderCode", code),
            ("OrderServices[0].OrderServiceCode", line), ("OrderServices[0].Quantity", 3), ("OrderTeams[0].OrderTeamCode", team),
            ("OrderLocations[0].OrderLocationCode", location), ("OrderLocations[0].OrderCode", code), .. more]);

        await client.PostAsync("/api/Order/EditOrder", Form(Edit(("OrderServices[1].ServiceCode", extra), ("OrderServices[1].ServiceName", "Extra"),
            ("OrderServices[1].Price", 50), ("Notes", "second visit")))).Data();

        var services = program.Read(db => db.TbOrderServices.Where(s => s.OrderCode == code).OrderBy(s => s.OrderServiceCode).ToList());
        Assert.Equal(new[] { (p.Service, 300m), (extra, 50m) }, services.Select(s => (s.ServiceCode, s.Price)));
        Assert.Equal("second visit", program.Read(db => db.TbOrders.Single(o => o.OrderCode == code).Notes));
        Assert.Single(program.Read(db => db.TbOrderTeams.Where(t => t.OrderCode == code).ToList()));

        await rows.Invoice(code, p, (p.Service, 100m, 3m));
        var refused = await client.PostAsync("/api/Order/EditOrder", Form(Edit())).Json();
        Assert.Equal("OrderIsFinished", refused.GetProperty("message").GetString());
    }

    [Fact]
    public async Task Booking_grid_shows_a_booked_cell_with_its_price_a_free_cell_and_a_team_day_off()
    {
        var client = await program.ClientAs();
        var rows = new OrderRows(program, client);
        var p = await rows.Place();
        var offTeam = await rows.Team(p.City, p.Category, p.Shift);
        var visit = Today.AddDays(7);
        await client.PutAsJsonAsync($"/api/Team/Edit/{offTeam}", new
        {
            teamName = Unique("Team"), cityCode = p.City, isActive = true,
            teamServiceCategories = new[] { new { serviceCategoryCode = p.Category } },
            teamWorkTimes = new[] { new { workTimeCode = p.Shift } },
            teamDayOff = new[] { new { weekDay = (int)visit.DayOfWeek } },
        }).Data();
        var code = await rows.Order(p, await rows.Agent(p.City), visit);

        var grid = await client.Post("/api/Order/GetAvailableTime", new { cityId = p.City, date = visit, serviceCategoryId = new[] { p.Category } }).Data();
        Assert.Equal(new[] { p.Team, offTeam }, grid.GetProperty("teamsOfCity").EnumerateArray().Select(t => t.GetProperty("teamCode").GetInt32()));
        var row = grid.GetProperty("times").EnumerateArray().Single(t => t.GetProperty("availableTimes")[0].GetProperty("timeId").GetInt32() == p.Shift);
        var (booked, off) = (row.GetProperty("availableTimes")[0], row.GetProperty("availableTimes")[1]);
        Assert.Equal(code, booked.GetProperty("orderId").GetInt32());
        Assert.False(booked.GetProperty("isAvaliable").GetBoolean());
        Assert.Matches(@"\(230\D00\)$", booked.GetProperty("serviceName").GetString());
        Assert.True(off.GetProperty("isHoliday").GetBoolean());

        var dayAfter = await client.Post("/api/Order/GetAvailableTime", new { cityId = p.City, date = visit.AddDays(1), serviceCategoryId = new[] { p.Category } }).Data();
        var free = dayAfter.GetProperty("times").EnumerateArray().SelectMany(t => t.GetProperty("availableTimes").EnumerateArray()).First(c => c.GetProperty("teamId").GetInt32() == p.Team);
        Assert.True(free.GetProperty("isAvaliable").GetBoolean());
    }

    [Fact]
    public async Task Pending_request_is_listed_called_back_moved_to_recall_and_turned_into_a_lead()
    {
        var client = await program.ClientAs();
        var rows = new OrderRows(program, client);
        var city = await rows.City();
        var mobile = Mobile();
        await client.Post("/api/Order/RegisterPendingOrder", new { name = "Caller", cityCode = city, mobile }).Data();
        var list = await client.Post("/api/OrderPending/GetAllPendingOrder", new { mobile, pageNumber = 1, pageSize = 10 }).Data();
        var pending = Assert.Single(list.EnumerateArray()).GetProperty("pendingCode").GetInt32();
        var counts = await client.GetAsync("/api/OrderPending/GetCountPending").Data();

        var called = await client.PutAsync($"/api/Order/updateCallCounter/{pending}", null).Data();
        Assert.Equal(1, called.GetProperty("callCounter").GetInt32());
        Assert.Empty((await client.Post("/api/OrderPending/GetAllPendingOrder", new { mobile, pageNumber = 1, pageSize = 10 }).Data()).EnumerateArray());
        Assert.Single((await client.Post("/api/OrderPending/GetAllRecallOrder", new { mobile, pageNumber = 1, pageSize = 10 }).Data()).EnumerateArray());
        var moved = await client.GetAsync("/api/OrderPending/GetCountPending").Data();
        Assert.Equal(counts.GetProperty("recall").GetInt32() + 1, moved.GetProperty("recall").GetInt32());
        Assert.True((await client.GetAsync($"/api/OrderPending/GetCallHistory/{pending}").Json()).GetProperty("success").GetBoolean());

        await client.GetAsync($"/api/Order/GoLead/{pending}").Data();
        Assert.True(program.Read(db => db.TbPendings.Single(x => x.PendingCode == pending).IsInquiry));
        Assert.True(program.Read(db => db.Leads.Any(l => l.Mobile == mobile && l.CityId == city)));
        Assert.Empty((await client.Post("/api/OrderPending/GetAllRecallOrder", new { mobile, pageNumber = 1, pageSize = 10 }).Data()).EnumerateArray());

        var caller = await program.ClientAs("pending-only", "pending.view");
        Assert.Equal(HttpStatusCode.Forbidden, (await caller.GetAsync("/api/OrderPending/GetCountPending")).StatusCode);
    }

    [Fact]
    public async Task Invoice_finishes_the_order_with_discount_and_tax_and_is_listed_with_the_order_payment()
    {
        var client = await program.ClientAs();
        var rows = new OrderRows(program, client);
        var p = await rows.Place();
        var agent = await rows.Agent(p.City);
        var form = Form(OrderForm(p, agent, Today, ("OrderPayments[0].PaymentTypeCode", p.PaymentType), ("OrderPayments[0].Value", 50),
            ("OrderPayments[0].PaymentType", "cash"), ("OrderPayments[0].Url", "-")));
        form.Add(new ByteArrayContent([1, 2, 3]), "OrderPayments[0].File", "receipt.png");
        var code = (await client.PostAsync("/api/Order/RegisterNewOrder", form).Data()).GetProperty("id").GetInt32();
        var extra = await rows.Service(p.Category, 40);

        await rows.Invoice(code, p, (p.Service, 100m, 2m), (extra, 40m, 1m));

        var order = program.Read(db => db.TbOrders.Single(o => o.OrderCode == code));
        Assert.True(order.IsFinish);
        Assert.Equal(Core.Entities.Order.TeamStatus.requestFinished, order.TeamStatus);
        Assert.Equal(new[] { 40m, 200m }, program.Read(db => db.TbOrderServices.Where(s => s.OrderCode == code).Select(s => s.Price).OrderBy(x => x).ToList()));
        var invoice = program.Read(db => db.TbInvoices.Single(i => i.OrderCode == code));
        Assert.Equal((240m, 32.4m, 248.4m), (invoice.Total, invoice.Tax, invoice.Net));
        Assert.Equal(2, program.Read(db => db.Set<Core.Entities.Invoice.TbInvoiceService>().Count(s => s.OrderCode == code)));

        var list = await client.Post("/api/Invoice/GetInvoices", new { orderCode = code, pageNumber = 1, pageSize = 10 }).Data();
        Assert.Equal(248.4m, Assert.Single(list.EnumerateArray()).GetProperty("net").GetDecimal());
        var filter = new { cityCode = p.City, dateFrom = Today, dateTo = Today.AddDays(1) };
        Assert.Equal(1, (await client.Post("/api/Order/GetTotalOrderSummaryChart", filter).Data()).GetProperty("totalOrder").GetInt32());
        var daily = await client.Post("/api/Order/GetDailySummary", filter).Json();
        Assert.Equal(240m, daily.GetProperty("invoiceAmount").GetProperty("data")[0].GetDecimal());
        Assert.Equal(1, (await client.Post("/api/Order/GetTotalOrderTableSummaryChart", filter).Data())[0].GetProperty("numberOfOrders").GetInt32());
        Assert.Equal(1, (await client.Post("/api/Order/servicesByCategory", new[] { p.Category }).Data()).EnumerateArray()
            .Single(x => x.GetProperty("code").GetInt32() == extra).GetProperty("quantityValue").GetInt32());
        var payments = await client.Post("/api/Invoice/GetOrderPayments", new { orderCode = code, pageNumber = 1, pageSize = 10 }).Data();
        Assert.Equal(50m, Assert.Single(payments.EnumerateArray()).GetProperty("value").GetDecimal());
        Assert.EndsWith(".png", program.Read(db => db.TbOrderPayments.Single(x => x.OrderCode == code).AttachRecietPath));
        Assert.Equal(50m, Assert.Single((await client.GetAsync($"/api/Agent/ClientPayments/{agent}").Data()).EnumerateArray()).GetProperty("value").GetDecimal());
        Assert.Single((await client.Post("/api/Agent/ClientInvoices", new { agentCode = agent, pageNumber = 1, pageSize = 10 }).Data()).EnumerateArray());
    }

    [Fact]
    public async Task Editing_a_reopened_order_rebuilds_and_cancels_its_invoice_and_confirms_it_again()
    {
        var client = await program.ClientAs();
        var rows = new OrderRows(program, client);
        var p = await rows.Place();
        var agent = await rows.Agent(p.City);
        var code = await rows.Order(p, agent, Today.AddDays(1));
        await rows.Invoice(code, p, (p.Service, 100m, 2m));
        await client.PutAsJsonAsync("/api/Order/ReopenOrder", new { orderId = code, returnReasonCode = await rows.ReturnReason() }).Data();
        var line = program.Read(db => db.TbOrderServices.Single(s => s.OrderCode == code).OrderServiceCode);

        await client.PostAsync("/api/Order/EditOrder", Form(OrderForm(p, agent, Today.AddDays(1), ("OrderCode", code), ("IsReopen", true),
            ("OrderServices[0].OrderServiceCode", line), ("OrderServices[0].Quantity", 1)))).Data();

        var order = program.Read(db => db.TbOrders.Single(o => o.OrderCode == code));
        Assert.Equal((false, false, true), (order.IsReopen, order.IsFinish, order.IsConfirmed));
        var invoice = program.Read(db => db.TbInvoices.Single(i => i.OrderCode == code));
        Assert.True(invoice.IsCancel);
        Assert.Equal((100m, 15m, 115m), (invoice.Total, invoice.Tax, invoice.Net));
    }

    [Fact]
    public async Task Team_leader_sees_the_assigned_orders_of_its_team_with_details_and_the_daily_report_values_them()
    {
        var client = await program.ClientAs();
        var rows = new OrderRows(program, client);
        var p = await rows.Place();
        var code = await rows.Order(p, await rows.Agent(p.City), Today);
        var leader = await program.ClientAs("leader-" + p.Team, "order.view,order.viewByAssign", new { type = "TeamLeader", teamCode = p.Team });

        var list = await leader.Post("/api/OrderAssign", new { pageNumber = 1, pageSize = 10 }).Data();
        Assert.Equal(code, Assert.Single(list.EnumerateArray()).GetProperty("orderCode").GetInt32());
        var details = await leader.Post("/api/OrderAssign/GetOrderDetails", new { orderId = code, teamId = p.Team }).Data();
        Assert.Equal(program.Read(db => db.TbTeams.Single(t => t.TeamCode == p.Team).TeamName), details.GetProperty("teamNames").GetString());
        var map = await leader.Post("/api/OrderAssign/GetMappAssignedAll", new { pageNumber = 1, pageSize = 10 }).Data();
        Assert.Equal("24.71", map[0].GetProperty("orderLocations")[0].GetProperty("lat").GetString());

        var report = await client.Post("/api/OrderReport/GetTeamByCity", new { dateFrom = Today, dateTo = Today, cityId = p.City }).Data();
        var cell = report.GetProperty("teams").EnumerateArray().Single(t => t.GetProperty("timeCode").GetInt32() == p.Shift).GetProperty("orderTeamTimeDailys")[0];
        Assert.Equal((code.ToString(), 230m), (cell.GetProperty("orderCode").GetString(), cell.GetProperty("total").GetDecimal()));
        var lookups = await client.GetAsync("/api/OrderReport/DailyLookups").Data();
        Assert.Contains(lookups.GetProperty("teams").EnumerateArray(), t => t.GetProperty("id").GetInt32() == p.Team);
    }

    [Fact]
    public async Task Price_evaluation_is_registered_from_a_pending_request_assigned_finished_and_cancelled()
    {
        var client = await program.ClientAs();
        var rows = new OrderRows(program, client);
        var p = await rows.Place();
        var agent = await rows.Agent(p.City);
        var mobile = Mobile();
        await client.Post("/api/Order/RegisterPendingOrder", new { name = "Caller", cityCode = p.City, mobile }).Data();
        var pending = program.Read(db => db.TbPendings.Single(x => x.Mobile == mobile).PendingCode);

        await client.Post("/api/Evaluation/Register", new { pendingCode = pending, agentCode = agent, agentName = "Client", cityCode = p.City, visitDate = Today,
            evaluationServices = new[] { new { serviceCode = p.Service, price = 90 } } }).Data();
        var code = program.Read(db => db.TbEvaluations.Single(e => e.PendingCode == pending).EvaluationCode);
        Assert.True(program.Read(db => db.TbPendings.Single(x => x.PendingCode == pending).IsEvaluation));
        var got = await client.GetAsync($"/api/Evaluation/{code}").Data();
        Assert.Equal(90m, Assert.Single(got.GetProperty("evaluationservices").EnumerateArray()).GetProperty("price").GetDecimal());

        var desk = await program.ClientAs("evaluator", "priceEval.view");
        var open = await desk.Post("/api/Evaluation", new { evaluationCode = code, isEvaluationPrice = true, pageNumber = 1, pageSize = 10 }).Data();
        Assert.Equal(program.Read(db => db.TbAgents.Single(a => a.AgentCode == agent).AgentName), Assert.Single(open.EnumerateArray()).GetProperty("agentName").GetString());

        await client.PutAsJsonAsync("/api/Evaluation/ChangeAssignTeam", new { code, teamCode = p.Team, assignDate = Today }).Data();
        Assert.Single((await desk.Post("/api/Evaluation", new { evaluationCode = code, isEvaluationAssign = true, pageNumber = 1, pageSize = 10 }).Data()).EnumerateArray());
        await client.PostAsync("/api/Evaluation/SaveEvaluationFinish", Form(("EvaluationCode", code), ("TeamReqNum", 2), ("AgreedPrice", "500"))).Data();
        Assert.True(program.Read(db => db.TbEvaluations.Single(e => e.EvaluationCode == code).IsFinish));
        Assert.Equal("500", program.Read(db => db.TbEvaluationFinishes.Single(f => f.EvaluationCode == code).AgreedPrice));

        await client.PutAsJsonAsync("/api/Evaluation/RemoveEvaluateOrder", new { id = code, cancelReasonCode = await rows.CancelReason() }).Data();
        Assert.True(program.Read(db => db.TbEvaluations.Single(e => e.EvaluationCode == code).IsCancel));
    }

    [Fact]
    public async Task Order_expense_is_registered_listed_by_item_edited_and_soft_deleted()
    {
        var client = await program.ClientAs();
        var item = Unique("Fuel");
        await client.Post("/api/ExpensesItem/Register", new { expensesItemName = item, isActive = true }).Data();
        var itemCode = program.Read(db => db.TbExpensesItems.Single(i => i.ExpensesItemName == item).ExpensesItemCode);

        await client.PostAsync("/api/ExpensesOrder/Register", Form(("ExpensesItemCode", itemCode), ("ExpensesValue", 35), ("ExpensesDate", Today.ToString("yyyy-MM-dd")), ("Notes", "trip"))).Data();
        var code = program.Read(db => db.TbExpensesOrders.Single(e => e.ExpensesItemCode == itemCode).ExpensesOrderCode);
        var list = await client.Post("/api/ExpensesOrder", new { expensesItemName = item.ToUpper(), pageNumber = 1, pageSize = 10 }).Data();
        Assert.Equal(35m, Assert.Single(list.EnumerateArray()).GetProperty("expensesValue").GetDecimal());

        await client.PutAsync($"/api/ExpensesOrder/Edit/{code}", Form(("ExpensesOrderCode", code), ("ExpensesItemCode", itemCode), ("ExpensesValue", 40), ("ExpensesDate", Today.ToString("yyyy-MM-dd")))).Data();
        var got = await client.GetAsync($"/api/ExpensesOrder/{code}").Data();
        Assert.Equal((40m, "admin"), (got.GetProperty("expensesValue").GetDecimal(), got.GetProperty("createdUserName").GetString()));

        await client.DeleteAsync($"/api/ExpensesOrder/Delete/{code}").Data();
        Assert.Empty((await client.Post("/api/ExpensesOrder", new { expensesItemName = item, pageNumber = 1, pageSize = 10 }).Data()).EnumerateArray());
    }

    [Fact]
    public async Task Landing_pages_offer_categories_services_the_city_of_a_point_and_save_a_visit_location()
    {
        var client = await program.ClientAs();
        var rows = new OrderRows(program, client);
        var p = await rows.Place();
        var wanted = await rows.Service(p.Category, 60, mostWanted: true);
        var cityName = Unique("Near");
        await client.Post("/api/City/Register", new { cityName, isActive = true, lat = 21.5, lng = 39.2, radius = 0.3 }).Data();
        var agent = await rows.Agent(p.City);
        var code = await rows.Order(p, agent, Today.AddDays(1));
        var web = program.CreateClient();

        Assert.Contains((await web.GetAsync("/api/Landing/GetServiceCategory").Data()).EnumerateArray(), c => c.GetProperty("id").GetInt32() == p.Category);
        Assert.Equal(2, (await web.GetAsync($"/api/Landing/GetServiceByCategoryId/{p.Category}").Data()).GetArrayLength());
        Assert.Contains((await web.GetAsync("/api/V1/web/PlatformLanding/GetServiceIsMostWanted").Data()).EnumerateArray(), s => s.GetProperty("id").GetInt32() == wanted);
        Assert.Equal(cityName, (await web.GetAsync("/api/V1/web/PlatformLanding/GetCityByLocation/21.6/39.3").Data()).GetProperty("cityName").GetString());
        Assert.False((await web.GetAsync("/api/Landing/GetCityByLocation/10/10").Json()).GetProperty("success").GetBoolean());
        var mobile = program.Read(db => db.TbAgents.Single(a => a.AgentCode == agent).Mobile);
        Assert.Equal(agent, (await web.GetAsync($"/api/Landing/GetAgentByMobile/{mobile}").Data()).GetProperty("id").GetInt32());

        await web.Post("/api/Landing/SaveLocation", new { orderCode = code, latitude = "21.55", longitude = "39.25" }).Data();
        Assert.Equal("21.55", program.Read(db => db.TbOrderLocations.Single(l => l.OrderCode == code).Lat));
        var times = await web.Post("/api/V1/web/PlatformLanding/AvailableTime", new { cityId = p.City, date = Today.AddDays(1), serviceCategoryId = new[] { p.Category } }).Data();
        Assert.Contains(times.GetProperty("times").EnumerateArray().SelectMany(t => t.GetProperty("availableTimes").EnumerateArray()), c => c.GetProperty("orderId").ToString() == code.ToString());
    }
}

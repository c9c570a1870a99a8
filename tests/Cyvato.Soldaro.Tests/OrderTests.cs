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
}

using System.Net.Http.Json;
using System.Text.Json;
using Cyvato.Soldaro.Core.Entities.Customers;
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Core.Entities.Stores;
using Xunit;
using Agent = Cyvato.Soldaro.Core.Entities.Hr.TbAgent;

namespace Cyvato.Soldaro.Tests;

[Collection("program")]
public class ApprovalTests(ProgramFixture program)
{
    private static object Act(int step, RejectAction? rejectAction = null) => rejectAction == null
        ? new { requestStepId = step, notes = "n" } : new { requestStepId = step, rollbackReason = "r", rejectAction };

    /// <summary>The waiting step of this request that the holder sees in his pending list.</summary>
    private static async Task<int> Pending(Holder holder, int requestId)
    {
        var steps = await holder.Client.PostAsync("/api/ApprovalRequest/GetPendingApprovalStepsForUser", null).Data();
        return steps.EnumerateArray().Single(s => s.GetProperty("approvalRequestId").GetInt32() == requestId)
            .GetProperty("requestStepId").GetInt32();
    }

    private async Task<int> Request(HttpClient admin, int positionId)
    {
        var details = Crm.Unique("request");
        await admin.Post("/api/ApprovalRequest/Register", new { positionId, details, type = RequestType.ProductSalesRequest }).Data();
        return program.Read(db => db.ApprovalRequests.Single(r => r.Details == details).Id);
    }

    /// <summary>"request status: step statuses", with " deleted" for a deleted request.</summary>
    private string State(int requestId) => program.Read(db =>
    {
        var request = db.ApprovalRequests.Single(r => r.Id == requestId);
        var steps = db.ApprovalRequestSteps.Where(s => s.ApprovalRequestId == requestId).OrderBy(s => s.Id).Select(s => s.Status).ToList();
        return $"{request.Status}{(request.IsDeleted ? " deleted" : "")}: {string.Join(",", steps)}";
    });

    [Fact]
    public async Task Settings_register_read_list_edit_and_delete()
    {
        var admin = await Crm.Admin(program);
        var org = new Crm(program, admin);
        var dept = await org.Department();
        var one = await org.Holder(dept, true);
        var two = await org.Holder(dept, false);
        var type = org.TransactionType(RequestType.ProductSalesRequest, active: false);
        var steps = new[] { new { stepOrder = 2, positionId = two.PositionId }, new { stepOrder = 1, positionId = one.PositionId } };

        await admin.Post("/api/ApprovalSetting/Register", new { approvalTransactionTypeId = type, isHierarchy = false, steps }).Data();
        var twice = await admin.Post("/api/ApprovalSetting/Register", new { approvalTransactionTypeId = type, steps }).Json();
        Assert.False(twice.GetProperty("success").GetBoolean());

        var id = program.Read(db => db.ApprovalSettings.Single(s => s.ApprovalTransactionTypeId == type).Id);
        var setting = await admin.GetAsync($"/api/ApprovalSetting/{id}").Data();
        var read = setting.GetProperty("approvalSettingSteps").EnumerateArray()
            .OrderBy(s => s.GetProperty("stepOrder").GetInt32()).Select(s => s.GetProperty("positionId").GetInt32());
        Assert.Equal(new[] { one.PositionId, two.PositionId }, read);

        var list = await admin.Post("/api/ApprovalSetting/Get", new { approvalTransactionTypeId = type }).Data();
        Assert.Single(list.EnumerateArray());

        var kept = setting.GetProperty("approvalSettingSteps").EnumerateArray()
            .Single(s => s.GetProperty("positionId").GetInt32() == one.PositionId).GetProperty("approvalStepId").GetInt32();
        await admin.PutAsJsonAsync($"/api/ApprovalSetting/Edit/{id}", new
        {
            approvalTransactionTypeId = type, isHierarchy = false,
            steps = new object[] { new { approvalStepId = kept, stepOrder = 1, positionId = one.PositionId, notes = "kept" } }
        }).Data();
        Assert.Equal(new[] { (one.PositionId, "kept") }, program.Read(db => db.ApprovalSettingSteps
            .Where(s => s.ApprovalSettingId == id).Select(s => new { s.PositionId, s.Notes }).ToList()
            .Select(s => (s.PositionId, s.Notes)).ToArray()));

        await admin.DeleteAsync($"/api/ApprovalSetting/{id}").Data();
        Assert.False(program.Read(db => db.ApprovalSettings.Any(s => s.Id == id)));
    }

    [Fact]
    public async Task A_request_passes_its_steps_in_order_and_ends_approved()
    {
        var admin = await Crm.Admin(program);
        var org = new Crm(program, admin);
        var dept = await org.Department();
        var first = await org.Holder(dept, true);
        var second = await org.Holder(dept, false);
        var requester = await org.Holder(dept, false);
        await org.Setting(RequestType.ProductSalesRequest, false, first.PositionId, second.PositionId);

        var id = await Request(admin, requester.PositionId);
        Assert.Equal("WaitingForApproval: WaitingForApproval,PreSteps", State(id));

        var step1 = await Pending(first, id);
        var foreign = await second.Client.PutAsJsonAsync("/api/ApprovalRequest/Approve", Act(step1)).Json();
        Assert.False(foreign.GetProperty("success").GetBoolean());
        await first.Client.PutAsJsonAsync("/api/ApprovalRequest/Approve", Act(step1)).Data();
        var again = await first.Client.PutAsJsonAsync("/api/ApprovalRequest/Approve", Act(step1)).Json();
        Assert.False(again.GetProperty("success").GetBoolean());
        Assert.Equal("WaitingForApproval: Approved,WaitingForApproval", State(id));

        await second.Client.PutAsJsonAsync("/api/ApprovalRequest/Approve", Act(await Pending(second, id))).Data();
        Assert.Equal("Approved: Approved,Approved", State(id));

        var request = await admin.GetAsync($"/api/ApprovalRequest/{id}").Data();
        Assert.Equal((int)ApprovalStatus.Approved, request.GetProperty("status").GetInt32());
        var track = await admin.GetAsync($"/api/ApprovalRequest/GetApprovalRequestSteps/{id}").Data();
        Assert.Equal(new[] { first.Name, second.Name }.Order(),
            track.EnumerateArray().Select(s => s.GetProperty("actionByUserName").GetString()).Order());
        var mine = await first.Client.Post("/api/ApprovalRequest/Get", new { pageSize = 100 }).Data();
        var row = mine.EnumerateArray().Single(r => r.GetProperty("id").GetInt32() == id);
        Assert.True(row.GetProperty("isHaveApprove").GetBoolean());
        var counts = await first.Client.GetAsync("/api/ApprovalRequest/GetApprovalRequestCount").Data();
        Assert.Equal(1, counts.GetProperty("byStatus1").GetInt32());
    }

    [Fact]
    public async Task Reject_ends_the_request_and_roll_back_returns_it_a_step_or_cancels_it()
    {
        var admin = await Crm.Admin(program);
        var org = new Crm(program, admin);
        var dept = await org.Department();
        var first = await org.Holder(dept, true);
        var second = await org.Holder(dept, false);
        await org.Setting(RequestType.ProductSalesRequest, false, first.PositionId, second.PositionId);

        var rejected = await Request(admin, second.PositionId);
        await first.Client.PutAsJsonAsync("/api/ApprovalRequest/Reject", Act(await Pending(first, rejected))).Data();
        Assert.Equal("Rejected: Rejected,PreSteps", State(rejected));

        var returned = await Request(admin, second.PositionId);
        await first.Client.PutAsJsonAsync("/api/ApprovalRequest/Approve", Act(await Pending(first, returned))).Data();
        await second.Client.PutAsJsonAsync("/api/ApprovalRequest/RollBack", Act(await Pending(second, returned), RejectAction.GoBackOneStep)).Data();
        Assert.Equal("WaitingForApproval: WaitingForApproval,PreSteps", State(returned));
        Assert.Equal("r", program.Read(db => db.ApprovalRequests.Single(r => r.Id == returned).RollbackReason));

        // Going back from the first step has nowhere to go: the request is cancelled (deleted).
        await first.Client.PutAsJsonAsync("/api/ApprovalRequest/RollBack", Act(await Pending(first, returned), RejectAction.GoBackOneStep)).Data();
        Assert.Equal("WaitingForApproval deleted: PreSteps,PreSteps", State(returned));
    }

    [Fact]
    public async Task A_hierarchical_request_climbs_the_department_heads()
    {
        var admin = await Crm.Admin(program);
        var org = new Crm(program, admin);
        var top = await org.Department();
        var sub = await org.Department(top);
        var topHead = await org.Holder(top, true);
        var subHead = await org.Holder(sub, true);
        var member = await org.Holder(sub, false);
        await org.Setting(RequestType.ProductSalesRequest, true);

        var id = await Request(admin, member.PositionId);
        Assert.Equal(new[] { subHead.PositionId, topHead.PositionId }, program.Read(db => db.ApprovalRequestSteps
            .Where(s => s.ApprovalRequestId == id).OrderBy(s => s.Id).Select(s => s.PositionId).ToArray()));

        await subHead.Client.PutAsJsonAsync("/api/ApprovalRequest/Approve", Act(await Pending(subHead, id))).Data();
        await topHead.Client.PutAsJsonAsync("/api/ApprovalRequest/Approve", Act(await Pending(topHead, id))).Data();
        Assert.Equal("Approved: Approved,Approved", State(id));

        var chain = await admin.GetAsync($"/api/Position/GetManagementChainAsync/{subHead.PositionId}").Data();
        Assert.Equal(new[] { subHead.EmployeeCode, topHead.EmployeeCode },
            chain.EnumerateArray().Select(c => c.GetProperty("employeeId").GetInt32()));
    }

    [Fact]
    public async Task An_approved_customer_request_opens_the_customer_account_and_a_rejected_one_is_marked()
    {
        var admin = await Crm.Admin(program);
        var org = new Crm(program, admin);
        var approver = await org.Holder(await org.Department(), true);
        await org.Setting(RequestType.OpenCustomerAccount, false, approver.PositionId);
        var group = await org.ClientGroup(limit: 7000);
        var city = await org.City();

        await org.AccountDefaults();
        var approved = await org.CustomerRequest(group, city);
        var rejected = await org.CustomerRequest(group, city);
        var requestOf = (int master) => program.Read(db => db.ApprovalRequests.Single(r => r.MasterId == master && r.Type == RequestType.OpenCustomerAccount).Id);

        var track = await admin.Post("/api/ApprovalRequest/GetApprovalStepsByMaster", new { id = approved.Id, type = RequestType.OpenCustomerAccount }).Data();
        Assert.Equal(approver.Name, track.EnumerateArray().Single().GetProperty("actionByUserName").GetString());

        await approver.Client.PutAsJsonAsync("/api/ApprovalRequest/Approve", Act(await Pending(approver, requestOf(approved.Id)))).Data();
        await approver.Client.PutAsJsonAsync("/api/ApprovalRequest/Reject", Act(await Pending(approver, requestOf(rejected.Id)))).Data();

        Assert.Equal(RequestPersonStatus.Approved, program.Read(db => db.Set<CustomerRequest>().Single(c => c.Id == approved.Id).Status));
        Assert.Equal(RequestPersonStatus.Rejected, program.Read(db => db.Set<CustomerRequest>().Single(c => c.Id == rejected.Id).Status));
        var agent = program.Read(db => db.Set<Agent>().Single(a => a.AgentName == approved.Name));
        Assert.Equal(7000, agent.CreditLimit);
        Assert.False(program.Read(db => db.Set<Agent>().Any(a => a.AgentName == rejected.Name)));
    }
}

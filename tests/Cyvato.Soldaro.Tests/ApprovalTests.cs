/*
 * Exercises the approval workflow end to end over HTTP. An approval setting per request type lists
 * position steps, and a new request gets one step per setting step. The holders of those positions
 * then approve, reject or roll back through the ApprovalRequest endpoints. Pending finds a
 * holder's waiting step id, Act builds the action body and Do chains the two. State packs the
 * stored request status and step statuses into one string, so a single assertion covers the whole
 * workflow. Later tests check the side effects on customer accounts, sales requests, credit-limit
 * requests and counts.
 */
using Cyvato.Soldaro.Core.Entities.Customers;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Core.Entities.Stores;
using Xunit;

namespace Cyvato.Soldaro.Tests;

/// <summary>
/// Runs in the shared "program" collection, so settings and requests left by other tests may exist.
/// Tests delete or scope by their own ids and generated details.
/// </summary>
[Collection("program")]
public class ApprovalTests(ProgramFixture program)
{
    /// <summary>The waiting step of this request in the holder's pending list.</summary>
    private static async Task<int> Pending(Holder holder, int requestId) =>
        (await holder.Client.PostAsync("/api/ApprovalRequest/GetPendingApprovalStepsForUser", null).Data()).EnumerateArray()
            .Single(s => s.GetProperty("approvalRequestId").GetInt32() == requestId).GetProperty("requestStepId").GetInt32();

    /// <summary>
    /// Approve and Reject bodies carry notes. A rollback body carries rollbackReason "r" and the
    /// chosen RejectAction, and a later test reads that "r" back from the request.
    /// </summary>
    private static object Act(int step, RejectAction? rejectAction = null) => rejectAction == null
        ? new { requestStepId = step, notes = "n" } : new { requestStepId = step, rollbackReason = "r", rejectAction };

    /// <summary>The holder takes the action (Approve, Reject, RollBack) on his waiting step of the request.</summary>
    private static async Task Do(Holder holder, string action, int requestId, RejectAction? rejectAction = null) =>
        await holder.Client.Put($"/api/ApprovalRequest/{action}", Act(await Pending(holder, requestId), rejectAction)).Data();

    /// <summary>A department's head and a member, the first and second step of each type's approval setting.</summary>
    private async Task<(HttpClient Admin, Crm Org, int Dept, Holder First, Holder Second)> TwoSteps(params RequestType[] types)
    {
        // The first holder is created with true and the second with false. Each listed type gets a
        // non-hierarchical setting with the first holder's position as step one and the second's
        // as step two.
        var admin = await Crm.Admin(program);
        var org = new Crm(program, admin);
        var dept = await org.Department();
        var (first, second) = (await org.Holder(dept, true), await org.Holder(dept, false));
        // One department and one pair of holders serve every type passed in. A test with two types
        // therefore has the same people approve both.
        foreach (var type in types)
            await org.Setting(type, false, first.PositionId, second.PositionId);
        return (admin, org, dept, first, second);
    }

    private async Task<int> Request(HttpClient admin, int positionId)
    {
        // Details carries a generated value so the new request row can be found by it. Every
        // request made here is a ProductSalesRequest raised for the given position.
        var details = Unique("request");
        await admin.Post("/api/ApprovalRequest/Register", new { positionId, details, type = RequestType.ProductSalesRequest }).Data();
        return program.Read(db => db.ApprovalRequests.Single(r => r.Details == details).Id);
    }

    /// <summary>"request status: step statuses", with " deleted" for a deleted request.</summary>
    private string State(int requestId) => program.Read(db =>
    {
        var request = db.ApprovalRequests.Single(r => r.Id == requestId);
        // Steps are ordered by Id, which is their creation order. For example, a request whose
        // first step is approved reads "WaitingForApproval: Approved,WaitingForApproval".
        var steps = db.ApprovalRequestSteps.Where(s => s.ApprovalRequestId == requestId).OrderBy(s => s.Id).Select(s => s.Status).ToList();
        return $"{request.Status}{(request.IsDeleted ? " deleted" : "")}: {string.Join(",", steps)}";
    });

    [Fact]
    public async Task Settings_register_once_per_type_and_edit_keeps_only_the_steps_sent()
    {
        var admin = await Crm.Admin(program);
        var org = new Crm(program, admin);
        var dept = await org.Department();
        var one = await org.Position(dept, true);
        var two = await org.Position(dept, false);
        var type = org.TransactionType(RequestType.ProductSalesRequest);
        // Any setting already stored for this type is deleted first, because registering a second
        // setting for one type is refused.
        foreach (var other in (await admin.Post("/api/ApprovalSetting/Get", new { approvalTransactionTypeId = type }).Data()).Ids())
            await admin.DeleteAsync($"/api/ApprovalSetting/{other}").Data();
        // Steps are sent in reverse order. Reading them back sorted by stepOrder must give one
        // then two, so stepOrder and not list position sets the sequence.
        var steps = new[] { new { stepOrder = 2, positionId = two }, new { stepOrder = 1, positionId = one } };
        await admin.Post("/api/ApprovalSetting/Register", new { approvalTransactionTypeId = type, isHierarchy = false, steps }).Data();
        // The same type cannot be registered twice, even with isHierarchy left out.
        await admin.Post("/api/ApprovalSetting/Register", new { approvalTransactionTypeId = type, steps }).Refused();

        var id = (await admin.Post("/api/ApprovalSetting/Get", new { approvalTransactionTypeId = type }).Data()).One();
        var read = (await admin.Get($"/api/ApprovalSetting/{id}")).GetProperty("approvalSettingSteps").EnumerateArray()
            .OrderBy(s => s.GetProperty("stepOrder").GetInt32()).Select(s => (s.GetProperty("positionId").GetInt32(), s.GetProperty("approvalStepId").GetInt32())).ToList();
        Assert.Equal(new[] { one, two }, read.Select(s => s.Item1));

        var kept = new { approvalStepId = read[0].Item2, stepOrder = 1, positionId = one, notes = "kept" };
        // The edit sends only the first step with its stored approvalStepId. The second step is
        // removed and the kept one takes the new notes.
        await admin.Put($"/api/ApprovalSetting/Edit/{id}", new { approvalTransactionTypeId = type, isHierarchy = false, steps = new[] { kept } }).Data();
        Assert.Equal($"{one} kept", program.Read(db => db.ApprovalSettingSteps.Where(s => s.ApprovalSettingId == id).Select(s => s.PositionId + " " + s.Notes).Single()));
        Assert.Contains(type, (await admin.Get("/api/ApprovalRequest/GetRequestLookups")).GetProperty("types").Ids());
        await admin.DeleteAsync($"/api/ApprovalSetting/{id}").Data();
        // Deleting a setting removes the row rather than flagging it.
        Assert.False(program.Read(db => db.ApprovalSettings.Any(s => s.Id == id)));
    }

    [Fact]
    public async Task A_request_passes_its_steps_in_order_by_their_holders_and_ends_approved()
    {
        var (admin, org, dept, first, second) = await TwoSteps(RequestType.ProductSalesRequest);

        // The requester is a third holder of the same department, and his position alone decides
        // which setting applies.
        var id = await Request(admin, (await org.Holder(dept, false)).PositionId);
        // Only the first step waits. The second stays PreSteps until the first is approved.
        Assert.Equal("WaitingForApproval: WaitingForApproval,PreSteps", State(id));
        var step = await Pending(first, id);
        // The second holder cannot approve a step that belongs to the first, and the first cannot
        // approve the same step twice.
        await second.Client.Put("/api/ApprovalRequest/Approve", Act(step)).Refused();
        await first.Client.Put("/api/ApprovalRequest/Approve", Act(step)).Data();
        await first.Client.Put("/api/ApprovalRequest/Approve", Act(step)).Refused();
        Assert.Equal("WaitingForApproval: Approved,WaitingForApproval", State(id));
        await Do(second, "Approve", id);
        Assert.Equal("Approved: Approved,Approved", State(id));

        // The request's status comes back as the enum's number in text form.
        Assert.Equal(((int)ApprovalStatus.Approved).ToString(), (await admin.Get($"/api/ApprovalRequest/{id}")).S("status"));
        var track = await admin.Get($"/api/ApprovalRequest/GetApprovalRequestSteps/{id}");
        // Both sides are sorted, because the order of the step track is not asserted.
        Assert.Equal(new[] { first.Name, second.Name }.Order(), track.EnumerateArray().Select(s => s.S("actionByUserName")).Order());
        var mine = (await first.Client.Post("/api/ApprovalRequest/Get", new { pageSize = 100 }).Data()).EnumerateArray().Single(r => r.GetProperty("id").GetInt32() == id);
        // The first holder's list marks this request with isHaveApprove True once he has acted on
        // it.
        Assert.Equal("True", mine.S("isHaveApprove"));
        Assert.Equal("1", (await first.Client.Get("/api/ApprovalRequest/GetApprovalRequestCount")).S("byStatus1"));
    }

    [Fact]
    public async Task Reject_ends_the_request_and_roll_back_returns_it_a_step_or_cancels_it()
    {
        var (admin, _, _, first, second) = await TwoSteps(RequestType.ProductSalesRequest);

        var rejected = await Request(admin, second.PositionId);
        // Reject ends the request at once. The second step never leaves PreSteps.
        await Do(first, "Reject", rejected);
        Assert.Equal("Rejected: Rejected,PreSteps", State(rejected));
        // SendToApproval restarts a rejected request at its first step.
        await admin.PostAsync($"/api/ApprovalRequest/SendToApproval/{rejected}", null).Data();
        Assert.Equal("WaitingForApproval: WaitingForApproval,PreSteps", State(rejected));
        await admin.DeleteAsync($"/api/ApprovalRequest/{rejected}").Data();
        // Deleting only flags the request. Its status stays WaitingForApproval.
        Assert.StartsWith("WaitingForApproval deleted", State(rejected));

        var returned = await Request(admin, second.PositionId);
        await Do(first, "Approve", returned);
        await Do(second, "RollBack", returned, RejectAction.GoBackOneStep);
        // Going back one step from the second step reopens the first step and returns the second
        // to PreSteps.
        Assert.Equal("WaitingForApproval: WaitingForApproval,PreSteps", State(returned));
        Assert.Equal("r", program.Read(db => db.ApprovalRequests.Single(r => r.Id == returned).RollbackReason));
        // Going back from the first step has nowhere to go: the request is cancelled (deleted).
        await Do(first, "RollBack", returned, RejectAction.GoBackOneStep);
        Assert.Equal("WaitingForApproval deleted: PreSteps,PreSteps", State(returned));
    }

    [Fact]
    public async Task A_hierarchical_request_climbs_the_department_heads()
    {
        var admin = await Crm.Admin(program);
        var org = new Crm(program, admin);
        var top = await org.Department();
        // The sub department is created under the top one, which gives a two-level chain of heads.
        var sub = await org.Department(top);
        var (topHead, subHead) = (await org.Holder(top, true), await org.Holder(sub, true));
        // A step the setting kept from before it became hierarchical takes no part.
        await org.Setting(RequestType.ProductSalesRequest, false, topHead.PositionId);
        // The hierarchical setting is registered after a non-hierarchical one for the same type,
        // and the setting's own step takes no part in the request.
        await org.Setting(RequestType.ProductSalesRequest, true, topHead.PositionId);

        var id = await Request(admin, await org.Position(sub, false));
        // The request raised from a non-head position in the sub department gets the sub head's
        // step first, then the top head's.
        Assert.Equal(new[] { subHead.PositionId, topHead.PositionId }, program.Read(db => db.ApprovalRequestSteps
            .Where(s => s.ApprovalRequestId == id).OrderBy(s => s.Id).Select(s => s.PositionId).ToArray()));
        await Do(subHead, "Approve", id);
        await Do(topHead, "Approve", id);
        Assert.Equal("Approved: Approved,Approved", State(id));

        var chain = await admin.Get($"/api/Position/GetManagementChainAsync/{subHead.PositionId}");
        // The management chain for the sub head lists his employee code and then the top head's,
        // the same order as the steps.
        Assert.Equal(new[] { subHead.EmployeeCode, topHead.EmployeeCode }, chain.EnumerateArray().Select(c => c.GetProperty("employeeId").GetInt32()));
    }

    [Fact]
    public async Task An_approved_customer_request_opens_the_customer_account_and_a_rejected_one_is_marked()
    {
        var admin = await Crm.Admin(program);
        var org = new Crm(program, admin);
        var approver = await org.Holder(await org.Department(), true);
        await org.Setting(RequestType.OpenCustomerAccount, false, approver.PositionId);
        // The client group carries a limit of 7000, which later becomes the credit limit of the
        // account opened on approval.
        var (group, city) = (await org.ClientGroup(limit: 7000), await program.City(admin));
        await org.AccountDefaults();
        var (approved, rejected) = (await org.CustomerRequest(group, city), await org.CustomerRequest(group, city));
        int RequestOf(int master) => program.Read(db => db.ApprovalRequests.Single(r => r.MasterId == master && r.Type == RequestType.OpenCustomerAccount).Id);
        RequestPersonStatus Status(int id) => program.Read(db => db.Set<CustomerRequest>().Single(c => c.Id == id).Status);

        // The track for the customer request lists a single step, held by the approver.
        var track = await admin.Post("/api/ApprovalRequest/GetApprovalStepsByMaster", new { id = approved.Id, type = RequestType.OpenCustomerAccount }).Data();
        Assert.Equal(approver.Name, track.EnumerateArray().Single().S("actionByUserName"));
        await Do(approver, "Approve", RequestOf(approved.Id));
        await Do(approver, "Reject", RequestOf(rejected.Id));

        Assert.Equal((RequestPersonStatus.Approved, RequestPersonStatus.Rejected), (Status(approved.Id), Status(rejected.Id)));
        // Approval creates a client row with CreditLimit 7000 taken from the group. The rejected
        // request creates no client.
        Assert.Equal(7000, program.Read(db => db.Set<TbAgent>().Single(a => a.AgentName == approved.Name).CreditLimit));
        Assert.False(program.Read(db => db.Set<TbAgent>().Any(a => a.AgentName == rejected.Name)));
    }

    [Fact]
    public async Task Sales_and_credit_limit_requests_pass_the_steps_of_their_seeded_types_and_the_approved_sale_counts_as_approved()
    {
        var (admin, _, _, first, second) = await TwoSteps(RequestType.SalesRequest, RequestType.CustomerLimitRequest);
        var (rep, client, unit) = (await program.Employee(admin), await program.Client(admin), await program.Unit(admin));
        var item = await program.Item(admin, 100, unit);
        // The seller holds every permission ("*") and is typed SalesPerson with the rep's employee
        // id, so his requests are raised under that rep.
        var seller = await program.ClientAs(Unique("rep"), "*", new { type = "SalesPerson", employeeId = rep });
        var sales = (await seller.Ok("/api/SalesRequest/Register", new { clientId = client.Id, clientVisitDate = DateTime.Today, approvalDetails = "d",
            salesRequestDetails = new[] { new { itemId = item, clientQuantity = 1, price = 100, discountType = 1, unitId = unit } } })).Id();
        await seller.Ok("/api/RequestPersonSales/Register", new { clientId = client.Id, cost = 900, approvalDetails = "d" });
        // The credit-limit request is found by client id alone, because this client is new to this
        // test.
        var limit = program.Read(db => db.RequestPersonSales.Single(r => r.ClientId == client.Id).Id);
        int RequestOf(int master, RequestType type) => program.Read(db => db.ApprovalRequests.Single(r => r.MasterId == master && r.Type == type).Id);
        var (salesRequest, limitRequest) = (RequestOf(sales, RequestType.SalesRequest), RequestOf(limit, RequestType.CustomerLimitRequest));

        await Do(first, "Approve", salesRequest);
        await Do(second, "Approve", salesRequest);
        await Do(first, "Approve", limitRequest);
        await Do(second, "Reject", limitRequest);

        // Both requests pass the same two holders. The sales request ends Approved, while the
        // limit request ends Rejected at its second step.
        Assert.Equal(("Approved: Approved,Approved", "Rejected: Approved,Rejected"), (State(salesRequest), State(limitRequest)));
        Assert.Equal(SalesRequestStatus.Approved, program.Read(db => db.Set<SalesRequestMaster>().Single(s => s.Id == sales).SalesRequestStatus));
        Assert.Equal(RequestPersonStatus.Rejected, program.Read(db => db.RequestPersonSales.Single(r => r.Id == limit).RequestPersonStatus));
        // Counts are taken per holder. The first approved both requests, so his byStatus1 is "2".
        // The second acted once under each key.
        Assert.Equal(("2", "1"), ((await first.Client.Get("/api/ApprovalRequest/GetApprovalRequestCount")).S("byStatus1"),
            (await second.Client.Get("/api/ApprovalRequest/GetApprovalRequestCount")).S("byStatus3")));

        // The approved request and the offer order its approval makes count as approved, and the order's item is in the approved sales figures.
        var counts = await program.ClientAs(Unique("rep"), "salesRequest.view,salesRequest.viewByAssign,salesOrder.view", new { type = "SalesPerson", employeeId = rep });
        Assert.Equal((1, 1), ((await counts.Get("/api/SalesRequest/SalesRequestCount")).I("approved"), (await counts.Get("/api/OfferOrder/OfferOrderCount")).I("allApproval")));
        // The period spans one day on either side of today and is limited to the client's city, so
        // only this test's sale can fall in it.
        var period = new { dateFrom = DateTime.Today.AddDays(-1), dateTo = DateTime.Today.AddDays(1), city = program.Read(db => db.TbAgents.Single(a => a.AgentCode == client.Id).CityCode) };
        // The approved sale's item is the single row in the all-products figures.
        Assert.Equal(item, (await admin.Ok("/api/SalesStatistics/all-products", period)).Rows().Single().I("productId"));
    }
}

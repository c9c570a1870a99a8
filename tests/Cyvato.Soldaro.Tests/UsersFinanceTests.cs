/*
 * Drives the finance and user routes of the running program through HTTP clients and checks the
 * results both in the answers and directly in the database through the fixture's Read. FinanceRows
 * builds the rows the tests rest on. Payment types, products and collections go through routes,
 * while clients and delivered orders are written straight into the database. Each test works on
 * rows it creates under unique names, so its assertions can filter to its own client, order or
 * user. Order of calls matters: a delivered order has to be finished into an invoice before a
 * collection or payment can settle it.
 */
using System.Net.Http.Json;
using System.Text.Json;
using Cyvato.Soldaro.Core.Entities.Finance;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;
using Cyvato.Soldaro.Core.Entities.Sales;
using Xunit;

namespace Cyvato.Soldaro.Tests;

/// <summary>Rows the finance jobs rest on, made where the program has no route of this area for them.</summary>
public static class FinanceRows
{
    /// <summary>Registers a collection; its answer.</summary>
    public static Task<HttpResponseMessage> Collect(HttpClient client, TbAgent agent, int payType, decimal cost)
        => client.PostAsync("/api/ClientCollection/Register", FormOf(new { ClientId = agent.AgentCode, PaymentTypeId = payType, Cost = cost }));

    /// <summary>
    /// Registers a payment type under a fresh unique name and returns its code, which the
    /// collection and invoice payment forms take as PaymentTypeId.
    /// </summary>
    public static async Task<int> PaymentType(ProgramFixture program, HttpClient client)
    {
        var name = Unique("pay");
        await client.Post("/api/PaymentType/Register", new { paymentTypeName = name, isActive = true }).Data();
        // The code is looked up by that unique name; Single fails the test if the register call
        // saved no row.
        return program.Read(db => db.TbPaymentTypes.Single(p => p.PaymentTypeName == name).PaymentTypeCode);
    }

    /// <summary>A product of a new category, through the service routes; its code.</summary>
    public static async Task<int> Product(ProgramFixture program, HttpClient client, string name)
    {
        // The category and the service share the given name, and the service is priced at 10. The
        // category's code is read back by name first, since the service form has to point at it.
        await client.PostAsync("/api/ServiceCategory/Register", FormOf(new { ServiceCategoryName = name, IsActive = true })).Data();
        var category = program.Read(db => db.TbServiceCategories.Single(c => c.ServiceCategoryName == name).ServiceCategoryCode);
        await client.PostAsync("/api/Service/Register", FormOf(new { ServiceName = name, ServiceCategoryCode = category, Price = 10, IsActive = true })).Data();
        return program.Read(db => db.TbServices.Single(s => s.ServiceName == name).ServiceCode);
    }

    /// <summary>A company client (customers are another area's job).</summary>
    public static async Task<TbAgent> Client(ProgramFixture program, HttpClient client, decimal openBalance = 0, decimal dept = 0, int? salesPerson = null)
    {
        // The agent is written directly to the database with a new city from the fixture.
        // OpenBalance and Dept are what the collection tests later see in TotalBalance, for
        // example 100 open and 40 owed.
        var agent = new TbAgent { AgentName = Unique("Client "), CityCode = await program.City(client), IsActive = true, CreatedDate = DateTime.Now,
            ClientType = ClientType.Company, OpenBalance = openBalance, Dept = dept, SalesPersonId = salesPerson };
        // Codes are the highest code plus one, as the program gives them.
        program.Read(db => { agent.AgentCode = db.TbAgents.Max(a => (int?)a.AgentCode) + 1 ?? 1; db.Add(agent); return db.SaveChanges(); });
        // AgentCode was set inside the Read callback before saving. With codes up to 7 it becomes
        // 8; on an empty table the null maximum plus one stays null, so ?? gives 1.
        return agent;
    }

    /// <summary>A delivered sales order of a client with one line (orders are another area's job).</summary>
    public static async Task<SalesOrderReceivedMaster> DeliveredOrder(ProgramFixture program, HttpClient http, TbAgent client, decimal beforeVat, int? salesPerson = null)
    {
        // Each order gets its own new product, so its line points at an item code that exists.
        var item = await Product(program, http, Unique("Item "));
        // The offer and the order each carry one line of quantity 2 at half the amount before VAT,
        // so the line sums back to it. For example, 200 gives two at 100, a VAT of 30 and a net of
        // 230. The offer also brings a new store and a Carton unit.
        var offer = new OfferOrderMaster { ClientId = client.AgentCode, Notes = "", Terms = "", ChangeQuantityMessage = "", TotalPriceBeforVAT = beforeVat,
            NetPrice = beforeVat * 1.15m, SalsePersonId = salesPerson, CreationTime = DateTime.Now, TotalQuantity = 2,
            Store = new() { NameAr = Unique("Store "), NameEn = "Store", IsActive = true },
            OfferOrderDetails = [new OfferOrderDetail { ItemId = item, ApprovedQuantity = 2, ClientQuantity = 2, Price = beforeVat / 2, Unit = new() { NameAr = "Carton", NameEn = "Carton", IsActive = true } }] };
        var order = new SalesOrderReceivedMaster { OfferOrderMaster = offer, Notes = "order notes", Terms = "", TotalPriceBeforVAT = beforeVat, NetPrice = beforeVat * 1.15m,
            VAT = beforeVat * 0.15m, TotalQuantity = 2, DeliveryDate = DateTime.Now, CreationTime = DateTime.Now,
            Details = [new SalesOrderReceivedDetail { ItemId = item, Quantity = 2, Price = beforeVat / 2, Unit = new() { NameAr = "Carton", NameEn = "Carton", IsActive = true } }] };
        // Adding the order saves the linked offer, store, units and lines with it. The save fills
        // order.Id and OfferOrderMasterId, which the tests pass to FinishOrder and to the
        // attachment route.
        program.Read(db => { db.Add(order); return db.SaveChanges(); });
        return order;
    }
}

/// <summary>
/// Tests of the "program" collection share one program fixture and are not run in parallel with
/// each other.
/// </summary>
[Collection("program")]
public class UsersFinanceTests(ProgramFixture program)
{
    /// <summary>
    /// A client with 100 open and 40 owed has a finished order of 20 before VAT as an open invoice.
    /// A collection of 25 should add 25 to Credit, give a TotalBalance of 100 - 40 + 25 = 85, and
    /// settle that invoice in full.
    /// </summary>
    [Fact]
    public async Task A_collection_raises_the_clients_credit_pays_open_invoices_and_prints()
    {
        var client = await program.ClientAs();
        var agent = await FinanceRows.Client(program, client, openBalance: 100, dept: 40);
        var order = await FinanceRows.DeliveredOrder(program, client, agent, 20);
        // FinishOrder turns the delivered order into the client's invoice; without it the Single
        // invoice lookup below finds nothing.
        await client.PostAsync("/api/InvoiceMaster/FinishOrder", FormOf(new { OrderId = order.Id })).Data();
        var payType = await FinanceRows.PaymentType(program, client);

        await client.PostAsync("/api/ClientCollection/Register", FormOf(new { ClientId = agent.AgentCode, PaymentTypeId = payType, Cost = 25m, Notes = "cash", BankName = "Bank" })).Data();

        var saved = program.Read(db => db.TbAgents.Single(a => a.AgentCode == agent.AgentCode));
        Assert.Equal(25, saved.Credit);
        Assert.Equal(85, saved.TotalBalance);
        var invoice = program.Read(db => db.InvoiceMasters.Single(i => i.ClientId == agent.AgentCode));
        // Paid equal to Net shows the collection was applied to the open invoice and not only to
        // the client's credit.
        Assert.Equal(invoice.Net, invoice.PaidAmount);
        Assert.Equal(InvoiceStatus.Paid, invoice.Status);

        // Filtered by client, the collection list has exactly one row. Its serial begins with the
        // current year modulo 100.
        var page = await client.Post("/api/ClientCollection", new { clientId = agent.AgentCode }).Data();
        var row = Assert.Single(page.EnumerateArray());
        var id = row.GetProperty("id").GetInt32();
        var serial = row.GetProperty("serial").GetInt32().ToString();
        Assert.StartsWith((DateTime.Now.Year % 100).ToString(), serial);

        // The printed receipt is read as text from the PDF. The pattern accepts the amount as 25
        // or with trailing zeros such as 25.00, between table cell bars.
        var text = Pdf.Text(await client.GetByteArrayAsync($"/api/ClientCollection/Print/{id}"));
        Assert.Contains(agent.AgentName, text);
        Assert.Contains("Client collection", text);
        Assert.Matches(@"\| 25(\.0+)? \|", text);
    }

    [Fact]
    public async Task Collections_refuse_a_zero_amount_number_on_by_serial_and_are_edited_and_deleted()
    {
        var client = await program.ClientAs();
        var agent = await FinanceRows.Client(program, client, openBalance: 100, dept: 40);
        var payType = await FinanceRows.PaymentType(program, client);
        // A Cost of 0 is refused, and the refusal is read from the answer's success flag.
        var refused = await FinanceRows.Collect(client, agent, payType, 0m).Json();
        Assert.False(refused.GetProperty("success").GetBoolean());

        await FinanceRows.Collect(client, agent, payType, 10m).Data();
        await FinanceRows.Collect(client, agent, payType, 5m).Data();
        var rows = program.Read(db => db.ClientCollections.Where(c => c.ClientId == agent.AgentCode).OrderBy(c => c.Id).ToList());
        // Two collections for one client take consecutive serials, and Credit sums them to 10 + 5
        // = 15.
        Assert.Equal(rows[0].Serial + 1, rows[1].Serial);
        Assert.Equal(15, program.Read(db => db.TbAgents.Single(a => a.AgentCode == agent.AgentCode).Credit));

        // Editing replaces the first collection's 10 with 12 rather than adding to it. An edit to
        // 0 is refused just as a new collection of 0 is.
        await client.PutAsync($"/api/ClientCollection/Edit/{rows[0].Id}", FormOf(new { Id = rows[0].Id, ClientId = agent.AgentCode, PaymentTypeId = payType, Cost = 12m })).Data();
        Assert.Equal(12, (await client.GetAsync($"/api/ClientCollection/{rows[0].Id}").Data()).GetProperty("cost").GetDecimal());
        var zero = await client.PutAsync($"/api/ClientCollection/Edit/{rows[0].Id}", FormOf(new { Id = rows[0].Id, ClientId = agent.AgentCode, PaymentTypeId = payType, Cost = 0m })).Json();
        Assert.False(zero.GetProperty("success").GetBoolean());

        // Soft delete of the 5 collection leaves only the edited collection in the client's list.
        await client.DeleteAsync($"/api/ClientCollection/SoftDelete/{rows[1].Id}").Data();
        Assert.Single((await client.Post("/api/ClientCollection", new { clientId = agent.AgentCode }).Data()).EnumerateArray());
        // Deleting the 5 takes it off the credit, leaving the edited 12; the balance is 100 open less 40 owed plus 12.
        var left = program.Read(db => db.TbAgents.Single(a => a.AgentCode == agent.AgentCode));
        Assert.Equal((12m, 72m), (left.Credit, left.TotalBalance));
        // The next payment does not take the deleted payment's serial.
        await FinanceRows.Collect(client, agent, payType, 3m).Data();
        // The maximum serial after the new payment is the deleted one plus one, so serials keep
        // counting past soft-deleted rows instead of reusing their number.
        Assert.Equal(rows[1].Serial + 1, program.Read(db => db.ClientCollections.Where(c => c.ClientId == agent.AgentCode).Max(c => c.Serial)));
    }

    /// <summary>
    /// Three users are compared. clientCollection.view alone sees every collection of the client.
    /// Adding viewByCreate limits the list to rows that user registered. A user without
    /// clientCollection.view is answered 403.
    /// </summary>
    [Fact]
    public async Task Collections_need_their_permission_and_by_create_users_see_only_their_own()
    {
        var admin = await program.ClientAs();
        var agent = await FinanceRows.Client(program, admin);
        var payType = await FinanceRows.PaymentType(program, admin);
        var own = await program.ClientAs(Unique("collector"), "clientCollection.view,clientCollection.viewByCreate");
        var none = await program.ClientAs(Unique("nobody"), "salesInvoices.view");
        var manager = await program.ClientAs(Unique("manager"), "clientCollection.view");

        // The manager registers 7 and the limited user 9, so the two lists differ by who made each
        // row.
        await FinanceRows.Collect(manager, agent, payType, 7m).Data();
        await FinanceRows.Collect(own, agent, payType, 9m).Data();

        Assert.Equal(2, (await manager.Post("/api/ClientCollection", new { clientId = agent.AgentCode }).Data()).GetArrayLength());
        Assert.Equal(9, Assert.Single((await own.Post("/api/ClientCollection", new { clientId = agent.AgentCode }).Data()).EnumerateArray()).GetProperty("cost").GetDecimal());
        // The raw response is read here because the call is expected to be forbidden rather than
        // to answer a body.
        Assert.Equal(System.Net.HttpStatusCode.Forbidden, (await none.PostAsJsonAsync("/api/ClientCollection", new { clientId = agent.AgentCode })).StatusCode);
    }

    [Fact]
    public async Task A_finished_order_becomes_an_invoice_that_takes_payments_up_to_its_total_and_prints()
    {
        var client = await program.ClientAs();
        var agent = await FinanceRows.Client(program, client);
        var order = await FinanceRows.DeliveredOrder(program, client, agent, 200);
        var form = FormOf(new { OrderId = order.Id });
        // The receipt is sent as a file part named Attachmens next to the form fields; its file
        // name comes back from the attachment list.
        form.Add(new ByteArrayContent("signed"u8.ToArray()) { Headers = { ContentType = new("image/png") } }, "Attachmens", "receipt.png");

        await client.PostAsync("/api/InvoiceMaster/FinishOrder", form).Data();
        // A second FinishOrder for the same order is refused, so one order yields one invoice.
        await client.PostAsync("/api/InvoiceMaster/FinishOrder", FormOf(new { OrderId = order.Id })).Refused();

        var invoice = program.Read(db => db.InvoiceMasters.Single(i => i.SalesOrderId == order.Id));
        Assert.Equal(200, invoice.Total);
        // The invoice's total is the amount before VAT, and it falls due 60 days after today.
        Assert.Equal(DateTime.Now.Date.AddDays(60), invoice.DueDate);
        Assert.Equal(OfferOrderStatus.Finished, program.Read(db => db.OfferOrderMasters.Single(o => o.Id == order.OfferOrderMasterId).OfferOrderStatus));
        // Attachments are listed by the offer's id, not by the order's or the invoice's.
        var attachment = Assert.Single((await client.GetAsync($"/api/InvoiceMaster/GetInvoiceAttachmentsByOrder/{order.OfferOrderMasterId}").Data()).EnumerateArray());
        Assert.Equal("receipt.png", attachment.GetProperty("name").GetString());
        Assert.Equal(agent.AgentName, (await client.GetAsync($"/api/InvoiceMaster/GetAgentProfile/{agent.AgentCode}").Data()).GetProperty("agentName").GetString());
        // The list filter takes a due date range; 0 to 90 days ahead includes the 60-day due date.
        var listed = await client.Post("/api/InvoiceMaster", new { clientId = agent.AgentCode, dueDateFrom = DateTime.Today, dueDateTo = DateTime.Today.AddDays(90) }).Data();
        Assert.Equal(agent.AgentName, Assert.Single(listed.EnumerateArray()).GetProperty("clientName").GetString());

        var payType = await FinanceRows.PaymentType(program, client);
        await client.PostAsync("/api/InvoiceMaster/AddPaymentToInvoice", FormOf(new { InvoiceMasterId = invoice.Id, Cost = 150m, PaymentTypeId = payType, Notes = "first" })).Data();
        // 150 already paid plus 60 makes 210, which is over the total of 200, so the second
        // payment is refused.
        var over = await client.PostAsync("/api/InvoiceMaster/AddPaymentToInvoice", FormOf(new { InvoiceMasterId = invoice.Id, Cost = 60m, PaymentTypeId = payType, Notes = "" })).Json();
        Assert.False(over.GetProperty("success").GetBoolean());
        var payment = (await client.GetAsync($"/api/InvoiceMaster/{invoice.Id}").Data()).GetProperty("payments")[0];
        Assert.Equal(150, payment.GetProperty("cost").GetDecimal());

        var paymentId = payment.GetProperty("id").GetInt32();
        // Editing the 150 payment to 200 is accepted, because the edit replaces the old amount.
        // The limit therefore counts 200, not 350.
        await client.PostAsync("/api/InvoiceMaster/EditPayment", FormOf(new { Id = paymentId, InvoiceMasterId = invoice.Id, Cost = 200m, PaymentTypeId = payType, Notes = "all" })).Data();
        Assert.Equal(200, (await client.GetAsync($"/api/InvoiceMaster/{invoice.Id}").Data()).GetProperty("payments")[0].GetProperty("cost").GetDecimal());
        await client.DeleteAsync($"/api/InvoiceMaster/DeletePaymentSoftById/{paymentId}").Data();
        Assert.Empty((await client.GetAsync($"/api/InvoiceMaster/{invoice.Id}").Data()).GetProperty("payments").EnumerateArray());
        // The deleted payment no longer counts against the total.
        await client.PostAsync("/api/InvoiceMaster/AddPaymentToInvoice", FormOf(new { InvoiceMasterId = invoice.Id, Cost = 200m, PaymentTypeId = payType, Notes = "again" })).Data();

        // The invoice print shows the client name and the Carton unit of its line.
        var pdf = Pdf.Text(await client.GetByteArrayAsync($"/api/InvoiceMaster/Print/{invoice.Id}"));
        Assert.Contains(agent.AgentName, pdf);
        Assert.Contains("Carton", pdf);
        // An unknown invoice id is refused by the read route. Its print still returns a PDF, since
        // GetByteArrayAsync would throw on an error status, but without any line content.
        await client.GetAsync("/api/InvoiceMaster/999999").Refused();
        Assert.DoesNotContain("Carton", Pdf.Text(await client.GetByteArrayAsync("/api/InvoiceMaster/Print/999999")));

        // The stored path is escaped into a single URL segment, so reserved characters in it do
        // not split the route.
        await client.DeleteAsync($"/api/InvoiceMaster/DeleteAttachmentByPath/{Uri.EscapeDataString(attachment.GetProperty("path").GetString()!)}").Data();
        Assert.Empty((await client.GetAsync($"/api/InvoiceMaster/GetInvoiceAttachments/{invoice.Id}").Data()).EnumerateArray());

        // A client from CreateClient carries no login, so the delete is answered 401. The
        // signed-in client's soft delete then drops the invoice from the list while the row stays
        // with IsDeleted set.
        Assert.Equal(System.Net.HttpStatusCode.Unauthorized, (await program.CreateClient().DeleteAsync($"/api/InvoiceMaster/SoftDelete/{invoice.Id}")).StatusCode);
        await client.DeleteAsync($"/api/InvoiceMaster/SoftDelete/{invoice.Id}").Data();
        Assert.Empty((await client.Post("/api/InvoiceMaster", new { clientId = agent.AgentCode }).Data()).EnumerateArray());
        Assert.True(program.Read(db => db.InvoiceMasters.Single(i => i.Id == invoice.Id).IsDeleted));
    }

    [Fact]
    public async Task Users_are_listed_edited_given_a_password_and_soft_deleted()
    {
        var name = Unique("user");
        // This user, with no permissions, exists only to be listed and edited; the admin client
        // created next does the work.
        await program.ClientAs(name, "");
        var client = await program.ClientAs();
        var id = program.Read(db => db.TbUsers.Single(u => u.UserName == name).Id);

        var page = await client.Post("/api/Users", new { name }).Data();
        Assert.Equal(id, Assert.Single(page.EnumerateArray()).GetProperty("id").GetInt32());

        // The edit sets userType 9, which getByType then filters on with a bare 9 as the body.
        await client.Post($"/api/Users/Edit/{id}", new { id, userName = name, name = "Renamed " + name, email = name + "@cyvato.local", phoneNumber = "0500000000", userType = 9, isActive = true }).Data();
        var user = await client.GetAsync($"/api/Users/{id}").Data();
        Assert.Equal("Renamed " + name, user.GetProperty("name").GetString());
        Assert.Contains("Renamed " + name, (await client.Post("/api/Users/getByType", 9).Data()).ToString());

        await client.Post($"/api/Users/changepassword/{id}", new { password = "New-pass-123" }).Data();
        // Only that a password hash is now stored is checked, not its value.
        Assert.False(string.IsNullOrEmpty(program.Read(db => db.TbUsers.Single(u => u.Id == id).PasswordHash)));

        // An unauthenticated delete is answered 401 and leaves IsDeleted false; both are checked
        // as one pair.
        Assert.Equal((System.Net.HttpStatusCode.Unauthorized, false), ((await program.CreateClient().DeleteAsync($"/api/Users/{id}")).StatusCode, program.Read(db => db.TbUsers.Single(u => u.Id == id).IsDeleted)));
        await client.DeleteAsync($"/api/Users/{id}").Data();
        // After the signed-in delete, reading the user answers success false, and the drop-down no
        // longer offers the id.
        Assert.False((await client.GetAsync($"/api/Users/{id}").Json()).GetProperty("success").GetBoolean());
        Assert.DoesNotContain((await client.GetAsync("/api/Users/GetDropDown").Data()).EnumerateArray(), u => u.GetProperty("id").GetInt32() == id);
    }

    [Fact]
    public async Task Users_without_an_employee_are_linked_by_email_and_pass_their_type_to_it()
    {
        var name = Unique("linked");
        // The employee's email is the upper-cased form of the user's, so the link below is
        // expected to match despite the case. Its code is set 1000 above the highest existing one.
        var employee = new Cyvato.Soldaro.Core.Entities.Lookup.TbEmployee { EmployeeName = "Employee " + name, Email = name.ToUpper() + "@cyvato.local", IsActive = true, CreatedDate = DateTime.Now };
        program.Read(db => { employee.EmployeeCode = (db.TbEmployees.Max(e => (int?)e.EmployeeCode) ?? 0) + 1000; db.Add(employee); return db.SaveChanges(); });
        // The user is made without an employee code, with the email in lower case and the Driver
        // type.
        await program.ClientAs(name, "", new { email = name + "@cyvato.local", type = "Driver" });
        var client = await program.ClientAs();

        // Linking by email runs first, so the employee already belongs to the user when
        // UpdateEmployeeGroup passes the user's type onto the employee's group.
        await client.GetAsync("/api/Users/UpdateUserEmployeeCode").Data();
        Assert.Equal(employee.EmployeeCode, program.Read(db => db.TbUsers.Single(u => u.UserName == name).EmployeeCode));
        await client.GetAsync("/api/Users/UpdateEmployeeGroup").Data();
        Assert.Equal(Cyvato.Soldaro.Core.Enums.UserType.Driver, program.Read(db => db.TbEmployees.Single(e => e.EmployeeCode == employee.EmployeeCode).EmployeeGroup));
    }
}

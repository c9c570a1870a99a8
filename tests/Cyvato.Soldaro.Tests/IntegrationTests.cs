/*
 * Drives the running program over HTTP as a signed-in client, then reads back what the stub
 * servers wrote to their received.jsonl files, so each assertion checks the outgoing request
 * rather than the program's own answer. Received re-reads a stub's file on every call. All tests
 * of the "program" collection share these files, so each test picks out its own records by a fresh
 * random mobile, order code, subject or name. Gateway and shop settings must be entered through
 * WhatsAppAccount or Shop before anything is sent. SentTo polls because job-driven messages are
 * sent in the background.
 */
using System.Net.Http.Json;
using System.Text.Json;
using Xunit;

namespace Cyvato.Soldaro.Tests;

/// <summary>
/// What the program sends to the outside servers, as their stand-ins received it. The running
/// stand-ins (stubs/start.sh) keep what they receive in this checkout's stubs/&lt;name&gt;/data.
/// </summary>
[Collection("program")]
public class IntegrationTests(ProgramFixture program)
{
    /// <summary>
    /// The CYVATO_STUBS variable wins. Otherwise the path climbs five directories from the test
    /// assembly's folder and appends stubs, which has to be where the stubs keep their data.
    /// </summary>
    private static readonly string Stubs = Environment.GetEnvironmentVariable("CYVATO_STUBS")
        ?? Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../stubs"));

    /// <summary>
    /// Each line of the file is one JSON record. A missing file gives an empty list, so a stub that
    /// got nothing makes the Single or Any assertions fail instead of throwing on file access.
    /// </summary>
    private static List<JsonElement> Received(string stub)
    {
        var file = $"{Stubs}/{stub}/data/received.jsonl";
        // Clone detaches each root element from its parsed document so the element stays usable in
        // the returned list.
        return File.Exists(file) ? File.ReadAllLines(file).Select(l => JsonDocument.Parse(l).RootElement.Clone()).ToList() : new();
    }

    /// <summary>
    /// Gives the letter form the program puts into messages: each digit d becomes 'a' + d, so order
    /// 205 becomes "cfa"... (2→c, 0→a, 5→f) gives "caf".
    /// </summary>
    private static string Encrypt(string digits) => string.Concat(digits.Select(d => (char)('a' + d - '0')));

    /// <summary>
    /// Twelve digits, "9665" followed by 10,000,000 to 99,999,998, already in the gateway's
    /// international form, so records can be matched by number without conversion.
    /// </summary>
    private static string Mobile() => "9665" + Random.Shared.NextInt64(10_000_000, 99_999_999);

    /// <summary>The one message the gateway took for this number; a job hands its messages to Hangfire, which sends them in the background.</summary>
    private static async Task<string?> SentTo(string number)
    {
        bool To(JsonElement r) => r.GetProperty("numbers").EnumerateArray().Any(n => n.GetString() == number);
        // Polls at most 100 times with 300 ms pauses, about 30 seconds, re-reading the file each
        // time. The Single below still fails if nothing arrived or if the number got more than one
        // message.
        for (var i = 0; i < 100 && !Received("whatsapp").Any(To); i++)
            await Task.Delay(300);
        return Received("whatsapp").Single(To).GetProperty("message").GetString();
    }

    /// <summary>Registers a daily job of this event schedule and runs it at once through its route.</summary>
    private static async Task RunJob(HttpClient client, string job, int eventSchedule)
    {
        // Each call registers a job under the given name with a fixed daily time, then fires it at
        // once through ExecuteJob instead of waiting for the schedule. A failing status throws.
        await client.Post("/api/JobSchedule/register", new { jobName = job, runAtSpecificTime = "08:30:00", jobType = 1, eventSchedule, moduleType = 1, selectedDays = Array.Empty<int>() }).Data();
        (await client.GetAsync($"/api/JobSchedule/ExecuteJob/{job}")).EnsureSuccessStatusCode();
    }

    /// <summary>The gateway account of the WhatsApp stand-in, entered through the settings route.</summary>
    private static async Task WhatsAppAccount(HttpClient client)
    {
        var current = await client.GetAsync("/api/WhatsApp/GetWhatsAppSetting").Data();
        // Registers only when the settings route answers null, so the first test of the run
        // creates the account and later ones reuse it.
        if (current.ValueKind == JsonValueKind.Null)
            await client.Post("/api/WhatsApp/Register", new { link = "http://127.0.0.1:5104/send", instanceId = "dev-instance", mobile = "966500000000", password = "dev-whatsapp-pass" }).Data();
    }

    /// <summary>
    /// The test message goes out before the route answers, so the stub record is read without
    /// polling. Exactly one record may carry the fresh number. The expected text is the template
    /// body followed by the number's letter form; for example, 966512345678 gives "Your invoice
    /// jggfbcdefghi".
    /// </summary>
    [Fact]
    public async Task A_test_message_goes_to_the_gateway_with_the_invoice_template()
    {
        var client = await program.ClientAs();
        await WhatsAppAccount(client);
        await client.Post("/api/WhatsAppTemplate/Register", new { title = "Invoice", body = "Your invoice ", type = 8, isActive = true }).Data();
        var mobile = Mobile();

        await client.PostAsync($"/api/WhatsAppMessages/TestMessageAsync/{mobile}", null).Data();

        var sent = Assert.Single(Received("whatsapp"), r => r.GetProperty("numbers").EnumerateArray().Any(n => n.GetString() == mobile));
        Assert.Equal(200, sent.GetProperty("status").GetInt32());
        Assert.Equal("Your invoice " + Encrypt(mobile), sent.GetProperty("message").GetString());
    }

    /// <summary>
    /// Templates of types 10, 11 and 8 feed the call-counter, new-order and invoice messages. The
    /// order's client mobile receives them in the order they were sent. The call-counter body goes
    /// out unchanged, while the other two append the order code in letter form.
    /// </summary>
    [Fact]
    public async Task The_order_messages_go_to_the_mobile_of_an_orders_client_and_an_unknown_order_is_refused()
    {
        var client = await program.ClientAs();
        await WhatsAppAccount(client);
        foreach (var (type, body) in new[] { (10, "We called you"), (11, "New order "), (8, "Your invoice ") })
            await client.Post("/api/WhatsAppTemplate/Register", new { title = "Order", body, type, isActive = true }).Data();
        var rows = new OrderRows(program, client);
        var (p, mobile) = (await rows.Place(), OrderRows.Mobile());
        var order = await rows.Order(p, await rows.Agent(p.City, mobile), DateTime.Today.AddDays(1));

        foreach (var message in new[] { "SendCallCounterMessage", "SendNewOrderMessage", "SendInvoiceMessage" })
            await client.PostAsync($"/api/WhatsAppMessages/{message}/{order}", null).Data();

        Assert.Equal(new[] { "We called you", "New order " + Encrypt($"{order}"), "Your invoice " + Encrypt($"{order}") },
            Received("whatsapp").Where(r => r.GetProperty("numbers").EnumerateArray().Any(n => n.GetString() == mobile)).Select(r => r.GetProperty("message").GetString()));
        // An order code that matches no order answers success false instead of an error status.
        Assert.False((await client.PostAsync("/api/WhatsAppMessages/SendCallCounterMessage/999999", null).Json()).GetProperty("success").GetBoolean());
    }

    /// <summary>
    /// The template's {0} is filled with the work time name of the order's shift. The visit date is
    /// tomorrow by UTC date, and the job of event schedule 6 sends the reminder.
    /// </summary>
    [Fact]
    public async Task The_visit_job_reminds_the_client_of_an_order_visited_tomorrow_at_its_work_time()
    {
        var client = await program.ClientAs();
        await WhatsAppAccount(client);
        await client.Post("/api/WhatsAppTemplate/Register", new { title = "Visit", body = "Visit at {0}", type = 5, isActive = true }).Data();
        var rows = new OrderRows(program, client);
        var (p, mobile) = (await rows.Place(), OrderRows.Mobile());
        await rows.Order(p, await rows.Agent(p.City, mobile), DateTime.UtcNow.Date.AddDays(1));

        await RunJob(client, Unique("visits"), 6);

        var workTime = program.Read(db => db.TbWorkTimes.Single(w => w.WorkTimeCode == p.Shift).WorkTime);
        // The client was registered with a "05…" mobile, which goes out as "966" plus the digits
        // after the leading zero: 0512345678 is sent to 966512345678.
        Assert.Equal("Visit at " + workTime, await SentTo("966" + mobile[1..]));
    }

    /// <summary>
    /// The order is assigned and invoiced so that it counts as finished. The job of event schedule
    /// 5 then sends the review template, with {0} filled by the review link whose code query is the
    /// order code in letter form.
    /// </summary>
    [Fact]
    public async Task The_review_job_asks_the_client_of_an_order_finished_yesterday_for_a_review()
    {
        var client = await program.ClientAs();
        await WhatsAppAccount(client);
        await client.Post("/api/WhatsAppTemplate/Register", new { title = "Review", body = "Review {0}", type = 4, isActive = true }).Data();
        var rows = new OrderRows(program, client);
        var (p, mobile) = (await rows.Place(), OrderRows.Mobile());
        // "Yesterday" is counted at UTC plus three hours, so the visit date falls on the day
        // before the job's own today.
        var order = await rows.Order(p, await rows.Agent(p.City, mobile), DateTime.UtcNow.AddHours(3).Date.AddDays(-1));
        await client.PutAsync($"/api/Order/AssignOrder/{order}", null).Data();
        await rows.Invoice(order, p, (p.Service, 100m, 2m));

        await RunJob(client, Unique("reviews"), 5);

        Assert.Equal($"Review https://app.service-portal.example/Order/Review?code={Encrypt($"{order}")}", await SentTo("966" + mobile[1..]));
    }

    /// <summary>
    /// One call sends the file message to each repeated mobile query value, and totalSent counts
    /// them. Each stub record must be of kind "file" with status 200 and must link to a .pdf under
    /// the program's own local address.
    /// </summary>
    [Fact]
    public async Task A_sales_order_file_goes_to_every_mobile_given()
    {
        var client = await program.ClientAs();
        await WhatsAppAccount(client);
        var title = Unique("Order ");
        await client.Post("/api/WhatsAppTemplate/Register", new { title, body = "Your sales order", type = 12, isActive = true }).Data();
        string a = Mobile(), b = Mobile();

        var sent = await client.PostAsync($"/api/WhatsAppMessages/SalesOrderMessage?mobile={a}&mobile={b}&id=1", null).Data();

        Assert.Equal(2, sent.GetProperty("totalSent").GetInt32());
        foreach (var mobile in new[] { a, b })
        {
            var file = Assert.Single(Received("whatsapp"), r => r.GetProperty("numbers").EnumerateArray().Any(n => n.GetString() == mobile));
            Assert.Equal(("file", 200), (file.GetProperty("kind").GetString(), file.GetProperty("status").GetInt32()));
            var link = file.GetProperty("fileurl").GetString();
            Assert.Matches(@"^http://127\.0\.0\.1:5000/.+\.pdf$", link);
            // The test server answers the link's path as the program would on 127.0.0.1:5000.
            Assert.StartsWith("%PDF", await client.GetStringAsync(new Uri(link).AbsolutePath));
        }
    }

    /// <summary>
    /// Listing is a POST with a filter. Title with type 15 finds the one row, and the same title
    /// with type 3 finds none. After the soft delete, the title filter alone finds nothing, so
    /// deleted templates drop out of the list.
    /// </summary>
    [Fact]
    public async Task Whatsapp_templates_are_registered_filtered_edited_and_soft_deleted()
    {
        var client = await program.ClientAs();
        var title = Unique("tpl");
        await client.Post("/api/WhatsAppTemplate/Register", new { title, body = "Hello", type = 15, isActive = true }).Data();

        var page = await client.Post("/api/WhatsAppTemplate", new { title, type = 15 }).Data();
        var id = Assert.Single(page.EnumerateArray()).GetProperty("id").GetInt32();
        Assert.Empty((await client.Post("/api/WhatsAppTemplate", new { title, type = 3 }).Data()).EnumerateArray());

        await client.Post($"/api/WhatsAppTemplate/Edit/{id}", new { id, title, body = "Hello again", type = 15, isActive = true }).Data();
        Assert.Equal("Hello again", (await client.GetAsync($"/api/WhatsAppTemplate/{id}").Data()).GetProperty("body").GetString());

        await client.DeleteAsync($"/api/WhatsAppTemplate/SoftDelete/{id}").Data();
        Assert.Empty((await client.Post("/api/WhatsAppTemplate", new { title }).Data()).EnumerateArray());
    }

    /// <summary>
    /// The recipient is a separate user created with an email address, and its id is read from the
    /// database for the RecipientId form field. The mail stub must get exactly one message with
    /// this subject, addressed only to that email, with note.txt among its attachments.
    /// </summary>
    [Fact]
    public async Task A_mail_to_a_user_is_kept_unread_and_sent_to_the_users_address()
    {
        var recipientName = Unique("mailto");
        var email = recipientName + "@cyvato.local";
        var recipient = await program.ClientAs(recipientName, "", new { email });
        var recipientId = program.Read(db => db.TbUsers.Single(u => u.UserName == recipientName).Id);
        var client = await program.ClientAs();
        var subject = Unique("Subject ");

        var form = new MultipartFormDataContent { { new StringContent(recipientId.ToString()), "RecipientId" }, { new StringContent(subject), "Subject" },
            { new StringContent("<p>Body</p>"), "Body" }, { new ByteArrayContent("note"u8.ToArray()) { Headers = { ContentType = new("text/plain") } }, "Attachments", "note.txt" } };
        var sent = await client.PostAsync("/api/MailApp/RegisterOne", form).Json();
        Assert.Equal(subject, sent.GetProperty("subject").GetString());

        var mail = Assert.Single(Received("mail"), r => r.GetProperty("subject").GetString() == subject);
        Assert.Equal(email, Assert.Single(mail.GetProperty("to").EnumerateArray()).GetString());
        Assert.Contains("note.txt", mail.GetProperty("attachments").ToString());

        // The unread count comes back as a bare number. It goes from 1 to 0 once MarkeRead gets
        // the mail's id. After the recipient soft-deletes the mail, the sender's list no longer
        // shows the subject either.
        Assert.Equal(1, await recipient.GetFromJsonAsync<double>($"/api/MailApp/GetUnreadMailForUser?userId={recipientId}"));
        var unread = await recipient.PostAsJsonAsync("/api/MailApp/GetMailUnread", new { });
        Assert.Contains(subject, await unread.Content.ReadAsStringAsync());
        await recipient.PostAsJsonAsync("/api/MailApp/MarkeRead", new { mailIds = new[] { sent.GetProperty("id").GetInt32() } });
        Assert.Equal(0, await recipient.GetFromJsonAsync<double>($"/api/MailApp/GetUnreadMailForUser?userId={recipientId}"));
        Assert.Contains(subject, (await client.Post("/api/MailApp", new { }).Data()).ToString());
        await recipient.DeleteAsync($"/api/MailApp/DeleteSoft/{sent.GetProperty("id").GetInt32()}");
        Assert.DoesNotContain(subject, (await client.Post("/api/MailApp", new { }).Data()).ToString());
    }

    /// <summary>The shop settings of the OutSystem stand-in, entered through the settings route.</summary>
    private static async Task Shop(HttpClient client)
    {
        // Reads the current shop settings row and rewrites it with the stub's domain and relative
        // routes. A row has to exist already, because GetProperty("id") throws on a null answer.
        var shop = await client.GetAsync("/api/OutSystem/GetWhatsAppSetting").Data();
        await client.Post($"/api/OutSystem/Edit/{shop.GetProperty("id").GetInt32()}", new
        {
            id = shop.GetProperty("id").GetInt32(), domain = "http://127.0.0.1:5103", authUrl = "/api/auth", productUrl = "/api/product", invoiceUrl = "/api/invoice",
            customerUrl = "/api/customer", companyId = "1", companyName = "Cyvato", apiKey = "dev-outsystem-key", clientServiceId = "1", currencyName = "SAR"
        }).Data();
    }

    /// <summary>
    /// The Accept-Language header is set to en before the invoice is saved. The chosen shop record
    /// is the latest invoice whose api_id is this order code. Its only line must carry the unit
    /// price 33.5 and the quantity 2, not the line total 67.
    /// </summary>
    [Fact]
    public async Task An_invoice_goes_to_the_shop_with_the_unit_price_of_each_service()
    {
        var client = await program.ClientAs();
        await Shop(client);
        var rows = new OrderRows(program, client);
        var p = await rows.Place();
        var order = await rows.Order(p, await rows.Agent(p.City), DateTime.Today.AddDays(1));
        client.DefaultRequestHeaders.AcceptLanguage.ParseAdd("en");
        await rows.Invoice(order, p, (p.Service, 33.5m, 2m));

        await client.PostAsync($"/api/Invoice/SendInvoice/{order}", null).Data();

        var line = Received("outsystem").Last(r => r.GetProperty("kind").GetString() == "invoice" && r.GetProperty("body").GetProperty("api_id").GetString() == $"{order}")
            .GetProperty("body").GetProperty("lines").EnumerateArray().Single();
        Assert.Equal((33.5m, 2), (line.GetProperty("price").GetDecimal(), line.GetProperty("quantity").GetInt32()));
    }

    /// <summary>
    /// The product reaches the shop with default_code "VS" plus the service code and with
    /// company_id 1, from the companyId that Shop entered. The id the stub answers is stored as the
    /// service's RefId.
    /// </summary>
    [Fact]
    public async Task A_product_sync_sends_the_product_to_the_shop_and_keeps_the_shops_id()
    {
        var client = await program.ClientAs();
        await Shop(client);

        var name = Unique("Product ");
        var code = await FinanceRows.Product(program, client, name);
        await client.Post("/api/Service/SyncOdoo", new { id = code }).Data();

        var product = Received("outsystem").First(r => r.GetProperty("kind").GetString() == "product" && r.GetProperty("body").GetProperty("name").GetString() == name);
        Assert.Equal("VS" + code, product.GetProperty("body").GetProperty("default_code").GetString());
        Assert.Equal(1, product.GetProperty("body").GetProperty("company_id").GetInt32());
        Assert.Equal(product.GetProperty("id").GetInt32(), program.Read(db => db.TbServices.Single(s => s.ServiceCode == code).RefId));

        // Sent again, the shop answers that it has the product already, with the same id.
        await client.Post("/api/Service/SyncOdoo", new { id = code }).Data();
        // On the second sync the stub answers 409, and RefId keeps the first id. A service code
        // that does not exist answers success false.
        Assert.Equal(409, Received("outsystem").Last(r => r.GetProperty("kind").GetString() == "product" && r.GetProperty("body").GetProperty("name").GetString() == name).GetProperty("status").GetInt32());
        Assert.Equal(product.GetProperty("id").GetInt32(), program.Read(db => db.TbServices.Single(s => s.ServiceCode == code).RefId));

        var missing = await client.Post("/api/Service/SyncOdoo", new { id = 999999 }).Json();
        Assert.False(missing.GetProperty("success").GetBoolean());
    }

    /// <summary>
    /// The auth address is made unique with a GUID so that this run's stub record can be picked by
    /// path. A null settings answer means there is no row yet, and id 0 is then sent to Edit.
    /// </summary>
    [Fact]
    public async Task The_settings_edit_stores_the_odoo_addresses_and_the_token_is_asked_for_at_the_auth_address()
    {
        var client = await program.ClientAs();
        var auth = $"odoo-{Guid.NewGuid():N}/auth";
        var settings = await client.PostAsync("/api/GeneralSetting", null).Data();
        var id = settings.ValueKind == JsonValueKind.Null ? 0 : settings.GetProperty("id").GetInt32();
        var odoo = new[] { auth, "api/customers", "api/invoices", "api/products" };
        await client.Post($"/api/GeneralSetting/Edit/{id}", new { id, taskPerfix = "T", orderPerfix = "O", visitMessage = "v", reviewMessage = "r", recallMessage = "r", compainMessage = "c",
            confirmOrderMessage = "c", invoiceMessageWithDiscount = "i", invoiceMessageWithOutDiscount = "i", tax = 15,
            odooAuthUrl = odoo[0], odooCustomerUrl = odoo[1], odooInvoiceUrl = odoo[2], odooProductUrl = odoo[3] }).Data();
        var stored = await client.PostAsync("/api/GeneralSetting", null).Data();
        // The four addresses must read back in the same order they were sent.
        Assert.Equal(odoo, new[] { "odooAuthUrl", "odooCustomerUrl", "odooInvoiceUrl", "odooProductUrl" }.Select(n => stored.S(n)));

        var token = await (await client.GetAsync("/api/Odoo/GetAuthTokenAsync")).Content.ReadAsStringAsync();

        // Asking for a token must reach the odoo stub exactly once at that path, get status 200
        // and carry the configured apiKey. The token must be 32 lowercase hex characters.
        var asked = Assert.Single(Received("odoo"), r => r.GetProperty("path").GetString() == "/" + auth);
        Assert.Equal(200, asked.GetProperty("status").GetInt32());
        Assert.Equal("dev-odoo-key", asked.GetProperty("body").GetProperty("apiKey").GetString());
        Assert.Matches("^[0-9a-f]{32}$", token);
    }
}

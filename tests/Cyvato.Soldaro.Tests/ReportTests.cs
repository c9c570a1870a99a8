/*
 * Integration tests that seed one sales person's month through the running program and its
 * database, then check the SalesManReport JSON endpoints and the ReportBuilder PDFs against the
 * figures that seed implies. SalesMonth is the shared setup, and each test calls it to get fresh
 * rows. Month builds the query for the current calendar month. Pdf.Text turns PDF bytes into text
 * so assertions can match table cells.
 */
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Enums;
using Xunit;

namespace Cyvato.Soldaro.Tests;

public static class Pdf
{
    /// <summary>The text a PDF of the report stand-in shows, its lines run together.</summary>
    public static string Text(byte[] pdf)
    {
        // Latin1 maps every byte to one character, so binary PDF content decodes without errors.
        var raw = Encoding.Latin1.GetString(pdf);
        Assert.StartsWith("%PDF", raw);
        // Takes each string operand drawn with Tj and followed by T*, and joins them with no
        // separator, so table rows must be matched on their own " | " separators.
        return string.Concat(Regex.Matches(raw, @"\((.*?)\) Tj T\*").Select(m => m.Groups[1].Value));
    }
}

/// <summary>
/// Tests in the "program" collection share one ProgramFixture and do not run in parallel with each
/// other.
/// </summary>
[Collection("program")]
public class ReportTests(ProgramFixture program)
{
    private static readonly DateTime First = new(DateTime.Now.Year, DateTime.Now.Month, 1);
    /// <summary>
    /// Going forward a month and back a day gives the month's real last day, whether it has 28 or
    /// 31 days.
    /// </summary>
    private static readonly DateTime Last = First.AddMonths(1).AddDays(-1);

    /// <summary>
    /// A sales person of this month: targets of 3000 sales, 100 collection and 4 new customers,
    /// one new client whose order of 200 (before VAT) became an invoice, and a collection of 40
    /// taken by the sales person's own user. Without items there is no sales target.
    /// </summary>
    private async Task<(TbEmployee Employee, TbAgent Client, HttpClient Seller)> SalesMonth(bool items = true)
    {
        var admin = await program.ClientAs();
        var employee = new TbEmployee { EmployeeName = Unique("Seller "), IsActive = true, EmployeeGroup = UserType.SalesPerson, CreatedDate = DateTime.Now };
        program.Read(db =>
        {
            // New codes sit 1000 above the highest existing code, or are 1000 on an empty table
            // (the null from Max falls back to 0).
            employee.EmployeeCode = (db.TbEmployees.Max(e => (int?)e.EmployeeCode) ?? 0) + 1000;
            db.Add(employee);
            // Skip(1) drops only the Items target, which leaves the collection and new-customer
            // targets. DateTo is the first day of next month.
            foreach (var (type, cost, quantity) in new[] { (TargetType.Items, 3000m, 0m), (TargetType.Collection, 100m, 0m), (TargetType.CustomerOpen, 0m, 4m) }.Skip(items ? 0 : 1))
                db.Add(new EmployeeTarget { Employee = employee, TargetType = type, Cost = cost, Quantity = quantity, Note = "", DateFrom = First, DateTo = Last.AddDays(1) });
            // Saves the employee before the client and order below refer to its code.
            return db.SaveChanges();
        });
        var client = await FinanceRows.Client(program, admin, salesPerson: employee.EmployeeCode);
        var order = await FinanceRows.DeliveredOrder(program, admin, client, 200, employee.EmployeeCode);
        // Finishing the delivered order of 200 turns it into the invoice that the sales figures
        // count.
        await admin.PostAsync("/api/InvoiceMaster/FinishOrder", FormOf(new { OrderId = order.Id })).Data();
        var seller = await program.ClientAs(Unique("seller"), "clientCollection.view", new { type = "SalesPerson", employeeId = employee.EmployeeCode });
        var payType = await FinanceRows.PaymentType(program, admin);
        // The collection of 40 is posted by the seller's own client, not the admin's.
        await FinanceRows.Collect(seller, client, payType, 40).Data();
        return (employee, client, seller);
    }

    /// <summary>
    /// For employee 3005 this gives dateFrom=yyyy-MM-01&amp;dateTo=&lt;last
    /// day&gt;&amp;employeeIds=3005.
    /// </summary>
    private static string Month(int employee) => $"dateFrom={First:yyyy-MM-dd}&dateTo={Last:yyyy-MM-dd}&employeeIds={employee}";

    [Fact]
    public async Task The_sales_dashboard_sets_sales_collections_and_clients_against_the_targets()
    {
        var (employee, client, seller) = await SalesMonth();
        var admin = await program.ClientAs();
        var code = employee.EmployeeCode;

        var sales = await admin.GetAsync($"/api/SalesManReport/GetTargetSales?{Month(code)}").Data();
        Assert.Equal(200, sales.GetProperty("totalSalesAmount").GetDecimal());
        // The debt is 3000 target minus 200 sold.
        Assert.Equal(2800, sales.GetProperty("debtAmount").GetDecimal());
        // 200 / 3000 is 6.67 percent, and the report expects it rounded to 7.
        Assert.Equal(7, sales.GetProperty("sales").GetDecimal());
        var days = (decimal)(Last - First).Days + 1;
        // The pro-rated target for today. In a 30-day month on day 10 it is 3000 / 30 * 10 = 1000.
        Assert.Equal(Math.Round(3000 / days * DateTime.Now.Day, 2), sales.GetProperty("targetDateNow").GetDecimal());

        // Without employees the report is the signed-in sales person's.
        var collection = await seller.GetAsync($"/api/SalesManReport/GetTargetCollection?dateFrom={First:yyyy-MM-dd}&dateTo={Last:yyyy-MM-dd}").Data();
        Assert.Equal(40, collection.GetProperty("totalCollectionAmount").GetDecimal());
        // The 40 collected against a target of 100 gives 40 percent.
        Assert.Equal(40, collection.GetProperty("percent").GetDecimal());

        var clients = await admin.GetAsync($"/api/SalesManReport/GetStatusClient?{Month(code)}").Data();
        // The seeded client is the only one, is new this month and has an order, so it counts as
        // all, new and active.
        Assert.Equal((1, 1, 1, 0), (clients.GetProperty("all").GetInt32(), clients.GetProperty("new").GetInt32(), clients.GetProperty("active").GetInt32(), clients.GetProperty("inactive").GetInt32()));

        var due = await admin.GetAsync($"/api/SalesManReport/GetInvoiceDue?{Month(code)}").Data();
        Assert.Equal(client.AgentName, Assert.Single(due.GetProperty("detail").EnumerateArray()).GetProperty("name").GetString());
        Assert.Equal(60, due.GetProperty("detail")[0].GetProperty("day").GetInt32());

        var newCustomers = await admin.GetAsync($"/api/SalesManReport/GetNewCustomerTarget?{Month(code)}").Data();
        // One new client against a target of 4 gives 25 percent, with 3 still to find.
        Assert.Equal(25, newCustomers.GetProperty("sales").GetDecimal());
        Assert.Equal(3, newCustomers.GetProperty("debt").GetDecimal());

        var all = await admin.GetAsync($"/api/SalesManReport/MainVision?{Month(code)}").Data();
        // No visits are seeded, so none are complete.
        Assert.Equal(0, all.GetProperty("visits").GetProperty("complete").GetInt32());
        Assert.Equal(200, all.GetProperty("sales").GetProperty("totalSalesAmount").GetDecimal());

        var chart = await admin.GetAsync($"/api/SalesManReport/GetTargetAchievementChartAsync?employeeIds={code}&periodFilter=1").Data();
        var point = Assert.Single(chart.EnumerateArray());
        Assert.Equal(First.ToString("yyyy-MM"), point.GetProperty("month").GetString());
        Assert.Equal(40, point.GetProperty("collection").GetProperty("totalCollectionAmount").GetDecimal());
        // The filter is 2 for months 1–3, 3 for months 4–6, 4 for months 7–9 and 5 for months
        // 10–12. The quarter that holds today should yield three monthly points.
        var quarter = await admin.GetAsync($"/api/SalesManReport/GetTargetAchievementChartAsync?employeeIds={code}&periodFilter={(DateTime.Now.Month - 1) / 3 + 2}").Data();
        Assert.Equal(3, quarter.GetArrayLength());
    }

    [Fact]
    public async Task The_sales_reports_print_the_months_data()
    {
        var (employee, client, _) = await SalesMonth();
        var admin = await program.ClientAs();
        var code = employee.EmployeeCode;
        // A range that ends today, at midnight as a date picker sends it, still holds today's sales.
        var range = $"DateFrom={First:yyyy-MM-dd}&DateTo={DateTime.Today:yyyy-MM-dd}";
        // Downloads the report's bytes and reduces them to their shown text.
        async Task<string> Print(string report, string query) => Pdf.Text(await admin.GetByteArrayAsync($"/api/ReportBuilder/{report}?{query}"));

        var target = await Print("GetTargetSalseAndCollectionReport", $"{range}&SalesPersonId={code}");
        Assert.Contains("Sales and collection against target", target);
        Assert.Contains(employee.EmployeeName, target);
        // The optional group accepts the cell as 3000 or with trailing decimal zeros, such as
        // 3000.00.
        Assert.Matches(@"\| 3000(\.0+)? \|", target);
        Assert.Matches(@"\| 40(\.0+)? \|", target);
        // The collection target stands without a sales target too.
        var collector = (await SalesMonth(items: false)).Employee;
        // The employee from SalesMonth(items: false) has only collection and customer targets, and
        // its 100 must still print.
        Assert.Matches(@"\| 100(\.0+)? \|", await Print("GetTargetSalseAndCollectionReport", $"{range}&SalesPersonId={collector.EmployeeCode}"));

        var active = await Print("ActiveAndInactiveCustomersReport", $"CustomerIds={client.AgentCode}");
        Assert.Contains($"{client.AgentName} | True | 1 |", active);

        var newCustomers = await Print("NewCustomersReport", $"SalesPersonId={code}");
        Assert.Contains(client.AgentName, newCustomers);
        Assert.Contains(employee.EmployeeName, newCustomers);

        var performance = await Print("PerformanceReport", $"{range}&SalesPersonId={code}");
        Assert.Contains(employee.EmployeeName, performance);
        // An order of no store is left out of a store's report.
        await Orders.Make(program, admin, rep: code);
        // Single fails if the client has more than one order, so this is the order from
        // SalesMonth.
        var storeId = program.Read(db => db.OfferOrderMasters.Where(o => o.ClientId == client.AgentCode).Select(o => o.StoreId).Single());
        // Filtering by that order's store must still list the employee.
        Assert.Contains(employee.EmployeeName, await Print("PerformanceReport", $"{range}&SalesPersonId={code}&StoreIds={storeId}"));

        var items = await Print("CustomersAndItemsCountReport", $"CustomerIds={client.AgentCode}");
        Assert.Contains($"{client.AgentName} | 1 |", items);

        // The store's NameAr is the name the carton and delivery reports print.
        var store = program.Read(db => db.OfferOrderMasters.Where(o => o.ClientId == client.AgentCode).Select(o => o.Store.NameAr).Single());
        var sold = await Print("SoldItemsByWarehouseInCartonsReport", $"{range}&CustomerIds={client.AgentCode}");
        Assert.Contains(store, sold);
        var monthly = await Print("MonthlyDeliveriesReport", $"{range}&CustomerIds={client.AgentCode}");
        Assert.Contains(store, monthly);
    }
}

using System.Net.Http.Json;
using System.Text.Json;
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Core.Entities.Stores;
using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Cyvato.Soldaro.Tests;

[Collection("program")]
public class SalesTests(ProgramFixture program)
{
    [Fact]
    public async Task Units_and_item_groups_register_list_edit_drop_down_and_soft_delete()
    {
        var c = await program.ClientAs();
        foreach (var (route, edit) in new[] { ("Unit", HttpMethod.Put), ("ItemGroup", HttpMethod.Post) })
        {
            var name = SalesRows.Name(route);
            await c.Post($"/api/{route}/Register", new { nameEn = name, nameAr = "ar" + name, isActive = true }).Data();
            var id = (await c.Post($"/api/{route}", new { nameEn = name }).Data()).Find("nameEn", name).GetProperty("id").GetInt32();

            await c.SendAsync(new HttpRequestMessage(edit, $"/api/{route}/Edit/{id}") { Content = JsonContent.Create(new { id, nameEn = name + "x", nameAr = "ar", isActive = false }) }).Data();
            Assert.Equal(name + "x", (await c.GetAsync($"/api/{route}/{id}").Data()).GetProperty("nameEn").GetString());
            Assert.DoesNotContain((await c.GetAsync($"/api/{route}/GetDropDown").Data()).EnumerateArray(), u => u.GetProperty("id").GetInt32() == id);
            Assert.Single((await c.Post($"/api/{route}", new { nameEn = name, isActive = false }).Data()).EnumerateArray());

            await c.DeleteAsync($"/api/{route}/SoftDelete/{id}").Data();
            Assert.Empty((await c.Post($"/api/{route}", new { nameEn = name }).Data()).EnumerateArray());
        }
    }

    [Fact]
    public async Task Store_item_units_register_list_edit_and_items_are_found_by_group()
    {
        var c = await program.ClientAs();
        var (large, small) = (await program.Unit(c), await program.Unit(c));
        var group = SalesRows.Name("group");
        await c.Post("/api/ItemGroup/Register", new { nameEn = group, nameAr = group, isActive = true }).Data();
        var groupId = (await c.Post("/api/ItemGroup", new { nameEn = group }).Data()).Find("nameEn", group).GetProperty("id").GetInt32();
        // No route makes stores or store items; they are written through the program's context.
        var item = SalesRows.Name("storeitem");
        var itemId = program.Write(db =>
        {
            var row = new StoreItem { NameAr = item, NameEn = item, ItemGroupId = groupId, Store = new Store { NameAr = "s", NameEn = "s", IsActive = true } };
            db.Add(row);
            db.SaveChanges();
            return row.Id;
        });

        await c.Post("/api/StoreItemUnit/Register", new { storeItemId = itemId, largeUnitId = large, smallUnitId = small, conversionFactor = 12 }).Data();
        var row = (await c.Post("/api/StoreItemUnit", new { storeItemINameEn = item }).Data()).EnumerateArray().Single();
        Assert.Equal(12, row.GetProperty("conversionFactor").GetInt32());
        var id = row.GetProperty("id").GetInt32();

        await c.Post($"/api/StoreItemUnit/Edit/{id}", new { id, storeItemId = itemId, largeUnitId = large, smallUnitId = small, conversionFactor = 6 }).Data();
        Assert.Equal(6, (await c.GetAsync($"/api/StoreItemUnit/{id}").Data()).GetProperty("conversionFactor").GetInt32());
        Assert.Contains((await c.GetAsync("/api/StoreItemUnit/GetDropDown").Data()).GetProperty("storeItems").EnumerateArray(), s => s.GetProperty("id").GetInt32() == itemId);
        Assert.Equal(itemId, (await c.Post("/api/OfferOrder/ItemsByItemGroups", new[] { groupId }).Data()).EnumerateArray().Single().GetProperty("id").GetInt32());

        await c.DeleteAsync($"/api/StoreItemUnit/SoftDelete/{id}").Data();
        Assert.Empty((await c.Post("/api/StoreItemUnit", new { storeItemINameEn = item }).Data()).EnumerateArray());
    }

    [Fact]
    public async Task Shipping_trucks_register_with_cities_list_edit_and_drop_down()
    {
        var c = await program.ClientAs();
        var (driver, city, other) = (await program.Employee(c, 10), await program.City(c), await program.City(c));
        var name = SalesRows.Name("truck");
        await c.Post("/api/ShippingTruck/Register", new { name, truckNumber = "T-1", isActive = true, truckDriverId = driver, cities = new[] { new { cityId = city } } }).Data();
        var truck = (await c.Post("/api/ShippingTruck", new { name }).Data()).EnumerateArray().Single();
        var id = truck.GetProperty("id").GetInt32();
        Assert.Equal(driver, truck.GetProperty("truckDriverId").GetInt32());
        Assert.NotNull(truck.GetProperty("truckDriverName").GetString());

        await c.PutAsJsonAsync($"/api/ShippingTruck/Edit/{id}", new { id, name, truckNumber = "T-2", isActive = true, truckDriverId = driver, cities = new[] { new { cityId = other } } }).Data();
        var read = await c.GetAsync($"/api/ShippingTruck/{id}").Data();
        Assert.Equal("T-2", read.GetProperty("truckNumber").GetString());
        Assert.Equal(new[] { other }, read.GetProperty("cities").EnumerateArray().Select(x => x.GetInt32()));
        Assert.Contains((await c.GetAsync("/api/ShippingTruck/GetDropDown").Data()).EnumerateArray(), t => t.GetProperty("id").GetInt32() == id);

        await c.Post("/api/ShippingTruck/DeleteRange", new[] { id }).Data();
        Assert.Empty((await c.Post("/api/ShippingTruck", new { name }).Data()).EnumerateArray());
    }

    [Fact]
    public async Task Price_list_fills_its_items_at_the_discounted_price_and_prices_can_be_edited()
    {
        var c = await program.ClientAs();
        var unit = await program.Unit(c);
        var item = await program.Item(c, 200, unit);
        var name = SalesRows.Name("prices");
        var id = (await c.Post("/api/PriceList/Register", new { name, notes = "n", isActive = true, discountType = 2, discount = 10 }).Data()).GetInt32();
        Assert.Equal(id, (await c.Post("/api/PriceList", new { name }).Data()).EnumerateArray().Single().GetProperty("id").GetInt32());

        await c.GetAsync($"/api/PriceList/UpdatePriceListItemUnit/{id}").Data();
        var line = (await c.GetAsync($"/api/PriceList/GetPriceListWithUnits/{id}").Data()).Find("itemId", item);
        Assert.Equal(180m, line.GetProperty("price").GetDecimal());
        Assert.Equal(200m, line.GetProperty("itemPrice").GetDecimal());
        Assert.Equal(unit, line.GetProperty("unitId").GetInt32());

        var lineId = line.GetProperty("id").GetInt32();
        await c.Post("/api/PriceList/EditPriceListItem", new[] { new { id = lineId, unitId = unit, itemId = item, priceListMasterId = id, price = 150 } }).Data();
        Assert.Equal(150m, (await c.GetAsync($"/api/PriceList/GetPriceListWithUnits/{id}").Data()).Find("id", lineId).GetProperty("price").GetDecimal());

        await c.Post($"/api/PriceList/Edit/{id}", new { id, name, notes = "n", isActive = false, discountType = 1, discount = 5 }).Data();
        Assert.False((await c.GetAsync($"/api/PriceList/{id}").Data()).GetProperty("isActive").GetBoolean());
        await c.DeleteAsync($"/api/PriceList/SoftDelete/{id}").Data();
        Assert.Empty((await c.Post("/api/PriceList", new { name }).Data()).EnumerateArray());
    }

    [Fact]
    public async Task Product_offer_registers_reads_back_and_is_active_only_in_its_dates()
    {
        var c = await program.ClientAs();
        var (x, y) = (await program.Item(c), await program.Item(c));
        var title = SalesRows.Name("offer");
        object Offer(bool active, int? id = null) => new
        {
            id, title, isActive = active, offerType = 1, quantityX = 2, quantityY = 1,
            startDate = DateTime.Today.AddDays(-1), endDate = DateTime.Today.AddDays(5),
            productOfferServices = new[] { new { serviceType = 1, serviceId = x }, new { serviceType = 2, serviceId = y } },
            productOfferQuantities = new[] { new { quantityX = 2, quantityY = 1 } },
        };
        await c.Post("/api/ProductOffer/Register", Offer(true)).Data();
        var id = (await c.Post("/api/ProductOffer", new { title }).Data()).EnumerateArray().Single().GetProperty("id").GetInt32();
        Assert.Equal(2, (await c.GetAsync($"/api/ProductOffer/{id}").Data()).GetProperty("productOfferServices").GetArrayLength());

        var active = (await c.GetAsync("/api/ProductOffer/GetActiveOffer").Data()).Find("id", id);
        Assert.Equal(y, active.GetProperty("productServicesY").EnumerateArray().Single().GetProperty("id").GetInt32());
        Assert.Equal(x, active.GetProperty("productServicesX").EnumerateArray().Single().GetProperty("id").GetInt32());
        Assert.Contains((await c.GetAsync("/api/ProductOffer/GetLookups").Data()).GetProperty("itemLookups").EnumerateArray(), i => i.GetProperty("id").GetInt32() == x);

        await c.PutAsJsonAsync($"/api/ProductOffer/Edit/{id}", Offer(false, id)).Data();
        Assert.DoesNotContain((await c.GetAsync("/api/ProductOffer/GetActiveOffer").Data()).EnumerateArray(), o => o.GetProperty("id").GetInt32() == id);
        await c.DeleteAsync($"/api/ProductOffer/Delete/{id}").Data();
        Assert.Empty((await c.Post("/api/ProductOffer", new { title }).Data()).EnumerateArray());
    }

    [Fact]
    public async Task Sales_request_registers_with_totals_and_an_approval_request_then_edits_and_deletes()
    {
        program.ApprovalSetting(RequestType.SalesRequest);
        var admin = await program.ClientAs();
        var (rep, client, unit) = (await program.Employee(admin), await program.Client(admin), await program.Unit(admin));
        var item = await program.Item(admin, 50, unit);
        var c = await program.ClientAs(SalesRows.Name("rep"), "salesRequest.view,salesRequest.viewByCreate", new { type = "SalesPerson", employeeId = rep });
        object Request(decimal approved, int? detail = null, int? id = null) => new
        {
            id, clientId = client.Id, clientLocationId = client.Location, clientVisitDate = DateTime.Today, totalAddDiscount = 10, totalAddDiscountType = 2, notes = "n", terms = "t", approvalDetails = "d",
            salesRequestDetails = new[] { new { id = detail, itemId = item, clientQuantity = 4, approvedQuantity = approved, price = 50, discount = 0, discountType = 1, unitId = unit } },
        };

        Assert.False((await c.Post("/api/SalesRequest/Register", new { clientId = client.Id, clientVisitDate = DateTime.Today })).IsSuccessStatusCode);
        var id = (await c.Post("/api/SalesRequest/Register", Request(0)).Data()).GetProperty("id").GetInt32();
        var saved = program.Read(db => db.Set<SalesRequestMaster>().Single(s => s.Id == id));
        Assert.Equal((SalesRequestStatus.UnderReview, rep, 180m, 27m, 207m), (saved.SalesRequestStatus!.Value, saved.SalsePersonId!.Value, saved.TotalPriceBeforVAT, saved.TotalTax, saved.NetPrice));
        Assert.True(program.Read(db => db.ApprovalRequests.Any(a => a.MasterId == id && a.Type == RequestType.SalesRequest)));

        var read = await c.GetAsync($"/api/SalesRequest/{id}").Data();
        Assert.Equal(client.Name, read.GetProperty("clientName").GetString());
        var detail = read.GetProperty("salesRequestDetails").EnumerateArray().Single().GetProperty("id").GetInt32();
        Assert.Contains((await c.Post("/api/SalesRequest", new { clientId = client.Id }).Data()).EnumerateArray(), r => r.GetProperty("id").GetInt32() == id);
        Assert.Equal(1, (await c.GetAsync("/api/SalesRequest/SalesRequestCount").Data()).GetProperty("underReview").GetInt32());

        // An edit keeps the approved quantity it is given: 2 x 50 less 10% = 90, with VAT 103.5.
        await c.Post($"/api/SalesRequest/Edit/{id}", Request(2, detail, id)).Data();
        Assert.Equal(103.5m, program.Read(db => db.Set<SalesRequestMaster>().Single(s => s.Id == id).NetPrice));
        Assert.Equal(2m, (await c.GetAsync($"/api/SalesRequest/GetOrderDetail/{id}").Data()).GetProperty("details").EnumerateArray().Single().GetProperty("quantity").GetDecimal());
        Assert.StartsWith("%PDF", System.Text.Encoding.Latin1.GetString(await c.GetByteArrayAsync($"/api/SalesRequest/PrintReport/{id}"))[..4]);

        await c.DeleteAsync($"/api/SalesRequest/SoftDelete/{id}").Data();
        Assert.True(program.Read(db => db.Set<SalesRequestDetail>().Where(d => d.SalesRequestMasterId == id).All(d => d.IsDeleted && d.SalesRequestMaster.IsDeleted)));
    }

    [Fact]
    public async Task Sales_request_goes_under_review_only_within_the_client_credit_limit()
    {
        program.ApprovalSetting(RequestType.SalesRequest);
        program.ApprovalSetting(RequestType.CustomerLimitRequest);
        var c = await program.ClientAs();
        var (client, unit) = (await program.Client(c), await program.Unit(c));
        var item = await program.Item(c, 100, unit);
        var id = (await c.Post("/api/SalesRequest/Register", new
        {
            clientId = client.Id, clientVisitDate = DateTime.Today, notes = "n", terms = "t", approvalDetails = "d",
            salesRequestDetails = new[] { new { itemId = item, clientQuantity = 1, price = 100, discountType = 1, unitId = unit } },
        }).Data()).GetProperty("id").GetInt32();

        // A credit limit request, once approved, sets the client's limit: 50 is below the 115 net, 500 above it.
        await c.Post("/api/RequestPersonSales/Register", new { clientId = client.Id, cost = 50, notes = "more", approvalDetails = "d" }).Data();
        var request = program.Read(db => db.RequestPersonSales.Single(r => r.ClientId == client.Id).Id);
        await c.Post("/api/RequestPersonSales/UpdateLimit", new { id = request, requestPersonStatus = 30, cost = 50 }).Data();
        var refused = await c.PutAsJsonAsync("/api/SalesRequest/ChangeStatus", new { id, status = 20 }).Json();
        Assert.Equal("ClientLimitLessNet", refused.GetProperty("message").GetString());
        await c.Post("/api/RequestPersonSales/UpdateLimit", new { id = request, requestPersonStatus = 30, cost = 500 }).Data();
        Assert.Equal(500, program.Read(db => db.TbAgents.Single(a => a.AgentCode == client.Id).CreditLimit));

        await c.PutAsJsonAsync("/api/SalesRequest/ChangeStatus", new { id, status = 20 }).Data();
        await c.PutAsJsonAsync("/api/SalesRequest/ChangeStatus", new { id, status = 40 }).Data();
        Assert.Equal(SalesRequestStatus.Cancel, program.Read(db => db.Set<SalesRequestMaster>().Single(s => s.Id == id).SalesRequestStatus));
        await c.PutAsync($"/api/SalesRequest/Send/{id}", null).Data();
        Assert.Equal(SalesRequestStatus.UnderReview, program.Read(db => db.Set<SalesRequestMaster>().Single(s => s.Id == id).SalesRequestStatus));
    }

    [Fact]
    public async Task Credit_limit_request_is_sent_once_listed_and_viewed()
    {
        program.ApprovalSetting(RequestType.CustomerLimitRequest);
        var c = await program.ClientAs(SalesRows.Name("seller"), "requestPersonSales.view,requestPersonSales.viewByCreate");
        var admin = await program.ClientAs();
        var client = await program.Client(admin);
        await c.Post("/api/RequestPersonSales/Register", new { clientId = client.Id, cost = 900, notes = "n", approvalDetails = "d" }).Data();
        var id = (await c.Post("/api/RequestPersonSales", new { clientId = client.Id }).Data()).EnumerateArray().Single().GetProperty("id").GetInt32();
        Assert.True(program.Read(db => db.ApprovalRequests.Any(a => a.MasterId == id && a.Type == RequestType.CustomerLimitRequest)));

        await c.PutAsync($"/api/RequestPersonSales/Send/{id}", null).Data();
        Assert.Equal(1, (await c.GetAsync("/api/RequestPersonSales/GetRequestCount").Data()).GetProperty("pending").GetInt32());
        var again = await c.Post("/api/RequestPersonSales/Register", new { clientId = client.Id, cost = 950, notes = "n", approvalDetails = "d" }).Json();
        Assert.False(again.GetProperty("success").GetBoolean());

        var view = await c.GetAsync($"/api/RequestPersonSales/ViewRequest/{id}").Data();
        Assert.Equal((client.Name, 900m), (view.GetProperty("customerName").GetString(), view.GetProperty("cost").GetDecimal()));
        await c.PutAsJsonAsync($"/api/RequestPersonSales/Edit/{id}", new { id, clientId = client.Id, cost = 700, notes = "n" }).Data();
        Assert.Equal(700m, (await c.GetAsync($"/api/RequestPersonSales/{id}").Data()).GetProperty("cost").GetDecimal());
        Assert.NotEmpty((await c.GetAsync("/api/RequestPersonSales/GetRequestLookups").Data()).GetProperty("data").EnumerateArray());
    }

    [Fact]
    public async Task Statistics_need_one_period_and_count_the_orders_and_clients_of_a_city()
    {
        var c = await program.ClientAs();
        var bad = new object[] { new { quarterVal = 1, year = 2025, dateFrom = DateTime.Today }, new { quarterVal = 2 }, new { } };
        foreach (var request in bad)
            Assert.False((await c.Post("/api/SalesStatistics/dashboard-stats", request).Json()).GetProperty("success").GetBoolean());

        var city = await program.City(c);
        var rep = await program.Employee(c);
        var order = await Orders.Make(program, c, city, rep);
        var period = new { dateFrom = DateTime.Today.AddDays(-2), dateTo = DateTime.Today.AddDays(2), city };
        var stats = await c.Post("/api/SalesStatistics/dashboard-stats", period).Data();
        Assert.Equal((1, 1, 0m), (stats.GetProperty("totalDeals").GetInt32(), stats.GetProperty("newCustomers").GetInt32(), stats.GetProperty("totalRevenue").GetDecimal()));

        var person = (await c.Post("/api/SalesStatistics/top-sales-persons", period).Data()).EnumerateArray().Single();
        Assert.Equal((rep, 1), (person.GetProperty("salesPersonId").GetInt32(), person.GetProperty("totalDeals").GetInt32()));
        await c.Post("/api/OrderReceived/Register", Orders.Receipt(order, 3)).Data();
        var product = (await c.Post("/api/SalesStatistics/top-products", period).Data()).EnumerateArray().Single();
        Assert.Equal((order.Item, 3m, 300m), (product.GetProperty("productId").GetInt32(), product.GetProperty("totalQuantitySold").GetDecimal(), product.GetProperty("totalSalesAmount").GetDecimal()));
        Assert.Empty((await c.Post("/api/SalesStatistics/top-customers", period).Data()).EnumerateArray());
        Assert.Empty((await c.Post("/api/SalesStatistics/all-products", period).Data()).EnumerateArray());
        Assert.Equal(12, (await c.GetAsync("/api/SalesStatistics/GetMonthlySalesAndTargets").Data()).GetArrayLength());
        Assert.Equal(12, (await c.GetAsync("/api/SalesStatistics/GetMonthlyCollectionAndTargets").Data()).GetArrayLength());
    }
}

/// <summary>Makes the rows the sales tests rest on, through the program's routes where it has one.</summary>
public static class SalesRows
{
    public static string Name(string prefix) => prefix + "-" + Guid.NewGuid().ToString("N")[..8];

    public static async Task<int> City(this ProgramFixture p, HttpClient c)
    {
        var name = Name("city");
        await c.Post("/api/City/Register", new { cityName = name, isActive = true }).Data();
        return p.Read(db => db.TbCities.Single(x => x.CityName == name).CityCode);
    }

    /// <summary>A client, then its main location.</summary>
    public static async Task<(int Id, int Location, string Name)> Client(this ProgramFixture p, HttpClient c, int? city = null)
    {
        var name = Name("client");
        city ??= await p.City(c);
        var licence = Random.Shared.NextInt64(1, long.MaxValue).ToString();
        await c.PostAsync("/api/Agent/Register", Form(("AgentName", name), ("CityCode", $"{city}"), ("Mobile", "0500000000"), ("NumberMunicipalLicense", licence))).Data();
        var id = p.Read(db => db.TbAgents.Single(x => x.AgentName == name).AgentCode);
        await c.Post("/api/Agent/AddLocation", new { agentCode = id, cityCode = city, name = "main", isMain = true }).Data();
        return (id, p.Read(db => db.TbAgentLocations.Single(l => l.AgentCode == id).Id), name);
    }

    public static async Task<int> Employee(this ProgramFixture p, HttpClient c, int group = 9)
    {
        var name = Name("emp");
        await c.Post("/api/Employee/Register", new { employeeName = name, employeeGroup = group, isActive = true }).Data();
        return p.Read(db => db.TbEmployees.Single(x => x.EmployeeName == name).EmployeeCode);
    }

    public static async Task<int> Unit(this ProgramFixture p, HttpClient c)
    {
        var name = Name("unit");
        await c.Post("/api/Unit/Register", new { nameEn = name, nameAr = name, isActive = true }).Data();
        return p.Read(db => db.Set<Unit>().Single(x => x.NameEn == name).Id);
    }

    /// <summary>A store item of the catalogue (a service flagged as store item), sold in the given unit.</summary>
    public static async Task<int> Item(this ProgramFixture p, HttpClient c, decimal price = 100, int? unit = null)
    {
        var category = Name("cat");
        await c.PostAsync("/api/ServiceCategory/Register", Form(("ServiceCategoryName", category), ("IsItemStore", "true"), ("IsActive", "true"))).Data();
        var categoryCode = p.Read(db => db.TbServiceCategories.Single(x => x.ServiceCategoryName == category).ServiceCategoryCode);
        var name = Name("item");
        var fields = new List<(string, string)> { ("ServiceName", name), ("ServiceCategoryCode", $"{categoryCode}"), ("Price", $"{price}"), ("IsStore", "true"), ("IsActive", "true"), ("SKU", "7") };
        if (unit != null)
            fields.AddRange(new[] { ("ServiceUnits[0].LargeUnitId", $"{unit}"), ("ServiceUnits[0].ConversionFactor", "1"), ("ServiceUnits[0].Price", $"{price}") });
        await c.PostAsync("/api/Service/Register", Form(fields.ToArray())).Data();
        return p.Read(db => db.TbServices.Single(x => x.ServiceName == name).ServiceCode);
    }

    public static MultipartFormDataContent Form(params (string Name, string Value)[] fields)
    {
        var form = new MultipartFormDataContent();
        foreach (var (name, value) in fields)
            form.Add(new StringContent(value), name);
        return form;
    }

    /// <summary>Writes through the program's own context rows that no route makes.</summary>
    public static T Write<T>(this ProgramFixture p, Func<AppDbContext, T> write)
    {
        using var scope = p.Services.CreateScope();
        return write(scope.ServiceProvider.GetRequiredService<AppDbContext>());
    }

    /// <summary>The approval set-up of a request type, configured in the database (no route makes it).</summary>
    public static void ApprovalSetting(this ProgramFixture p, RequestType type) => p.Write(db =>
    {
        if (!db.ApprovalTransactionTypes.Any(t => t.Type == type && t.IsActive))
        {
            db.ApprovalSettings.Add(new ApprovalSetting { ApprovalTransactionType = new ApprovalTransactionType { NameAr = $"{type}", NameEn = $"{type}", IsActive = true, Type = type } });
            db.SaveChanges();
        }
        return 0;
    });

    public static JsonElement Find(this JsonElement list, string property, object value) =>
        list.EnumerateArray().Single(e => e.GetProperty(property).ToString() == value.ToString());
}

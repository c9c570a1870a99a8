/*
 * Integration tests drive the program's sales routes over HTTP and check results both in the JSON
 * answers and directly in the database. SalesRows builds the rows those tests depend on, such as
 * clients, employees, units, categories, items and approval settings, through the same routes, and
 * adds short readers over JsonElement. Each test takes a client from the shared fixture and
 * creates rows with names from Unique, so that lookups by name with Single find exactly one row.
 * It then walks a register, list, read, edit and delete cycle. Reads through the fixture's context
 * check values the routes do not return, such as totals, statuses, limits and approval requests.
 */
using System.Net.Http.Json;
using System.Text.Json;
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Core.Entities.Stores;
using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Cyvato.Soldaro.Tests;

/// <summary>
/// All tests in this xUnit collection share one ProgramFixture and do not run in parallel with one
/// another, so rows left by one test stay visible to the next.
/// </summary>
[Collection("program")]
public class SalesTests(ProgramFixture program)
{
    [Fact]
    public async Task Units_and_item_groups_register_list_edit_drop_down_and_soft_delete()
    {
        var c = await program.ClientAs();
        // Both routes follow the same pattern except for the edit verb: Unit edits by PUT and
        // ItemGroup by POST.
        foreach (var (route, edit) in new[] { ("Unit", HttpMethod.Put), ("ItemGroup", HttpMethod.Post) })
        {
            var name = Unique(route);
            await c.Ok($"/api/{route}/Register", new { nameEn = name, nameAr = name, isActive = true });
            var id = (await c.Ok($"/api/{route}", new { nameEn = name })).Find("nameEn", name).Id();
            // SendAsync is used because the HTTP method of the edit changes with each pass of the
            // loop. The edit also sets isActive to false, which the next two checks depend on.
            await c.SendAsync(new HttpRequestMessage(edit, $"/api/{route}/Edit/{id}") { Content = JsonContent.Create(new { id, nameEn = name + "x", nameAr = "ar", isActive = false }) }).Data();
            Assert.Equal(name + "x", (await c.Get($"/api/{route}/{id}")).S("nameEn"));
            // An inactive row must be left out of the drop-down.
            Assert.False((await c.Get($"/api/{route}/GetDropDown")).Has(id));
            // An inactive row is still listed when the filter asks for isActive false.
            Assert.Single((await c.Ok($"/api/{route}", new { nameEn = name, isActive = false })).Rows());
            await c.Del($"/api/{route}/SoftDelete/{id}");
            // After the soft delete the name filter finds nothing.
            Assert.Empty((await c.Ok($"/api/{route}", new { nameEn = name })).Rows());
        }
    }

    [Fact]
    public async Task Store_item_units_register_list_edit_and_items_are_found_by_group()
    {
        var c = await program.ClientAs();
        // Two separate units act as the large and the small unit of the item, and the group name
        // goes to a fresh group, so the item is the only member of that group.
        var (large, small, group) = (await program.Unit(c), await program.Unit(c), Unique("group"));
        await c.Ok("/api/ItemGroup/Register", new { nameEn = group, nameAr = group, isActive = true });
        var groupId = (await c.Ok("/api/ItemGroup", new { nameEn = group })).Find("nameEn", group).Id();
        // No route makes stores or store items: they are written through the program's context.
        var item = Unique("storeitem");
        // The Store is attached through the navigation property, so one SaveChanges inserts both
        // rows. EF Core fills the generated key into row.Id during SaveChanges.
        var itemId = program.Write(db =>
        {
            var row = db.Add(new StoreItem { NameAr = item, NameEn = item, ItemGroupId = groupId, Store = new Store { NameAr = "s", NameEn = "s" } }).Entity;
            db.SaveChanges();
            return row.Id;
        });

        await c.Ok("/api/StoreItemUnit/Register", new { storeItemId = itemId, largeUnitId = large, smallUnitId = small, conversionFactor = 12 });
        // The filter property name storeItemINameEn is kept as the route expects it.
        var row = (await c.Ok("/api/StoreItemUnit", new { storeItemINameEn = item })).Rows().Single();
        Assert.Equal(12, row.I("conversionFactor"));
        // StoreItemUnit edits go by POST. The factor changes from 12 to 6 so the read-back shows
        // the edit took effect.
        await c.Ok($"/api/StoreItemUnit/Edit/{row.Id()}", new { id = row.Id(), storeItemId = itemId, largeUnitId = large, smallUnitId = small, conversionFactor = 6 });
        Assert.Equal(6, (await c.Get($"/api/StoreItemUnit/{row.Id()}")).I("conversionFactor"));
        // This drop-down answer is an object, and the items are under its storeItems property.
        Assert.True((await c.Get("/api/StoreItemUnit/GetDropDown")).GetProperty("storeItems").Has(itemId));
        // The route takes a bare array of group ids. Because the group is new, its only item is
        // the one written above.
        Assert.Equal(itemId, (await c.Ok("/api/OfferOrder/ItemsByItemGroups", new[] { groupId })).Rows().Single().Id());
        await c.Del($"/api/StoreItemUnit/SoftDelete/{row.Id()}");
        Assert.Empty((await c.Ok("/api/StoreItemUnit", new { storeItemINameEn = item })).Rows());
    }

    [Fact]
    public async Task Shipping_trucks_register_with_cities_list_edit_and_drop_down()
    {
        var c = await program.ClientAs();
        // The driver is made with employee group 10 instead of the default 9. The two cities let
        // the edit swap one for the other.
        var (driver, city, other, name) = (await program.Employee(c, 10), await program.City(c), await program.City(c), Unique("truck"));
        await c.Ok("/api/ShippingTruck/Register", new { name, truckNumber = "T-1", isActive = true, truckDriverId = driver, cities = new[] { new { cityId = city } } });
        var truck = (await c.Ok("/api/ShippingTruck", new { name })).Rows().Single();
        Assert.Equal(driver, truck.I("truckDriverId"));
        // The driver's name comes from Unique("emp"), and the list is expected to return it with
        // that prefix.
        Assert.StartsWith("emp-", truck.S("truckDriverName"));

        var id = truck.Id();
        await c.Put($"/api/ShippingTruck/Edit/{id}", new { id, name, truckNumber = "T-2", isActive = true, truckDriverId = driver, cities = new[] { new { cityId = other } } }).Data();
        var read = await c.Get($"/api/ShippingTruck/{id}");
        // The edit replaces the city list, and the read returns the cities as plain ints, so the
        // single entry must now be the other city.
        Assert.Equal(("T-2", other), (read.S("truckNumber"), read.GetProperty("cities").EnumerateArray().Single().GetInt32()));
        Assert.True((await c.Get("/api/ShippingTruck/GetDropDown")).Has(id));
        // DeleteRange takes a POST body of ids, after which the truck is no longer listed.
        await c.Ok("/api/ShippingTruck/DeleteRange", new[] { id });
        Assert.Empty((await c.Ok("/api/ShippingTruck", new { name })).Rows());
    }

    [Fact]
    public async Task Price_list_fills_its_items_at_the_discounted_price_and_prices_can_be_edited()
    {
        var c = await program.ClientAs();
        var unit = await program.Unit(c);
        var (item, name, group) = (await program.Item(c, 200, unit), Unique("prices"), await new Crm(program, c).ClientGroup());
        // Register answers with the new id as a bare number.
        var id = (await c.Ok("/api/PriceList/Register", new { name, isActive = true, discountType = 2, discount = 10, clientGroupId = group })).GetInt32();
        var listed = (await c.Ok("/api/PriceList", new { name })).Rows().Single();
        // The list's clientGroupName must match the group's NameAr as stored.
        Assert.Equal((id, program.Read(db => db.ClientGroups.Single(g => g.Id == group).NameAr)), (listed.Id(), listed.S("clientGroupName")));

        // This GET fills the list's item lines from the catalogue, so it must run before the lines
        // are read.
        await c.Get($"/api/PriceList/UpdatePriceListItemUnit/{id}");
        var line = (await c.Get($"/api/PriceList/GetPriceListWithUnits/{id}")).Find("itemId", item);
        // The item costs 200, and discountType 2 with a discount of 10 gives the line price of
        // 180, while itemPrice keeps the catalogue 200.
        Assert.Equal((180m, 200m, unit), (line.D("price"), line.D("itemPrice"), line.I("unitId")));
        // EditPriceListItem takes an array of lines, each pointing back to its master list by
        // priceListMasterId.
        await c.Ok("/api/PriceList/EditPriceListItem", new[] { new { id = line.Id(), unitId = unit, itemId = item, priceListMasterId = id, price = 150 } });
        Assert.Equal(150m, (await c.Get($"/api/PriceList/GetPriceListWithUnits/{id}")).Find("id", line.Id()).D("price"));

        // Only isActive is checked after this edit. The new discount fields are sent but not
        // asserted.
        await c.Ok($"/api/PriceList/Edit/{id}", new { id, name, isActive = false, discountType = 1, discount = 5 });
        Assert.False((await c.Get($"/api/PriceList/{id}")).GetProperty("isActive").GetBoolean());
        await c.Del($"/api/PriceList/SoftDelete/{id}");
        Assert.Empty((await c.Ok("/api/PriceList", new { name })).Rows());
    }

    [Fact]
    public async Task Product_offer_registers_reads_back_and_is_active_only_in_its_dates()
    {
        var c = await program.ClientAs();
        var (x, y, title) = (await program.Item(c), await program.Item(c), Unique("offer"));
        // Builds the register or edit body. Its dates run from yesterday to five days ahead, so
        // only isActive decides whether the offer is current. The id is null when registering.
        object Offer(bool active, int? id = null) => new
        {
            id, title, isActive = active, offerType = 1, quantityX = 2, quantityY = 1, startDate = DateTime.Today.AddDays(-1), endDate = DateTime.Today.AddDays(5),
            productOfferServices = new[] { new { serviceType = 1, serviceId = x }, new { serviceType = 2, serviceId = y } },
            productOfferQuantities = new[] { new { quantityX = 2, quantityY = 1 } },
        };
        await c.Ok("/api/ProductOffer/Register", Offer(true));
        var id = (await c.Ok("/api/ProductOffer", new { title })).Rows().Single().Id();
        Assert.Equal(2, (await c.Get($"/api/ProductOffer/{id}")).GetProperty("productOfferServices").GetArrayLength());
        // GetActiveOffer returns every current offer, so this one is picked out by id.
        var active = (await c.Get("/api/ProductOffer/GetActiveOffer")).Find("id", id);
        // Service type 1 puts x in productServicesX, and type 2 puts y in productServicesY.
        Assert.Equal((x, y), (active.GetProperty("productServicesX").Rows().Single().Id(), active.GetProperty("productServicesY").Rows().Single().Id()));
        Assert.True((await c.Get("/api/ProductOffer/GetLookups")).GetProperty("itemLookups").Has(x));

        // The same dates with isActive false must drop the offer from the active list.
        await c.Put($"/api/ProductOffer/Edit/{id}", Offer(false, id)).Data();
        Assert.False((await c.Get("/api/ProductOffer/GetActiveOffer")).Has(id));
        // Offers are removed through Delete, not SoftDelete, and the title filter then finds
        // nothing.
        await c.Del($"/api/ProductOffer/Delete/{id}");
        Assert.Empty((await c.Ok("/api/ProductOffer", new { title })).Rows());
    }

    [Fact]
    public async Task Sales_request_registers_with_totals_and_an_approval_request_then_edits_and_deletes()
    {
        // The approval setting must exist before Register so that a SalesRequest approval request
        // is created for the new request.
        await program.ApprovalSetting(RequestType.SalesRequest);
        var admin = await program.ClientAs();
        var (rep, client, unit) = (await program.Employee(admin), await program.Client(admin), await program.Unit(admin));
        var (item, plan) = (await program.Item(admin, 50, unit), await Visits.Plan(program, admin));
        var visit = program.Read(db => db.Set<RepresentativeVisitPlanDetail>().Single(v => v.RepresentativeVisitPlanMasterId == plan.Id).Id);
        // The rep's user is a SalesPerson tied to the rep employee and holds only the two
        // salesRequest permissions. The request is expected to record this employee as its sales
        // person.
        var c = await program.ClientAs(Unique("rep"), "salesRequest.view,salesRequest.viewByCreate", new { type = "SalesPerson", employeeId = rep });
        // Builds the request body. approved is the approved quantity, and detail and id are left
        // null on register and filled in for the edit.
        object Request(decimal approved, int? detail = null, int? id = null) => new
        {
            id, clientId = client.Id, clientLocationId = client.Location, clientVisitDate = DateTime.Today, totalAddDiscount = 10, totalAddDiscountType = 2, approvalDetails = "d", visitId = visit,
            salesRequestDetails = new[] { new { id = detail, itemId = item, clientQuantity = 4, approvedQuantity = approved, price = 50, discountType = 1, unitId = unit } },
        };

        // The new user starts with an all count of 0, so the later underReview count of 1 can only
        // come from this request.
        Assert.Equal(0, (await c.Get("/api/SalesRequest/SalesRequestCount")).I("all"));
        // A body with only a client, without details or a visit, is refused.
        await c.Post("/api/SalesRequest/Register", new { clientId = client.Id }).Refused();
        // 4 x 50 less 10% = 180, VAT 27.
        var id = (await c.Ok("/api/SalesRequest/Register", Request(0))).Id();
        var saved = program.Read(db => db.Set<SalesRequestMaster>().Single(s => s.Id == id));
        // A new request is UnderReview, carries the rep from the user's employee, and stores the
        // totals worked out in the comment above.
        Assert.Equal((SalesRequestStatus.UnderReview, rep, 180m, 27m, 207m), (saved.SalesRequestStatus!.Value, saved.SalsePersonId!.Value, saved.TotalPriceBeforVAT, saved.TotalTax, saved.NetPrice));
        Assert.True(program.Read(db => db.ApprovalRequests.Any(a => a.MasterId == id && a.Type == RequestType.SalesRequest)));
        // Registering with a visitId moves that visit plan detail to Start.
        Assert.Equal(TypeStatusVisit.Start, program.Read(db => db.Set<RepresentativeVisitPlanDetail>().Single(v => v.Id == visit).Type));

        var read = await c.Get($"/api/SalesRequest/{id}");
        Assert.Equal(client.Name, read.S("clientName"));
        Assert.True((await c.Ok("/api/SalesRequest", new { clientId = client.Id })).Has(id));
        Assert.Equal(1, (await c.Get("/api/SalesRequest/SalesRequestCount")).I("underReview"));

        // An edit keeps the approved quantity it is given: 2 x 50 less 10% = 90, with VAT 103.5.
        await c.Ok($"/api/SalesRequest/Edit/{id}", Request(2, read.GetProperty("salesRequestDetails").Rows().Single().Id(), id));
        Assert.Equal(103.5m, program.Read(db => db.Set<SalesRequestMaster>().Single(s => s.Id == id).NetPrice));
        // The order detail reports the approved quantity of 2, not the client quantity of 4.
        Assert.Equal(2m, (await c.Get($"/api/SalesRequest/GetOrderDetail/{id}")).GetProperty("details").Rows().Single().D("quantity"));
        // The report bytes are read as Latin-1 only to search them for the plain heading text.
        Assert.Contains("Sales request", System.Text.Encoding.Latin1.GetString(await c.GetByteArrayAsync($"/api/SalesRequest/PrintReport/{id}")));

        await c.Del($"/api/SalesRequest/SoftDelete/{id}");
        // The soft delete must mark both the details and their master as deleted.
        Assert.True(program.Read(db => db.Set<SalesRequestDetail>().Where(d => d.SalesRequestMasterId == id).All(d => d.IsDeleted && d.SalesRequestMaster.IsDeleted)));
    }

    [Fact]
    public async Task Sales_request_goes_under_review_only_within_the_client_credit_limit()
    {
        await program.ApprovalSetting(RequestType.SalesRequest);
        // Both approval settings are needed, one for the sales request and one for the credit
        // limit request used below.
        await program.ApprovalSetting(RequestType.CustomerLimitRequest);
        var c = await program.ClientAs();
        var (client, unit) = (await program.Client(c), await program.Unit(c));
        var item = await program.Item(c, 100, unit);
        // One item at 100 with no discount gives the 115 net that the limit comment below compares
        // against.
        var id = (await c.Ok("/api/SalesRequest/Register", new
        {
            clientId = client.Id, clientVisitDate = DateTime.Today, approvalDetails = "d",
            salesRequestDetails = new[] { new { itemId = item, clientQuantity = 1, price = 100, discountType = 1, unitId = unit } },
        })).Id();
        // Reads the status fresh from the database each time it is called, so it shows the effect
        // of every later route call.
        SalesRequestStatus? Status() => program.Read(db => db.Set<SalesRequestMaster>().Single(s => s.Id == id).SalesRequestStatus);

        // An approved credit limit request sets the client's limit: 50 is below the 115 net, 500 above it.
        await c.Ok("/api/RequestPersonSales/Register", new { clientId = client.Id, cost = 50, approvalDetails = "d" });
        // The fresh client has exactly one credit limit request, and its id is needed for
        // UpdateLimit.
        var request = program.Read(db => db.RequestPersonSales.Single(r => r.ClientId == client.Id).Id);
        await c.Ok("/api/RequestPersonSales/UpdateLimit", new { id = request, requestPersonStatus = 30, cost = 50 });
        // PutAsJsonAsync is called directly because the answer is a refusal whose message is
        // checked: a limit of 50 is below the net of 115.
        Assert.Equal("ClientLimitLessNet", (await c.PutAsJsonAsync("/api/SalesRequest/ChangeStatus", new { id, status = 20 }).Json()).S("message"));
        await c.Ok("/api/RequestPersonSales/UpdateLimit", new { id = request, requestPersonStatus = 30, cost = 500 });
        // UpdateLimit writes the cost into the client's CreditLimit, which is now 500.
        Assert.Equal(500, program.Read(db => db.TbAgents.Single(a => a.AgentCode == client.Id).CreditLimit));

        // With the limit above the net the same change of status is accepted. The change to 40
        // then leaves the request at Cancel.
        await c.Put("/api/SalesRequest/ChangeStatus", new { id, status = 20 }).Data();
        await c.Put("/api/SalesRequest/ChangeStatus", new { id, status = 40 }).Data();
        Assert.Equal(SalesRequestStatus.Cancel, Status());
        // Send puts a cancelled request back UnderReview.
        await c.Put($"/api/SalesRequest/Send/{id}").Data();
        Assert.Equal(SalesRequestStatus.UnderReview, Status());
    }

    [Fact]
    public async Task Credit_limit_request_is_sent_once_listed_and_viewed()
    {
        await program.ApprovalSetting(RequestType.CustomerLimitRequest);
        // The seller holds only the requestPersonSales permissions, so the client is made through
        // a separate admin client.
        var c = await program.ClientAs(Unique("seller"), "requestPersonSales.view,requestPersonSales.viewByCreate");
        var client = await program.Client(await program.ClientAs());
        await c.Ok("/api/RequestPersonSales/Register", new { clientId = client.Id, cost = 900, approvalDetails = "d" });
        var id = (await c.Ok("/api/RequestPersonSales", new { clientId = client.Id })).Rows().Single().Id();
        Assert.True(program.Read(db => db.ApprovalRequests.Any(a => a.MasterId == id && a.Type == RequestType.CustomerLimitRequest)));

        // After Send the request is counted as pending for this user.
        await c.Put($"/api/RequestPersonSales/Send/{id}").Data();
        Assert.Equal(1, (await c.Get("/api/RequestPersonSales/GetRequestCount")).I("pending"));
        // A second request for the same client is refused once the first has been sent.
        await c.Post("/api/RequestPersonSales/Register", new { clientId = client.Id, cost = 950 }).Refused();
        var view = await c.Get($"/api/RequestPersonSales/ViewRequest/{id}");
        Assert.Equal((client.Name, 900m), (view.S("customerName"), view.D("cost")));
        // The sent request can still be edited, and the read shows the new cost.
        await c.Put($"/api/RequestPersonSales/Edit/{id}", new { id, clientId = client.Id, cost = 700 }).Data();
        Assert.Equal(700m, (await c.Get($"/api/RequestPersonSales/{id}")).D("cost"));
    }

    [Fact]
    public async Task Statistics_need_one_period_and_count_the_orders_and_clients_of_a_city()
    {
        var c = await program.ClientAs();
        // Each body is refused: a quarter together with a year and a date, a quarter alone, and no
        // period at all.
        foreach (var bad in new object[] { new { quarterVal = 1, year = 2025, dateFrom = DateTime.Today }, new { quarterVal = 2 }, new { } })
            await c.Post("/api/SalesStatistics/dashboard-stats", bad).Refused();

        var (city, rep) = (await program.City(c), await program.Employee(c));
        var order = await Orders.Make(program, c, city, rep);
        // The period spans today with two days on each side and is narrowed to the new city, so
        // only this test's order and client are counted.
        var period = new { dateFrom = DateTime.Today.AddDays(-2), dateTo = DateTime.Today.AddDays(2), city };
        var stats = await c.Ok("/api/SalesStatistics/dashboard-stats", period);
        // Before any receipt the one order and one new client are counted, and revenue is still 0.
        Assert.Equal((1, 1, 0m), (stats.I("totalDeals"), stats.I("newCustomers"), stats.D("totalRevenue")));
        var person = (await c.Ok("/api/SalesStatistics/top-sales-persons", period)).Rows().Single();
        Assert.Equal((rep, 1), (person.I("salesPersonId"), person.I("totalDeals")));

        // Receiving 3 units makes the item count as sold.
        await c.Ok("/api/OrderReceived/Register", Orders.Receipt(order, 3));
        var product = (await c.Ok("/api/SalesStatistics/top-products", period)).Rows().Single();
        // The received 3 units give 300, so the order's line price works out to 100 a unit.
        Assert.Equal((order.Item, 3m, 300m), (product.I("productId"), product.D("totalQuantitySold"), product.D("totalSalesAmount")));
        Assert.Empty((await c.Ok("/api/SalesStatistics/top-customers", period)).Rows());
        Assert.Empty((await c.Ok("/api/SalesStatistics/all-products", period)).Rows());
        // Both monthly series always hold twelve entries, one per month.
        Assert.Equal(12, (await c.Get("/api/SalesStatistics/GetMonthlySalesAndTargets")).GetArrayLength());
        Assert.Equal(12, (await c.Get("/api/SalesStatistics/GetMonthlyCollectionAndTargets")).GetArrayLength());
    }
}

/// <summary>Makes the rows the sales tests rest on through the program's routes, and reads answers briefly.</summary>
public static class SalesRows
{
    /// <summary>A client, then its main location.</summary>
    public static async Task<(int Id, int Location, string Name)> Client(this ProgramFixture p, HttpClient c, int? city = null, int? rep = null)
    {
        // The licence is a random positive number sent as text. It differs between clients made by
        // the same test.
        var (name, licence) = (Unique("client"), Random.Shared.NextInt64(1, long.MaxValue).ToString());
        // A city is made only when the caller gives none.
        city ??= await p.City(c);
        // Agent registers by form post. A null rep turns into an empty SalesPersonId through the
        // interpolation.
        await c.PostAsync("/api/Agent/Register", Form(("AgentName", name), ("CityCode", $"{city}"), ("Mobile", "0500000000"), ("NumberMunicipalLicense", licence), ("SalesPersonId", $"{rep}"))).Data();
        // Register's answer is not read, so the new AgentCode is found by the unique name.
        var id = p.Read(db => db.TbAgents.Single(x => x.AgentName == name).AgentCode);
        // Each client gets one main location, which requests use as clientLocationId.
        await c.Ok("/api/Agent/AddLocation", new { agentCode = id, cityCode = city, name = "main", isMain = true });
        // Single holds because the new client has just this one location.
        return (id, p.Read(db => db.TbAgentLocations.Single(l => l.AgentCode == id).Id), name);
    }

    /// <summary>
    /// Employees default to group 9, and callers pass another group where a role needs it, as the
    /// truck driver does with 10.
    /// </summary>
    public static async Task<int> Employee(this ProgramFixture p, HttpClient c, int group = 9)
    {
        var name = Unique("emp");
        // The code is then looked up by the unique name, not read from the answer.
        await c.Ok("/api/Employee/Register", new { employeeName = name, employeeGroup = group, isActive = true });
        return p.Read(db => db.TbEmployees.Single(x => x.EmployeeName == name).EmployeeCode);
    }

    public static async Task<int> Unit(this ProgramFixture p, HttpClient c)
    {
        var name = Unique("unit");
        await c.Ok("/api/Unit/Register", new { nameEn = name, nameAr = name, isActive = true });
        return p.Read(db => db.Set<Unit>().Single(x => x.NameEn == name).Id);
    }

    public static async Task<int> Category(this ProgramFixture p, HttpClient c)
    {
        var name = Unique("cat");
        // The category is flagged for store items so that items registered under it can be store
        // items.
        await c.PostAsync("/api/ServiceCategory/Register", Form(("ServiceCategoryName", name), ("IsItemStore", "true"), ("IsActive", "true"))).Data();
        return p.Read(db => db.TbServiceCategories.Single(x => x.ServiceCategoryName == name).ServiceCategoryCode);
    }

    /// <summary>A store item of the catalogue (a service flagged as store item), sold in the given unit.</summary>
    public static async Task<int> Item(this ProgramFixture p, HttpClient c, decimal price = 100, int? unit = null)
    {
        var name = Unique("item");
        // Every item gets a new category of its own. The price goes as text because the route
        // takes a form.
        var fields = new List<(string Key, object Value)> { ("ServiceName", name), ("ServiceCategoryCode", $"{await p.Category(c)}"), ("Price", $"{price}"), ("IsStore", "true"), ("IsActive", "true") };
        // A unit adds one ServiceUnits entry through indexed form keys, with the unit as its large
        // unit and a conversion factor of 1.
        if (unit != null)
            fields.AddRange(new (string, object)[] { ("ServiceUnits[0].LargeUnitId", $"{unit}"), ("ServiceUnits[0].ConversionFactor", "1") });
        await c.PostAsync("/api/Service/Register", Form(fields.ToArray())).Data();
        return p.Read(db => db.TbServices.Single(x => x.ServiceName == name).ServiceCode);
    }

    /// <summary>Writes through the program's own context rows that no route makes.</summary>
    public static T Write<T>(this ProgramFixture p, Func<AppDbContext, T> write)
    {
        // The scope and its context live only until write returns, so write must save its own
        // changes and return plain values, not tracked entities.
        using var scope = p.Services.CreateScope();
        return write(scope.ServiceProvider.GetRequiredService<AppDbContext>());
    }

    /// <summary>An approval setting of the request type's seeded transaction type, registered where missing.</summary>
    public static async Task ApprovalSetting(this ProgramFixture p, RequestType type)
    {
        var typeId = new Crm(p, null).TransactionType(type);
        // The setting is registered only when none exists for the transaction type, so tests may
        // call this again and again against the shared program.
        if (!p.Read(db => db.ApprovalSettings.Any(s => s.ApprovalTransactionTypeId == typeId)))
            await (await p.ClientAs()).Ok("/api/ApprovalSetting/Register", new { approvalTransactionTypeId = typeId, isHierarchy = false, steps = Array.Empty<object>() });
    }

    /// <summary>
    /// Posts the body and returns its Data.
    /// </summary>
    public static Task<JsonElement> Ok(this HttpClient c, string url, object body) => c.Post(url, body).Data();
    public static Task<JsonElement> Del(this HttpClient c, string url) => c.DeleteAsync(url).Data();
    public static List<JsonElement> Rows(this JsonElement list) => list.EnumerateArray().ToList();
    /// <summary>
    /// Uses Id, so the list may hold bare ids or objects with an id property.
    /// </summary>
    public static bool Has(this JsonElement list, int id) => list.EnumerateArray().Any(e => e.Id() == id);
    /// <summary>
    /// Compares the string forms, so an int value matches a numeric property. Single throws when no
    /// element or more than one matches.
    /// </summary>
    public static JsonElement Find(this JsonElement list, string property, object value) => list.EnumerateArray().Single(e => e.GetProperty(property).ToString() == value.ToString());
    /// <summary>
    /// A bare number is taken as the id itself, and any other element must carry an int id
    /// property.
    /// </summary>
    public static int Id(this JsonElement e) => e.ValueKind == JsonValueKind.Number ? e.GetInt32() : e.I("id");
    public static int I(this JsonElement e, string property) => e.GetProperty(property).GetInt32();
    public static decimal D(this JsonElement e, string property) => e.GetProperty(property).GetDecimal();
}

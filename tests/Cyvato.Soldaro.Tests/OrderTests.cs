using System.Net.Http.Json;
using System.Text;
using Cyvato.Soldaro.Core.Entities.Sales;
using Xunit;

namespace Cyvato.Soldaro.Tests;

[Collection("program")]
public class OrderTests(ProgramFixture program)
{
    [Fact]
    public async Task Offer_order_registers_with_line_and_order_discounts_and_reads_back()
    {
        var admin = await program.ClientAs();
        var rep = await program.Employee(admin);
        var (client, unit) = (await program.Client(admin), await program.Unit(admin));
        var (a, b) = (await program.Item(admin, 100, unit), await program.Item(admin, 50, unit));
        var c = await program.ClientAs(SalesRows.Name("rep"), "salesOrder.view", new { type = "SalesPerson", employeeId = rep });

        // Lines: 3 x 100 less 10% of the price = 290, 2 x 50 less 5 = 95; less 10 on the order = 375, VAT 56.25.
        var id = (await c.Post("/api/OfferOrder/Register", new
        {
            clientId = client.Id, clientLocationId = client.Location, totalAddDiscount = 10, totalAddDiscountType = 1, notes = "n", terms = "t",
            offerOrderDetails = new[]
            {
                new { itemId = a, clientQuantity = 3, price = 100, discount = 10, discountType = 2, unitId = unit },
                new { itemId = b, clientQuantity = 2, price = 50, discount = 5, discountType = 1, unitId = unit },
            },
        }).Data()).GetProperty("id").GetInt32();

        var order = await c.GetAsync($"/api/OfferOrder/{id}").Data();
        Assert.Equal((5m, 25m, 375m, 56.25m, 431.25m), (order.GetProperty("totalQuantity").GetDecimal(), order.GetProperty("totalDiscount").GetDecimal(),
            order.GetProperty("totalPriceBeforVAT").GetDecimal(), order.GetProperty("totalTax").GetDecimal(), order.GetProperty("netPrice").GetDecimal()));
        Assert.Equal(client.Name, order.GetProperty("clientName").GetString());
        Assert.Contains(order.GetProperty("offerOrderDetails").EnumerateArray(), d => d.GetProperty("itemName").GetString()!.StartsWith("item-"));
        Assert.Equal(rep, program.Read(db => db.OfferOrderMasters.Single(o => o.Id == id).SalsePersonId));

        Assert.Equal(id, (await c.GetAsync($"/api/OfferOrder/GetOrderDetail/{id}").Data()).GetProperty("offerOrderMaster").GetProperty("id").GetInt32());
        Assert.Equal(id, (await c.Post("/api/OfferOrder", new { clientId = client.Id }).Data()).EnumerateArray().Single().GetProperty("id").GetInt32());
        var count = await c.GetAsync("/api/OfferOrder/OfferOrderCount").Data();
        Assert.Equal((1, 1), (count.GetProperty("total").GetInt32(), count.GetProperty("allProcessing").GetInt32()));
        Assert.Equal("main", (await c.Post("/api/OfferOrder/ClientLocationsByClients", new[] { client.Id }).Data()).EnumerateArray().Single().GetProperty("name").GetString());
        Assert.NotEmpty((await c.GetAsync("/api/OfferOrder/Lookups").Data()).GetProperty("offerOrderStatuses").EnumerateArray());
    }

    [Fact]
    public async Task Offer_order_quantity_changes_recompute_the_totals()
    {
        var c = await program.ClientAs();
        var order = await Orders.Make(program, c);
        var detail = program.Read(db => db.OfferOrderDetails.Single(d => d.OfferOrderMasterId == order.Id).Id);

        await c.PutAsJsonAsync("/api/OfferOrder/UpdateQuantity", new { id = detail, quantity = 2 }).Data();
        var saved = program.Read(db => db.OfferOrderMasters.Single(o => o.Id == order.Id));
        Assert.Equal((2m, 200m, 230m), (saved.TotalQuantity, saved.TotalPriceBeforVAT, saved.NetPrice));

        await c.Post($"/api/OfferOrder/Edit/{order.Id}", new
        {
            id = order.Id, clientId = order.Client.Id, clientLocationId = order.Client.Location, offerOrderStatus = 10, notes = "n", terms = "t",
            offerOrderDetails = new[] { new { id = detail, itemId = order.Item, clientQuantity = 5, approvedQuantity = 4, price = 100, discountType = 1, unitId = order.Unit } },
        }).Data();
        Assert.Equal(460m, program.Read(db => db.OfferOrderMasters.Single(o => o.Id == order.Id).NetPrice));

        await c.Post("/api/OfferOrder/RequestChangeQuantity", new { id = order.Id, changeQuantityMessage = "only 4" }).Data();
        var changed = program.Read(db => db.OfferOrderMasters.Single(o => o.Id == order.Id));
        Assert.Equal((OfferOrderStatus.ChangeQuantity, "only 4"), (changed.OfferOrderStatus, changed.ChangeQuantityMessage));
    }

    [Fact]
    public async Task Offer_order_status_changes_are_kept_in_its_history_and_a_cancel_needs_a_known_reason()
    {
        var c = await program.ClientAs();
        var order = await Orders.Make(program, c);
        await c.PutAsJsonAsync("/api/OfferOrder/ChangeStatus", new { id = order.Id, status = 20 }).Data();
        var history = (await c.GetAsync($"/api/OfferOrder/GetHistoryById/{order.Id}").Data()).EnumerateArray().Single();
        Assert.Equal((10, 20), (history.GetProperty("oldStatus").GetInt32(), history.GetProperty("newStatus").GetInt32()));

        Assert.False((await c.Post("/api/OfferOrder/CancelOfferOrder", new { id = order.Id, cancelReasonId = 987654 }).Json()).GetProperty("success").GetBoolean());
        var reason = SalesRows.Name("reason");
        await c.Post("/api/CancelReason/Register", new { cancelReasonName = reason, isActive = true }).Data();
        var reasonId = program.Read(db => db.TbCancelReasons.Single(r => r.CancelReasonName == reason).CancelReasonCode);
        await c.Post("/api/OfferOrder/CancelOfferOrder", new { id = order.Id, cancelReasonId = reasonId }).Data();
        var saved = program.Read(db => db.OfferOrderMasters.Single(o => o.Id == order.Id));
        Assert.Equal((OfferOrderStatus.Cancel, reasonId), (saved.OfferOrderStatus, saved.CancelReasonId!.Value));
        Assert.Equal(2, (await c.GetAsync($"/api/OfferOrder/GetHistoryById/{order.Id}").Data()).GetArrayLength());

        await c.DeleteAsync($"/api/OfferOrder/SoftDelete/{order.Id}").Data();
        Assert.True(program.Read(db => db.OfferOrderDetails.Where(d => d.OfferOrderMasterId == order.Id).All(d => d.IsDeleted && d.OfferOrderMaster.IsDeleted)));
    }

    [Fact]
    public async Task Offer_order_prints_and_lists_for_trucks()
    {
        var c = await program.ClientAs();
        var order = await Orders.Make(program, c);
        var sheet = Encoding.UTF8.GetString(await c.GetByteArrayAsync($"/api/OfferOrder/PrintSalesOrder/{order.Id}"));
        Assert.Contains(order.Client.Name, sheet);
        var pdf = Encoding.Latin1.GetString(await c.GetByteArrayAsync($"/api/OfferOrder/PrintStoreReport/{order.Id}"));
        Assert.Contains(order.Client.Name, pdf);

        await c.PutAsJsonAsync("/api/OfferOrder/UpdateTruck", new { id = order.Id, acutalVisitDate = DateTime.Today.AddDays(3), shippingTruckId = order.Truck }).Data();
        Assert.Equal(DateTime.Today.AddDays(3), program.Read(db => db.OfferOrderMasters.Single(o => o.Id == order.Id).AcutalVisitDate));
        var viewer = await program.ClientAs(SalesRows.Name("store"), "salesOrder.view");
        var trucks = await viewer.Post("/api/OfferOrder/GetTrucks", new { clientName = order.Client.Name }).Data();
        Assert.Equal(order.Id, trucks.GetProperty("trucks").EnumerateArray().Single().GetProperty("id").GetInt32());
        Assert.NotEmpty(trucks.GetProperty("statuses").EnumerateArray());
    }

    [Fact]
    public async Task Received_order_assigns_the_truck_counts_the_delivery_and_follows_the_truck_status()
    {
        var c = await program.ClientAs();
        var order = await Orders.Make(program, c);
        await c.Post("/api/OrderReceived/Register", Orders.Receipt(order, 3)).Data();

        var received = program.Read(db => db.Set<SalesOrderReceivedMaster>().Single(r => r.OfferOrderMasterId == order.Id));
        Assert.Equal((3m, 300m, 45m, 345m), (received.TotalQuantity, received.TotalPriceBeforVAT, received.VAT, received.NetPrice));
        var offer = program.Read(db => db.OfferOrderMasters.Single(o => o.Id == order.Id));
        Assert.Equal((OfferOrderStatus.Assign, order.Truck, order.Driver), (offer.OfferOrderStatus, offer.ShippingTruckId!.Value, offer.TruckDriverId!.Value));
        Assert.Equal(3m, program.Read(db => db.OfferOrderDetails.Single(d => d.OfferOrderMasterId == order.Id).DeliveryQuantity));

        var driver = await program.ClientAs(SalesRows.Name("driver"), "assignTruckOrder.view");
        Assert.Equal(received.Id, (await driver.Post("/api/OrderReceived", new { clientName = order.Client.Name }).Data()).EnumerateArray().Single().GetProperty("id").GetInt32());
        Assert.Equal(3m, (await c.GetAsync($"/api/OrderReceived/{received.Id}").Data()).GetProperty("totalQuantity").GetDecimal());
        Assert.Single((await driver.Post("/api/OrderReceived/OrderAssignTrunk", new { clientName = order.Client.Name }).Data()).EnumerateArray());

        await c.Post("/api/OrderReceived/ChangeStatus", new { id = received.Id, trunckStatus = 50 }).Data();
        Assert.Equal(TrunckStatus.DeliveryClient, program.Read(db => db.OfferOrderMasters.Single(o => o.Id == order.Id).TrunckStatus));
        Assert.Empty((await driver.Post("/api/OrderReceived/OrderAssignTrunk", new { clientName = order.Client.Name }).Data()).EnumerateArray());
        Assert.Contains("Goods receipt", Encoding.Latin1.GetString(await c.GetByteArrayAsync($"/api/OrderReceived/PrintOrderReceived/{order.Id}")));

        await c.DeleteAsync($"/api/OrderReceived/SoftDelete/{received.Id}").Data();
        Assert.Empty((await driver.Post("/api/OrderReceived", new { clientName = order.Client.Name }).Data()).EnumerateArray());
    }
}

public record Order(int Id, int Item, int Unit, (int Id, int Location, string Name) Client, int Truck, int Driver);

public static class Orders
{
    /// <summary>An offer order of one line (5 x 100) by a sales person, for a client of the city, with a truck serving it.</summary>
    public static async Task<Order> Make(ProgramFixture p, HttpClient admin, int? city = null, int? rep = null)
    {
        city ??= await p.City(admin);
        rep ??= await p.Employee(admin);
        var (client, unit, driver) = (await p.Client(admin, city), await p.Unit(admin), await p.Employee(admin, 10));
        var item = await p.Item(admin, 100, unit);
        var truck = SalesRows.Name("truck");
        await admin.Post("/api/ShippingTruck/Register", new { name = truck, truckNumber = "1", isActive = true, truckDriverId = driver, cities = new[] { new { cityId = city } } }).Data();
        var truckId = p.Read(db => db.ShippingTrucks.Single(t => t.Name == truck).Id);
        var c = await p.ClientAs(SalesRows.Name("rep"), "", new { type = "SalesPerson", employeeId = rep });
        var id = (await c.Post("/api/OfferOrder/Register", new
        {
            clientId = client.Id, clientLocationId = client.Location, notes = "n", terms = "t",
            offerOrderDetails = new[] { new { itemId = item, clientQuantity = 5, price = 100, discountType = 1, unitId = unit } },
        }).Data()).GetProperty("id").GetInt32();
        return new Order(id, item, unit, client, truckId, driver);
    }

    public static object Receipt(Order o, decimal quantity) => new
    {
        deliveryDate = DateTime.Today, offerOrderMasterId = o.Id, shippingTruckId = o.Truck, clientLocationId = o.Client.Location, totalAddDiscountType = 1, notes = "n", terms = "t",
        details = new[] { new { itemId = o.Item, quantity, price = 100, discount = 0, discountType = 1, unitId = o.Unit } },
    };
}

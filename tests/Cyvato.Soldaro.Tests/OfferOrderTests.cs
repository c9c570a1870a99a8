/*
 * Exercises offer orders and their goods receipts through the API, then checks the stored rows
 * through program.Read. Orders.Make builds one priced order together with its client, unit, item,
 * sales person, driver and a truck serving the client's city. Orders.Receipt builds the body that
 * delivers part of that order. Tests call Make first and pass its Order record on. The asserted
 * totals carry 15% VAT on the pre-VAT total, for example 300 to 345.
 */
using System.Text;
using Cyvato.Soldaro.Core.Entities.Sales;
using Xunit;

namespace Cyvato.Soldaro.Tests;

[Collection("program")]
public class OfferOrderTests(ProgramFixture program)
{
    /// <summary>
    /// Reads the master afresh on each call, so an assertion made after a route sees the stored
    /// state.
    /// </summary>
    OfferOrderMaster Saved(int id) => program.Read(db => db.OfferOrderMasters.Single(o => o.Id == id));

    [Fact]
    public async Task Offer_order_registers_with_line_and_order_discounts_and_reads_back()
    {
        var admin = await program.ClientAs();
        var (rep, unit) = (await program.Employee(admin), await program.Unit(admin));
        var client = await program.Client(admin, rep: rep);
        var (a, b) = (await program.Item(admin, 100, unit), await program.Item(admin, 50, unit));
        // The order is registered by a user of type SalesPerson tied to rep, and the stored
        // SalsePersonId comes from that user.
        var c = await program.ClientAs(Unique("rep"), "salesOrder.view", new { type = "SalesPerson", employeeId = rep });

        // Lines: 3 x 100 less 10% of the line = 270, 2 x 50 less 5 = 95; less 10 on the order = 355, VAT 53.25.
        var id = (await c.Ok("/api/OfferOrder/Register", new
        {
            clientId = client.Id, clientLocationId = client.Location, totalAddDiscount = 10, totalAddDiscountType = 1,
            offerOrderDetails = new[]
            {
                new { itemId = a, clientQuantity = 3, price = 100, discount = 10, discountType = 2, unitId = unit },
                new { itemId = b, clientQuantity = 2, price = 50, discount = 5, discountType = 1, unitId = unit },
            },
        })).Id();
        var order = await c.Get($"/api/OfferOrder/{id}");
        // totalDiscount 45 is the sum of the two line discounts (30 and 5) and the order discount
        // of 10.
        Assert.Equal((5m, 45m, 355m, 53.25m, 408.25m), (order.D("totalQuantity"), order.D("totalDiscount"), order.D("totalPriceBeforVAT"), order.D("totalTax"), order.D("netPrice")));
        Assert.Equal((client.Name, rep), (order.S("clientName"), Saved(id).SalsePersonId!.Value));
        Assert.Contains(order.GetProperty("offerOrderDetails").Rows(), d => d.S("itemName")!.StartsWith("item-"));

        Assert.Equal(id, (await c.Get($"/api/OfferOrder/GetOrderDetail/{id}")).GetProperty("offerOrderMaster").Id());
        // Filtering by the fresh client finds only this order.
        Assert.Equal(id, (await c.Ok("/api/OfferOrder", new { clientId = client.Id })).Rows().Single().Id());
        var count = await c.Get("/api/OfferOrder/OfferOrderCount");
        // The fresh sales-person user sees this one order both in the total and among those in
        // processing.
        Assert.Equal((1, 1), (count.I("total"), count.I("allProcessing")));
        // This route takes a bare array of client ids. The client made by program.Client has one
        // location, named "main".
        Assert.Equal("main", (await c.Ok("/api/OfferOrder/ClientLocationsByClients", new[] { client.Id })).Rows().Single().S("name"));
        Assert.True((await c.Get("/api/OfferOrder/GetAssignSalesOrder")).GetProperty("orders").Has(id));
    }

    [Fact]
    public async Task Offer_order_quantity_changes_recompute_the_totals()
    {
        var c = await program.ClientAs();
        var order = await Orders.Make(program, c);
        var detail = program.Read(db => db.OfferOrderDetails.Single(d => d.OfferOrderMasterId == order.Id).Id);
        // Cutting the detail from 5 to 2 units gives 200 before VAT and 230 net.
        await c.Put("/api/OfferOrder/UpdateQuantity", new { id = detail, quantity = 2 }).Data();
        Assert.Equal((2m, 200m, 230m), (Saved(order.Id).TotalQuantity, Saved(order.Id).TotalPriceBeforVAT, Saved(order.Id).NetPrice));

        // The edit prices the approved quantity, not the client's: 4 × 100 = 400, plus 15% gives
        // the 460 asserted below.
        await c.Ok($"/api/OfferOrder/Edit/{order.Id}", new
        {
            id = order.Id, clientId = order.Client.Id, clientLocationId = order.Client.Location, offerOrderStatus = 10,
            offerOrderDetails = new[] { new { id = detail, itemId = order.Item, clientQuantity = 5, approvedQuantity = 4, price = 100, discountType = 1, unitId = order.Unit } },
        });
        Assert.Equal(460m, Saved(order.Id).NetPrice);
        // The request sets the ChangeQuantity status and keeps the message on the master.
        await c.Ok("/api/OfferOrder/RequestChangeQuantity", new { id = order.Id, changeQuantityMessage = "only 4" });
        Assert.Equal((OfferOrderStatus.ChangeQuantity, "only 4"), (Saved(order.Id).OfferOrderStatus, Saved(order.Id).ChangeQuantityMessage));
    }

    [Fact]
    public async Task Offer_order_status_changes_are_kept_in_its_history_and_a_cancel_needs_a_known_reason()
    {
        var c = await program.ClientAs();
        var order = await Orders.Make(program, c);
        // A change from status 10 to 20 leaves exactly one history row, holding the old and the
        // new status.
        await c.Put("/api/OfferOrder/ChangeStatus", new { id = order.Id, status = 20 }).Data();
        var history = (await c.Get($"/api/OfferOrder/GetHistoryById/{order.Id}")).Rows().Single();
        Assert.Equal((10, 20), (history.I("oldStatus"), history.I("newStatus")));

        // A reason id that no row has is refused. Once a reason is registered, the cancel stores
        // it and adds a second history row.
        await c.Post("/api/OfferOrder/CancelOfferOrder", new { id = order.Id, cancelReasonId = 987654 }).Refused();
        var reason = Unique("reason");
        await c.Ok("/api/CancelReason/Register", new { cancelReasonName = reason, isActive = true });
        var reasonId = program.Read(db => db.TbCancelReasons.Single(r => r.CancelReasonName == reason).CancelReasonCode);
        await c.Ok("/api/OfferOrder/CancelOfferOrder", new { id = order.Id, cancelReasonId = reasonId });
        Assert.Equal((OfferOrderStatus.Cancel, reasonId), (Saved(order.Id).OfferOrderStatus, Saved(order.Id).CancelReasonId!.Value));
        Assert.Equal(2, (await c.Get($"/api/OfferOrder/GetHistoryById/{order.Id}")).GetArrayLength());

        await c.Del($"/api/OfferOrder/SoftDelete/{order.Id}");
        // The soft delete marks every detail and its master as deleted.
        Assert.True(program.Read(db => db.OfferOrderDetails.Where(d => d.OfferOrderMasterId == order.Id).All(d => d.IsDeleted && d.OfferOrderMaster.IsDeleted)));
    }

    [Fact]
    public async Task Offer_order_prints_and_lists_for_trucks()
    {
        var c = await program.ClientAs();
        var order = await Orders.Make(program, c);
        // The sales order print is read as UTF-8 text and the store report bytes as Latin-1. Both
        // must contain the client's name.
        Assert.Contains(order.Client.Name, Encoding.UTF8.GetString(await c.GetByteArrayAsync($"/api/OfferOrder/PrintSalesOrder/{order.Id}")));
        Assert.Contains(order.Client.Name, Encoding.Latin1.GetString(await c.GetByteArrayAsync($"/api/OfferOrder/PrintStoreReport/{order.Id}")));

        // UpdateTruck stores the actual visit date. A user with only salesOrder.view then finds
        // the order in the truck list by client name.
        await c.Put("/api/OfferOrder/UpdateTruck", new { id = order.Id, acutalVisitDate = DateTime.Today.AddDays(3), shippingTruckId = order.Truck }).Data();
        Assert.Equal(DateTime.Today.AddDays(3), Saved(order.Id).AcutalVisitDate);
        var viewer = await program.ClientAs(Unique("store"), "salesOrder.view");
        var trucks = await viewer.Ok("/api/OfferOrder/GetTrucks", new { clientName = order.Client.Name });
        Assert.Equal(order.Id, trucks.GetProperty("trucks").Rows().Single().Id());
    }

    [Fact]
    public async Task Received_order_assigns_the_truck_counts_the_delivery_and_follows_the_truck_status()
    {
        var c = await program.ClientAs();
        var order = await Orders.Make(program, c);
        // Receiving 3 of the 5 units at 100 gives 300 before VAT, 45 VAT and 345 net. The offer
        // becomes Assign with the truck and its driver, and the detail's DeliveryQuantity becomes
        // 3.
        await c.Ok("/api/OrderReceived/Register", Orders.Receipt(order, 3));
        var received = program.Read(db => db.Set<SalesOrderReceivedMaster>().Single(r => r.OfferOrderMasterId == order.Id));
        Assert.Equal((3m, 300m, 45m, 345m), (received.TotalQuantity, received.TotalPriceBeforVAT, received.VAT, received.NetPrice));
        var offer = Saved(order.Id);
        Assert.Equal((OfferOrderStatus.Assign, order.Truck, order.Driver), (offer.OfferOrderStatus, offer.ShippingTruckId!.Value, offer.TruckDriverId!.Value));
        Assert.Equal(3m, program.Read(db => db.OfferOrderDetails.Single(d => d.OfferOrderMasterId == order.Id).DeliveryQuantity));

        var driver = await program.ClientAs(Unique("driver"), "assignTruckOrder.view");
        var byClient = new { clientName = order.Client.Name };
        Assert.Equal(received.Id, (await driver.Ok("/api/OrderReceived", byClient)).Rows().Single().Id());
        Assert.Equal(3m, (await c.Get($"/api/OrderReceived/{received.Id}")).D("totalQuantity"));
        Assert.Single((await driver.Ok("/api/OrderReceived/OrderAssignTrunk", byClient)).Rows());

        // Truck status 50 is stored as DeliveryClient and drops the receipt from OrderAssignTrunk.
        // The soft delete then removes it from the receipt list and puts DeliveryQuantity back to
        // 0.
        await c.Ok("/api/OrderReceived/ChangeStatus", new { id = received.Id, trunckStatus = 50 });
        Assert.Equal(TrunckStatus.DeliveryClient, Saved(order.Id).TrunckStatus);
        Assert.Empty((await driver.Ok("/api/OrderReceived/OrderAssignTrunk", byClient)).Rows());
        Assert.Contains("Goods receipt", Encoding.Latin1.GetString(await c.GetByteArrayAsync($"/api/OrderReceived/PrintOrderReceived/{order.Id}")));
        await c.Del($"/api/OrderReceived/SoftDelete/{received.Id}");
        Assert.Empty((await driver.Ok("/api/OrderReceived", byClient)).Rows());
        Assert.Equal(0m, program.Read(db => db.OfferOrderDetails.Single(d => d.OfferOrderMasterId == order.Id).DeliveryQuantity));
    }
}

/// <summary>
/// The ids Make gives back; Client carries the client's id, its location and its name.
/// </summary>
public record Order(int Id, int Item, int Unit, (int Id, int Location, string Name) Client, int Truck, int Driver);

public static class Orders
{
    /// <summary>An offer order of one line (5 x 100) by a sales person, for a client of the city, with a truck serving it.</summary>
    public static async Task<Order> Make(ProgramFixture p, HttpClient admin, int? city = null, int? rep = null)
    {
        // city and rep default to new rows, and passing them lets several orders share a city or a
        // sales person.
        city ??= await p.City(admin);
        rep ??= await p.Employee(admin);
        // The truck name is fresh so the truck's id can be read back by it at the end.
        var (client, unit, driver, truck) = (await p.Client(admin, city), await p.Unit(admin), await p.Employee(admin, 10), Unique("truck"));
        var item = await p.Item(admin, 100, unit);
        // The truck serves the client's city and has the driver, and a receipt later copies both
        // onto the offer.
        await admin.Ok("/api/ShippingTruck/Register", new { name = truck, truckNumber = "1", isActive = true, truckDriverId = driver, cities = new[] { new { cityId = city } } });
        var c = await p.ClientAs(Unique("rep"), "", new { type = "SalesPerson", employeeId = rep });
        // One line of 5 × 100 with discount type 1 and no discount amount.
        var id = (await c.Ok("/api/OfferOrder/Register", new
        {
            clientId = client.Id, clientLocationId = client.Location,
            offerOrderDetails = new[] { new { itemId = item, clientQuantity = 5, price = 100, discountType = 1, unitId = unit } },
        })).Id();
        return new Order(id, item, unit, client, p.Read(db => db.ShippingTrucks.Single(t => t.Name == truck).Id), driver);
    }

    /// <summary>
    /// Delivers the given quantity of the order's item at 100, dated today, by the order's truck to
    /// its client location.
    /// </summary>
    public static object Receipt(Order o, decimal quantity) => new
    {
        deliveryDate = DateTime.Today, offerOrderMasterId = o.Id, shippingTruckId = o.Truck, clientLocationId = o.Client.Location, totalAddDiscountType = 1,
        details = new[] { new { itemId = o.Item, quantity, price = 100, discountType = 1, unitId = o.Unit } },
    };
}

/*
 * Drives the lookup controllers end to end over HTTP against the shared program. Each test signs
 * in as the default admin and registers rows under Unique names, so its filters find only its own
 * rows in the one shared database. It then checks the results through the routes and sometimes
 * straight in the database through program.Read. The theory covers five code lookups that share a
 * route shape, building their camelCase field names from the lookup name. The facts cover
 * consecutive codes, a code that is not found, range soft delete, payment type hard delete,
 * districts listed by city, and regions.
 */
using System.Net.Http.Json;
using System.Text.Json;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace Cyvato.Soldaro.Tests;

/// <summary>
/// Every class in the "program" collection shares one ProgramFixture, and so one database, and
/// xUnit runs the tests of one collection one at a time.
/// </summary>
[Collection("program")]
public class LookupTests(ProgramFixture program)
{

    /// <summary>
    /// A code lookup through its routes: register (numbered by the next code), find it by the
    /// paged list's text filter, read it by code, edit it, see it in the drop-down, soft-delete it
    /// and see it leave list and drop-down.
    /// </summary>
    [Theory]
    [InlineData("CancelReason")]
    [InlineData("Channel")]
    [InlineData("ExpensesItem")]
    [InlineData("PaymentType")]
    [InlineData("ReturnReason")]
    public async Task A_code_lookup_is_registered_listed_edited_and_soft_deleted(string lookup)
    {
        // The defaults give the user admin with permissions "*".
        var client = await program.ClientAs();
        // Eight hex characters of a GUID follow the prefix, so the text filter below matches only
        // this row.
        var name = Unique(lookup);
        // For example, "CancelReason" gives "cancelReason", and so the fields cancelReasonName and
        // cancelReasonCode; the dictionary lets the key vary by lookup.
        var field = char.ToLower(lookup[0]) + lookup[1..];
        await client.Post($"/api/{lookup}/Register", new Dictionary<string, object> { [field + "Name"] = name, ["isActive"] = true }).Data();

        // The paged list is a POST whose filterValue matches the unique name, so exactly one row
        // must come back.
        var page = await client.Post($"/api/{lookup}", new { filterValue = name }).Data();
        var code = Assert.Single(page.EnumerateArray()).GetProperty(field + "Code").GetInt32();
        Assert.True(code > 0);
        Assert.Equal(name, (await client.GetAsync($"/api/{lookup}/{code}").Data()).GetProperty(field + "Name").GetString());

        // The edit body repeats the code beside the route's code and appends "x", so the drop-down
        // check can tell the new name from the old.
        await client.PutAsJsonAsync($"/api/{lookup}/Edit/{code}", new Dictionary<string, object> { [field + "Code"] = code, [field + "Name"] = name + "x", ["isActive"] = true }).Data();
        var drop = await client.GetAsync($"/api/{lookup}/GetDropDown").Data();
        Assert.Contains(drop.EnumerateArray(), d => d.GetProperty("code").GetInt32() == code && d.GetProperty("name").GetString() == name + "x");

        // The payment type's soft delete has its own route, because its Delete removes the row, as
        // the next test shows.
        var delete = lookup == "PaymentType" ? "SoftDelete" : "Delete";
        await client.DeleteAsync($"/api/{lookup}/{delete}/{code}").Data();
        // After deletion the same filter finds nothing, and the drop-down no longer offers the
        // code.
        Assert.Empty((await client.Post($"/api/{lookup}", new { filterValue = name }).Data()).EnumerateArray());
        drop = await client.GetAsync($"/api/{lookup}/GetDropDown").Data();
        Assert.DoesNotContain(drop.EnumerateArray(), d => d.GetProperty("code").GetInt32() == code);
    }

    [Fact]
    public async Task Lookup_codes_follow_on_an_unknown_code_is_not_found_a_range_is_soft_deleted_and_a_payment_type_deleted()
    {
        var client = await program.ClientAs();
        var a = Unique("ra"); var b = Unique("rb");
        await client.Post("/api/ReturnReason/Register", new { returnReasonName = a, isActive = true }).Data();
        await client.Post("/api/ReturnReason/Register", new { returnReasonName = b, isActive = true }).Data();
        // Codes come straight from the database, in order, since registration is not asked for
        // them here.
        var codes = program.Read(db => db.TbReturnReasons.Where(r => r.ReturnReasonName == a || r.ReturnReasonName == b)
            .OrderBy(r => r.ReturnReasonCode).Select(r => r.ReturnReasonCode).ToList());
        // Two registrations in a row get consecutive codes, for example 41 and 42.
        Assert.Equal(codes[0] + 1, codes[1]);

        // Json rather than Data, because an unknown code answers with HTTP success but success
        // false, and Data would fail on that.
        var missing = await client.GetAsync("/api/ReturnReason/999999").Json();
        Assert.False(missing.GetProperty("success").GetBoolean());

        // The body is a JSON array of the two codes.
        await client.Post("/api/ReturnReason/DeleteRange", codes).Data();
        // The rows remain, marked IsDeleted.
        Assert.True(program.Read(db => db.TbReturnReasons.Where(r => codes.Contains(r.ReturnReasonCode)).All(r => r.IsDeleted)));

        // Delete of a payment type (beside its SoftDelete) removes the row.
        var payType = await FinanceRows.PaymentType(program, client);
        await client.DeleteAsync($"/api/PaymentType/Delete/{payType}").Data();
        // Unlike the soft delete, no row of that code remains.
        Assert.False(program.Read(db => db.TbPaymentTypes.Any(p => p.PaymentTypeCode == payType)));
    }

    [Fact]
    public async Task Districts_belong_to_a_city_and_are_listed_by_it()
    {
        var client = await program.ClientAs();
        var city = Unique("city");
        await client.Post("/api/City/Register", new { cityName = city, isActive = true }).Data();
        // The city code is read from the database by the unique name.
        var cityCode = program.Read(db => db.TbCities.Single(c => c.CityName == city).CityCode);
        var district = Unique("district");
        await client.Post("/api/District/Register", new { cityCode, districtName = district, isActive = true }).Data();

        var byCity = await client.GetAsync($"/api/District/GetByCityId/{cityCode}").Data();
        // A new city holds only this district; GetByCityId answers id and name pairs.
        var code = Assert.Single(byCity.EnumerateArray()).GetProperty("id").GetInt32();
        Assert.Equal(district, byCity[0].GetProperty("name").GetString());

        var page = await client.Post("/api/District", new { cityId = cityCode }).Data();
        Assert.Equal(cityCode, Assert.Single(page.EnumerateArray()).GetProperty("cityCode").GetInt32());
        // Within the city, filterValue narrows the list further, and a text that matches nothing
        // gives an empty page.
        Assert.Empty((await client.Post("/api/District", new { cityId = cityCode, filterValue = "nothing-like-it" }).Data()).EnumerateArray());

        // Setting isActive to false drops the district from GetByCityId.
        await client.PutAsJsonAsync($"/api/District/Edit/{code}", new { cityCode, districtName = district + "x", isActive = false }).Data();
        Assert.Empty((await client.GetAsync($"/api/District/GetByCityId/{cityCode}").Data()).EnumerateArray());
    }

    [Fact]
    public async Task A_region_is_registered_filtered_edited_and_soft_deleted()
    {
        var client = await program.ClientAs();
        var name = Unique("region");
        await client.Post("/api/Region/Register", new { nameAr = name, nameEn = name + "en", isActive = true }).Data();

        // The region list filters on nameAr and isActive together, so the same name asked with
        // isActive false finds nothing.
        var page = await client.Post("/api/Region", new { nameAr = name, isActive = true }).Data();
        var id = Assert.Single(page.EnumerateArray()).GetProperty("id").GetInt32();
        Assert.Empty((await client.Post("/api/Region", new { nameAr = name, isActive = false }).Data()).EnumerateArray());
        Assert.Equal(name + "en", (await client.GetAsync($"/api/Region/{id}").Data()).GetProperty("nameEn").GetString());

        // A region is edited with POST, where the code lookups above use PUT.
        await client.Post($"/api/Region/Edit/{id}", new { id, nameAr = name + "x", nameEn = "e", isActive = true }).Data();
        var drop = await client.GetAsync("/api/Region/GetDropDown").Data();
        Assert.Contains(drop.EnumerateArray(), d => d.GetProperty("id").GetInt32() == id && d.GetProperty("name").GetString() == name + "x");

        // After deletion the region leaves the drop-down.
        await client.DeleteAsync($"/api/Region/Delete/{id}").Data();
        drop = await client.GetAsync("/api/Region/GetDropDown").Data();
        Assert.DoesNotContain(drop.EnumerateArray(), d => d.GetProperty("id").GetInt32() == id);
    }
}

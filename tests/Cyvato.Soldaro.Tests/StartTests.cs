/*
 * Checks that the program starts on the fixture's database with claims seeded once a user signs
 * in, and that a registered city appears in the city drop-down.
 */
using System.Net.Http.Json;
using System.Text.Json;
using Xunit;

namespace Cyvato.Soldaro.Tests;

[Collection("program")]
public class StartTests(ProgramFixture program)
{
    [Fact]
    public async Task Starts_seeds_permissions_and_answers_a_city_drop_down()
    {
        var client = await program.ClientAs();
        Assert.True(program.Read(db => db.ClaimsApp.Any()));

        // A fixed name, so Contains rather than Single is used.
        await client.Post("/api/City/Register", new { cityName = "Riyadh", isActive = true }).Data();
        var cities = await client.GetAsync("/api/City/GetDropDown").Data();

        Assert.Contains(cities.EnumerateArray(), c => c.GetProperty("name").GetString() == "Riyadh");
    }
}

global using static Cyvato.Soldaro.Tests.Api;
using System.Globalization;
using System.Net.Http.Json;
using System.Text.Json;
using Xunit;

namespace Cyvato.Soldaro.Tests;

/// <summary>Reads the program's GeneralResponse envelope; the request and row helpers all areas share.</summary>
public static class Api
{
    public static async Task<JsonElement> Json(this Task<HttpResponseMessage> call)
    {
        var response = await call;
        var text = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, $"{(int)response.StatusCode} {response.RequestMessage?.RequestUri}: {text}");
        return JsonDocument.Parse(text).RootElement.Clone();
    }

    /// <summary>The Data of a successful envelope; fails with the message otherwise.</summary>
    public static async Task<JsonElement> Data(this Task<HttpResponseMessage> call)
    {
        var body = await call.Json();
        Assert.True(body.GetProperty("success").GetBoolean(), body.ToString());
        return body.GetProperty("data");
    }

    public static Task<HttpResponseMessage> Post(this HttpClient client, string url, object body) => client.PostAsJsonAsync(url, body);

    public static Task<HttpResponseMessage> Put(this HttpClient client, string url, object body = null) =>
        body == null ? client.PutAsync(url, null) : client.PutAsJsonAsync(url, body);

    public static Task<JsonElement> Get(this HttpClient client, string url) => client.GetAsync(url).Data();

    /// <summary>Asserts an answer whose envelope says the program refused.</summary>
    public static async Task Refused(this Task<HttpResponseMessage> call) => Assert.False((await call.Json()).GetProperty("success").GetBoolean());

    /// <summary>A member's text ("b2", "450", "True").</summary>
    public static string S(this JsonElement e, string name) => e.GetProperty(name).ToString();

    public static string Unique(string prefix) => prefix + "-" + Guid.NewGuid().ToString("N")[..8];

    /// <summary>A multipart form of an object's non-null members.</summary>
    public static MultipartFormDataContent FormOf(object fields) =>
        Form(fields.GetType().GetProperties().Select(p => (p.Name, p.GetValue(fields))).ToArray());

    /// <summary>A multipart form; a later pair replaces an earlier one of its key, a null value drops it.</summary>
    public static MultipartFormDataContent Form(params (string Key, object Value)[] fields)
    {
        var form = new MultipartFormDataContent();
        foreach (var (key, value) in fields.GroupBy(f => f.Key).Select(g => g.Last()).Where(f => f.Value != null))
            form.Add(new StringContent(Convert.ToString(value, CultureInfo.InvariantCulture)), key);
        return form;
    }

    /// <summary>A new city through its route; its code.</summary>
    public static async Task<int> City(this ProgramFixture program, HttpClient client)
    {
        var name = Unique("city");
        await client.Post("/api/City/Register", new { cityName = name, isActive = true }).Data();
        return program.Read(db => db.TbCities.Single(c => c.CityName == name).CityCode);
    }
}

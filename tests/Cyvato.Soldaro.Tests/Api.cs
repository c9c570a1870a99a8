using System.Net.Http.Json;
using System.Text.Json;
using Xunit;

namespace Cyvato.Soldaro.Tests;

/// <summary>Reads the program's GeneralResponse envelope.</summary>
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
}

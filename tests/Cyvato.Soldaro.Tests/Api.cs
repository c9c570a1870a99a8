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
}

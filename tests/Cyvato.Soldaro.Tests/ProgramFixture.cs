using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using Cyvato.Soldaro.Infrastructure.Data;
using Cyvato.Soldaro.WebApi.Controllers.Lookup;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Npgsql;
using Xunit;

namespace Cyvato.Soldaro.Tests;

/// <summary>
/// The real program in-process on the PostgreSQL stand-in, in a database made for this run and
/// dropped after it. Tokens come from the sign-in stand-in (stubs/signin), which makes the user and
/// its role in this run's database. (Program is internal; any public type of the web project
/// names its entry point.)
/// </summary>
public class ProgramFixture : WebApplicationFactory<CityController>
{
    private static readonly IConfiguration Settings = new ConfigurationBuilder()
        .AddJsonFile(Path.Combine(AppContext.BaseDirectory, "appsettings.json"))
        .AddJsonFile(Path.Combine(AppContext.BaseDirectory, "appsettings.Development.json"))
        .Build();

    public string Database { get; } = "cyvato_test_" + Guid.NewGuid().ToString("N")[..12];

    public ProgramFixture()
    {
        Environment.SetEnvironmentVariable("DatabaseProvider", "PostgreSql");
        Environment.SetEnvironmentVariable("ConnectionStrings__DevelopmentConnection", Connection(Database));
        Environment.SetEnvironmentVariable("ConnectionStrings__HelperConnection", Connection(Database + "_helper"));
    }

    public static string Setting(string key) => Settings[key];

    private static string Connection(string database) =>
        new NpgsqlConnectionStringBuilder(Settings.GetConnectionString("DevelopmentConnection")) { Database = database }.ConnectionString;

    protected override void ConfigureWebHost(IWebHostBuilder builder) => builder.UseEnvironment("Development")
        .ConfigureServices(services => services.AddSingleton<IStartupFilter, RemoteAddress>());

    /// <summary>The test server leaves the caller's address empty, which a real connection always has.</summary>
    private class RemoteAddress : IStartupFilter
    {
        public Action<IApplicationBuilder> Configure(Action<IApplicationBuilder> next) => app =>
        {
            app.Use((context, call) => { context.Connection.RemoteIpAddress ??= System.Net.IPAddress.Loopback; return call(); });
            next(app);
        };
    }

    /// <summary>A client carrying a token of the sign-in stand-in for this user (made where missing).</summary>
    public async Task<HttpClient> ClientAs(string userName = "admin", string permissions = "*", object? more = null)
    {
        var client = CreateClient();
        var request = JsonSerializer.SerializeToNode(more ?? new { })!.AsObject();
        request["userName"] = userName;
        request["permissions"] = permissions;
        request["database"] = Database;
        using var signIn = new HttpClient();
        // Sent with a Content-Length (JSON content goes chunked), which the stand-in reads the body by.
        var answer = await signIn.PostAsync("http://127.0.0.1:5100/token", new StringContent(request.ToJsonString()));
        var token = (await answer.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("token").GetString();
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
        return client;
    }

    /// <summary>Reads the program's database through its own context.</summary>
    public T Read<T>(Func<AppDbContext, T> read)
    {
        using var scope = Services.CreateScope();
        return read(scope.ServiceProvider.GetRequiredService<AppDbContext>());
    }

    public override async ValueTask DisposeAsync()
    {
        await base.DisposeAsync();
        NpgsqlConnection.ClearAllPools();
        await using var connection = new NpgsqlConnection(Connection("postgres"));
        await connection.OpenAsync();
        foreach (var database in new[] { Database, Database + "_helper" })
            await new NpgsqlCommand($"DROP DATABASE IF EXISTS \"{database}\" WITH (FORCE)", connection).ExecuteNonQueryAsync();
    }
}

[CollectionDefinition("program")]
public class ProgramCollection : ICollectionFixture<ProgramFixture>;

/*
 * Builds and runs the web host: it sets up logging, chooses SQL Server or PostgreSQL from the
 * DatabaseProvider setting for the main context, the helper context and Hangfire job storage,
 * registers the application services, then creates missing databases, assembles the middleware
 * pipeline and serves requests. All registrations must happen before Build; the startup scope is
 * opened after Build, and the log service resolved from it is also used by the global exception
 * handler. Main returns 0 once the host stops normally and 1 if startup or the run throws,
 * flushing the log either way.
 */
using System.Globalization;
using System.Net.Http.Headers;
using System.Text.Json.Serialization;
using Cyvato.Soldaro.Application;
using Cyvato.Soldaro.Application.Business.Odoo;
using Cyvato.Soldaro.Application.Dtos.Odoo;
using Cyvato.Soldaro.Application.Hubs;
using Cyvato.Soldaro.Application.IBusiness.Odoo;
using Cyvato.Soldaro.Application.Mediator.Handlers;
using Cyvato.Soldaro.Core.Dtos.Settings;
using Cyvato.Soldaro.CoreIdentity;
using Cyvato.Soldaro.CoreInfrastructure;
using Cyvato.Soldaro.CoreWebApi.ActionFilters;
using Cyvato.Soldaro.CoreWebApi.Automaperspublic;
using Cyvato.Soldaro.CoreWebApi.Permissions;
using Cyvato.Soldaro.Infrastructure.Data;
using Cyvato.Soldaro.Infrastructure.Services.Middlewares;
using Hangfire;
using Hangfire.PostgreSql;
using Microsoft.AspNetCore.Diagnostics;
using Microsoft.AspNetCore.Localization;
using Serilog;
using Integration.Dto.WhatsApp;
using Integration.Hepler.SendMail;
using Microsoft.EntityFrameworkCore;
using Cyvato.Soldaro.Core.Common.Exceptions;
using Cyvato.Soldaro.Core.Common.Interface;
internal class Program
{
    private static int Main(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        // The logger is built before the try block so the catch can record failures that happen
        // while services are configured.
        Log.Logger = new LoggerConfiguration()
            .ReadFrom.Configuration(builder.Configuration)
            .CreateLogger();

        try
        {
            // Add services to the container.
            // DatabaseProvider: SqlServer (the product's database) or PostgreSql (its stand-in here).
            var usePostgreSql = builder.Configuration["DatabaseProvider"] == "PostgreSql";
            if (usePostgreSql)
            {
                // The code writes local DateTime values, which Npgsql only takes in its legacy mode.
                AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);
                // The main context is registered through AddInfrastructureProgram together with
                // the AppSettings:Token value; the helper context uses its own connection string
                // on the same provider.
                builder.Services.AddInfrastructureProgram(options => options.UseNpgsql(builder.Configuration.GetConnectionString("DevelopmentConnection")), builder.Configuration.GetSection("AppSettings:Token").Value);
                builder.Services.AddDbContext<AppHelperContext>(
                    options => options.UseNpgsql(builder.Configuration.GetConnectionString("HelperConnection")));
            }
            else
            {
                // Compatibility level 120 makes EF Core emit SQL for that older level, so it
                // avoids newer constructs such as OPENJSON when translating queries.
                builder.Services.AddInfrastructureProgram(options => options.UseSqlServer(builder.Configuration.GetConnectionString("DevelopmentConnection"), o => o.UseCompatibilityLevel(120)), builder.Configuration.GetSection("AppSettings:Token").Value);
                builder.Services.AddDbContext<AppHelperContext>(
                    options => options.UseSqlServer(
                        builder.Configuration.GetConnectionString("HelperConnection"),
                        o => o.UseCompatibilityLevel(120)));
            }

            builder.Services.Configure<MailSettings>(builder.Configuration.GetSection("MailSettings"));

            builder.Services.Configure<OdooSettings>(builder.Configuration.GetSection("Odoo"));
            // The typed client reads its settings each time a client is created; BaseUrl must be
            // an absolute URI or the Uri constructor throws, and TimeOutInSeconds must be positive
            // because HttpClient rejects a zero timeout.
            builder.Services.AddHttpClient<IOdooApiService, OdooApiService>((provider, client) =>
            {
                var settings = provider.GetRequiredService<Microsoft.Extensions.Options.IOptions<OdooSettings>>().Value;

                client.BaseAddress = new Uri(settings.BaseUrl);
                client.Timeout = TimeSpan.FromSeconds(settings.TimeOutInSeconds);
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            });
            // Hangfire stores its jobs through the main DevelopmentConnection string, so its
            // tables sit in the application's main database.
            if (usePostgreSql)
                builder.Services.AddHangfire(x => x.UsePostgreSqlStorage(o => o.UseNpgsqlConnection(builder.Configuration.GetConnectionString("DevelopmentConnection"))));
            else
                builder.Services.AddHangfire(x => x.UseSqlServerStorage(builder.Configuration.GetConnectionString("DevelopmentConnection")));
            builder.Services.AddHangfireServer();
            builder.Services.AddMemoryCache();

            builder.Services.AddScoped<ValidationFilterAttribute>();
            builder.Services.AddIdentityProgram();
            builder.Services.AddApplication();
            builder.Services.AddAutomapperConfigServices();
            builder.Services.AddControllers();
            builder.Services.AddCors();
            builder.Services.AddLocalization(opt => { opt.ResourcesPath = "Resources"; });
            builder.Services.Configure<MaxTimeToken>(builder.Configuration.GetSection("AppSettings"));

            builder.Services.AddSignalR();

            // Handlers are scanned from two assemblies: the web host and the one that contains
            // StatusChangedNotificationHandler.
            builder.Services.AddMediatR(cfg => cfg.RegisterServicesFromAssembly(typeof(Program).Assembly));
            builder.Services.AddMediatR(cfg => cfg.RegisterServicesFromAssembly(typeof(StatusChangedNotificationHandler).Assembly));
            builder.Services.Configure<AppSettings>(builder.Configuration.GetSection("AppSettings"));

            // IgnoreCycles writes null for a reference that loops back to an object already being
            // serialized, so entity graphs with navigation cycles serialize instead of throwing.
            builder.Services.AddControllers().AddJsonOptions(options =>
                options.JsonSerializerOptions.ReferenceHandler = ReferenceHandler.IgnoreCycles);

            var app = builder.Build();

            using var scope = app.Services.CreateScope();
            // A new database gets its schema from the model (the migrations are an incomplete history)
            // and its views from Data/Views.sql.
            var database = scope.ServiceProvider.GetRequiredService<AppDbContext>();
            // EnsureCreated returns true only when it has just created the database, so views are
            // added once on a fresh database and an existing one is left alone.
            if (database.Database.EnsureCreated())
                database.CreateViews();
            scope.ServiceProvider.GetRequiredService<AppHelperContext>().Database.EnsureCreated();
            var logCustom = scope.ServiceProvider.GetRequiredService<ILogCustom>();
            // Records the start event through the same log service that later receives global
            // errors.
            logCustom.AppStartClose("appstart", true);

            app.UseDeveloperExceptionPage();
            app.UseSwagger();
            app.UseSwaggerUI(c => { c.SwaggerEndpoint("/swagger/v1/swagger.json", "WebApi v1"); });
            // Unhandled exceptions get status 500 unless they are ExceptionCommonReponse, whose
            // own StatusCode is used; the message is logged with that status and written as the
            // plain-text body.
            app.UseExceptionHandler(BuilderExtensions =>
            {
                BuilderExtensions.Run(async context =>
                {
                    context.Response.StatusCode = StatusCodes.Status500InternalServerError;
                    var ex = context.Features.Get<IExceptionHandlerFeature>();
                    if (ex != null)
                    {
                        if (ex.Error is ExceptionCommonReponse commonError)
                            context.Response.StatusCode = commonError.StatusCode;
                        logCustom.GlobalError(ex.Error.Message, context.Response.StatusCode);
                        await context.Response.WriteAsync(ex.Error.Message);
                    }
                });
            });

            // Only English and Arabic are supported; a request that names no culture, or an
            // unsupported one, falls back to Arabic.
            List<CultureInfo> cultures = new List<CultureInfo>() { new CultureInfo("en"), new CultureInfo("ar") };
            app.UseRequestLocalization(options =>
            {
                options.DefaultRequestCulture = new RequestCulture("ar");
                options.SupportedCultures = cultures;
                options.SupportedUICultures = cultures;
            });
            app.UseDefaultFiles();
            StaticFiles.CustomStaticFiles(app, builder.Configuration);
            app.UseRouting();

            app.UseCors(x => x.AllowAnyMethod().AllowAnyHeader()
                            .SetIsOriginAllowed(origin => true)
                            .AllowCredentials());
            // Authentication runs before authorization so the user identity exists when policies
            // are checked; both sit between routing and the endpoint mappings.
            app.UseAuthentication();
            app.UseAuthorization();
            app.MapHub<NotificationHub>("/notificationHub");
            app.MapHub<OrderTrackerHub>("/orderTrackerHub");


            // The Hangfire dashboard is served at the library's default /hangfire path.
            app.UseHangfireDashboard();
            app.UseEndpoints(endpoints =>
            {
                endpoints.MapControllers();
            });


            // The root provider is stored in a static so code outside dependency injection can
            // resolve services; it is set before Run so it is available to every request.
            ServiceActivator.ServiceProvider = app.Services;
            // Permissions are seeded before Run, which blocks until shutdown, so the return of 0
            // happens only after the host has stopped.
            app.SeedPemissions().Run();
            return 0;
        }
        catch (Exception ex)
        {
            // Any exception from configuration, database creation or the running host ends here
            // and gives exit code 1.
            Log.Warning(ex, "AppStopUnexpectedly");
            return 1;
        }
        finally
        {
            // Flushes buffered log events before the process exits, on both success and failure.
            Log.CloseAndFlush();
        }
    }
}

/*
 * Builds an AppDbContext outside the running app, the way EF Core design-time tools such as
 * migrations expect, by reading appsettings.json from the current directory and then an optional
 * environment-named file whose values override it, then choosing the database provider from
 * configuration.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;
using Microsoft.Extensions.Configuration;

namespace Cyvato.Soldaro.Infrastructure.Data
{
    public class AppDbContextFactory : IDesignTimeDbContextFactory<AppDbContext>
    {
        public AppDbContext CreateDbContext(string[] args)
        {
            var configuration = new ConfigurationBuilder()
              .SetBasePath(Directory.GetCurrentDirectory())
              .AddJsonFile("appsettings.json")
              .AddJsonFile($"appsettings.{Environment.GetEnvironmentVariable("ASPNETCORE_ENVIRONMENT")}.json", optional: true)
              .Build();

            var optionsBuilder = new DbContextOptionsBuilder<AppDbContext>();

            // Both providers get the DevelopmentConnection string, whatever the environment is.
            var connectionString = configuration.GetConnectionString("DevelopmentConnection");
            // DatabaseProvider: SqlServer (the product's database) or PostgreSql (its stand-in here).
            if (configuration["DatabaseProvider"] == "PostgreSql")
            {
                // Set before UseNpgsql so Npgsql keeps its legacy timestamp handling; AppContext
                // switches apply to the whole process.
                AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);
                optionsBuilder.UseNpgsql(connectionString);
            }
            else
                optionsBuilder.UseSqlServer(connectionString);

            return new AppDbContext(optionsBuilder.Options);
        }
    }

}

/*
 * Startup seeding on the built host. It optionally seeds permissions behind a config flag, then
 * makes sure each RequestType value has an active approval transaction type, saves, and returns
 * the host for chaining.
 */
using Cyvato.Soldaro.Application.Permissions;
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;
using Cyvato.Soldaro.Core.Entities.Stores;
using Cyvato.Soldaro.Infrastructure.Data;
using Cyvato.Soldaro.Infrastructure.Services.Permission;

namespace Cyvato.Soldaro.CoreWebApi.Permissions
{
    public static class WebApplicationExtensions
    {
        public static WebApplication SeedPemissions(this WebApplication host)
        {
            // The scope lets scoped services such as the DbContext be resolved outside a request,
            // and disposes them at the end.
            using (var scope = host.Services.CreateScope())
            {
                var service = scope.ServiceProvider;
                var configuration = service.GetService<IConfiguration>()!;
                // A missing key reads as false, so permission seeding is skipped unless the flag
                // is set.
                bool addPermission = configuration.GetValue<bool>("AppSettings:AddPermission");
                if (addPermission)
                {
                    var _context = service.GetService<AppDbContext>()!;
                    var _applicationpermissionProvider = service.GetService<IApplicationPermissionProvider>()!;
                    var _authPermissionProvider = service.GetService<IERPPermissionProvider>()!;
                    _applicationpermissionProvider.AddPermissions();
                    _authPermissionProvider.ConfigPermission(_context);
                }

                // Every approval looks up an active transaction type of its request type.
                var context = service.GetRequiredService<AppDbContext>();
                // Inactive rows don't count, so a type with only inactive rows gets a new active
                // one. New rows are named after the enum member.
                foreach (var type in Enum.GetValues<RequestType>().Where(t => !context.ApprovalTransactionTypes.Any(a => a.Type == t && a.IsActive)))
                    context.ApprovalTransactionTypes.Add(new ApprovalTransactionType { NameAr = type.ToString(), NameEn = type.ToString(), IsActive = true, Type = type });
                // When no type was missing, this saves nothing.
                context.SaveChanges();

            }
            return host;

        }
    }
}

using Cyvato.Soldaro.Application.Permissions;
using Cyvato.Soldaro.Infrastructure.Data;
using Cyvato.Soldaro.Infrastructure.Services.Permission;

namespace Cyvato.Soldaro.CoreWebApi.Permissions
{
    public static class WebApplicationExtensions
    {
        public static WebApplication SeedPemissions(this WebApplication host)
        {
            using (var scope = host.Services.CreateScope())
            {
                var service = scope.ServiceProvider;
                var configuration = service.GetService<IConfiguration>()!;
                bool addPermission = configuration.GetValue<bool>("AppSettings:AddPermission");
                if (addPermission)
                {
                    var _context = service.GetService<AppDbContext>()!;
                    var _applicationpermissionProvider = service.GetService<IApplicationPermissionProvider>()!;
                    var _authPermissionProvider = service.GetService<IERPPermissionProvider>()!;
                    _applicationpermissionProvider.AddPermissions();
                    _authPermissionProvider.ConfigPermission(_context);
                }

            }
            return host;

        }
    }
}

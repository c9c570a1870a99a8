/*
 * Declares a provider that records permissions by module and name, returns them as strings, and
 * configures them against an AppDbContext.
 */
using Cyvato.Soldaro.Infrastructure.Data;

namespace Cyvato.Soldaro.Infrastructure.Services.Permission
{
    public interface IERPPermissionProvider
    {
        void AddPermission(string moduleName, string name);

        List<string> GetPermissions();

        void ConfigPermission(AppDbContext appDbContext);

    }
}

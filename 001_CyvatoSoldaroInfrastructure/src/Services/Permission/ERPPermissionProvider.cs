/*
 * Parts call AddPermission to declare module and permission names in memory. ConfigPermission then
 * writes them to the database, adding only the modules and claims not yet stored and never
 * removing any. The list belongs to this instance, which is registered per scope, so declarations
 * and ConfigPermission must use the same instance.
 */
using Cyvato.Soldaro.Core.Identity.Management;
using Cyvato.Soldaro.Infrastructure.Data;

namespace Cyvato.Soldaro.Infrastructure.Services.Permission
{
    /// <summary>
    /// Collects the permissions the parts declare and writes the missing ones to the ModulesApp
    /// and ClaimsApp tables.
    /// </summary>
    public class ERPPermissionProvider : IERPPermissionProvider
    {
        private readonly List<(string Module, string Name)> _permissions = new();

        public void AddPermission(string moduleName, string name) => _permissions.Add((moduleName, name));

        public List<string> GetPermissions() => _permissions.Select(p => p.Name).Distinct().ToList();

        public void ConfigPermission(AppDbContext appDbContext)
        {
            foreach (var group in _permissions.GroupBy(p => p.Module))
            {
                var module = appDbContext.ModulesApp.FirstOrDefault(m => m.Name == group.Key);
                if (module == null)
                {
                    module = new ModuleApp { Name = group.Key };
                    appDbContext.ModulesApp.Add(module);
                }
                // A module added just above still has Id 0, so the claim query is skipped and
                // every name counts as new.
                var known = module.Id == 0 ? new List<string>()
                    : appDbContext.ClaimsApp.Where(c => c.ModuleAppId == module.Id).Select(c => c.Name).ToList();
                foreach (var name in group.Select(p => p.Name).Distinct().Except(known))
                    appDbContext.ClaimsApp.Add(new ClaimApp { Name = name, ModuleApp = module });
            }
            appDbContext.SaveChanges();
        }
    }
}

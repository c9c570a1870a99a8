using Cyvato.Soldaro.Core.Entities.Soldaro;
using Cyvato.Soldaro.Core.Identity.Management;
using Cyvato.Soldaro.CoreIdentity.Business;
using Cyvato.Soldaro.CoreIdentity.IBusiness;
using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.DependencyInjection;

namespace Cyvato.Soldaro.CoreIdentity
{
    public static class IdentityStartup
    {
        /// <summary>
        /// ASP.NET Core Identity over AppDbContext for the user business. Only the core services:
        /// sign-in stays with the JWT bearer scheme AddInfrastructureProgram sets.
        /// </summary>
        public static IServiceCollection AddIdentityProgram(this IServiceCollection services)
        {
            services.AddIdentityCore<TbUser>()
                .AddRoles<Role>()
                .AddEntityFrameworkStores<AppDbContext>()
                .AddDefaultTokenProviders();
            services.AddScoped<IUserBusiness, UserBusiness>();
            return services;
        }
    }
}

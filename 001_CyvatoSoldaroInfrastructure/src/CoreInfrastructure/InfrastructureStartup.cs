/*
 * Registers the infrastructure layer with dependency injection in a single extension call. It adds
 * the EF Core context built from the caller's options, the generic repository, the shared
 * services, permission-based authorization, JWT bearer authentication and Swagger, then returns
 * the same collection for chaining. Scoped registrations give one instance per request and
 * singletons give one for the application.
 */
using System.Text;
using Application.IBusiness.Common;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Data;
using Cyvato.Soldaro.Infrastructure.Repository;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Cyvato.Soldaro.Infrastructure.Services.Permission;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Authorization;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.IdentityModel.Tokens;
using Microsoft.OpenApi;

namespace Cyvato.Soldaro.CoreInfrastructure
{
    public static class InfrastructureStartup
    {
        /// <summary>
        /// Registers the data context, the repository, the shared services, JWT bearer sign-in
        /// with the given key, the permission policies and Swagger.
        /// </summary>
        public static IServiceCollection AddInfrastructureProgram(this IServiceCollection services, Action<DbContextOptionsBuilder> dbOptions, string tokenKey)
        {
            services.AddDbContext<AppDbContext>(dbOptions);
            services.AddHttpContextAccessor();

            // This is an open generic registration: resolving IRepositoryApp<TbOrder> gives
            // RepositoryApp<TbOrder>. Every repository resolved in a request shares that request's
            // scoped AppDbContext.
            services.AddScoped(typeof(IRepositoryApp<>), typeof(RepositoryApp<>));
            services.AddScoped<ICurrentUser, CurrentUser>();
            services.AddSingleton<IClockService, ClockService>();
            services.AddScoped<ILogCustom, LogCustom>();
            services.AddSingleton<IStringLocalizerCustom, StringLocalizerCustom>();
            services.AddSingleton<IGeneralResponseMessageService, GeneralResponseMessageService>();

            services.AddScoped<IERPPermissionProvider, ERPPermissionProvider>();
            services.AddScoped<IRolePermission, RolePermission>();
            services.AddScoped<IAuthorizationHandler, PermissionHandler>();
            // This replaces the framework's default policy provider for the whole application.
            // PermissionHandler is scoped, so a new handler is built for each request.
            services.AddSingleton<IAuthorizationPolicyProvider, PermissionPolicyProvider>();

            services.AddAuthentication(JwtBearerDefaults.AuthenticationScheme)
                .AddJwtBearer(options =>
                {
                    // The signature is checked against a key made from the UTF-8 bytes of
                    // tokenKey, so tokens must be signed with that same string. Issuer and
                    // audience are not compared, and token lifetime follows the library default.
                    options.TokenValidationParameters = new TokenValidationParameters
                    {
                        ValidateIssuerSigningKey = true,
                        IssuerSigningKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(tokenKey)),
                        ValidateIssuer = false,
                        ValidateAudience = false,
                    };
                });
            services.AddAuthorization();

            services.AddEndpointsApiExplorer();
            services.AddSwaggerGen(c =>
            {
                c.SwaggerDoc("v1", new OpenApiInfo { Title = "WebApi", Version = "v1" });
                // Schema ids use the full type name, so two DTOs that share a short name in
                // different namespaces do not collide in the Swagger document.
                c.CustomSchemaIds(type => type.FullName);
            });
            return services;
        }
    }
}

/*
 * Builds one AutoMapper configuration from five profiles at service registration and registers the
 * resulting mapper in the container.
 */
using Application.AutoMappers;
using AutoMapper;
using Cyvato.Soldaro.Application.AutoMappers;
using Cyvato.Soldaro.CoreIdentity.AutoMapper;

namespace Cyvato.Soldaro.CoreWebApi.Automaperspublic
{
    internal static class AutomapperConfig
    {
        public static void AddAutomapperConfigServices(this IServiceCollection services)
        {
            var config = new MapperConfiguration(mc =>
            {

                mc.AddProfile(new IdentityMapperProfiles());
                mc.AddProfile(new ApplicationMapperProfiles());
                mc.AddProfile(new JobMapperProfiles());
                mc.AddProfile(new LookupProfiles());
                mc.AddProfile(new NotificationProfiles());
            });

            // The mapper is built once, when this method is called, not per request.
            IMapper mapper = config.CreateMapper();
            // Registering the instance means every injected IMapper is this same object for the
            // app's lifetime.
            services.AddSingleton(mapper);                  // single instance (singleton)

        }

    }

}

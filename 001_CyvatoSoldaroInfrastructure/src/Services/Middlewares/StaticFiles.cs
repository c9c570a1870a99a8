/*
 * Adds static file serving for the web root and for five configured folders. Each folder's
 * physical path is read from a Paths:Physical key and resolved against the current working
 * directory. The folder is created if it is missing and then served under the URL prefix taken
 * from the matching Paths:Server key. Creating the directory first matters because
 * PhysicalFileProvider needs an existing directory.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.FileProviders;

namespace Cyvato.Soldaro.Infrastructure.Services.Middlewares
{
    public static class StaticFiles
    {
        /// <summary>
        /// Call this while building the request pipeline; it returns the same builder so
        /// registrations can be chained.
        /// </summary>
        public static IApplicationBuilder CustomStaticFiles(this IApplicationBuilder app, IConfiguration conf)
        {
            // The default middleware serves the web root and is registered before the folder
            // mappings below.
            app.UseStaticFiles();
            // Path.Combine drops the working directory when the configured value is an absolute
            // path, so an absolute setting is used as it stands.
            var path = Path.Combine(Directory.GetCurrentDirectory(), conf.GetSection("Paths:PhysicalSoldaroPath").Value);

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            app.UseStaticFiles(new StaticFileOptions
            {
                FileProvider = new PhysicalFileProvider(path),

                RequestPath = new PathString(conf.GetSection("Paths:ServerSoldaroPath").Value)
            });

            var pathToService = Path.Combine(Directory.GetCurrentDirectory(), conf.GetSection("Paths:PhysicalServiceCategoryPath").Value);

            if (!Directory.Exists(pathToService))
            {
                Directory.CreateDirectory(pathToService);
            }
            app.UseStaticFiles(new StaticFileOptions
            {
                FileProvider = new PhysicalFileProvider(pathToService),

                RequestPath = new PathString(conf.GetSection("Paths:ServerServiceCategoryPath").Value)
            });

            var serviceFilePath = Path.Combine(Directory.GetCurrentDirectory(), conf.GetSection("Paths:PhysicalServicePath").Value);

            if (!Directory.Exists(serviceFilePath))
            {
                Directory.CreateDirectory(serviceFilePath);
            }
            app.UseStaticFiles(new StaticFileOptions
            {
                FileProvider = new PhysicalFileProvider(serviceFilePath),

                RequestPath = new PathString(conf.GetSection("Paths:ServerServicePath").Value)
            });

            var channelFilePath = Path.Combine(Directory.GetCurrentDirectory(), conf.GetSection("Paths:PhysicalChannelPath").Value);

            if (!Directory.Exists(channelFilePath))
            {
                Directory.CreateDirectory(channelFilePath);
            }
            app.UseStaticFiles(new StaticFileOptions
            {
                FileProvider = new PhysicalFileProvider(channelFilePath),

                RequestPath = new PathString(conf.GetSection("Paths:ServerChannelPath").Value)
            });

            var orderPaymentFilePath = Path.Combine(Directory.GetCurrentDirectory(), conf.GetSection("Paths:PhysicalOrderPaymentPath").Value);

            if (!Directory.Exists(orderPaymentFilePath))
            {
                Directory.CreateDirectory(orderPaymentFilePath);
            }
            app.UseStaticFiles(new StaticFileOptions
            {
                FileProvider = new PhysicalFileProvider(orderPaymentFilePath),

                RequestPath = new PathString(conf.GetSection("Paths:ServerOrderPaymentPath").Value)
            });


            return app;
        }
    }
}

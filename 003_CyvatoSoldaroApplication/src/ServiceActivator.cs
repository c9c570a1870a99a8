/*
 * Keeps the root service provider in a static property so code outside DI can open scopes.
 * GetScope throws until ServiceProvider is assigned.
 */
using System;
using Microsoft.Extensions.DependencyInjection;

public static class ServiceActivator
{
    public static IServiceProvider ServiceProvider { get; set; }

    public static IServiceScope GetScope()
    {
        if (ServiceProvider == null)
        {
            throw new InvalidOperationException("ServiceProvider is not set.");
        }
        return ServiceProvider.CreateScope();
    }
}

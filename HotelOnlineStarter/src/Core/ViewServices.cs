/*
 * Captures the MAUI service collection in UseViewServices so ResolvePage can look up a page's
 * implementation type. UseViewServices must run first.
 */
using Microsoft.Maui.Controls;

namespace HotelOnlineStarter.Core;
internal static class ViewServices
{
    static IServiceCollection Services;

    public static MauiAppBuilder UseViewServices(this MauiAppBuilder builder)
    {
        Services = builder.Services;
        return builder;
    }

    public static ContentPage ResolvePage<TService>(params object[] inputParameters)
    {
        var type = Services.Where(service => service.ServiceType == typeof(TService) && service.ImplementationType != null)
                           .Select(service => service.ImplementationType)
                           .First();
        // The page is constructed by reflection with the given arguments, so the DI container
        // injects nothing.
        return Activator.CreateInstance(type, inputParameters) as ContentPage;
    }
}

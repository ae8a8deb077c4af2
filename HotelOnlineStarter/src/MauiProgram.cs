using CommunityToolkit.Maui;
using CommunityToolkit.Maui.Storage;
using HotelOnlineStarter.Core;
using HotelOnlineStarter.Core.ContextMenu;
using HotelOnlineStarter.Core.WebViewTab;
using Microsoft.Extensions.Configuration;

namespace HotelOnlineStarter;

// The MAUI app's start (Windows head: Platforms/Windows/App.xaml.cs); the services are the core's (MauiProgram.Core.cs).
public static partial class MauiProgram
{
    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        builder
            .UseMauiApp<App>()
            .UseMauiCommunityToolkit()
            .UseViewServices();

        // appsettings.json beside the program, read as the core reads it
        builder.Configuration.AddConfiguration(BuildConfiguration());

        // FileSaver.Default is shared as one instance. LoginPage is transient, so every resolve
        // builds a new page.
        builder.Services.AddSingleton<IFileSaver>(FileSaver.Default);
        builder.Services.AddSingleton<ContextMenuService>();
        builder.Services.AddSingleton<WebViewTabService>();
        builder.Services.AddTransient<LoginPage>();

        // This runs after appsettings.json is added, so RegisterServices reads its values.
        RegisterServices(builder.Services, builder.Configuration);

        return builder.Build();
    }
}

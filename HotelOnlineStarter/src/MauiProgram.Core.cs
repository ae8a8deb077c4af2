using ApplicationCommon.InstallHelper;
using ApplicationCommon.InternalApi.Gateway;
using ApplicationCommon.InternalApi.HotelOnline;
using ApplicationCommon.Localization;
using HotelOnlineStarter.Core.CardReader;
using HotelOnlineStarter.Core;
using HotelOnlineStarter.Core.Configuration;
using HotelOnlineStarter.Core.FiscalPrinter;
using HotelOnlineStarter.Core.Localization;
using HotelOnlineStarter.Core.LoginManager;
using HotelOnlineStarter.Core.Printer;
using HotelOnlineStarter.Core.RabbitMQ;
using HotelOnlineStarter.Core.RabbitMQProviding;
using HotelOnlineStarter.Core.StatusBar;
using HotelOnlineStarter.Core.Terminal;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Web.WebView2.Core;
using NLog;
using System.Globalization;
using System.Text;

namespace HotelOnlineStarter;

// The platform-neutral part of MauiProgram: settings, the app's services and the program's language.
// CreateMauiApp (the MAUI part) and the tests join the classes through RegisterServices.
public static partial class MauiProgram
{
    /// <summary>
    /// False unless appsettings.json sets IsProduction to true; a missing key reads as false.
    /// </summary>
    public static bool IsProduction { get; private set; }

    /// <summary>The HotelOnline page the gateway gave at login (InitHotelOnlineUrl)</summary>
    public static string HotelOnlineUrl { get; private set; }

    /// <summary>The web view's cookies (filled by the Windows web view), sent with the PDF downloads</summary>
    public static List<CoreWebView2Cookie> WindowsCookies { get; set; } = new List<CoreWebView2Cookie>();

    /// <summary>appsettings.json beside the program</summary>
    public static IConfiguration BuildConfiguration()
    {
        // The file must exist (optional: false) or this throws. It is read once, so edits take
        // effect only on the next start.
        return new ConfigurationBuilder()
            .SetBasePath(AppContext.BaseDirectory)
            .AddJsonFile("appsettings.json", optional: false)
            .Build();
    }

    /// <summary>
    /// Every service here is a singleton, so one instance per container is shared by all pages,
    /// loops and handlers.
    /// </summary>
    public static void RegisterServices(IServiceCollection services, IConfiguration configuration)
    {
        // the fiscal printers' drivers use code page 1250
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

        // These statics are set on every call, so a second RegisterServices (for example from
        // tests) overwrites them.
        IsProduction = configuration.GetValue<bool>("IsProduction");
        StarterInstallHelper.SetWebInstallerHost(configuration.GetValue<string>("InstallerHost"));

        services.AddSingleton(configuration);
        services.AddSingleton<ILogger>(LogManager.GetLogger("HotelOnlineStarter"));

        // GetRequiredSection throws at startup when the section is missing, so a missing section
        // never becomes null settings in the container.
        services.AddSingleton(configuration.GetRequiredSection("GatewayInternalApi").Get<GatewayInternalApiSettigns>());
        services.AddSingleton(configuration.GetRequiredSection("HotelOnlineInternalApi").Get<HotelOnlineInternalApiSettings>());
        services.AddSingleton<GatewayInternalApiClient>();
        services.AddSingleton<HotelOnlineInternalApiClient>();

        services.AddSingleton<StarterConfigurationService>();
        services.AddSingleton<ISystemLanguageService, SystemLanguageService>();
        services.AddSingleton<ISynchronizationService, SynchronizationService>();
        services.AddSingleton<ITranslationScopedService, TranslationScopedService>();
        services.AddSingleton<ICustomStringLocalizer, CustomStringLocalizer>();
        // Open generic registration: each ICustomStringLocalizer<T> resolves its own
        // CustomStringLocalizer<T> singleton, one per T.
        services.AddSingleton(typeof(ICustomStringLocalizer<>), typeof(CustomStringLocalizer<>));
        services.AddSingleton<TerminalMessagesXLocalizedMessagesHelper>();
        services.AddSingleton<StatusBarService>();
        services.AddSingleton<VatRatesService>();

        services.AddSingleton<RabbitMqConnectionProvider>();
        services.AddSingleton<MainDeviceLoopManager>();
        services.AddSingleton<DeviceConfigurationUpdateService>();
        services.AddSingleton<FiscalPrint>();
        services.AddSingleton<CardRead>();
        services.AddSingleton<PdfPrinterService>();
        services.AddSingleton<TerminalService>();
        services.AddSingleton<RabbitMqEventHandlers>();
        services.AddSingleton<RabbitMQService>();
    }

    /// <summary>
    ///     After login (MainPage with InitDeviceLoop): the position's device loops, then the RabbitMQ consumer of the
    ///     desk's queue {clientToken}_{positionToken}.
    /// </summary>
    public static async Task StartDeviceLoop(IServiceProvider services)
    {
        // The device loops start first. The consumer that brings them commands starts only after
        // StartAsync has completed.
        await services.GetRequiredService<MainDeviceLoopManager>().StartAsync();

        var clientConfiguration = services.GetRequiredService<StarterConfigurationService>().GetClientConfiguration();
        await services.GetRequiredService<RabbitMQService>().StartRabbitMQ(QeueNameCompositor.Compose(clientConfiguration));
    }

    public static CultureInfo GetProgramCulture()
    {
        // This is the current thread's UI culture, which ChangeProgramCulture sets together with
        // the default for other threads.
        return CultureInfo.CurrentUICulture;
    }

    /// <summary>The language of the program's texts (numbers and dates keep the machine's culture)</summary>
    public static void ChangeProgramCulture(CultureInfo cultureInfo)
    {
        // The default covers threads that have no UI culture of their own. Setting
        // CurrentUICulture as well makes sure the calling thread changes too.
        CultureInfo.DefaultThreadCurrentUICulture = cultureInfo;
        CultureInfo.CurrentUICulture = cultureInfo;
    }

    /// <summary>
    ///     After login: gives the HotelOnline API client the client's API token and asks the gateway for the client's
    ///     HotelOnline page. Empty when there is no valid address.
    /// </summary>
    public static async Task<string> InitHotelOnlineUrl(StarterConfigurationService starterConfigurationService,
        IConfiguration configuration,
        GatewayInternalApiClient gatewayInternalApiClient,
        GatewayInternalApiSettigns gatewayInternalApiSettigns,
        HotelOnlineInternalApiSettings hotelOnlineInternalApiSettings)
    {
        var clientConfiguration = starterConfigurationService.GetClientConfiguration();

        if (clientConfiguration is null)
        {
            return string.Empty;
        }

        // This writes into the passed settings object before the gateway is asked, so the token
        // stays set even when no valid address comes back.
        hotelOnlineInternalApiSettings.Token = clientConfiguration.ClientApiToken;

        // A missing HotelOnlineStartPath is sent as an empty path.
        var url = await gatewayInternalApiClient.GetHotelOnlineUrlAsync(clientConfiguration.ClientToken,
            clientConfiguration.PositionToken, configuration.GetValue<string>("HotelOnlineStartPath") ?? string.Empty);

        // Only an absolute URI is kept. A null or relative answer returns empty and leaves
        // HotelOnlineUrl as it was.
        if (!Uri.TryCreate(url, UriKind.Absolute, out _))
        {
            return string.Empty;
        }

        HotelOnlineUrl = url;
        return url;
    }
}

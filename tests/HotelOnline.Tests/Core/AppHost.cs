using ApplicationCommon.InternalApi.Gateway;
using ApplicationCommon.InternalApi.Gateway.DTO;
using ApplicationCommon.InternalApi.HotelOnline;
using ApplicationCommon.StarterConfiguration;
using HotelOnlineStarter;
using HotelOnlineStarter.Core.Configuration;
using HotelOnlineStarter.DB;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Stubs.HotelOnlineApi;
using Xunit;

namespace HotelOnline.Tests.Core;

/// <summary>
///     The app's services as the program joins them (MauiProgram.RegisterServices, appsettings.json), with the
///     Gateway/HotelOnline addresses pointing at a stand-in this host starts on a free port. Dispose stops both.
/// </summary>
public sealed class AppHost : IDisposable
{
    /// <summary>
    /// These are the credentials and position token used by default in every helper below.
    /// LoginTests expects them to be refused until MarkSubscriptionValid has run.
    /// </summary>
    public const string Email = "recepcja@podlipami.test", Password = "Recepcja1!", Position = "recepcja-1";

    public HotelOnlineApiServer Api { get; } = new HotelOnlineApiServer();
    public IConfiguration Configuration { get; }
    public ServiceProvider Services { get; }

    public AppHost(IDictionary<string, string> settings = null)
    {
        // Both internal APIs point at the one HotelOnlineApiServer, so logins, positions, VAT
        // rates and texts all come from Api.Data.
        var overrides = new Dictionary<string, string>
        {
            ["GatewayInternalApi:Address"] = Api.Address,
            ["HotelOnlineInternalApi:Address"] = Api.Address
        };
        // Caller settings are copied after the two addresses, so a caller can replace even those.
        foreach (var setting in settings ?? new Dictionary<string, string>())
        {
            overrides[setting.Key] = setting.Value;
        }
        // The in-memory collection is added last, so its keys win over the same keys from
        // BuildConfiguration.
        Configuration = new ConfigurationBuilder()
            .AddConfiguration(MauiProgram.BuildConfiguration())
            .AddInMemoryCollection(overrides)
            .Build();

        var services = new ServiceCollection();
        // The container is built with the program's own RegisterServices, so the tests resolve the
        // same registrations the app uses.
        MauiProgram.RegisterServices(services, Configuration);
        Services = services.BuildServiceProvider();
    }

    public T Get<T>() => Services.GetRequiredService<T>();

    /// <summary>The test's own mark: the user's subscription runs until tomorrow (the shipped data has none valid).</summary>
    public void MarkSubscriptionValid(string email = Email)
    {
        // Every edit to Api.Data in these tests takes a lock on it, because the server reads it
        // from request threads.
        lock (Api.Data)
        {
            // First throws if no user of any client has this email.
            var user = Api.Data["clients"].AsArray().SelectMany(c => c["users"].AsArray()).First(u => (string)u["email"] == email);
            // Tomorrow in yyyy-MM-dd keeps the subscription valid for the whole of today.
            user["subscriptionValidUntil"] = DateTime.Today.AddDays(1).ToString("yyyy-MM-dd");
        }
    }

    /// <summary>LoginPage's path without its UI: validate, store the ClientConfiguration, InitHotelOnlineUrl, tokens.</summary>
    public async Task<GatewwayCredentialValidationResultDTO> Login(string email = Email, string password = Password)
    {
        var gateway = Get<GatewayInternalApiClient>();
        var result = await gateway.ValidateCredentialsAsync(email, password);
        // A refused result returns before anything is stored, so the refusal tests see only the
        // reason.
        if (!result.IsValid)
        {
            return result;
        }

        // Assert.True makes a failed LiteDB write stop the test here instead of surfacing later as
        // a missing configuration.
        Assert.True(new MainLiteDBOos().Create(new ClientConfiguration(result, "pl-PL")));
        await MauiProgram.InitHotelOnlineUrl(Get<StarterConfigurationService>(), Configuration, gateway,
            Get<GatewayInternalApiSettigns>(), Get<HotelOnlineInternalApiSettings>());
        Get<HotelOnlineInternalApiClient>().UpdateClientApiToken();
        gateway.UpdateClientApiToken();
        return result;
    }

    /// <summary>A valid login, then the desk's position chosen from the client's positions and stored.</summary>
    public async Task LoginAtPosition(string position = Position)
    {
        // Without this, the shipped data makes the login fail as deviceSubscriptionExpired.
        MarkSubscriptionValid();
        Assert.True((await Login()).IsValid);
        // The result is indexed by position token, so an unknown position throws a
        // KeyNotFoundException here.
        var positions = await Get<HotelOnlineInternalApiClient>().GetPositionsInfoAsync(Get<StarterConfigurationService>().GetClientConfiguration().ClientToken);
        Assert.True(Get<StarterConfigurationService>().SetPosition(position, positions[position]));
    }

    public void Dispose()
    {
        // Services are disposed before Api, so they shut down while the server still answers.
        Services.Dispose();
        Api.Dispose();
    }
}

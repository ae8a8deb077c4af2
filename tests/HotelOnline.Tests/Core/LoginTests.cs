/*
 * Checks AppHost's login paths against the API server it starts. A valid login at the position
 * stores the client configuration with tokens, culture and position, and points
 * MauiProgram.HotelOnlineUrl at that server. Refused logins return the reason given for each case.
 */
using ApplicationCommon.InternalApi.Gateway.DTO;
using HotelOnlineStarter;
using HotelOnlineStarter.Core.Configuration;
using Xunit;

namespace HotelOnline.Tests.Core;

public class LoginTests
{
    [Fact]
    public async Task Valid_login_stores_the_client_configuration_and_the_chosen_position()
    {
        using var host = new AppHost();

        await host.LoginAtPosition();

        var configuration = host.Get<StarterConfigurationService>().GetClientConfiguration();
        Assert.Equal("hotel-pod-lipami", configuration.ClientToken);
        Assert.Equal("hotel-pod-lipami-api", configuration.ClientApiToken);
        Assert.Equal("pl-PL", configuration.CurrentCultureName);
        Assert.Equal(AppHost.Position, configuration.PositionToken);
        Assert.Equal("Recepcja 1", configuration.PositionName);
        // StartsWith is used because the URL set by InitHotelOnlineUrl begins with the server's
        // address.
        Assert.StartsWith(host.Api.Address, MauiProgram.HotelOnlineUrl);
    }

    [Theory]
    [InlineData(AppHost.Email, "wrong", GatewwayCredentialValidationResultDTOFaliureReason.deviceIdentificationClaimsValidationFaliure)]
    [InlineData(AppHost.Email, AppHost.Password, GatewwayCredentialValidationResultDTOFaliureReason.deviceSubscriptionExpired)]
    [InlineData("nocna@podlipami.test", "Nocna1!", GatewwayCredentialValidationResultDTOFaliureReason.deviceSubscriptionInvalid)]
    public async Task Login_is_refused_with_its_reason(string email, string password, GatewwayCredentialValidationResultDTOFaliureReason reason)
    {
        using var host = new AppHost();

        var result = await host.Login(email, password);

        Assert.False(result.IsValid);
        Assert.Equal(reason, result.FaliureReason);
    }
}

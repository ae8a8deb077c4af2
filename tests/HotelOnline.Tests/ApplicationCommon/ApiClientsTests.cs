/*
 * Tests of the gateway and HotelOnline internal API clients against an AppHost whose Api serves
 * and records JSON data. xUnit builds a new instance for each test, so each test gets its own
 * host, and Dispose tears it down. Calls on the HotelOnline client first go through
 * LoggedInHotelOnline, which marks the subscription valid before logging in.
 */
using System.Text;
using ApplicationCommon.InternalApi.Gateway;
using ApplicationCommon.InternalApi.HotelOnline;
using HotelOnline.Tests.Core;
using Xunit;

namespace HotelOnline.Tests.ApplicationCommon;

public sealed class ApiClientsTests : IDisposable
{
    /// <summary>
    /// The client token sent to the gateway; the tests expect the host's data to hold this client
    /// with the API token, booking id and positions asserted below.
    /// </summary>
    const string Client = "hotel-pod-lipami";
    readonly AppHost _host = new AppHost();

    GatewayInternalApiClient Gateway => _host.Get<GatewayInternalApiClient>();

    /// <summary>
    /// The order matters: the subscription is marked valid first, the login is asserted valid, and
    /// only then is the HotelOnline client taken from the host.
    /// </summary>
    async Task<HotelOnlineInternalApiClient> LoggedInHotelOnline()
    {
        _host.MarkSubscriptionValid();
        Assert.True((await _host.Login()).IsValid);
        return _host.Get<HotelOnlineInternalApiClient>();
    }

    public void Dispose() => _host.Dispose();

    [Fact]
    public async Task Client_data_is_read_by_client_token()
    {
        var data = await Gateway.GetClientData(Client);

        Assert.Equal("hotel-pod-lipami-api", data.ClientApiToken);
        Assert.Equal("podlipami", data.OnlineBookingID);
    }

    [Fact]
    public async Task Applications_name_is_read_by_client_token()
    {
        Assert.Equal("HotelOnline;BookingOnline", await Gateway.GetApplicationsNameAsync(Client));
    }

    [Fact]
    public async Task Applications_instances_tokens_list_the_clients()
    {
        Assert.Equal(new[] { Client }, await Gateway.GetApplicationsInstancesTokensLookup());
    }

    [Fact]
    public async Task HotelOnline_url_keeps_a_path_whose_base64_has_a_plus()
    {
        // "/Raporty/Zestawienie~2024" is L1JhcG9ydHkvWmVzdGF3aWVuaWV+MjAyNA== in base64
        Assert.Equal(_host.Api.Address + "Raporty/Zestawienie~2024", await Gateway.GetHotelOnlineUrlAsync(Client, "recepcja-1", "/Raporty/Zestawienie~2024"));
    }

    [Fact]
    public async Task App_build_command_reports_success_on_200_and_failure_otherwise()
    {
        Assert.True(await Gateway.BookingOnlineSendAppBuildCommand(Client));
        // "unknown" names no client of the host's data, so the command gets a reply other than 200
        // and the call returns false.
        Assert.False(await Gateway.BookingOnlineSendAppBuildCommand("unknown"));
    }

    [Fact]
    public async Task Positions_info_maps_tokens_to_names()
    {
        var positions = await (await LoggedInHotelOnline()).GetPositionsInfoAsync(Client);

        Assert.Equal("Recepcja 1", positions["recepcja-1"]);
        Assert.Equal("Restauracja", positions["restauracja"]);
    }

    [Fact]
    public async Task Application_upload_is_accepted()
    {
        var hotelOnline = await LoggedInHotelOnline();

        Assert.True(await hotelOnline.BookingOnlineUploadApplication(_host.Api.Address, new MemoryStream(Encoding.ASCII.GetBytes("msix")), "BookingOnline.msix"));

        // The upload is recorded on the first client of the host's data, with the file name and
        // the file bytes in base64, which the next two lines decode back to "msix".
        var uploaded = _host.Api.Data["clients"][0]["uploadedApplication"];
        Assert.Equal("BookingOnline.msix", (string)uploaded["fileName"]);
        Assert.Equal("msix", Encoding.ASCII.GetString(Convert.FromBase64String((string)uploaded["content"])));
    }
}

/*
 * Checks VatRatesService against the API server's VAT data after a login at the position. The
 * DataSet's VAT table lists symbols A to E with the row numbered 5 marked exempt, and the tomorrow
 * check compares the server's rates with the rates GetVatRates loaded.
 */
using HotelOnlineStarter.Core.Configuration;
using Xunit;

namespace HotelOnline.Tests.Core;

public class VatRatesTests
{
    [Fact]
    public async Task The_VAT_DataSet_holds_the_rates_in_force()
    {
        using var host = new AppHost();
        await host.LoginAtPosition();

        var table = (await host.Get<VatRatesService>().GetVatRates()).Tables["VAT"];

        Assert.Equal(new[] { "A", "B", "C", "D", "E" }, table.Rows.Cast<System.Data.DataRow>().Select(r => (string)r["VAT_Symbol"]).OrderBy(x => x));
        var exempt = table.Rows.Cast<System.Data.DataRow>().Single(r => (string)r["VAT_Nr"] == "5");
        Assert.Equal("True", exempt["VAT_CzyZwolniona"]);
    }

    [Fact]
    public async Task A_change_for_tomorrow_is_reported_only_when_the_servers_rates_differ_from_the_loaded_ones()
    {
        using var host = new AppHost();
        await host.LoginAtPosition();
        var service = host.Get<VatRatesService>();
        await service.GetVatRates();
        // Right after loading, the server's rates equal the loaded ones, so no change is reported.
        Assert.False(await service.IsVatRatesWillBeChangedTomorow());

        // Changing the first rate on the server to 24 must be reported as a change for tomorrow.
        lock (host.Api.Data) host.Api.Data["vatRates"][0]["VAT_Procent"] = 24.0;
        Assert.True(await service.IsVatRatesWillBeChangedTomorow());

        lock (host.Api.Data) host.Api.Data["vatRates"][0]["VAT_Procent"] = 23.0;
        Assert.True(await service.IsVatRatesWillBeChangedTomorow());
    }
}

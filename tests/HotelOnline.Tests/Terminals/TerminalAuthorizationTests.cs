using CommonDeviceCommunication.DrukarkaFiskalna;
using CommonDeviceCommunication.Enums;
using CommonDeviceCommunication.Terminals;
using CommonDeviceCommunication.Terminals.PayOne;
using CommonDeviceCommunication.Terminals.PolCard;
using Microsoft.Extensions.Logging.Abstractions;
using Stubs.PaymentTerminals;
using Xunit;
using ZvtModels = Portalum.Zvt.Models;

namespace HotelOnline.Tests.Terminals;

// The terminal drivers against the stand-in terminals, as TerminalService drives them: SetConnection, then the command.
public class TerminalAuthorizationTests
{
    public TerminalAuthorizationTests() => System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);

    private class Seen
    {
        public List<TerminalResponseStatus> Responses = new();
        public List<object> Infos = new();
        public List<object> Receipts = new();

        public Seen(AbstractAuthorization authorization)
        {
            authorization.OnResponseFromTerminal += (_, r) => Responses.Add(r);
            authorization.OnStatusInformation += (_, i) => Infos.Add(i);
            authorization.OnReceiptRecieved += (_, r) => Receipts.Add(r);
        }
    }

    [Fact]
    public async Task FirstData422_charge_is_approved_reversed_and_the_day_closed()
    {
        using var terminal = new FirstData422Server(limit: 100m);
        var authorization = new AutoryzacjaFirstData422(NullLogger.Instance, DeviceConnectionType.IP);
        var seen = new Seen(authorization);
        string connection = $"127.0.0.1:{terminal.Port}";

        Assert.True(await authorization.SetConnection(connection, "print=1"));
        authorization.Charge(12.34m, "T-1");
        Assert.Equal(TerminalResponseStatus.Completion, seen.Responses.Last());
        var info = Assert.IsType<StatusInformation>(seen.Infos.Single());
        Assert.Equal(12.34m, info.CardDebit);
        Assert.False(Assert.IsType<RozkazDF>(seen.Receipts.Single()).CzyOdmowa);

        await authorization.SetConnection(connection, "print=1");
        authorization.Reverse(int.Parse(info.PaymentId), 12.34m);
        Assert.Equal(TerminalResponseStatus.Completion, seen.Responses.Last());
        Assert.True(terminal.Transactions.Single(t => t.Kind == "sale").Reversed);

        await authorization.SetConnection(connection, "print=1");
        Assert.True(await authorization.CloseDay());
        Assert.Equal(1, terminal.DaysClosed);
    }

    [Fact]
    public async Task FirstData422_refuses_an_unknown_reversal_and_declines_above_the_limit()
    {
        using var terminal = new FirstData422Server(limit: 100m);
        var authorization = new AutoryzacjaFirstData422(NullLogger.Instance, DeviceConnectionType.IP);
        var seen = new Seen(authorization);

        await authorization.SetConnection($"127.0.0.1:{terminal.Port}", null);
        authorization.Reverse(42, 10m);
        Assert.Equal(TerminalResponseStatus.Abort, seen.Responses.Last());

        authorization.Charge(150m, "T-2");
        Assert.Equal(TerminalResponseStatus.Abort, seen.Responses.Last());
        Assert.Empty(seen.Infos);
        Assert.Empty(terminal.Transactions);
    }

    [Fact]
    public async Task PayOne_charge_is_approved_with_receipt_reversed_and_the_day_closed()
    {
        using var terminal = new ZvtServer(limit: 100m);
        var authorization = new AuthorizationPayOne(NullLogger.Instance, DeviceConnectionType.IP);
        var seen = new Seen(authorization);
        string connection = $"127.0.0.1:{terminal.Port}";

        Assert.True(await authorization.SetConnection(connection, null));
        authorization.Charge(12.34m, "T-1");
        Assert.Equal(TerminalResponseStatus.Completion, seen.Responses.Last());
        var info = Assert.IsType<ZvtModels.StatusInformation>(seen.Infos.Single());
        Assert.Equal(12.34m, info.Amount);
        Assert.Equal("4111111111111111", info.CardNumber);
        Assert.Contains("12.34", Assert.IsType<ZvtModels.ReceiptInfo>(seen.Receipts.Single()).Content);

        Assert.True(await authorization.SetConnection(connection, null));
        authorization.Reverse(info.ReceiptNumber);
        Assert.Equal(TerminalResponseStatus.Completion, seen.Responses.Last());
        Assert.True(terminal.Transactions.Single(t => t.Kind == "sale").Reversed);

        Assert.True(await authorization.SetConnection(connection, null));
        Assert.True(await authorization.CloseDay());
        Assert.True(SpinWait.SpinUntil(() => terminal.DaysClosed == 1, 2000));
    }

    [Fact]
    public async Task PayOne_declines_above_the_limit_and_refuses_an_unknown_reversal()
    {
        using var terminal = new ZvtServer(limit: 100m);
        var authorization = new AuthorizationPayOne(NullLogger.Instance, DeviceConnectionType.IP);
        var seen = new Seen(authorization);

        Assert.True(await authorization.SetConnection($"127.0.0.1:{terminal.Port}", null));
        authorization.Charge(150m, "T-2");
        Assert.Equal(TerminalResponseStatus.Abort, seen.Responses.Last());

        Assert.True(await authorization.SetConnection($"127.0.0.1:{terminal.Port}", null));
        authorization.Reverse(42);
        Assert.Equal(TerminalResponseStatus.Abort, seen.Responses.Last());
        Assert.Empty(seen.Infos);
        Assert.Empty(terminal.Transactions);
    }
}

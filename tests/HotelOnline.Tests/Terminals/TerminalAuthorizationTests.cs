using CommonDeviceCommunication.Enums;
using CommonDeviceCommunication.Terminals;
using CommonDeviceCommunication.Terminals.PayOne;
using CommonDeviceCommunication.Terminals.PolCard;
using Microsoft.Extensions.Logging.Abstractions;
using Stubs.PaymentTerminals;
using Xunit;

namespace HotelOnline.Tests.Terminals;

// The drivers as TerminalService drives them (SetConnection, then the command): refusals, replies read in pieces.
public class TerminalAuthorizationTests
{
    public TerminalAuthorizationTests() => System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);

    private static List<TerminalResponseStatus> Watch(AbstractAuthorization authorization)
    {
        var responses = new List<TerminalResponseStatus>();
        authorization.OnResponseFromTerminal += (_, r) => responses.Add(r);
        return responses;
    }

    [Fact]
    public async Task FirstData422_refuses_the_reversal_of_an_unknown_payment()
    {
        using var terminal = new FirstData422Server();
        var authorization = new AutoryzacjaFirstData422(NullLogger.Instance, DeviceConnectionType.IP);
        var responses = Watch(authorization);

        Assert.True(await authorization.SetConnection($"127.0.0.1:{terminal.Port}", null));
        authorization.Reverse(42, 10m);
        Assert.Equal(TerminalResponseStatus.Abort, responses.Last());
    }

    [Fact]
    public async Task PayOne_refuses_the_reversal_of_an_unknown_payment()
    {
        using var terminal = new ZvtServer();
        var authorization = new AuthorizationPayOne(NullLogger.Instance, DeviceConnectionType.IP);
        var responses = Watch(authorization);

        Assert.True(await authorization.SetConnection($"127.0.0.1:{terminal.Port}", null));
        authorization.Reverse(42);
        Assert.Equal(TerminalResponseStatus.Abort, responses.Last());
        Assert.Empty(terminal.Transactions);
    }

    [Theory]
    [InlineData(EnumPaymentTerminalsType.PayOne)]
    [InlineData(EnumPaymentTerminalsType.PolCard)]
    public async Task A_reply_arriving_in_parts_is_read_whole(EnumPaymentTerminalsType type)
    {
        using TerminalServer terminal = type == EnumPaymentTerminalsType.PayOne ? new ZvtServer() : new FirstData422Server();
        terminal.SplitWrites = true;
        AbstractAuthorization authorization = type == EnumPaymentTerminalsType.PayOne
            ? new AuthorizationPayOne(NullLogger.Instance, DeviceConnectionType.IP)
            : new AutoryzacjaFirstData422(NullLogger.Instance, DeviceConnectionType.IP);
        var responses = Watch(authorization);

        Assert.True(await authorization.SetConnection($"127.0.0.1:{terminal.Port}", null));
        authorization.Charge(12.34m, "T-3");
        Assert.Equal(TerminalResponseStatus.Completion, responses.Last());
    }
}

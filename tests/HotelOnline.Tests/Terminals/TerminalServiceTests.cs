using ApplicationCommon.StarterConfiguration;
using HotelOnline.Tests.Core;
using HotelOnlineStarter.Core.RabbitMQ;
using HotelOnlineStarter.Core.Terminal;
using Newtonsoft.Json.Linq;
using RabbitMQ.Client.Events;
using RabbitMQCommunication.Commands.Therminal;
using RabbitMQCommunication.Common;
using Stubs.PaymentTerminals;
using Xunit;

namespace HotelOnline.Tests.Terminals;

// The terminal commands as they come from RabbitMQ: RabbitMqEventHandlers -> TerminalService -> the stand-in terminal.
public class TerminalServiceTests
{
    private static async Task<(RabbitMQCommandType type, JObject result)> Send(AppHost app, RabbitMQCommandType type, object command)
    {
        var body = new RabbitMQMessage<object>("client", "position", type, command).Serialize();
        var reply = await app.Get<RabbitMqEventHandlers>().Consumer_Received(null, new BasicDeliverEventArgs { Body = body }, NLog.LogManager.GetLogger("test"));
        var message = new RabbitMQMessage<object>(reply).Value;
        return (message.CommandType, (JObject)message.Object);
    }

    [Fact]
    public async Task PayOne_charge_is_stored_reversed_and_the_day_closed()
    {
        using var app = new AppHost();
        using var terminal = new ZvtServer(limit: 100m);
        app.Get<TerminalService>().Start(new TerminalConfiguration(1, $"127.0.0.1:{terminal.Port}", null, false, false));
        var transactionId = Guid.NewGuid().ToString();

        var (type, charge) = await Send(app, RabbitMQCommandType.PaymentCharge, new PaymentChargeCommand(transactionId, 12.34m, 7));
        Assert.Equal(RabbitMQCommandType.PaymentChargeResult, type);
        Assert.True((bool)charge["IsSuccess"]);
        Assert.Equal(transactionId, (string)charge["TransactionId"]);
        Assert.Equal(terminal.Transactions.Single().Number, (int)charge["PaymentId"]);

        var (_, reverse) = await Send(app, RabbitMQCommandType.Reverse, new ReverseCommand(transactionId));
        Assert.True((bool)reverse["IsSuccess"]);
        Assert.True(terminal.Transactions.Single(t => t.Kind == "sale").Reversed);

        var (closeType, closeDay) = await Send(app, RabbitMQCommandType.CloseDay, new CloseDayCommand(9));
        Assert.Equal(RabbitMQCommandType.CloseDayResult, closeType);
        Assert.True((bool)closeDay["IsSuccess"]);
        Assert.True(SpinWait.SpinUntil(() => terminal.DaysClosed == 1, 2000));
    }

    [Fact]
    public async Task FirstData_decline_fails_with_a_reason_and_an_unknown_reversal_does_not_reach_the_terminal()
    {
        System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
        using var app = new AppHost();
        using var terminal = new FirstData422Server(limit: 100m);
        app.Get<TerminalService>().Start(new TerminalConfiguration(2, $"127.0.0.1:{terminal.Port}", null, false, false));

        var (_, charge) = await Send(app, RabbitMQCommandType.PaymentCharge, new PaymentChargeCommand(Guid.NewGuid().ToString(), 150m));
        Assert.False((bool)charge["IsSuccess"]);
        Assert.False(string.IsNullOrEmpty((string)charge["ErrorMessage"]));

        int connections = terminal.Connections;
        var (type, reverse) = await Send(app, RabbitMQCommandType.Reverse, new ReverseCommand(Guid.NewGuid().ToString()));
        Assert.Equal(RabbitMQCommandType.ReverseResult, type);
        Assert.False((bool)reverse["IsSuccess"]);
        Assert.Equal(connections, terminal.Connections);
    }
}

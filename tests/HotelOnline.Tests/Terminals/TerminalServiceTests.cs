using ApplicationCommon.StarterConfiguration;
using CommonDeviceCommunication.Enums;
using HotelOnline.Tests.Core;
using HotelOnlineStarter.Core.RabbitMQ;
using HotelOnlineStarter.Core.Terminal;
using Newtonsoft.Json.Linq;
using RabbitMQ.Client.Events;
using RabbitMQCommunication.Commands.Therminal;
using RabbitMQCommunication.Common;
using CommonDeviceCommunication.DrukarkaFiskalna;
using Stubs.PaymentTerminals;
using Stubs.PosnetPrinter;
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

    private static void StartTerminal(AppHost app, EnumPaymentTerminalsType type, TerminalServer terminal)
    {
        app.Get<TerminalService>().Start(new TerminalConfiguration((int)type, $"127.0.0.1:{terminal.Port}", null, false, false));
    }

    [Theory]
    [InlineData(EnumPaymentTerminalsType.PayOne)]
    [InlineData(EnumPaymentTerminalsType.PolCard)]
    public async Task Charge_is_stored_then_reversed_and_the_day_closed(EnumPaymentTerminalsType type)
    {
        using var app = new AppHost();
        using TerminalServer terminal = type == EnumPaymentTerminalsType.PayOne ? new ZvtServer(limit: 100m) : new FirstData422Server(limit: 100m);
        StartTerminal(app, type, terminal);
        var transactionId = Guid.NewGuid().ToString();

        var (chargeType, charge) = await Send(app, RabbitMQCommandType.PaymentCharge, new PaymentChargeCommand(transactionId, 12.34m, 7));
        Assert.Equal(RabbitMQCommandType.PaymentChargeResult, chargeType);
        Assert.True((bool)charge["IsSuccess"]);
        Assert.Equal(transactionId, (string)charge["TransactionId"]);
        Assert.Equal(terminal.Transactions.Single().Number, (int)charge["PaymentId"]);

        var (reverseType, reverse) = await Send(app, RabbitMQCommandType.Reverse, new ReverseCommand(transactionId));
        Assert.Equal(RabbitMQCommandType.ReverseResult, reverseType);
        Assert.True((bool)reverse["IsSuccess"]);
        Assert.True(terminal.Transactions.Single(t => t.Kind == "sale").Reversed);

        var (closeType, closeDay) = await Send(app, RabbitMQCommandType.CloseDay, new CloseDayCommand(9));
        Assert.Equal(RabbitMQCommandType.CloseDayResult, closeType);
        Assert.True((bool)closeDay["IsSuccess"]);
        Assert.True(SpinWait.SpinUntil(() => terminal.DaysClosed == 1, 2000));
    }

    [Fact]
    public async Task A_decline_fails_with_a_reason_and_an_unknown_reversal_does_not_reach_the_terminal()
    {
        using var app = new AppHost();
        using var terminal = new FirstData422Server(limit: 100m);
        StartTerminal(app, EnumPaymentTerminalsType.PolCard, terminal);

        var (_, charge) = await Send(app, RabbitMQCommandType.PaymentCharge, new PaymentChargeCommand(Guid.NewGuid().ToString(), 150m));
        Assert.False((bool)charge["IsSuccess"]);
        Assert.False(string.IsNullOrEmpty((string)charge["ErrorMessage"]));
        Assert.Empty(terminal.Transactions);

        int connections = terminal.Connections;
        var (_, reverse) = await Send(app, RabbitMQCommandType.Reverse, new ReverseCommand(Guid.NewGuid().ToString()));
        Assert.False((bool)reverse["IsSuccess"]);
        Assert.Equal(connections, terminal.Connections);
    }

    [Fact]
    public async Task The_card_receipt_is_printed_on_the_fiscal_printer_when_the_configuration_asks()
    {
        using var app = new AppHost();
        using var terminal = new FirstData422Server();
        using var printer = new PosnetPrinterServer();
        var loop = new FiscalPrinterLoop();
        FiscalPrinterLoop.Instance = loop;
        try
        {
            Assert.True(loop.Start((int)FiscalPrinterType.POSNETProtocol, (int)FiscalPrinterType.None, $"127.0.0.1:{printer.Port}", string.Empty));
            app.Get<TerminalService>().Start(new TerminalConfiguration((int)EnumPaymentTerminalsType.PolCard, $"127.0.0.1:{terminal.Port}", null, true, false));

            var (_, charge) = await Send(app, RabbitMQCommandType.PaymentCharge, new PaymentChargeCommand(Guid.NewGuid().ToString(), 12.34m));
            Assert.True((bool)charge["IsSuccess"]);
            Assert.True(SpinWait.SpinUntil(() => printer.PrintedLines.Any(l => l.EndsWith(":12.34")), 10000), string.Join("\n", printer.PrintedLines));
        }
        finally
        {
            loop.Stop();
            FiscalPrinterLoop.Instance = null;
        }
    }
}

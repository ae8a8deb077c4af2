/*
 * Sends terminal commands over RabbitMQ to the desk from the shared DeskFixture, with a terminal
 * server from the stubs on loopback. UseTerminal edits the first position's terminal configuration
 * in the fixture's API data, then sends UpdateConfiguration so the desk restarts its devices. Each
 * test calls it before its commands. Send returns the desk's reply as a JObject, which is read for
 * IsSuccess, ErrorMessage and echoed ids. The server's counters (Transactions, Connections,
 * DaysClosed) show what actually reached the terminal.
 */
using CommonDeviceCommunication.Enums;
using HotelOnline.Tests.Commands;
using HotelOnline.Tests.Core;
using HotelOnlineStarter.Core.Terminal;
using Newtonsoft.Json.Linq;
using RabbitMQCommunication.Commands;
using RabbitMQCommunication.Commands.Therminal;
using RabbitMQCommunication.Common;
using Stubs.PaymentTerminals;
using Xunit;

namespace HotelOnline.Tests.Terminals;

// The terminal commands over RabbitMQ to a desk started as the program starts it, its terminal a stand-in.
public class TerminalCommandTests : IClassFixture<DeskFixture>
{
    private readonly DeskFixture _desk;

    public TerminalCommandTests(DeskFixture desk)
    {
        _desk = desk;
    }

    private JObject Send<T>(RabbitMQCommandType type, T command) where T : ICommandObjectDecorator
    {
        return (JObject)_desk.Sender.Send(type, command);
    }

    /// <summary>The position's terminal changed on the server, then UpdateConfiguration restarts the desk's devices</summary>
    private void UseTerminal(EnumPaymentTerminalsType type, TerminalServer terminal, bool printOnFiscalPrinter = false)
    {
        // The API data is fixture state shared between tests, so the edit is made under its lock.
        lock (_desk.Host.Api.Data)
        {
            var configuration = _desk.Host.Api.Data["clients"][0]["positions"][0]["starterConfiguration"]["terminalConfiguration"];
            // Only the type, the address and the print flag change. The rest of the configuration
            // stays as the fixture set it.
            configuration["enumTerminalType"] = (int)type;
            configuration["connection"] = $"127.0.0.1:{terminal.Port}";
            configuration["isPrintPaymentConfigmationOnFiscalPrinter"] = printOnFiscalPrinter;
        }
        // 33 is the command id. A failed reload fails the test here, before any terminal command
        // is sent.
        Assert.True((bool)Send(RabbitMQCommandType.UpdateConfiguration, new UpdateConfigurationCommand(33))["IsSuccess"]);
    }

    [Theory]
    [InlineData(EnumPaymentTerminalsType.PayOne)]
    [InlineData(EnumPaymentTerminalsType.PolCard)]
    public void Charge_is_stored_then_reversed_and_the_day_closed(EnumPaymentTerminalsType type)
    {
        using TerminalServer terminal = type == EnumPaymentTerminalsType.PayOne ? new ZvtServer(limit: 100m) : new FirstData422Server(limit: 100m);
        UseTerminal(type, terminal);
        var transactionId = Guid.NewGuid().ToString();

        // The transaction id links later commands: Reverse names the charge by this id, not by the
        // terminal's payment number.
        var charge = Send(RabbitMQCommandType.PaymentCharge, new PaymentChargeCommand(transactionId, 12.34m, 7));
        Assert.True((bool)charge["IsSuccess"], (string)charge["ErrorMessage"]);
        Assert.Equal(transactionId, (string)charge["TransactionId"]);
        // PaymentId in the reply is the server's own number for the sale.
        Assert.Equal(terminal.Transactions.Single().Number, (int)charge["PaymentId"]);

        var reverse = Send(RabbitMQCommandType.Reverse, new ReverseCommand(transactionId));
        Assert.True((bool)reverse["IsSuccess"], (string)reverse["ErrorMessage"]);
        // Filtered to the sale, because the list can hold transactions of other kinds.
        Assert.True(terminal.Transactions.Single(t => t.Kind == "sale").Reversed);

        var closeDay = Send(RabbitMQCommandType.CloseDay, new CloseDayCommand(9));
        Assert.True((bool)closeDay["IsSuccess"]);
        Assert.Equal(9, (int)closeDay["CommandId"]);
        // The close of day can reach the server after the reply, so the count is polled.
        Assert.True(SpinWait.SpinUntil(() => terminal.DaysClosed == 1, 2000));
    }

    [Theory]
    [InlineData(EnumPaymentTerminalsType.PayOne, "Declined")]
    [InlineData(EnumPaymentTerminalsType.PolCard, "ODMOWA")]
    public void A_decline_fails_with_the_terminals_reason_and_an_unknown_reversal_does_not_reach_the_terminal(EnumPaymentTerminalsType type, string reason)
    {
        using TerminalServer terminal = type == EnumPaymentTerminalsType.PayOne ? new ZvtServer(limit: 100m) : new FirstData422Server(limit: 100m);
        UseTerminal(type, terminal);

        // 150 is over the limit of 100, so the charge is declined. The expected reason text
        // differs per terminal type.
        var charge = Send(RabbitMQCommandType.PaymentCharge, new PaymentChargeCommand(Guid.NewGuid().ToString(), 150m));
        Assert.False((bool)charge["IsSuccess"]);
        Assert.Equal(reason, (string)charge["ErrorMessage"]);
        Assert.Empty(terminal.Transactions);

        // The connection count is taken before the reversal. If it is unchanged afterwards, the
        // desk refused the unknown id without contacting the terminal.
        int connections = terminal.Connections;
        var reverse = Send(RabbitMQCommandType.Reverse, new ReverseCommand(Guid.NewGuid().ToString()));
        Assert.False((bool)reverse["IsSuccess"]);
        Assert.Equal(connections, terminal.Connections);
    }

    [Fact]
    public void A_reversed_payment_is_not_reversed_again()
    {
        using var terminal = new FirstData422Server();
        UseTerminal(EnumPaymentTerminalsType.PolCard, terminal);
        var transactionId = Guid.NewGuid().ToString();
        Assert.True((bool)Send(RabbitMQCommandType.PaymentCharge, new PaymentChargeCommand(transactionId, 12.34m))["IsSuccess"]);
        Assert.True((bool)Send(RabbitMQCommandType.Reverse, new ReverseCommand(transactionId))["IsSuccess"]);

        int connections = terminal.Connections;
        // A second reversal of the same id must be refused by the desk from its own records, again
        // without opening a connection.
        var again = Send(RabbitMQCommandType.Reverse, new ReverseCommand(transactionId));
        Assert.False((bool)again["IsSuccess"]);
        Assert.Equal(connections, terminal.Connections);
    }

    // The desk's queue hands one command at a time; two at once come when a reconnection brings back a running one
    [Fact]
    public async Task Of_two_charges_at_once_the_first_keeps_its_card_receipt()
    {
        using var terminal = new FirstData422Server();
        UseTerminal(EnumPaymentTerminalsType.PolCard, terminal, printOnFiscalPrinter: true);
        // Calls TerminalService directly, past the queue, so two charges can run at once.
        var service = _desk.Host.Get<TerminalService>();
        // Builds each message as the desk receives it: serialized, then read back as
        // RabbitMQMessage<object>.
        RabbitMQMessage<object> Charge(decimal amount) => new RabbitMQMessage<object>(new RabbitMQMessage<PaymentChargeCommand>(
            "hotel-pod-lipami", AppHost.Position, RabbitMQCommandType.PaymentCharge, new PaymentChargeCommand(Guid.NewGuid().ToString(), amount)).Serialize());

        // Both charges are started before either one is awaited.
        var replies = await Task.WhenAll(service.PaymentChargeAsync(Charge(11.11m)), service.PaymentChargeAsync(Charge(22.22m)));

        Assert.All(replies, reply => Assert.True((bool)((JObject)new RabbitMQMessage<object>(reply).Value.Object)["IsSuccess"]));
        // The first charge's card receipt has a line ending in its amount, 11.11. The printed
        // lines become the failure message if it doesn't appear within ten seconds.
        Assert.True(SpinWait.SpinUntil(() => _desk.Printer.PrintedLines.Any(l => l.EndsWith(":11.11")), 10000), string.Join("\n", _desk.Printer.PrintedLines));
    }

    [Fact]
    public void The_card_receipt_is_printed_on_the_fiscal_printer_when_the_configuration_asks()
    {
        using var terminal = new FirstData422Server();
        // printOnFiscalPrinter sets isPrintPaymentConfigmationOnFiscalPrinter, which sends the
        // card receipt to the fixture's printer.
        UseTerminal(EnumPaymentTerminalsType.PolCard, terminal, printOnFiscalPrinter: true);

        var charge = Send(RabbitMQCommandType.PaymentCharge, new PaymentChargeCommand(Guid.NewGuid().ToString(), 12.34m));
        Assert.True((bool)charge["IsSuccess"], (string)charge["ErrorMessage"]);
        // Printing can finish after the reply, so the printed lines are polled for up to ten
        // seconds for one ending in :12.34.
        Assert.True(SpinWait.SpinUntil(() => _desk.Printer.PrintedLines.Any(l => l.EndsWith(":12.34")), 10000), string.Join("\n", _desk.Printer.PrintedLines));
    }
}

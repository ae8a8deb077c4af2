/*
 * Drives the payment terminal drivers directly, as TerminalService does: SetConnection to a
 * loopback terminal server from the stubs, then one command. Results are read from the
 * OnResponseFromTerminal and OnStatusInformation events, not from return values. The constructor
 * registers the code-page provider before any driver runs. The tests cover refused reversals,
 * replies split across writes, the close of day, a terminal that starts after setup, the parsing
 * of reply fields, and the day report.
 */
using System.Net;
using System.Net.Sockets;
using CommonDeviceCommunication.Enums;
using CommonDeviceCommunication.Terminals;
using CommonDeviceCommunication.Terminals.PayOne;
using CommonDeviceCommunication.Terminals.PolCard;
using Microsoft.Extensions.Logging.Abstractions;
using Stubs.PaymentTerminals;
using Xunit;

namespace HotelOnline.Tests.Terminals;

// The drivers as TerminalService drives them (SetConnection, then the command): refusals, replies read in pieces,
// the reply's tags, the close of day, a terminal that comes up late.
public class TerminalAuthorizationTests
{
    public TerminalAuthorizationTests() => System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);

    /// <summary>
    /// Subscribes before any command so no status is missed. Tests then check the last status
    /// received.
    /// </summary>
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

        // The second SetConnection argument is null here; the day report test passes "print=1"
        // instead.
        Assert.True(await authorization.SetConnection($"127.0.0.1:{terminal.Port}", null));
        // No payment was made on this terminal, so the reversal names one the terminal doesn't
        // know.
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
        // The refusal leaves no transaction recorded on the server.
        Assert.Empty(terminal.Transactions);
    }

    [Theory]
    [InlineData(EnumPaymentTerminalsType.PayOne)]
    [InlineData(EnumPaymentTerminalsType.PolCard)]
    public async Task A_reply_arriving_in_parts_is_read_whole(EnumPaymentTerminalsType type)
    {
        using TerminalServer terminal = type == EnumPaymentTerminalsType.PayOne ? new ZvtServer() : new FirstData422Server();
        // The server sends each reply in more than one write, so the driver has to keep reading
        // until the whole reply has arrived.
        terminal.SplitWrites = true;
        AbstractAuthorization authorization = type == EnumPaymentTerminalsType.PayOne
            ? new AuthorizationPayOne(NullLogger.Instance, DeviceConnectionType.IP)
            : new AutoryzacjaFirstData422(NullLogger.Instance, DeviceConnectionType.IP);
        var responses = Watch(authorization);

        Assert.True(await authorization.SetConnection($"127.0.0.1:{terminal.Port}", null));
        // The outcome comes from the last response event, not from a return value.
        authorization.Charge(12.34m, "T-3");
        Assert.Equal(TerminalResponseStatus.Completion, responses.Last());
    }

    [Fact]
    public async Task PayOne_closes_the_day_after_a_payment()
    {
        using var terminal = new ZvtServer();
        var authorization = new AuthorizationPayOne(NullLogger.Instance, DeviceConnectionType.IP);

        Assert.True(await authorization.SetConnection($"127.0.0.1:{terminal.Port}", null));
        authorization.Charge(12.34m, "T-5");
        Assert.True(await authorization.CloseDay());
        // The close of day can reach the server after CloseDay returns, so the count is polled for
        // up to two seconds.
        Assert.True(SpinWait.SpinUntil(() => terminal.DaysClosed == 1, 2000));
    }

    [Fact]
    public async Task PayOne_setup_registers_once_the_terminal_comes_up()
    {
        // Finds a free port and releases it, so nothing is listening there when SetConnection
        // starts.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        var authorization = new AuthorizationPayOne(NullLogger.Instance, DeviceConnectionType.IP);

        // Not awaited: setup has to keep trying while the port is closed, and the server comes up
        // on that port a second later.
        var setup = authorization.SetConnection($"127.0.0.1:{port}", null);
        await Task.Delay(1000);
        using var terminal = new ZvtServer(port);
        // Gives the driver up to 30 seconds to reach the late server.
        Assert.True(await setup.WaitAsync(TimeSpan.FromSeconds(30)));
        authorization.Charge(12.34m, "T-24");
        // The charge is recorded by the late server, so the connection really went to it.
        Assert.Single(terminal.Transactions);
    }

    [Fact]
    public async Task FirstData422_reads_each_tag_where_it_stands_in_the_reply()
    {
        using var terminal = new FirstData422Server();
        var authorization = new AutoryzacjaFirstData422(NullLogger.Instance, DeviceConnectionType.IP);
        Watch(authorization);
        StatusInformation status = null;
        // Keeps the last status event, whose fields are the values the driver parsed from the
        // reply.
        authorization.OnStatusInformation += (_, s) => status = (StatusInformation)s;

        Assert.True(await authorization.SetConnection($"127.0.0.1:{terminal.Port}", null));
        authorization.Charge(500.12m, "T-6");
        Assert.Equal(500.12m, status.CardDebit);
        // PaymentId must be the transaction number the server assigned, read from where it stands
        // in the reply.
        Assert.Equal(terminal.Transactions.Single().Number, int.Parse(status.PaymentId));
    }

    [Fact]
    public async Task FirstData422_names_the_currency_the_card_paid_in()
    {
        // DccCurrency makes the server report the card's currency, which the driver must pass on.
        using var terminal = new FirstData422Server { DccCurrency = "EUR" };
        var authorization = new AutoryzacjaFirstData422(NullLogger.Instance, DeviceConnectionType.IP);
        Watch(authorization);
        StatusInformation status = null;
        authorization.OnStatusInformation += (_, s) => status = (StatusInformation)s;

        Assert.True(await authorization.SetConnection($"127.0.0.1:{terminal.Port}", null));
        authorization.Charge(12.34m, "T-7");
        Assert.Equal("EUR", status.DCC_Currency);
    }

    /// <summary>
    /// Exposes the text of each line in RozkazDlaDrukarkiFiskalnej, so the day report the driver
    /// builds can be read.
    /// </summary>
    private class FirstData422WithReport : AutoryzacjaFirstData422
    {
        public FirstData422WithReport() : base(NullLogger.Instance, DeviceConnectionType.IP) { }

        public List<string> Report => RozkazDlaDrukarkiFiskalnej.Linijki.Select(l => l.NazwaTowaruBezNormalizacji).ToList();
    }

    [Fact]
    public async Task FirstData422_day_report_counts_every_transaction_of_the_day()
    {
        using var terminal = new FirstData422Server();
        var authorization = new FirstData422WithReport();
        Watch(authorization);

        // The report lines checked below are only expected with "print=1" here; the other tests
        // pass null.
        Assert.True(await authorization.SetConnection($"127.0.0.1:{terminal.Port}", "print=1"));
        authorization.Charge(12.34m, "T-16a");
        authorization.Charge(5m, "T-16b");
        Assert.True(await authorization.CloseDay());
        // Two charges give receipt numbers 1 to 2. The turnover 12.34 + 5 = 17.34 is formatted
        // with two decimals in the current culture.
        Assert.Contains("OD RACH.:1 DO RACH.:2", authorization.Report);
        Assert.Contains("Suma obrotu:" + 17.34m.ToString("f2"), authorization.Report);
    }

    [Fact]
    public async Task FirstData422_pre_authorization_of_zero_fails()
    {
        using var terminal = new FirstData422Server();
        var authorization = new AutoryzacjaFirstData422(NullLogger.Instance, DeviceConnectionType.IP);

        Assert.True(await authorization.SetConnection($"127.0.0.1:{terminal.Port}", null));
        // A zero amount is rejected with an exception rather than a response event.
        Assert.ThrowsAny<Exception>(() => authorization.PreAuthorization(0m, "T-35"));
    }
}

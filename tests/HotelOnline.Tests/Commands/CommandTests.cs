/*
 * Drives the desk end to end. Each test sends a RabbitMQ command through the shared DeskFixture's
 * sender, then checks the JSON reply against what the PosnetPrinterServer recorded (documents,
 * drawer openings) or against FiscalPrinterLoop state. All tests share one fixture and one
 * printer, so counters are read before acting and compared as differences. WithPrinterAt points
 * the position at another printer, pushes UpdateConfiguration, runs the test body and, in its
 * finally block, switches back to the fixture's printer.
 */
using CommonDeviceCommunication.DrukarkaFiskalna;
using HotelOnlineStarter.Core.FiscalPrinter;
using Newtonsoft.Json.Linq;
using RabbitMQCommunication.Commands;
using RabbitMQCommunication.Commands.FiscalDevice;
using RabbitMQCommunication.Common;
using Stubs.PosnetPrinter;
using Xunit;

namespace HotelOnline.Tests.Commands;

public class CommandTests : IClassFixture<DeskFixture>
{
    private readonly DeskFixture _desk;

    public CommandTests(DeskFixture desk)
    {
        _desk = desk;
    }

    private static PrintFiscalDocumentCommand Receipt(int commandId)
    {
        // Quantities 1 × 250 and 2 × 40 give the 330 total asserted in the receipt test. "R/" plus
        // the command id lets the reply's TransactionFiscalDocumentNumber be matched to this
        // command.
        var receipt = new PrintFiscalDocumentCommand(EnumRodzajOperacji.Paragon, commandId) { NumerRachunku = "R/" + commandId, FormaPlatnosci = "Gotówka" };
        receipt.Linijki.Add(new RozkazDFLinijka("Nocleg", string.Empty, 1, 250m, 250m, 1, 1, false));
        receipt.Linijki.Add(new RozkazDFLinijka("Śniadanie", string.Empty, 2, 40m, 40m, 1, 2, false));
        return receipt;
    }

    /// <summary>The position's printer changed on the server, then UpdateConfiguration (restored to the desk's printer after)</summary>
    private void WithPrinterAt(string connection, Action test)
    {
        try
        {
            _desk.SetPrinterConnection(connection);
            // The test body runs only after the desk reports that the configuration update
            // succeeded.
            var reply = (JObject)_desk.Sender.Send(RabbitMQCommandType.UpdateConfiguration, new UpdateConfigurationCommand(33));
            Assert.True((bool)reply["IsSuccess"]);
            test();
        }
        finally
        {
            // Restoring in finally keeps later tests in the shared fixture printing on the
            // fixture's printer even when the body's asserts fail.
            _desk.SetPrinterConnection("127.0.0.1:" + _desk.Printer.Port);
            // The restoring reply is not checked, so a problem here does not replace the test's
            // own failure.
            _desk.Sender.Send(RabbitMQCommandType.UpdateConfiguration, new UpdateConfigurationCommand(34));
        }
    }

    [Fact]
    public void PrintFiscal_prints_the_receipt_and_replies_the_printers_receipt_number()
    {
        var reply = (JObject)_desk.Sender.Send(RabbitMQCommandType.PrintFiscal, Receipt(3));

        Assert.False((bool)reply["IsError"], (string)reply["ErrorMessage"]);
        // The shared printer keeps receipts from earlier tests, so the newest receipt is the one
        // compared.
        var receipt = _desk.Printer.Documents.Last(d => d.Kind == "Paragon fiskalny");
        Assert.Equal(receipt.Number.ToString(), (string)reply["FiscalDocumentNumber"]);
        Assert.Equal(330m, receipt.Total);
        Assert.Equal(3, (int)reply["TransactionId"]);
        Assert.Equal("R/3", (string)reply["TransactionFiscalDocumentNumber"]);
    }

    [Fact]
    public void OpenMoneyBox_opens_the_drawer_and_replies_success()
    {
        // Read before sending, so only this command's opening is counted against what earlier
        // tests did.
        var openings = _desk.Printer.DrawerOpenings;

        var reply = (JObject)_desk.Sender.Send(RabbitMQCommandType.OpenMoneyBox, new OpenMoneyBoxCommand(EnumRodzajOperacji.OtwarcieSzuflady, 38));

        Assert.True((bool)reply["IsSuccess"], (string)reply["ErrorMessage"]);
        Assert.Equal(38, (int)reply["CommandId"]);
        Assert.Equal(openings + 1, _desk.Printer.DrawerOpenings);
    }

    [Fact]
    public void After_a_failed_fiscal_command_the_loop_carries_out_the_next_one()
    {
        // A receipt with no lines and no payment method; its reply is expected to be an error.
        var empty = new PrintFiscalDocumentCommand(EnumRodzajOperacji.Paragon, 39) { NumerRachunku = "R/39" };
        var failed = (JObject)_desk.Sender.Send(RabbitMQCommandType.PrintFiscal, empty);
        // Taken after the failed command, so the expected increase of one can only come from
        // command 40.
        var openings = _desk.Printer.DrawerOpenings;

        var reply = (JObject)_desk.Sender.Send(RabbitMQCommandType.OpenMoneyBox, new OpenMoneyBoxCommand(EnumRodzajOperacji.OtwarcieSzuflady, 40));

        Assert.True((bool)failed["IsError"]);
        Assert.True((bool)reply["IsSuccess"], (string)reply["ErrorMessage"]);
        Assert.Equal(openings + 1, _desk.Printer.DrawerOpenings);
    }

    [Fact]
    public void UpdateVatRates_loads_the_days_rates_into_the_fiscal_loop()
    {
        // Cleared first, so rate A being 23 can only come from the UpdateVatRates command.
        FiscalPrinterLoop.Instance.WartosciStawekVAT.Clear();

        var reply = (JObject)_desk.Sender.Send(RabbitMQCommandType.UpdateVatRates, new UpdateConfigurationCommand(15));

        Assert.True((bool)reply["IsSuccess"]);
        Assert.Equal(23m, FiscalPrinterLoop.Instance.WartoscStawki("A"));
    }

    [Fact]
    public void A_command_nobody_handles_is_answered_as_not_handled()
    {
        // No desk handler exists for PrintBillResult, and Send returns null when the reply is not
        // a message.
        Assert.Null(_desk.Sender.Send(RabbitMQCommandType.PrintBillResult, new UpdateConfigurationCommand(1)));
    }

    [Fact]
    public void UpdateConfiguration_makes_the_loop_print_on_the_positions_new_printer()
    {
        // The new server has counted seven receipts, so the receipt printed here is expected as
        // number 8.
        using var newPrinter = new PosnetPrinterServer(0, receiptsSoFar: 7);

        WithPrinterAt("127.0.0.1:" + newPrinter.Port, () =>
        {
            var reply = (JObject)_desk.Sender.Send(RabbitMQCommandType.PrintFiscal, Receipt(4));

            Assert.Equal("8", (string)reply["FiscalDocumentNumber"]);
            // Exactly one receipt on the new printer shows that the command went there and was
            // printed once.
            Assert.Single(newPrinter.Documents, d => d.Kind == "Paragon fiskalny");
        });
    }

    [Fact]
    public void A_fiscal_command_while_the_printer_is_down_replies_an_error_and_is_not_printed_later()
    {
        // Disposed at once, so its port serves as the address of a printer that is down.
        var down = new PosnetPrinterServer();
        down.Dispose();
        var fiscalPrint = _desk.Host.Get<FiscalPrint>();

        WithPrinterAt("127.0.0.1:" + down.Port, () =>
        {
            // Lowering the timeout to 3 s makes the failing print reply well within Send's 30 s
            // wait. Resetting it to 10 s matches what DeskFixture sets.
            fiscalPrint.TimeOutInSeconds = 3;
            try
            {
                var reply = (JObject)_desk.Sender.Send(RabbitMQCommandType.PrintFiscal, Receipt(5));

                Assert.True((bool)reply["IsError"]);
                Assert.Null((string)reply["FiscalDocumentNumber"]);
                // No queued command for R/5 means the failed receipt will not be printed once a
                // printer answers again.
                Assert.DoesNotContain(MagazynKolejkiRozkazow.Singleton.ListaRozkazow(out _), x => x.NumerRachunku == "R/5");
            }
            finally
            {
                fiscalPrint.TimeOutInSeconds = 10;
            }
        });
    }
}

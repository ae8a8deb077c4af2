using CommonDeviceCommunication.DrukarkaFiskalna;
using HotelOnlineStarter.Core.FiscalPrinter;
using Newtonsoft.Json.Linq;
using RabbitMQCommunication.Commands;
using RabbitMQCommunication.Commands.FiscalDevice;
using RabbitMQCommunication.Common;
using System.Text.Json.Nodes;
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
        var receipt = new PrintFiscalDocumentCommand(EnumRodzajOperacji.Paragon, commandId) { NumerRachunku = "R/" + commandId };
        receipt.Linijki.Add(new RozkazDFLinijka("Nocleg", string.Empty, 1, 250m, 250m, 1, 2, false));
        receipt.Linijki.Add(new RozkazDFLinijka("Śniadanie", string.Empty, 2, 40m, 40m, 1, 2, false));
        return receipt;
    }

    [Fact]
    public void UpdateVatRates_loads_the_days_rates_into_the_fiscal_loop()
    {
        FiscalPrinterLoop.Instance.WartosciStawekVAT.Clear();

        var reply = (JObject)_desk.Sender.Send(RabbitMQCommandType.UpdateVatRates, new UpdateConfigurationCommand(15));

        Assert.True((bool)reply["IsSuccess"]);
        Assert.Equal(15, (int)reply["CommandId"]);
        Assert.Equal(23m, FiscalPrinterLoop.Instance.WartoscStawki("A"));
    }

    [Fact]
    public void A_command_nobody_handles_is_answered_as_not_handled()
    {
        Assert.Null(_desk.Sender.Send(RabbitMQCommandType.PrintBillResult, new UpdateConfigurationCommand(1)));
    }

    [Fact]
    public void A_fiscal_command_while_the_printer_is_down_replies_an_error_and_is_not_printed_later()
    {
        var fiscalPrint = _desk.Host.Get<FiscalPrint>();
        fiscalPrint.TimeOutInSeconds = 2;
        try
        {
            var reply = (JObject)_desk.Sender.Send(RabbitMQCommandType.PrintFiscal, Receipt(3));

            Assert.True((bool)reply["IsError"]);
            Assert.Equal(3, (int)reply["TransactionId"]);
            Assert.DoesNotContain(MagazynKolejkiRozkazow.Singleton.ListaRozkazow(out _), x => x.NumerRachunku == "R/3");
        }
        finally
        {
            fiscalPrint.TimeOutInSeconds = 10;
        }
    }

    [Fact]
    public void UpdateConfiguration_restarts_the_loops_with_the_positions_new_printer_connection()
    {
        var data = _desk.Host.Api.Data;
        JsonNode settings;
        lock (data)
        {
            settings = data["clients"][0]["positions"][0]["starterConfiguration"]["fiscalPrinterConnectionsSettings"];
        }
        var before = (string)settings["fiscalPrinterConnection1"];
        try
        {
            lock (data)
            {
                settings["fiscalPrinterConnection1"] = "127.0.0.1:6667";
            }

            var reply = (JObject)_desk.Sender.Send(RabbitMQCommandType.UpdateConfiguration, new UpdateConfigurationCommand(33));

            Assert.True((bool)reply["IsSuccess"]);
            Assert.Equal("127.0.0.1:6667", FiscalPrinterLoop.Instance._strKomunikacjaDrukarka1);
        }
        finally
        {
            lock (data)
            {
                settings["fiscalPrinterConnection1"] = before;
            }
            _desk.Sender.Send(RabbitMQCommandType.UpdateConfiguration, new UpdateConfigurationCommand(34));
        }
    }
}

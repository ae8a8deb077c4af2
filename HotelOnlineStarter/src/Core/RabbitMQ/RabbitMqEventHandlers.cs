/*
 * Routes each message from the desk's RabbitMQ queue by its command type. Ten fiscal commands go
 * to FiscalPrint, two configuration changes to DeviceConfigurationUpdateService, card reading to
 * CardRead, PDF printing to PdfPrinterService and seven payment terminal commands to
 * TerminalService. Every handler builds and serialises its own reply, which is returned unchanged;
 * an unknown or empty command returns null. Exceptions from a handler are not caught here and
 * reach the caller of Consumer_Received.
 */
#nullable disable
using HotelOnlineStarter.Core.CardReader;
using HotelOnlineStarter.Core.Configuration;
using HotelOnlineStarter.Core.FiscalPrinter;
using HotelOnlineStarter.Core.Printer;
using HotelOnlineStarter.Core.Terminal;
using NLog;
using RabbitMQ.Client.Events;
using RabbitMQCommunication.Common;
using System.Threading.Tasks;

namespace HotelOnlineStarter.Core.RabbitMQ;

/// <summary>
///     Hands each command from the desk's queue to its handler; the handler's reply goes back to the sender
///     (null: the command is not handled here).
/// </summary>
public class RabbitMqEventHandlers
{
    private readonly FiscalPrint _fiscalPrint;
    private readonly CardRead _cardRead;
    private readonly PdfPrinterService _pdfPrinterService;
    private readonly DeviceConfigurationUpdateService _deviceConfigurationUpdateService;
    private readonly TerminalService _terminalService;

    public RabbitMqEventHandlers(FiscalPrint fiscalPrint, CardRead cardRead, DeviceConfigurationUpdateService deviceConfigurationUpdateService, PdfPrinterService pdfPrinterService,
        TerminalService terminalService)
    {
        _fiscalPrint = fiscalPrint;
        _cardRead = cardRead;
        _deviceConfigurationUpdateService = deviceConfigurationUpdateService;
        _pdfPrinterService = pdfPrinterService;
        _terminalService = terminalService;
    }

    public async Task<byte[]> Consumer_Received(object sender, BasicDeliverEventArgs ea, ILogger logger)
    {
        // The body bytes are copied out and parsed into a message whose payload stays an untyped
        // object; each handler deserialises that payload into its own command type.
        var message = new RabbitMQMessage<object>(ea.Body.ToArray());

        // Logs the type of every incoming message before routing, including messages that no
        // handler takes.
        logger.Info($"RabbitMQ command: {message.Value?.CommandType}");

        // A message without a Value gives a null type, which falls to the default case.
        switch (message.Value?.CommandType)
        {
            // Each handler is awaited, so both its reply and its exceptions come back through this
            // method.
            case RabbitMQCommandType.PrintFiscal:
                return await _fiscalPrint.PrintFiscal(message);
            case RabbitMQCommandType.PrintFiscalDuplicate:
                return await _fiscalPrint.PrintFiscalDuplicate(message);
            case RabbitMQCommandType.PrintInvoice:
                return await _fiscalPrint.PrintInvoice(message);
            case RabbitMQCommandType.PrintInvoiceDuplicate:
                return await _fiscalPrint.PrintInvoiceDuplicate(message);
            case RabbitMQCommandType.PrintBill:
                return await _fiscalPrint.PrintBill(message);
            case RabbitMQCommandType.PrintCustomFiscalReport:
                return await _fiscalPrint.PrintCustomFiscalReport(message);
            case RabbitMQCommandType.PrintDayFiscalReport:
                return await _fiscalPrint.PrintDayFiscalReport(message);
            case RabbitMQCommandType.SetFiscalPrinterHours:
                return await _fiscalPrint.SetFiscalPrinterHours(message);
            case RabbitMQCommandType.OpenMoneyBox:
                return await _fiscalPrint.OpenMoneyBox(message);
            case RabbitMQCommandType.UpdateVatRates:
                return await _fiscalPrint.UpdateVatRates(message);

            // Both configuration commands restart every device loop, not only the printer's.
            case RabbitMQCommandType.UpdateConfiguration:
                return await _deviceConfigurationUpdateService.UpdateConfiguration(message);
            case RabbitMQCommandType.UpdateFiscalPrinterConnectionParametres:
                return await _deviceConfigurationUpdateService.UpdateFiscalPrinterConnectionParametres(message);

            case RabbitMQCommandType.ReadCard:
                return await _cardRead.ReadAsync(message);

            case RabbitMQCommandType.PrintPdf:
                return await _pdfPrinterService.PrinPdf(message);

            // All terminal operations, including the test charge and the test reversal, go to
            // TerminalService.
            case RabbitMQCommandType.PaymentCharge:
                return await _terminalService.PaymentChargeAsync(message);
            case RabbitMQCommandType.TestPaymentCharge:
                return await _terminalService.TestPaymentChargeAsync(message);
            case RabbitMQCommandType.Reverse:
                return await _terminalService.ReverseAsync(message);
            case RabbitMQCommandType.ReverseTest:
                return await _terminalService.ReverseTestAsync(message);
            case RabbitMQCommandType.Refund:
                return await _terminalService.RefundAsync(message);
            case RabbitMQCommandType.PreAuthorization:
                return await _terminalService.PreAuthorizationAsync(message);
            case RabbitMQCommandType.CloseDay:
                return await _terminalService.CloseDayAsync(message);

            default:
                // Null tells the caller that there is no reply for this command type.
                return null;
        }
    }
}

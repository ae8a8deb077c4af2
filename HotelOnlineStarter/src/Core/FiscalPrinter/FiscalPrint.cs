/*
 * Turns fiscal printer commands from RabbitMQ into RozkazDF objects, queues them on the running
 * FiscalPrinterLoop and waits, for up to TimeOutInSeconds, until the loop reports that command
 * complete. Print commands also raise FiscalPrinterStatusChanged and return the receipt number
 * that the printer filled in. Reports, printer hours and the money box return only success or the
 * error text. A VAT rate update bypasses the queue and loads the rates from VatRatesService
 * straight into the loop. Every reply keeps the request's client and position tokens.
 */
using CommonDeviceCommunication.DrukarkaFiskalna;
using HotelOnlineStarter.Core.Configuration;
using Newtonsoft.Json;
using NLog;
using RabbitMQCommunication.Commands;
using RabbitMQCommunication.Commands.FiscalDevice;
using RabbitMQCommunication.Common;
using RabbitMQCommunication.DTOs;

namespace HotelOnlineStarter.Core.FiscalPrinter
{
    /// <summary>
    ///     The fiscal commands: the RozkazDF each carries goes into FiscalPrinterLoop's queue and the reply waits for
    ///     the loop's OnCommandCompletion (or the time-out, when the printer does not answer).
    /// </summary>
    public class FiscalPrint
    {
        private readonly Logger _fiscalLogger;
        private readonly VatRatesService _vatRatesService;

        public FiscalPrint(VatRatesService vatRatesService)
        {
            // A named NLog logger, so fiscal traffic can be routed to its own target by
            // configuration.
            _fiscalLogger = LogManager.GetLogger("FiscalPrinterLogger");
            _vatRatesService = vatRatesService;
            // Two minutes before a command with no completion report is given up and removed from
            // the queue.
            TimeOutInSeconds = 120;
        }

        /// <summary>Each printed or failed document (for the status bar)</summary>
        public event EventHandler<FiscalPrinterStatusChangedEventArgs> FiscalPrinterStatusChanged;

        internal int TimeOutInSeconds { get; set; }

        /// <summary>
        /// The five document kinds differ only in the reply type and in the success and failure
        /// statuses reported by the event.
        /// </summary>
        internal Task<byte[]> PrintFiscal(RabbitMQMessage<object> message) =>
            printDocument(message, RabbitMQCommandType.PrintFiscalResult, FiscalDocumentStatus.Printed, FiscalDocumentStatus.PrintError);

        internal Task<byte[]> PrintFiscalDuplicate(RabbitMQMessage<object> message) =>
            printDocument(message, RabbitMQCommandType.PrintFiscalDuplicateResult, FiscalDocumentStatus.FiscalDocumentCopyPrinted, FiscalDocumentStatus.FiscalDocumentCopyPrintedError);

        internal Task<byte[]> PrintInvoice(RabbitMQMessage<object> message) =>
            printDocument(message, RabbitMQCommandType.PrintInvoiceResult, FiscalDocumentStatus.FiscalInvoicePrinted, FiscalDocumentStatus.PrintError);

        internal Task<byte[]> PrintInvoiceDuplicate(RabbitMQMessage<object> message) =>
            printDocument(message, RabbitMQCommandType.PrintInvoiceDuplicateResult, FiscalDocumentStatus.FiscalInvoiceCopyPrinted, FiscalDocumentStatus.PrintError);

        internal Task<byte[]> PrintBill(RabbitMQMessage<object> message) =>
            printDocument(message, RabbitMQCommandType.PrintBillResult, FiscalDocumentStatus.FiscalBillPrinted, FiscalDocumentStatus.PrintError);

        /// <summary>
        /// The custom report and the day report both deserialise as PrintCustomFiscalReportCommand,
        /// and each reply uses the request's command type.
        /// </summary>
        internal Task<byte[]> PrintCustomFiscalReport(RabbitMQMessage<object> message) =>
            execute<PrintCustomFiscalReportCommand>(message, RabbitMQCommandType.PrintCustomFiscalReport);

        internal Task<byte[]> PrintDayFiscalReport(RabbitMQMessage<object> message) =>
            execute<PrintCustomFiscalReportCommand>(message, RabbitMQCommandType.PrintDayFiscalReport);

        internal Task<byte[]> SetFiscalPrinterHours(RabbitMQMessage<object> message) =>
            execute<SetFiscalPrinterHoursCommand>(message, RabbitMQCommandType.SetFiscalPrinterHoursResponse);

        internal Task<byte[]> OpenMoneyBox(RabbitMQMessage<object> message) =>
            execute<OpenMoneyBoxCommand>(message, RabbitMQCommandType.OpenMoneyBoxResponse);

        /// <summary>The day's VAT rates from HotelOnline into the fiscal printers' loop</summary>
        internal async Task<byte[]> UpdateVatRates(RabbitMQMessage<object> message)
        {
            var command = JsonConvert.DeserializeObject<UpdateConfigurationCommand>(message.Value.Object.ToString());
            string error = null;

            // No loop means that no fiscal printer is configured or that the loops are stopped.
            if (FiscalPrinterLoop.Instance == null)
            {
                error = "Drukarka fiskalna nie działa";
            }
            else if (!FiscalPrinterLoop.Instance.WczytajStawkiVAT((await _vatRatesService.GetVatRates()).Tables["VAT"].Select()))
            {
                error = "Brak aktualnych stawek VAT";
            }
            // Logged on success too, with the error part empty.
            _fiscalLogger.Info($"Aktualizacja stawek VAT | Id : {command.CommandId} {error}");

            return new RabbitMQMessage<ResultDTO>(message.Value.ClientToken, message.Value.PositionToken, RabbitMQCommandType.UpdateVatRatesResult,
                new ResultDTO(command.CommandId, error == null, error)).Serialize();
        }

        private async Task<byte[]> printDocument(RabbitMQMessage<object> message, RabbitMQCommandType resultType, FiscalDocumentStatus printed, FiscalDocumentStatus failed)
        {
            var command = JsonConvert.DeserializeObject<PrintFiscalDocumentCommand>(message.Value.Object.ToString());
            var error = await print(command);
            // The receipt number is read after printing because the loop fills NumerParagonu into
            // this same object; on failure there is none.
            var fiscalDocumentNumber = error == null ? command.NumerParagonu.ToString() : null;

            // Raised for both outcomes, with the status chosen by the result.
            FiscalPrinterStatusChanged?.Invoke(this, new FiscalPrinterStatusChangedEventArgs(fiscalDocumentNumber, command.NumerRachunku,
                error == null ? printed : failed, command.IloscProbWykonaniaRozkazu, error != null, error == null, false));

            return new RabbitMQMessage<FiscalPrinterResultDTO>(message.Value.ClientToken, message.Value.PositionToken, resultType,
                new FiscalPrinterResultDTO(command.NumerRachunku, (int)command.DFNID, command.CommandId, fiscalDocumentNumber, error != null, error)).Serialize();
        }

        /// <summary>
        /// The constraint lets the command be queued as a RozkazDF while its reply still carries
        /// CommandId.
        /// </summary>
        private async Task<byte[]> execute<TCommand>(RabbitMQMessage<object> message, RabbitMQCommandType resultType) where TCommand : RozkazDF, ICommandObjectDecorator
        {
            var command = JsonConvert.DeserializeObject<TCommand>(message.Value.Object.ToString());
            var error = await print(command);

            return new RabbitMQMessage<ResultDTO>(message.Value.ClientToken, message.Value.PositionToken, resultType,
                new ResultDTO(command.CommandId, error == null, error)).Serialize();
        }

        /// <summary>null when the printer carried the command out, else why not</summary>
        private async Task<string> print(RozkazDF command)
        {
            var loop = FiscalPrinterLoop.Instance;
            if (loop == null)
            {
                return "Drukarka fiskalna nie działa";
            }

            // RunContinuationsAsynchronously keeps the awaiting code below from running on the
            // loop's thread inside its event raise.
            var completion = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            EventHandler<FiscalPrinterLoop.OnCommandCompletionEventArgs> onCompletion = (sender, e) =>
            {
                // Matched by reference or by ID, because every command the loop completes is
                // reported through this one event.
                if (e.RozkazDF == command || e.RozkazDF.ID == command.ID)
                {
                    completion.TrySetResult(e.IsSuccess);
                }
            };

            // Subscribed before queuing, so a completion that arrives at once is not missed.
            loop.OnCommandCompletion += onCompletion;
            try
            {
                _fiscalLogger.Info($"Rozkaz {command.Rozkaz} | Rachunek : {command.NumerRachunku}");
                // a failed command is taken off the queue by the loop itself: its error is replied, it is not printed later
                command.CzyUsunacRozkazZKolejki = true;
                // If the queue refuses the command, the method returns here without waiting.
                if (!loop.WrzucRozkaz(command, false))
                {
                    return "Nie udało się przekazać rozkazu do drukarki fiskalnej";
                }

                // Whichever task finishes first wins. With the default of 120, a printer that
                // stays silent for two minutes leads to the time-out branch.
                if (await Task.WhenAny(completion.Task, Task.Delay(TimeSpan.FromSeconds(TimeOutInSeconds))) != completion.Task)
                {
                    // not printed later, after the error reply
                    MagazynKolejkiRozkazow.Singleton.Usun(command);
                    return "Drukarka fiskalna nie odpowiada";
                }

                // Reading Result is safe here because WhenAny returned the completed task.
                if (!completion.Task.Result)
                {
                    // Prefers the loop's own error text in Wynik, and uses a generic text when the
                    // loop left none.
                    return string.IsNullOrEmpty(command.Wynik) ? "Błąd drukarki fiskalnej" : command.Wynik;
                }

                _fiscalLogger.Info($"Rozkaz wykonany | Rachunek : {command.NumerRachunku} Paragon : {command.NumerParagonu}");
                return null;
            }
            finally
            {
                // Unsubscribed on every path, including time-out and refusal, so the static loop
                // does not keep this handler and its command alive.
                loop.OnCommandCompletion -= onCompletion;
            }
        }
    }
}

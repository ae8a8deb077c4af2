/*
 * Runs payment-terminal commands that arrive as RabbitMQ messages and answers each one with a
 * serialized result message. Start builds the terminal driver (AbstractAuthorization) for the
 * configured terminal type and subscribes to its events, and Stop undoes that. Each handler
 * deserializes its command, takes the one-slot terminal lock and runs the command through
 * RunAsync. It then reads the fields that the driver's events filled (response, status
 * information, receipt, message) to build the reply. Charges and pre-authorizations that succeed
 * are stored by transaction id so a later reversal can find the payment id and amount.
 */
using ApplicationCommon.StarterConfiguration;
using CommonDeviceCommunication.DrukarkaFiskalna;
using CommonDeviceCommunication.Enums;
using CommonDeviceCommunication.Terminals;
using CommonDeviceCommunication.Terminals.PayOne;
using CommonDeviceCommunication.Terminals.PolCard;
using HotelOnlineStarter.Core.Localization;
using HotelOnlineStarter.DB;
using Newtonsoft.Json;
using NLog;
using NLog.Extensions.Logging;
using RabbitMQCommunication.Commands.Therminal;
using RabbitMQCommunication.Common;
using RabbitMQCommunication.DTOs;
using RabbitMQCommunication.DTOs.Terminal;
using ZvtModels = Portalum.Zvt.Models;

namespace HotelOnlineStarter.Core.Terminal
{
    /// <summary>
    ///     The desk's payment terminal (TerminalConfiguration of the StarterConfiguration): carries out the terminal
    ///     commands from RabbitMQ, stores each payment for its reversal and hands the card receipt to the fiscal printer.
    /// </summary>
    public class TerminalService
    {
        /// <summary>
        /// Same logger name as the ILogger handed to the driver in Start, so the service and the
        /// driver write to the same NLog logger.
        /// </summary>
        private readonly Logger _terminalLogger = LogManager.GetLogger("TerminalLogger");
        private readonly TerminalMessagesXLocalizedMessagesHelper _terminalMessagesHelper;
        private readonly TerminalPaymentsDBOps _terminalPaymentsDBOps = new TerminalPaymentsDBOps();
        /// <summary>
        /// One slot: only one terminal command runs at a time, because the result fields below are
        /// shared by all commands.
        /// </summary>
        private readonly SemaphoreSlim _terminalLock = new SemaphoreSlim(1, 1);

        private TerminalConfiguration _configuration;
        private AbstractAuthorization _authorization;

        /// <summary>
        /// The result fields are cleared by RunAsync before each command and set by the driver's
        /// event handlers while it runs. They are valid only until the next command takes the lock.
        /// </summary>
        private TerminalResponseStatus? _lastResponse;
        private object _statusInformation;
        private object _receipt;
        private string _lastMessage;

        public TerminalService(TerminalMessagesXLocalizedMessagesHelper terminalMessagesHelper)
        {
            _terminalMessagesHelper = terminalMessagesHelper;
        }

        public void Start(TerminalConfiguration configuration)
        {
            // Stop first, so calling Start again unsubscribes and disposes the previous driver
            // instead of leaving two drivers wired to these handlers.
            Stop();
            _configuration = configuration;
            var terminalType = (EnumPaymentTerminalsType)configuration.EnumTerminalType;
            // If the type has no entry in the map, FirstOrDefault yields a default pair and the
            // connection type is its default value.
            var connectionType = EnumTerminalTypeXConnectionType.KeyValuePair.FirstOrDefault(x => x.Key == terminalType).Value;
            var logger = new NLogLoggerFactory().CreateLogger("TerminalLogger");

            // An unsupported terminal type leaves _authorization null. Every later command then
            // fails in RunAsync with the no-connection message, without touching a device.
            _authorization = terminalType switch
            {
                EnumPaymentTerminalsType.PayOne => new AuthorizationPayOne(logger, connectionType),
                EnumPaymentTerminalsType.PolCard or EnumPaymentTerminalsType.PolCardComPort => new AutoryzacjaFirstData422(logger, connectionType),
                _ => null
            };
            _terminalLogger.Info($"Terminal: {terminalType} {configuration.Connection}");

            if (_authorization != null)
            {
                _authorization.OnResponseFromTerminal += Authorization_OnResponseFromTerminal;
                _authorization.OnStatusInformation += Authorization_OnStatusInformation;
                _authorization.OnReceiptRecieved += Authorization_OnReceiptRecieved;
                _authorization.OnMessageFromTerminal += Authorization_OnMessageFromTerminal;
            }
        }

        public void Stop()
        {
            if (_authorization == null)
            {
                return;
            }
            _authorization.OnResponseFromTerminal -= Authorization_OnResponseFromTerminal;
            _authorization.OnStatusInformation -= Authorization_OnStatusInformation;
            _authorization.OnReceiptRecieved -= Authorization_OnReceiptRecieved;
            _authorization.OnMessageFromTerminal -= Authorization_OnMessageFromTerminal;
            // The driver is disposed only after its events are unhooked, and the field is nulled
            // so a second Stop returns early.
            _authorization.Dispose();
            _authorization = null;
        }

        #region RabbitMQ handlers

        public Task<byte[]> PaymentChargeAsync(RabbitMQMessage<object> message)
        {
            return ChargeAsync(message, RabbitMQCommandType.PaymentChargeResult, false);
        }

        public Task<byte[]> TestPaymentChargeAsync(RabbitMQMessage<object> message)
        {
            // The test command is read only for IsOnSign. ChargeAsync deserializes the same
            // payload again as a PaymentChargeCommand.
            var command = JsonConvert.DeserializeObject<TestPaymentChargeCommand>(message.Value.Object.ToString());
            return ChargeAsync(message, RabbitMQCommandType.TestPaymentChargeResult, command.IsOnSign);
        }

        public async Task<byte[]> PreAuthorizationAsync(RabbitMQMessage<object> message)
        {
            var command = JsonConvert.DeserializeObject<PreAuthorizationCommand>(message.Value.Object.ToString());
            _terminalLogger.Info($"Preautoryzacja {command.TransactionId} {command.Amount}");

            // The lock is held until the method returns, that is, after the reply has been built
            // from the result fields.
            using var terminal = await LockTerminalAsync();
            var isSuccess = await RunAsync(a => a.PreAuthorization(command.Amount, command.TransactionId));
            // Read even on failure, so a failed reply carries whatever payment id the terminal
            // reported, or 0 when there was none.
            var paymentId = PaymentId(out _);
            if (isSuccess)
            {
                // Stored so that ReverseAsync can later find this payment by TransactionId.
                _terminalPaymentsDBOps.Create(new StoredPayment(command.TransactionId, paymentId, (int)RabbitMQCommandType.PreAuthorization, true, command.Amount));
                PrintReceipt(command.CommandId, false);
            }

            return Reply(message, RabbitMQCommandType.PreAuthorizationResult,
                new PreAuthorizationResultDTO(command.CommandId, isSuccess, paymentId, _authorization?.AuthorizatioDescription, ErrorMessage(isSuccess), command.TransactionId));
        }

        public Task<byte[]> ReverseAsync(RabbitMQMessage<object> message)
        {
            return ReverseAsync(message, RabbitMQCommandType.ReverseResult);
        }

        public Task<byte[]> ReverseTestAsync(RabbitMQMessage<object> message)
        {
            return ReverseAsync(message, RabbitMQCommandType.ReverseTestResult);
        }

        public async Task<byte[]> RefundAsync(RabbitMQMessage<object> message)
        {
            var command = JsonConvert.DeserializeObject<RefundCommand>(message.Value.Object.ToString());
            _terminalLogger.Info($"Zwrot {command.TransactionId} {command.Amount}");

            using var terminal = await LockTerminalAsync();
            // A refund is not stored, so it cannot be reversed through ReverseAsync.
            var isSuccess = await RunAsync(a => a.Refund(command.Amount));
            if (isSuccess)
            {
                PrintReceipt(command.CommandId, false);
            }

            return Reply(message, RabbitMQCommandType.RefundResult,
                new RefundResultDTO(command.CommandId, isSuccess, PaymentId(out _), _authorization?.AuthorizatioDescription, ErrorMessage(isSuccess), command.TransactionId));
        }

        public async Task<byte[]> CloseDayAsync(RabbitMQMessage<object> message)
        {
            var command = JsonConvert.DeserializeObject<CloseDayCommand>(message.Value.Object.ToString());
            _terminalLogger.Info("Zamknięcie dnia");

            using var terminal = await LockTerminalAsync();
            bool isSuccess = false;
            // The async lambda binds to the Func overload, so CloseDay is awaited. Success is
            // CloseDay's own return value and RunAsync's result is ignored.
            await RunAsync(async a => isSuccess = await a.CloseDay());

            return Reply(message, RabbitMQCommandType.CloseDayResult, new ResultDTO(command.CommandId, isSuccess, ErrorMessage(isSuccess)));
        }

        #endregion

        private async Task<byte[]> ChargeAsync(RabbitMQMessage<object> message, RabbitMQCommandType resultType, bool isOnSign)
        {
            var command = JsonConvert.DeserializeObject<PaymentChargeCommand>(message.Value.Object.ToString());
            _terminalLogger.Info($"Płatność {command.TransactionId} {command.Amount}");

            using var terminal = await LockTerminalAsync();
            var isSuccess = await RunAsync(a => a.Charge(command.Amount, command.TransactionId));
            var paymentId = PaymentId(out var authenticationType);
            if (isSuccess)
            {
                _terminalPaymentsDBOps.Create(new StoredPayment(command.TransactionId, paymentId, (int)RabbitMQCommandType.PaymentCharge, true, command.Amount));
                PrintReceipt(command.CommandId, isOnSign);
            }

            return Reply(message, resultType,
                new PaymentChargeResultDTO(command.CommandId, isSuccess, paymentId, authenticationType, _authorization?.AuthorizatioDescription, ErrorMessage(isSuccess), command.TransactionId));
        }

        private async Task<byte[]> ReverseAsync(RabbitMQMessage<object> message, RabbitMQCommandType resultType)
        {
            var command = JsonConvert.DeserializeObject<ReverseCommand>(message.Value.Object.ToString());
            _terminalLogger.Info($"Storno {command.TransactionId}");

            using var terminal = await LockTerminalAsync();
            // Checked inside the lock, so two reversals of the same transaction cannot both pass
            // it before the first one deletes the record.
            if (!_terminalPaymentsDBOps.IsReversePossible(command.TransactionId))
            {
                _terminalLogger.Info($"Brak płatności {command.TransactionId} do stornowania");
                // Answers with failure and payment id 0 without contacting the terminal, for
                // example when the transaction was never charged or was already reversed.
                return Reply(message, resultType, new ReverseResultDTO(command.CommandId, false, 0, null, "Brak płatności do stornowania", command.TransactionId));
            }

            var payment = _terminalPaymentsDBOps.GetPaymant(command.TransactionId);
            // The terminal reverses by the payment id and amount stored at charge time, not by
            // values from the command.
            var isSuccess = await RunAsync(a => a.Reverse(payment.PaymentId, payment.Amount));
            if (isSuccess)
            {
                // Removed only after a successful reversal, so a failed one can be retried with
                // the same transaction id.
                _terminalPaymentsDBOps.Delete(payment);
                PrintReceipt(command.CommandId, false);
            }

            return Reply(message, resultType,
                new ReverseResultDTO(command.CommandId, isSuccess, payment.PaymentId, _authorization?.AuthorizatioDescription, ErrorMessage(isSuccess), command.TransactionId));
        }

        /// <summary>
        ///     The terminal for one command at a time: the handler holds it until it has read the command's results
        ///     (the fields the terminal's events set), released when the returned object is disposed.
        /// </summary>
        private async Task<IDisposable> LockTerminalAsync()
        {
            await _terminalLock.WaitAsync();
            return new TerminalLock(_terminalLock);
        }

        /// <summary>
        /// Releases the semaphore on Dispose; each instance must be disposed exactly once, which
        /// the callers' using declarations ensure.
        /// </summary>
        private sealed class TerminalLock(SemaphoreSlim semaphore) : IDisposable
        {
            public void Dispose() => semaphore.Release();
        }

        /// <summary>
        ///     Connects the terminal (SetConnection) and runs the command; true when the terminal completed it. The caller
        ///     holds the terminal (LockTerminalAsync) until it has read the command's results.
        /// </summary>
        private Task<bool> RunAsync(Action<AbstractAuthorization> command)
        {
            // Adapts a synchronous driver call to the asynchronous overload so both share one
            // connection and error path.
            return RunAsync(a =>
            {
                command(a);
                return Task.CompletedTask;
            });
        }

        private async Task<bool> RunAsync(Func<AbstractAuthorization, Task> command)
        {
            try
            {
                // Cleared first so a result left by the previous command is never read as this
                // command's result.
                _lastResponse = null;
                _statusInformation = null;
                _receipt = null;
                _lastMessage = null;

                if (_authorization == null)
                {
                    _lastMessage = "Brak skonfigurowanego połączenia z urządzeniem";
                    return false;
                }
                // The connection is set up anew for every command, using the connection string and
                // parameters from the configuration passed to Start.
                if (!await _authorization.SetConnection(_configuration.Connection, _configuration.Parameters))
                {
                    _lastMessage = "Brak odpowiedzi z urządzenia";
                    return false;
                }
                // Task.Run keeps the driver call off the caller's thread. With a Func returning
                // Task it also awaits the inner task, so the events of the whole command have been
                // raised before the check below.
                await Task.Run(() => command(_authorization));
                // Success means that the last response event reported Completion. No response, or
                // any other status, counts as failure.
                return _lastResponse == TerminalResponseStatus.Completion;
            }
            catch (Exception ex)
            {
                _terminalLogger.Error(ex);
                // The exception message becomes the error text of the reply via ErrorMessage.
                _lastMessage = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// The payment id comes from the status information type the driver reported. For the
        /// non-ZVT StatusInformation, PaymentId is parsed as an integer and a non-numeric value
        /// gives 0. For ZVT it is the receipt number, with the card name as the authentication
        /// type. Anything else gives 0 and a null type.
        /// </summary>
        private int PaymentId(out string authenticationType)
        {
            authenticationType = null;
            switch (_statusInformation)
            {
                case StatusInformation polCard:
                    authenticationType = polCard.AuthorizationMethod;
                    return int.TryParse(polCard.PaymentId, out var paymentId) ? paymentId : 0;
                case ZvtModels.StatusInformation zvt:
                    authenticationType = zvt.CardName;
                    return zvt.ReceiptNumber;
                default:
                    return 0;
            }
        }

        private string ErrorMessage(bool isSuccess)
        {
            if (isSuccess)
            {
                return null;
            }
            // The key passed to the translator is the terminal's last message if there is one,
            // else the name of the last response status. If neither was set, the key is
            // "UnknownReponse".
            return _terminalMessagesHelper.GetTranslatedMessage(_lastMessage ?? (_lastResponse ?? TerminalResponseStatus.UnknownReponse).ToString());
        }

        /// <summary>The card receipt of the command to the fiscal printer, when the configuration asks for it.</summary>
        private void PrintReceipt(int commandId, bool isAuthOnSign)
        {
            // Printing needs both the configuration flag and a receipt of type RozkazDF. Otherwise
            // nothing is printed and the payment result is unaffected.
            if (!_configuration.IsPrintPaymentConfigmationOnFiscalPrinter || _receipt is not RozkazDF receipt)
            {
                return;
            }
            var printInfo = new StoredPaymentPrintInfo(commandId, isAuthOnSign, receipt);
            // With no fiscal printer loop running, the receipt is only logged as not printed.
            if (FiscalPrinterLoop.Instance == null)
            {
                _terminalLogger.Warn($"Brak drukarki fiskalnej dla potwierdzenia płatności {printInfo.CommandId}");
                return;
            }
            FiscalPrinterLoop.Instance.WrzucRozkaz(printInfo.ReceiptInfo);
        }

        private static byte[] Reply<TResult>(RabbitMQMessage<object> message, RabbitMQCommandType resultType, TResult result)
        {
            // The reply carries the incoming message's client and position tokens with the result
            // type and DTO.
            return new RabbitMQMessage<TResult>(message.Value.ClientToken, message.Value.PositionToken, resultType, result).Serialize();
        }

        /// <summary>
        /// The driver raises these handlers while a command runs. Each one stores only the latest
        /// value, so a later event overwrites an earlier one.
        /// </summary>
        private void Authorization_OnResponseFromTerminal(object sender, TerminalResponseStatus status)
        {
            _terminalLogger.Info($"Terminal: {status}");
            _lastResponse = status;
        }

        private void Authorization_OnStatusInformation(object sender, object statusInformation)
        {
            _statusInformation = statusInformation;
        }

        private void Authorization_OnReceiptRecieved(object sender, object receipt)
        {
            _receipt = receipt;
        }

        private void Authorization_OnMessageFromTerminal(object sender, TerminalMessage message)
        {
            _terminalLogger.Info($"Terminal: {message.Message}");
            _lastMessage = message.Message;
        }
    }
}

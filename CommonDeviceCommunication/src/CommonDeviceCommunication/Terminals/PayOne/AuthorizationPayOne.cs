/*
 * Drives a payment terminal through the Portalum.Zvt library; each operation connects, builds a
 * command package, exchanges it and disconnects. UstawParametryKomunikacji, reached through
 * SetConnection, must run first: it stores the address and options, creates the ReceiveHandler
 * that parses replies, and registers with the terminal. Charge, Reverse and Refund pass their
 * packages to Processing. Processing sends the package, acknowledges each reply with OdpowiedzOK,
 * and turns parsed replies into OnResponseFromTerminal, OnStatusInformation and
 * OnMessageFromTerminal events until completion, abort or 60 seconds. When a TCP connect fails,
 * Connect starts a background task that retries every five seconds, and UstawParametryKomunikacji
 * waits on that task before trying again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO.Ports;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using CommonDeviceCommunication.Helpers;
using CommonDeviceCommunication.Terminals;
using Microsoft.Extensions.Logging;
using Portalum.Zvt;
using Portalum.Zvt.Helpers;
using Portalum.Zvt.Models;
using Portalum.Zvt.Repositories;

using ZvtModels = Portalum.Zvt.Models;


namespace CommonDeviceCommunication.Terminals.PayOne
{
    public class AuthorizationPayOne : AbstractAuthorization
    {
        /// <summary>
        /// Set to the transaction id at the start of Charge, and later overwritten with the content
        /// of any ReceiptInfo reply received during Processing.
        /// </summary>
        private string DaneDoWydrukuParagonu = string.Empty;
        /// <summary>
        /// Host for TCP; a "host:port" value overrides Port in ConnectTCP. It is left unchanged
        /// when UstawParametryKomunikacji gets an empty string.
        /// </summary>
        private string AdresIp = string.Empty;
        protected int NumerRachunku;
        protected bool CzyPelnyLog;
        private string m_strOpisAutoryzacji;
        /// <summary>
        /// Used only when AdresIp has no port part. It is replaced only when
        /// UstawParametryKomunikacji gets a port above zero, which SetConnection never passes
        /// because it calls with 0.
        /// </summary>
        private int Port = 20007;
        /// <summary>
        /// Parsed to an int and written as 3 BCD bytes at the front of the Reverse, Refund,
        /// CloseDay and registration packages. A non-numeric value falls back to 0, except in
        /// CloseDay, which then returns false.
        /// </summary>
        protected string Haslo = "000";
        /// <summary>
        /// Acknowledgement written after each non-empty packet that Processing reads, and after the
        /// registration reply.
        /// </summary>
        protected byte[] OdpowiedzOK = new byte[3] { 0x80, 0x00, 0x00 };

        /// <summary>
        /// Created by InitializeReceiveHandler inside UstawParametryKomunikacji. Until then,
        /// Processing's parse call throws and is caught, so the loop runs to its 60 second limit
        /// and reports Abort.
        /// </summary>
        protected ReceiveHandler _receiveHandler;
        /// <summary>
        /// Holds the single background reconnect loop started by Connect; a new one starts only
        /// when none exists or the previous one has completed.
        /// </summary>
        private Task _reconnectTask;

        /// <summary>
        /// Passed to ReceiveHandler so that receipts parsed by the library reach
        /// AuthorizationPayOne__receiptReceived and, through it, OnReceiptRecieved.
        /// </summary>
        private event Action<ZvtModels.ReceiptInfo> _receiptReceived;

        public AuthorizationPayOne(ILogger logger, CommonDeviceCommunication.Enums.DeviceConnectionType deviceConnectionType) : base(logger, deviceConnectionType)
        {
            _receiptReceived = AuthorizationPayOne__receiptReceived;
        }

        /// <summary>
        /// Delegates with port 0, so Port keeps its current value while the parameters string is
        /// parsed for options.
        /// </summary>
        public override async Task<bool> SetConnection(string connection, string parameters)
        {
            return await UstawParametryKomunikacji(connection, 0, parameters);
        }

        /// <summary>
        /// Writes the whole buffer to the TCP stream if a TcpClient exists, otherwise to the serial
        /// port if one is set. It returns false only when the write throws, so with neither
        /// connection it still returns true.
        /// </summary>
        private bool Send(byte[] dane)
        {
            _logger.LogInformation("Wysyłamy :" + TekstDlaLogu(dane));
            try
            {
                if (ConnectionTcp != null)
                    ConnectionTcp.GetStream().Write(dane, 0, dane.Length);
                else
                    ConnectionCom?.Write(dane, 0, dane.Length);

                return true;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Błąd wysyłki");
            }
            return false;
        }

        /// <summary>
        /// Reads one packet. Over TCP it polls up to 20 times, 20 ms apart, for data, then reads a
        /// two-byte big-endian length and then that many bytes, retrying short reads up to 10
        /// times. The length header is not part of the returned array. It returns null when the
        /// header is incomplete and an empty array when reading throws.
        /// </summary>
        private byte[] Read()
        {
            byte[] dane = new byte[0];
            byte[] CalaOdpowiedz = new byte[0];
            var buffer = new byte[1024];
            int odczytane = 0;
            List<byte> wynik;
            try
            {
                if (ConnectionTcp != null)
                {
                    NetworkStream stream = ConnectionTcp.GetStream();
                    int liczadlo = 20;
                    while (liczadlo > 0 && !stream.DataAvailable)
                    {
                        liczadlo--;
                        Thread.Sleep(20);
                    }
                    buffer = new byte[2];
                    odczytane = stream.Read(buffer, 0, 2);
                    if (odczytane < 2)
                    {
                        _logger.LogError("Podczas próby odczytu nie odczytano danych " + (liczadlo > 0 ? "dane dostępne ale puste" : "dane niedostępne"));
                        return null;
                    }
                    // Big-endian length: header bytes 0x01 0x05 give 5 + 256 * 1 = 261 payload
                    // bytes.
                    liczadlo = buffer[1] + (256 * buffer[0]);
                    buffer = new byte[0];
                    CalaOdpowiedz = new byte[liczadlo];
                    odczytane = stream.Read(CalaOdpowiedz, 0, CalaOdpowiedz.Length);
                    int limit = 10;
                    int odczytaneTeraz = 0;
                    // A packet still short after ten retries is returned with only the bytes
                    // received, because odczytane limits what is taken below.
                    while (odczytane < liczadlo && limit > 0)
                    {
                        limit--;
                        Thread.Sleep(20);
                        dane = new byte[liczadlo - odczytane];
                        odczytaneTeraz = stream.Read(dane, 0, dane.Length);
                        if (odczytaneTeraz > 0)
                        {
                            Array.Copy(dane, 0, CalaOdpowiedz, odczytane, odczytaneTeraz);
                            odczytane += odczytaneTeraz;
                        }
                    }
                    // buffer now holds SumaTabel's result, and only its first odczytane bytes are
                    // taken below.
                    buffer = SumaTabel(buffer, CalaOdpowiedz, odczytane);
                }
                else if (ConnectionCom != null)
                    odczytane = ConnectionCom.Read(buffer, 0, buffer.Length);
            }
            catch (Exception ex)
            {
                _logger.LogError("Błąd podczas próby odczytu :" + ex.Message);
                // An empty array, unlike null, does not end Processing's loop; the loop reads
                // again without acknowledging.
                return new byte[0];
            }
            if (odczytane >= 0)
                wynik = new List<byte>(buffer.Take(odczytane));
            else
                wynik = null;
            _logger.LogInformation("Odebrano dane :" + TekstDlaLogu(wynik));
            return wynik.ToArray();
        }

        /// <summary>
        /// For TCP, closes the stream and client. For a serial port, sends DLE EOT while the port
        /// is open and then closes it. Errors are swallowed and both fields end up null, so the
        /// next ConnectTCP builds a fresh client.
        /// </summary>
        private void Disconnect()
        {
            if (ConnectionTcp != null)
                try
                {
                    ConnectionTcp.GetStream()?.Close();
                }
                catch { } finally
                {
                    ConnectionTcp.Close();
                    ConnectionTcp = null;
                }
            if (ConnectionCom != null)
                try
                {
                    try
                    {
                        if (ConnectionCom.IsOpen)
                            ConnectionCom.Write(new byte[2] { DLE, EOT }, 0, 2);
                    }
                    catch { }
                    ConnectionCom.Close();
                }
                catch { } finally
                {
                    ConnectionCom = null;
                }
        }

        /// <summary>
        /// Sends one command and runs the receive loop, acknowledging each non-empty packet before
        /// it is parsed. The loop ends on a null read, an Abort reply, a StatusInformation with a
        /// non-zero ErrorCode, or Completion. If time runs out first, or the send fails or anything
        /// else throws, OnResponseFromTerminal gets Abort.
        /// </summary>
        private void Processing(byte[] fullPackage)
        {
            try
            {
                if (!Send(fullPackage))
                {
                    throw new Exception("Command sending error");
                }

                // The 60 second window starts after the command is sent, and incoming packets do
                // not extend it.
                DateTime timestamp = DateTime.Now;
                bool receivingFinished = false; 
                ZvtModels.ProcessData ProcData = null;
                byte[] dane;
                while (DateTime.Now.Subtract(timestamp).TotalSeconds < 60 && !receivingFinished)
                {
                    dane = Read();
                    // A null read means the length header was incomplete, and it is treated as an
                    // abort.
                    if (dane == null)
                    {
                        _logger.LogInformation("ABORT");
                        OnResponseFromTerminal?.Invoke(this, TerminalResponseStatus.Abort);
                        receivingFinished = true;
                    }
                    if (dane != null && dane.Length > 0)
                    {
                        // The acknowledgement goes out before parsing, so it is sent even for
                        // packets that ProcessData cannot parse.
                        Send(OdpowiedzOK);
                        ProcData = null;
                        try
                        {
                            ProcData = _receiveHandler.ProcessData(dane);
                        }
                        catch (Exception ex)
                        {
                            _logger.LogError(ex, "Błąd odbioru danych " + ex.Message);
                            ProcData = null;
                        }
                        if (ProcData != null)
                        {
                            if (ProcData.State == ProcessDataState.Processed)
                            {
                                // Dispatch is by the runtime type name of the parsed response, so
                                // each case compares against a model class name.
                                switch (ProcData.Response.GetType().Name)
                                {
                                    case nameof(ZvtModels.ProcessData):
                                        OnResponseFromTerminal?.Invoke(this, TerminalResponseStatus.ProcessData);
                                        break;
                                    case nameof(ZvtModels.IntermediateStatusInformation):
                                        ZvtModels.IntermediateStatusInformation statusInformation;
                                        statusInformation = ProcData.Response as ZvtModels.IntermediateStatusInformation;
                                        _logger.LogInformation(statusInformation.ErrorMessage);
                                        OnResponseFromTerminal?.Invoke(this, TerminalResponseStatus.IntermediateStatusInformation);
                                        break;
                                    case nameof(ZvtModels.StatusInformation):
                                        ZvtModels.StatusInformation info;
                                        info = ProcData.Response as ZvtModels.StatusInformation;
                                        // This placeholder text is logged when the response cannot
                                        // be cast to StatusInformation.
                                        m_strOpisAutoryzacji = "Status information = null";

                                        if (info != null)
                                        {
                                            m_strOpisAutoryzacji = $"{info.ReceiptNumber}" +
                                                                   $";{info.AidAuthorisationAttribute}" +
                                                                    $";{info.CardType}" +
                                                                    $";{(!string.IsNullOrEmpty(info.CardNumber) ? Regex.Replace(info.CardNumber, @"(\d{4})\d+(\d{4})", "(data == null****2") : " EMPTY ")}" +
                                                                    $";{info.VuNumber}" +
                                                                    $";{info.Amount:F2}";
                                        }

                                        _logger.LogInformation(m_strOpisAutoryzacji);
                                        // A non-zero ErrorCode ends processing as Abort; the
                                        // return also skips the timeout check after the loop.
                                        if (info.ErrorCode != 0)
                                        {
                                            OnResponseFromTerminal?.Invoke(this, TerminalResponseStatus.Abort);
                                            receivingFinished = true;
                                            return;
                                        }
                                        else
                                        {
                                            // On success the status is raised twice: first as a
                                            // status code, then with the full StatusInformation
                                            // object.
                                            OnResponseFromTerminal?.Invoke(this, TerminalResponseStatus.StatusInformation);
                                            OnStatusInformation?.Invoke(this, info);
                                        }
                                        break;
                                    case nameof(ZvtModels.Abort):
                                        _logger.LogInformation("ABORT");
                                        // Passes on the terminal's error text, or "ABORT" when it
                                        // has none.
                                        OnMessageFromTerminal?.Invoke(this, new TerminalMessage(false, (ProcData.Response as ZvtModels.Abort).ErrorMessage ?? "ABORT"));
                                        OnResponseFromTerminal?.Invoke(this, TerminalResponseStatus.Abort);
                                        receivingFinished = true;
                                        return;
                                    case nameof(ZvtModels.Completion):
                                        _logger.LogInformation("Transaction finished OK");
                                        OnResponseFromTerminal?.Invoke(this, TerminalResponseStatus.Completion);
                                        // Completion ends the loop through the flag rather than a
                                        // return, so the check after the loop raises nothing more.
                                        receivingFinished = true;
                                        break;
                                    case nameof(ZvtModels.PrintTextBlock):
                                        OnResponseFromTerminal?.Invoke(this, TerminalResponseStatus.PrintTextBlock);
                                        break;
                                    case nameof(ReceiptInfo):
                                        ZvtModels.ReceiptInfo receiptInfo;
                                        receiptInfo = ProcData.Response as ZvtModels.ReceiptInfo;
                                        // Overwrites the transaction id stored by Charge with the
                                        // receipt text.
                                        DaneDoWydrukuParagonu = receiptInfo.Content;
                                        _logger.LogInformation(DaneDoWydrukuParagonu);
                                        OnResponseFromTerminal?.Invoke(this, TerminalResponseStatus.ReceiptInfo);
                                        break;
                                    default:
                                        {
                                            _logger.LogInformation("Unknown response type :" + ProcData.Response.GetType().Name);
                                            // Unrecognised response types are reported but do not
                                            // stop the loop.
                                            OnResponseFromTerminal?.Invoke(this, TerminalResponseStatus.UnknownReponse);
                                            break;
                                        }
                                }
                            }
                            else if (ProcData.State == ProcessDataState.WaitForMoreData)
                            {
                                // A partial reply only logs here; the loop keeps reading and hands
                                // the next packet to ProcessData.
                                _logger.LogInformation("Wait for more data");
                            }
                            else
                            {
                                _logger.LogInformation("Incorecct status od dataprocessing " + ProcData.State.ToString());
                            }
                        }
                    }
                }
                // Reached with the flag unset only when 60 seconds pass without a finishing reply.
                if (!receivingFinished)
                    OnResponseFromTerminal?.Invoke(this, TerminalResponseStatus.Abort);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex.Message, ex);
                _logger.LogInformation("ABORT");
                OnResponseFromTerminal?.Invoke(this, TerminalResponseStatus.Abort);
            }
        }

        /// <summary>
        /// Forwards receipts from ReceiveHandler to subscribers, with this instance as sender.
        /// </summary>
        private void AuthorizationPayOne__receiptReceived(ReceiptInfo obj)
        {
            OnReceiptRecieved?.Invoke(this, obj);
        }

        /// <summary>
        /// Accepts any client identifier, amount and id without checks.
        /// </summary>
        public override bool IsClientMeetsTheCriteria(string p_strIdentyfikatorKlienta, decimal p_rachunek, byte p_byFPLID)
        {
            return true;
        }

        public override bool IsGivesInformationAboutLimits()
        {
            return false;
        }

        /// <summary>
        /// Stores the transaction id, then, for a non-zero amount, connects, sends the 0x06 0x01
        /// package and processes the replies. The finally block disconnects on every path,
        /// including the zero-amount early return. Connection failures and other exceptions raised
        /// here are logged and rethrown.
        /// </summary>
        public override void Charge(decimal amount, string transactionId)
        {
            try
            {
                DaneDoWydrukuParagonu = transactionId;
                if (amount == 0) return;
                if (!Connect())
                {
                    throw new Exception("Connection error");
                }
                var data = new List<byte>();
                byte[] fullPackage = new byte[0];
                if (!int.TryParse(Haslo, out int terminalPassword))
                    terminalPassword = 0;

                data.Add(0x04); //P4
                data.AddRange(amount.DecimalToBcd(6)); //P6
                data.Add(0x02); //P2
                // A new ZvtClientConfig is constructed on each call, so this byte comes from a
                // fresh instance, not from any settings held by this class.
                data.Add(new ZvtClientConfig().GetAsyncCompletionInfoLimit);
                fullPackage = PackageHelper.Create(new byte[2] { 0x06, 0x01 }, data);

                Processing(fullPackage);
                return;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, ex.Message);
                throw;
            }
            finally
            {
                Disconnect();
            }
        }

        /// <summary>
        /// Builds a package of the password, tag 0x87 and paymentId as 2 BCD bytes, and sends it
        /// under command bytes 0x06 and 48 (0x30). Replies go through Processing, and finally
        /// closes the connection.
        /// </summary>
        public override void Reverse(int paymentId, decimal amount = 0)
        {
            try
            {
                if (!Connect())
                {
                    throw new Exception("Connection error");
                }
                var data = new List<byte>();
                byte[] fullPackage = new byte[0];
                if (!int.TryParse(Haslo, out int terminalPassword))
                    terminalPassword = 0;

                data.AddRange(terminalPassword.IntToBcd(3));
                data.Add(0x87);
                data.AddRange(paymentId.IntToBcd(2));
                fullPackage = PackageHelper.Create(new byte[2] { 0x06, 48 }, data);
                Processing(fullPackage);
                return;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, ex.Message);
                throw;
            }
            finally
            {
                Disconnect();
            }
        }

        /// <summary>
        /// Same flow as Reverse, but under command bytes 0x06 and 49 (0x31), carrying the password,
        /// tag 0x04 and the amount as 6 BCD bytes.
        /// </summary>
        public override void Refund(decimal amount)
        {
            try
            {
                if (!Connect())
                {
                    throw new Exception("Connection error");
                }
                var data = new List<byte>();
                byte[] fullPackage = new byte[0];
                if (!int.TryParse(Haslo, out int terminalPassword))
                    terminalPassword = 0;

                data.AddRange(terminalPassword.IntToBcd(3));
                data.Add(0x04); //Kwota
                data.AddRange(amount.DecimalToBcd(6));
                fullPackage = PackageHelper.Create(new byte[2] { 0x06, 49 }, data);

                Processing(fullPackage);

                return;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, ex.Message);
                throw;
            }
            finally
            {
                Disconnect();
            }
        }

        /// <summary>
        /// Sends the password-only 0x06 0x50 package and disconnects without reading a reply, so
        /// true means only that the write succeeded. The returned Task is already completed.
        /// </summary>
        public override Task<bool> CloseDay()
        {
            if (!int.TryParse(Haslo, out int terminalPassword) || !Connect())
                return Task.FromResult(false);
            List<byte> data = new List<byte>();
            data.AddRange(terminalPassword.IntToBcd(3));
            byte[] fullPackage = PackageHelper.Create(new byte[] { 0x06, 0x50 }, data);
            if (!Send(fullPackage))
            {
                Disconnect();
                return Task.FromResult(false);
            }
            Disconnect();
            return Task.FromResult(true);
        }

        /// <summary>
        /// Stores the address and options, prepares the reply parser, connects and registers with
        /// the terminal. It returns true when the registration reply is non-empty and its
        /// acknowledgement is written. If Connect fails, it awaits the reconnect task and calls
        /// itself again with the same arguments. Any exception yields false.
        /// </summary>
        public async Task<bool> UstawParametryKomunikacji(string adresIp, int port = 0, string dodatkowe = null, bool czyWydrukiNaWlasnejDrukarce = false)
        {
            try
            {
                if (!string.IsNullOrEmpty(adresIp))
                {
                    AdresIp = adresIp;
                }
                if (port > 0)
                    Port = port;
                // Options are key=value pairs split on '|' or newline, with case-insensitive keys;
                // a value containing "1" or "true" turns the flag on. For "print=1|fulllog=true"
                // both flags are set. A part such as "a=b=c" splits into three pieces and is
                // ignored, as are unknown keys.
                if (!string.IsNullOrEmpty(dodatkowe) && dodatkowe.Contains("="))
                {
                    var separator = new char[] { '|', '\n' };
                    foreach (var parametr in dodatkowe.Split(separator, StringSplitOptions.RemoveEmptyEntries))
                    {
                        var separator2 = new char[] { '=' };
                        string[] rozbity = parametr.Split(separator2, StringSplitOptions.RemoveEmptyEntries);
                        if (rozbity.Length == 2)
                        {
                            rozbity[1] = rozbity[1].ToLower();
                            switch (rozbity[0].ToLower())
                            {
                                case "wydruk":
                                case "print":
                                    if (rozbity[1].Contains("1") || rozbity[1].Contains("true"))
                                    {
                                        czyWydrukiNaWlasnejDrukarce = true;
                                    }
                                    else
                                        czyWydrukiNaWlasnejDrukarce = false;
                                    break;
                                case "fulllog":
                                    if (rozbity[1].Contains("1") || rozbity[1].Contains("true"))
                                        CzyPelnyLog = true;
                                    else
                                        CzyPelnyLog = false;
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
                _logger.LogInformation($"Adres IP={AdresIp} Port ={Port.ToString()}");
                // The handler is rebuilt on each call with English texts and UTF-8, replacing any
                // previous one.
                InitializeReceiveHandler(Language.English, Encoding.UTF8);
                if (Connect())
                {
                    RegistrationConfig Konfiguracja = new RegistrationConfig();
                    var data = new List<byte>();
                    int terminalPassword = 0;
                    if (!int.TryParse(Haslo, out terminalPassword))
                    {
                        terminalPassword = 0;
                    }
                    // Registration data is the password, the config byte, the value 978 as 2 BCD
                    // bytes, then tag 0x03 and the service byte.
                    data.AddRange(terminalPassword.IntToBcd(3));
                    var cfg = Konfiguracja.GetConfigByte();
                    data.Add(cfg); //Config byte
                    byte[] waluta = 978.IntToBcd(2);
                    data.AddRange(waluta);
                    data.Add(0x03); //Service Byte:
                    data.Add(Konfiguracja.GetServiceByte());

                    // With TLV support on, a fixed 8-byte block is appended after the service
                    // byte.
                    if (Konfiguracja.ActivateTlvSupport)
                    {
                        data.Add(0x06); 
                        data.Add(0x06);
                        data.Add(0x26);
                        data.Add(0x04);
                        data.Add(0x0A);
                        data.Add(0x02);
                        data.Add(0x06);
                        data.Add(0xd3);
                    }

                    var fullPackage = PackageHelper.Create(new byte[2] { 0x06, 0x00 }, data);
                    if (Send(fullPackage))
                    {
                        // Only one reply is read, and its content is not checked beyond being
                        // non-empty.
                        byte[] response = Read();
                        if (response == null || response.Length == 0)
                        {
                            return false;
                        }
                        else
                            return Send(OdpowiedzOK);
                    }
                    else
                    {
                        _logger.LogWarning("Brak komunikacji z terminalem");
                        return false;
                    }
                }
                else
                {
                    // For IP connections, a failed Connect leaves a reconnect task running;
                    // awaiting it holds this call until ConnectTCP succeeds.
                    await _reconnectTask;
                    return await UstawParametryKomunikacji(adresIp, port, dodatkowe, czyWydrukiNaWlasnejDrukarce);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Error messages are English whatever the language; intermediate status texts are German
        /// only for Language.German.
        /// </summary>
        private void InitializeReceiveHandler(Language language, Encoding encoding)
        {
            var errorMessageRepository = this.GetErrorMessageRepository();
            var intermediateStatusRepository = this.GetIntermediateStatusRepository(language);

            _receiveHandler = new ReceiveHandler(
                this._logger,
                encoding,
                errorMessageRepository,
                intermediateStatusRepository,
                receiptReceived: this._receiptReceived);
        }

        private IErrorMessageRepository GetErrorMessageRepository()
        {
            return new EnglishErrorMessageRepository();
        }

        private IIntermediateStatusRepository GetIntermediateStatusRepository(Language language)
        {
            if (language == Language.German)
            {
                return new GermanIntermediateStatusRepository();
            }

            return new EnglishIntermediateStatusRepository();
        }

        #region Niewykorzystywane
        /// <summary>
        /// Reports NotImplemented instead of performing a pre-authorization.
        /// </summary>
        public override void PreAuthorization(decimal amount, string transactionId)
        {
            OnResponseFromTerminal(this, TerminalResponseStatus.NotImplemented);
        }
        #endregion
        #region Połączenie
        public override string PobierzDaneWejsciowe()
        {
            return $"PayOne";
        }

        /// <summary>
        /// Returns a fixed text regardless of the input.
        /// </summary>
        public override string PobierzIdentyfikatorKlienta(string p_strDaneWejsciowe)
        {
            return $"PayOne";
        }

        /// <summary>
        /// Only the IP connection type attempts a connection here; any other type returns false.
        /// After a failed TCP attempt, unless a reconnect task is still running, it starts one that
        /// disconnects, waits 5 seconds and retries ConnectTCP every 5 seconds with no limit.
        /// </summary>
        public override bool Connect()
        {
            bool ConnectionResult = false;
            if (_deviceConnectionType == Enums.DeviceConnectionType.IP)
            {
                ConnectionResult = ConnectTCP();
                if (!ConnectionResult && (_reconnectTask == null || _reconnectTask.IsCompleted))
                    _reconnectTask = Task.Run(() =>
                    {
                        Disconnect();
                        ConnectionTcp?.Dispose();
                        ConnectionTcp = null;
                        Thread.Sleep(5000);
                        while (!ConnectTCP())
                        {
                            Thread.Sleep(5000);
                        }
                    });
            }
            if (!ConnectionResult)
            {
                _logger.LogWarning($"Nie udało się połączyć się z urządzeniem");
                return false;
            }
            return true;
        }

        private bool ConnectTCP()
        {
            // Clears RecentlyReceivedMessages on each attempt, even when an existing connection is
            // reused.
            RecentlyReceivedMessages.Clear();
            // A non-positive Port throws before the try block, so the exception reaches the caller
            // instead of returning false.
            if (Port <= 0)
            {
                _logger.LogInformation("Nie podano portu");
                throw new Exception("Port not setted");
            }
            try
            {
                if (!string.IsNullOrEmpty(AdresIp))
                {
                    // An already connected client is reused; otherwise any old client is closed
                    // and replaced.
                    if (ConnectionTcp != null && ConnectionTcp.Connected)
                        return true;
                    ConnectionTcp?.Close();
                    ConnectionTcp = new TcpClient();
                    ConnectionTcp.SendTimeout = 10000;
                    ConnectionTcp.ReceiveTimeout = 10000;
                    // A "host:port" address overrides Port, so "terminal:20008" connects to host
                    // terminal on port 20008, while an address without a colon uses Port. A
                    // non-numeric port part makes int.Parse throw, which is caught and returns
                    // false.
                    ConnectionTcp.Connect(AdresIp.Split(':')[0], AdresIp.Contains(':') ? int.Parse(AdresIp.Split(':')[1]) : Port);
                    return true;
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"Nie udało się połączyć z serwerem - {ex.Message}");
                return false;
            }
            // Reached when AdresIp is empty, so no connection is attempted.
            return false;
        }

        /// <summary>
        /// Raises Closed, then loops until Connect succeeds, resetting the client and waiting 5
        /// seconds between tries; this blocks the calling thread.
        /// </summary>
        private void ConnectionTcp_Disconnected()
        {
            ConnectionStateChanged?.Invoke(this, ConnectionState.Closed);
            while (!Connect())
            {
                Disconnect();
                ConnectionTcp?.Dispose();
                ConnectionTcp = null;
                Thread.Sleep(5000);
            }
        }

        private void ConnectionTcp_Connected()
        {
            ConnectionStateChanged?.Invoke(this, ConnectionState.Open);
        }
        #endregion
    }
}

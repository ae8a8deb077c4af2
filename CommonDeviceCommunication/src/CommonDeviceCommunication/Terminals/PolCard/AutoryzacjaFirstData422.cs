/*
 * Drives a card payment terminal over TCP or a serial port: it frames pipe-separated text
 * commands, reads replies, unpacks their hex tag payloads and turns results into RozkazDF print
 * orders and events. SetConnection stores the address and options and only probes the link. Each
 * operation (Charge, PreAuthorization, Reverse, Refund, CloseDay) connects again; the payment ones
 * send a hello, then their command, then block in OdczytTransakcji until a final status, a timeout
 * or a dropped link. Whether ConnectionTcp or ConnectionCom is non-null decides the path in
 * UtworzKomende, Send and TryRead, so Connect must precede them and Rozlacz closes every
 * operation.
 */
using CommonDeviceCommunication.Enums;
using CommonDeviceCommunication.DrukarkaFiskalna;
using CommonDeviceCommunication.Narzedzia;
using Narzedzia;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace CommonDeviceCommunication.Terminals.PolCard
{
    /// <summary>
    /// One instance holds one terminal link plus per-transaction state (_amount, NumerRachunku,
    /// _otrzymaneKomunikaty, _tID). Operations run synchronously on the caller's thread and share
    /// these fields, so two operations on the same instance must not overlap.
    /// </summary>
    public class AutoryzacjaFirstData422 : AbstractAuthorization
    {
        #region Private Fields

        /// <summary>
        /// Set only by the "wersja3" option. When true, and the old hello is not selected,
        /// WyslijHello sends a second hello after a status-0 reply and parses the tags in that
        /// answer.
        /// </summary>
        private bool _czyPytamyWersja3;
        /// <summary>
        /// Written immediately before and after the command text in every frame UtworzKomende
        /// builds, on both the TCP and the serial path.
        /// </summary>
        private const byte separator = 124;
        /// <summary>
        /// Sent as the operator field of every transaction command. GenerateReceipt also runs it
        /// through int.Parse for OPRID, so it must hold digits; the default is "0".
        /// </summary>
        public string _userId;
        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Only stores the operator id. Address, port and options stay unset until SetConnection
        /// runs.
        /// </summary>
        public AutoryzacjaFirstData422(ILogger logger, DeviceConnectionType deviceConnectionType, string userId = "0") : base(logger, deviceConnectionType)
        {
            _userId = userId;
        }

        #endregion Public Constructors

        #region Public Methods
        /// <summary>
        /// Walks the text one character at a time and tries each _tags key at the current position;
        /// the first key in list order that matches wins. After the key comes a hex length: 2
        /// digits for marker 1, 4 for marker 2. The length counts bytes, so the value spans
        /// length*2 characters. Example: "9A03240115" gives key 9A, length 03, value "240115".
        /// Marker-2 values go through PrzekodujBajtyTekstemNaTekst, while marker-1 values stay as
        /// hex text. Repeated keys are all kept, in order. Null or empty input returns an empty
        /// list.
        /// </summary>
        protected List<System.Collections.Generic.KeyValuePair<string, string>> PodzielNaTagiPlatnosc(string text)
        {
            List<System.Collections.Generic.KeyValuePair<string, string>> platnoscTags = new List<System.Collections.Generic.KeyValuePair<string, string>>();
            if (string.IsNullOrEmpty(text)) return platnoscTags;
            
            for (int pos = 0; pos < text.Length; pos++)
            {
                // KeyValuePair is a struct, so FirstOrDefault returns a pair with a null Key when
                // nothing matches; the check below relies on that. CompareOrdinal only returns 0
                // if the whole key fits in the text remaining from pos.
                var tag = _tags.FirstOrDefault(t => string.CompareOrdinal(text, pos, t.Key, 0, t.Key.Length) == 0);
                if (tag.Key != null)
                {
                    int startPos = pos + tag.Key.Length;
                    // Makes sure the length field fits before it is read. If it does not, the loop
                    // moves one character on and may match a key inside the rest of the text.
                    if (startPos + (tag.Value == 1 ? 2 : 4) <= text.Length)
                    {
                        int length = -1;
                        if (tag.Value == 1)
                        {
                            // An unparsable length does not end the scan; the loop simply moves on
                            // to the next character.
                            if (!int.TryParse(text.Substring(startPos, 2), System.Globalization.NumberStyles.HexNumber, null, out length)) continue;
                            startPos += 2;
                        }
                        else
                        {
                            if (!int.TryParse(text.Substring(startPos, 4), System.Globalization.NumberStyles.HexNumber, null, out length)) continue;
                            startPos += 4;
                        }
                        
                        // A zero length, or a value that would run past the end of the text, is
                        // dropped without an entry, and scanning resumes at the next character.
                        if (length > 0 && startPos + (length * 2) <= text.Length)
                        {
                            // Example for marker 2: "1A080003414243" reads length 0003, so the six
                            // characters "414243" are handed to PrzekodujBajtyTekstemNaTekst.
                            string info = tag.Value == 1 ? text.Substring(startPos, length * 2) : PrzekodujBajtyTekstemNaTekst(text.Substring(startPos, length * 2));
                            if (_czyPelnyLog) _logger.LogInformation("Odczytano " + tag.Key + " = " + info);
                            platnoscTags.Add(new System.Collections.Generic.KeyValuePair<string, string>(tag.Key, info));
                            
                            // Places pos on the last character of the value, so the loop's pos++
                            // lands on the first character of the next tag.
                            pos = startPos + (length * 2) - 1;
                        }
                    }
                }
            }
            return platnoscTags;
        }

        /// <summary>
        /// Tells callers that CloseDay is implemented for this terminal.
        /// </summary>
        public override bool CzyMaKoniecZmiany => true;

        public override void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// Applies the address for the configured connection type, parses the options, logs the
        /// result, then connects and disconnects at once as a probe. It returns whether that probe
        /// worked, and any exception becomes false. For IP, a failed probe may leave Connect's
        /// background reconnect task running after this method returns.
        /// </summary>
        public override async Task<bool> SetConnection(string connection, string parameters)
        {
            try
            {
                if (_deviceConnectionType == DeviceConnectionType.IP)
                {
                    UstawParametryKomunikacjiTCP(connection);
                }
                else if (_deviceConnectionType == DeviceConnectionType.COMPORT)
                {
                    UstawParametryKomunikacjiCom(connection);
                }
                else
                {
                    _logger.LogInformation("Nieznany typ połączenia");
                }

                // Options are parsed only when present, so fields not mentioned in the parameters
                // keep their defaults or the values from an earlier call.
                if (!string.IsNullOrEmpty(parameters))
                {
                    UstawParametryKomunikacjiDodaktowe(parameters);
                }

                _logger.LogInformation("connection=" + connection + " Port COM= MID=" + _mID + " Sposób traktowania BLIK=" + SposobTraktowaniaPytaniaOBlika.ToString());
                _logger.LogInformation("Ilosć kopii=" + _iloscKopiiSTD.ToString() + " CzyPytamyWersja3=" + (_czyPytamyWersja3 ? "T" : "N") + " CzyWydrukiNaWlasnejDrukarce=" + (CzyWydrukiNaWlasnejDrukarce ? "T" : "N"));
                _logger.LogInformation("Stary hello=" + (_czyStaryHello ? "T" : "N") + " Cashback=" + (_czyCashback ? "T" : "N") + " Czy podpis=" + (CzyMozliwyPodpis ? "T" : "N"));

                // The probe connection is closed at once. Every later operation opens its own
                // connection through Connect and closes it through Rozlacz.
                var polaczono = Connect();
                Rozlacz();
                return polaczono;
            }
            catch (Exception e)
            {
                _logger.LogError(e, "SetConnection");
                return false;
            }
        }

        public override bool IsGivesInformationAboutLimits()
        {
            return false;
        }

        /// <summary>
        /// Returns the same fixed text whatever the state, and PobierzIdentyfikatorKlienta below
        /// ignores its argument and returns that text too.
        /// </summary>
        public override string PobierzDaneWejsciowe()
        {
            return "FirstData422";
        }

        public override string PobierzIdentyfikatorKlienta(string p_strDaneWejsciowe)
        {
            return "FirstData422";
        }

        /// <summary>
        /// Every client and amount passes; this terminal applies no client criteria.
        /// </summary>
        public override bool IsClientMeetsTheCriteria(string p_strIdentyfikatorKlienta, decimal p_rachunek, byte p_byFPLID)
        {
            return true;
        }
        #endregion Public Methods

        #region Private Methods

        #region Private Fields
        /// <summary>
        /// Defaults to true and is set by the "podpis" option. Within this code it only shows up in
        /// the SetConnection log.
        /// </summary>
        public bool CzyMozliwyPodpis = true;
        /// <summary>
        /// The "blik" option parser sets this value to 1 when the input is not a byte or is outside
        /// 1–2.
        /// </summary>
        public byte SposobTraktowaniaPytaniaOBlika = 1; //1 -domyślnie, 2 - niech ktoś wyrazi zgodę, reszta pyta zawsze
        private readonly List<string> _usedTags = new List<string>() { "1A04", "1A05", "1A07", "1A08", "9F02", "4F", "1A1F", "9F26", "1B08" };

        /// <summary>
        /// Maps each recognised tag name to its length-field width: 1 means a two-hex-digit length
        /// with the value kept as hex text, and 2 means a four-hex-digit length with the value
        /// decoded. PodzielNaTagiPlatnosc takes the first key that matches, so the order of entries
        /// matters if one key could be a prefix of another.
        /// </summary>
        private readonly List<System.Collections.Generic.KeyValuePair<string, int>> _tags = new List<System.Collections.Generic.KeyValuePair<string, int>>
        {
            new System.Collections.Generic.KeyValuePair<string, int>("9F21", 1),
            new System.Collections.Generic.KeyValuePair<string, int>("9A", 1),
            new System.Collections.Generic.KeyValuePair<string, int>("1A04", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1A05", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("5F34", 1),
            new System.Collections.Generic.KeyValuePair<string, int>("1A07", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1A08", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1B19", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("9F03", 1),
            new System.Collections.Generic.KeyValuePair<string, int>("1A1B", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1A0A", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1A0B", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1A0C", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("4F", 1),
            new System.Collections.Generic.KeyValuePair<string, int>("9F26", 1),
            new System.Collections.Generic.KeyValuePair<string, int>("9F12", 1),
            new System.Collections.Generic.KeyValuePair<string, int>("50", 1),
            new System.Collections.Generic.KeyValuePair<string, int>("9F02", 1),
            new System.Collections.Generic.KeyValuePair<string, int>("8A", 1),
            new System.Collections.Generic.KeyValuePair<string, int>("9C", 1),
            new System.Collections.Generic.KeyValuePair<string, int>("1A06", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1A0D", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1A0E", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1A0F", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1A10", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1A11", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1A12", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1A13", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1A14", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("9F36", 1),
            new System.Collections.Generic.KeyValuePair<string, int>("1A15", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1A16", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1A17", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1A18", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1A19", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1A1A", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1A1C", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1A1D", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1A1E", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1A1F", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1A20", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("84", 1),
            new System.Collections.Generic.KeyValuePair<string, int>("1B01", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1B02", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1B03", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1B04", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1B08", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("9F27", 1),
            new System.Collections.Generic.KeyValuePair<string, int>("1B05", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1B06", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1B07", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1B09", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1B10", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1B11", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1B12", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1B1A", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1B1B", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1B1F", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1B20", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1C04", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1C05", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1C06", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1C07", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1C1A", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1C10", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1C11", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1C12", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1C19", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1B1C", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1C08", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1C09", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1C23", 2),
            new System.Collections.Generic.KeyValuePair<string, int>("1C2C", 2),

        };

        /// <summary>
        /// Controls the per-tag "Odczytano" log lines in PodzielNaTagiPlatnosc. Defaults to on; the
        /// "fulllog" option can turn it off.
        /// </summary>
        private bool _czyPelnyLog = true;
        /// <summary>
        /// Holds either "host" or "host:port". ConnectTCP splits it at ':' and uses the part after
        /// the colon as the port when there is one.
        /// </summary>
        private string _adresIp;
        /// <summary>
        /// Used only when _adresIp contains no colon.
        /// </summary>
        private int _tcpPort = 8282;
        /// <summary>
        /// Taken from the digits after "COM" in the connection string. It stays 0 if those digits
        /// are missing.
        /// </summary>
        private int _comPort;
        /// <summary>
        /// Number of receipt copies. The value 3 is special: GenerateReceipt asks the cashier a
        /// question instead of setting the count.
        /// </summary>
        private int _iloscKopiiSTD = 1;
        private bool _czyCashback;
        private bool _czyStaryHello;
        /// <summary>
        /// Empty until the first hello reply supplies a third field. After that it is never
        /// replaced for the life of this instance.
        /// </summary>
        private string _tID = string.Empty;
        private string _mID = string.Empty;
        /// <summary>
        /// The amount in minor units, zero-padded to 12 digits, as inserted into the transaction
        /// command.
        /// </summary>
        private string _amount = string.Empty;
        /// <summary>
        /// Set by Charge and copied onto the receipt order by GenerateReceipt.
        /// </summary>
        protected string NumerRachunku;
        /// <summary>
        /// Display texts already received during the current operation, used to drop repeats. Each
        /// transaction method clears it before it starts.
        /// </summary>
        private readonly List<string> _otrzymaneKomunikaty = new List<string>();
        /// <summary>
        /// The background reconnect loop started by Connect. A new one is started only when none
        /// exists or the last one has finished, so at most one runs at a time.
        /// </summary>
        private Task _ponowneLaczenie;



        #endregion Private Fields

        //tpe - wynik autoryzacji :
        /*
        Status transakcji

            0 - ok, jest potwierdzenie
            1000 - odmowa
            4400 - Nie znaleziono oryginalnej
            4401 - Transakcja oryginalna zaakceptowana
            4402 - Transakcja oryginalna nie zaakceptowana
            4403 - Niezgodność transakcji oryginalnej ze stornowaną
            4404 - Nastąpił błąd podczas realizowania transakcji w porcie szeregowym
            4405 - Nieprawidłowa odpowiedź przychodząca. W przypadku pracy online – nastąpił błąd podczas przesyłania żądania autoryzacji.
            4406 - Nie udało się nawiązać połączenia. W przypadku autoryzacji online – nie udało się nawiązać połączenia z wyznaczonym do obsługi karty centrum autoryzacyjnym.
            4407 - Terminal nie był w stanie wykonać transakcji kartą (np. podczas przesyłania żądania autoryzacji terminal wykrył błędny Aid)
            9999 - oczekiwanie na informacje kasjera
        */





        #region Konfiguracja połączenia

        private bool UstawParametryKomunikacjiTCP(string adres, string dodatkowe = null, bool CzyWydrukiNaWlasnejDrukarce = false)
        {
            // Only stores the address. Nothing is validated here, so a bad host or port only fails
            // later in ConnectTCP.
            try
            {
                _adresIp = adres;
                return true;
            }
            catch (Exception e)
            {
                _logger.LogError(e.Message);
                return false;
            }
        }

        /// <summary>
        /// Pulls the first run of digits after "COM". For example "COM12" gives 12. A string
        /// without that pattern returns false and leaves _comPort unchanged.
        /// </summary>
        private bool UstawParametryKomunikacjiCom(string comSettings, string dodatkowe = null, bool CzyWydrukiNaWlasnejDrukarce = false)
        {
            try
            {
                string pattern = @"COM(\d+)";
                Match match = Regex.Match(comSettings, pattern);

                if (match.Success)
                {
                    string numericPart = match.Groups[1].Value;
                    _comPort = int.Parse(numericPart);
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                _logger.LogError(e.Message);
                return false;
            }
        }

        //parametry
        private void UstawParametryKomunikacjiDodaktowe(string parameters)
        {
            // Entries are separated by '|' or newlines and take the form key=value. Keys are
            // compared case-insensitively, and values are lowercased first, which includes the
            // MID. Unknown keys are ignored. Example: "podpis=0|kopie=2|mid=ABC" sets
            // CzyMozliwyPodpis false, _iloscKopiiSTD 2 and _mID "abc".
            if (!string.IsNullOrEmpty(parameters) && parameters.Contains("="))
            {
                var parametry = parameters.Split(new char[] { '|', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                if (parametry != null)
                {
                    foreach (string parametr in parametry)
                    {
                        // RemoveEmptyEntries lets "a==b" through as two parts. Any entry that does
                        // not yield exactly two non-empty parts, such as "x=1=2" or "x=", is
                        // skipped.
                        var elemPara = parametr.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);

                        if (elemPara.Length == 2)
                        {
                            elemPara[1] = elemPara[1].ToLower();

                            switch (elemPara[0].ToLower())
                            {
                                case "podpis":
                                    // A flag counts as on if the value contains "1" or "true"
                                    // anywhere, so "10" is on and "yes" is off. The same test is
                                    // used for every boolean option below.
                                    if (elemPara[1].Contains("1") || elemPara[1].Contains("true")) { CzyMozliwyPodpis = true; }
                                    else { CzyMozliwyPodpis = false; }
                                    break;
                                case "cashback":
                                    // This option and "oldhello" below can only switch their flag
                                    // on. A false value leaves an earlier true in place.
                                    if (elemPara[1].Contains("1") || elemPara[1].Contains("true")) { _czyCashback = true; }
                                    break;
                                case "oldhello":
                                    if (elemPara[1].Contains("1") || elemPara[1].Contains("true")) { _czyStaryHello = true; }
                                    break;
                                case "wydruk":
                                case "print":
                                    if (elemPara[1].Contains("1") || elemPara[1].Contains("true")) { CzyWydrukiNaWlasnejDrukarce = true; }
                                    else { CzyWydrukiNaWlasnejDrukarce = false; }
                                    break;
                                case "mid":
                                    _mID = elemPara[1].Trim();
                                    break;
                                case "wersja3":
                                    if (elemPara[1].Contains("1") || elemPara[1].Contains("true")) { _czyPytamyWersja3 = true; }
                                    else { _czyPytamyWersja3 = false; }
                                    break;
                                case "kopie":
                                    // Any integer is accepted as given, including 0 or a negative
                                    // number. Only text that does not parse falls back to 3, the
                                    // value that makes GenerateReceipt ask the cashier.
                                    if (!int.TryParse(elemPara[1].Trim(), out _iloscKopiiSTD))
                                    {
                                        _iloscKopiiSTD = 3; //zapytaj drukuj sprzedawca i kupujący
                                    }
                                    break;
                                case "blik":
                                    // Example: "blik=7" parses but is out of range and becomes 1,
                                    // and "blik=x" fails to parse and also becomes 1.
                                    if (!byte.TryParse(elemPara[1],out SposobTraktowaniaPytaniaOBlika))
                                    {
                                        SposobTraktowaniaPytaniaOBlika = 1;
                                    }
                                    if (SposobTraktowaniaPytaniaOBlika > 2 || SposobTraktowaniaPytaniaOBlika < 1) SposobTraktowaniaPytaniaOBlika = 1;
                                    break;
                                case "fulllog":
                                    if (elemPara[1].Contains("1") || elemPara[1].Contains("true")) { _czyPelnyLog = true; } else { _czyPelnyLog = false; }
                                    break;
                            }
                        }
                    }
                }
            }
        }

        #endregion Konfiguracja połączenia

        #region Metody generujące ciągi

        /// <summary>
        /// Encodes the UTF-8 bytes of the input as two uppercase hex digits each. For example "Ab"
        /// becomes "4162". Null or empty input gives "".
        /// </summary>
        private string StringToHex(string input)
        {
            if (string.IsNullOrEmpty(input)) return "";
            string hex = "";
            byte[] bajty = System.Text.Encoding.UTF8.GetBytes(input);

            foreach (byte bajt in bajty)
            {
                hex += bajt.ToString("X2");
            }
            return hex;
        }

        /// <summary>
        /// Prefixes the hex text with input.Length as four hex digits, so the prefix counts
        /// characters. Example: "1" becomes "0001" + "31" = "000131". Empty input gives an empty
        /// string, so that tag then has no length field at all.
        /// </summary>
        private string UtworzTag(string input)
        {
            if (string.IsNullOrEmpty(input)) return string.Empty;
            return input.Length.ToString("X4") + StringToHex(input);
        }

        /// <summary>
        /// Returns 0 for an empty frame or one that does not start with STX. Otherwise it XORs
        /// every byte after the leading STX up to and including the first ETX, skipping STX bytes.
        /// Example: STX, 0x41, 0x42, ETX gives 0x41 ^ 0x42 ^ ETX. OdczytTransakcji uses the same
        /// routine to check incoming serial frames.
        /// </summary>
        private byte ObliczLrc(byte[] ramka)
        {
            if (ramka.Length == 0) return 0;
            if (ramka[0] != STX) return 0;
            byte sum = 0;

            foreach (byte bajt in ramka)
            {
                if (bajt == STX) { continue; }
                sum ^= bajt;
                if (bajt == ETX) { break; }
            }
            return sum;
        }

        /// <summary>
        /// The framing depends on whether ConnectionTcp is non-null at the moment this runs, so
        /// Connect must come first. The TCP form is a two-byte length (text length + 2 for the
        /// separators), separator, UTF-8 text, separator. The serial form is STX, separator, text,
        /// separator, ETX and a checksum byte. Example: "2841011|0" has 9 characters, so the TCP
        /// length field carries 11.
        /// </summary>
        private byte[] UtworzKomende(string Komenda)
        {
            List<byte> bajty = new List<byte>();

            if (ConnectionTcp != null)
            {
                byte[] dlugosc = (Komenda.Length + 2).ZamienNaBajty(2);
                bajty.AddRange(dlugosc);
                bajty.Add(separator);
                bajty.AddRange(System.Text.Encoding.UTF8.GetBytes(Komenda));
                bajty.Add(separator);
            }
            else
            {
                bajty.Add(STX);
                bajty.Add(separator);
                bajty.AddRange(System.Text.Encoding.UTF8.GetBytes(Komenda));
                bajty.Add(separator);
                bajty.Add(ETX);
                byte lrc = ObliczLrc(bajty.ToArray());
                bajty.Add(lrc);
            }
            return bajty.ToArray();
        }

        #endregion Metody generujące ciągi

        #region Łączenie i send/read



        /// <summary>
        /// Clears RecentlyReceivedMessages on every call, and throws if the port is not positive. A
        /// client that is still connected is reused. Otherwise any old client is closed and a new
        /// one is opened with 10-second send and receive timeouts. An empty address or a failed
        /// connect returns false instead of throwing.
        /// </summary>
        private bool ConnectTCP()
        {
            RecentlyReceivedMessages.Clear();
            if (_tcpPort <= 0)
            {
                _logger.LogInformation("Nie podano portu");
                throw new Exception("Port not setted");
            }

            try
            {
                if (!string.IsNullOrEmpty(_adresIp))
                {
                    if (ConnectionTcp != null && ConnectionTcp.Connected) return true;

                    ConnectionTcp?.Close();
                    ConnectionTcp = new TcpClient();
                    ConnectionTcp.SendTimeout = 10000;
                    ConnectionTcp.ReceiveTimeout = 10000;
                    // Example: "terminal:9000" connects to host "terminal" on port 9000, while
                    // plain "terminal" uses _tcpPort.
                    ConnectionTcp.Connect(_adresIp.Split(':')[0], _adresIp.Contains(':') ? int.Parse(_adresIp.Split(':')[1]) : _tcpPort);
                    return true;
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Nie udało się połączyć z serwerem - " + e.Message);
                return false;
            }
            return false;
        }
        private void ConnectionTcp_Disconnected()
        {
            ConnectionStateChanged?.Invoke(this, System.Data.ConnectionState.Closed);
            while (!Connect())
            {
                Rozlacz();
                ConnectionTcp?.Dispose();
                ConnectionTcp = null;
                Thread.Sleep(5000);
            }
        }

        private void ConnectionTcp_Connected()
        {
            ConnectionStateChanged?.Invoke(this, System.Data.ConnectionState.Open);
        }

        /// <summary>
        /// Reuses a port that is already open. Otherwise it opens "COM" + _comPort at 19200 baud
        /// with 10-second timeouts. Unlike ConnectTCP, a failure is rethrown as an exception
        /// instead of returning false.
        /// </summary>
        private bool ConnectCOM()
        {
            if (ConnectionCom != null && ConnectionCom.IsOpen) return true;
            try
            {
                ConnectionCom = new SerialPort("COM" + _comPort, 19200)
                {
                    WriteTimeout = 10000,
                    ReadTimeout = 10000
                };

                ConnectionCom.Close();
                ConnectionCom.Open();
                return (ConnectionCom != null) && ConnectionCom.IsOpen;
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Nie udało się połączyć z RS - " + e.Message);
                throw new Exception("Nie udało się połączyć z RS - " + e.Message);
            }
        }

        /// <summary>
        /// Returns the result of the TCP or serial connect; any other connection type gives false.
        /// On a failed IP connect it also starts, unless one is already running, a background loop
        /// that drops the link and retries ConnectTCP every 5 seconds until it succeeds. The caller
        /// still gets false at once, and that loop writes to the same ConnectionTcp field as the
        /// foreground code.
        /// </summary>
        public override bool Connect()
        {
            var polaczono = false;
            if (_deviceConnectionType == DeviceConnectionType.IP)
            {
                polaczono = ConnectTCP();
                if (!polaczono && (_ponowneLaczenie == null || _ponowneLaczenie.IsCompleted)) _ponowneLaczenie = Task.Run(() =>
                 {
                     Rozlacz();
                     ConnectionTcp?.Dispose();
                     while (!ConnectTCP())
                     {
                         ConnectionTcp = null;
                         Thread.Sleep(5000);
                     }
                 });
            }
            else if (_deviceConnectionType == DeviceConnectionType.COMPORT)
            {
                polaczono = ConnectCOM();
            }

            if (!polaczono)
            {
                _logger.LogWarning("Nie udało się połączyć się z urządzeniem");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Closes the TCP stream and client, and for serial sends DLE, EOT before closing the port.
        /// Every error is swallowed. Both fields end up null, which is what makes UtworzKomende,
        /// Send and TryRead see no connection afterwards.
        /// </summary>
        private void Rozlacz()
        {
            if (ConnectionTcp != null)
            {
                try
                {
                    ConnectionTcp.GetStream()?.Close();
                }
                catch
                {
                }
                finally
                {
                    ConnectionTcp.Close();
                    ConnectionTcp = null;
                }
            }

            if (ConnectionCom != null)
            {
                try
                {
                    try
                    {
                        if (ConnectionCom.IsOpen)
                        {
                            ConnectionCom.Write(new byte[] { DLE, EOT }, 0, 2);
                        }
                    }
                    catch
                    {
                    }

                    ConnectionCom.Close();
                }
                catch
                {
                }
                finally
                {
                    ConnectionCom = null;
                }
            }
        }
        /// <summary>
        /// Writes to the TCP stream when a client exists, otherwise to the serial port. With
        /// neither present nothing is written and no error is raised. Write errors are logged and
        /// rethrown.
        /// </summary>
        private void Send(Byte[] dane)
        {
            _logger.LogInformation("Wysyłamy :" + TekstDlaLogu(dane));
            try
            {
                if (ConnectionTcp != null)
                {
                    ConnectionTcp.GetStream().Write(dane, 0, dane.Length);
                }
                else
                {
                    ConnectionCom?.Write(dane, 0, dane.Length);
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Błąd wysyłki danych. Szczegóły :" + e.Message);
                throw e;
            }
        }

        /// <summary>
        /// Over TCP it first polls DataAvailable up to 20 times, 20 ms apart, then does a blocking
        /// read of a two-byte length header bounded by ReceiveTimeout, then the body. Only the body
        /// is returned, without the header. Over serial it does one read of up to 1024 bytes and
        /// returns them with their framing. It returns null for a short header and an empty array
        /// after any exception, and OdczytTransakcji treats those two cases differently.
        /// </summary>
        private byte[] TryRead()
        {
            byte[] odczytywanie = new byte[1024];
            byte[] pakiet = new byte[0];
            int odczytano = 0;

            try
            {

                if (ConnectionTcp != null)
                {
                    //Sprawdzaj czy coś nie wpłynęło
                    int proba = 20;
                    while (proba > 0 && !ConnectionTcp.GetStream().DataAvailable)
                    {
                        proba--;
                        System.Threading.Thread.Sleep(20);
                    }

                    odczytywanie = new byte[2];
                    odczytano = ConnectionTcp.GetStream().Read(odczytywanie, 0, 2);
                    if (odczytano < 2)
                    {
                        _logger.LogError("Podczas próby odczytu nie odczytano danych " + (proba > 0 ? "dane dostępne ale puste" : "dane niedostępne"));
                        return null;
                    }
                    // The header is big-endian: bytes 0x01, 0x2C give 44 + 256 * 1 = 300. The
                    // variable proba is reused here to hold the body length.
                    proba = odczytywanie[1] + 256 * odczytywanie[0];
                    odczytywanie = new byte[0];
                    pakiet = new byte[proba];
                    odczytano = ConnectionTcp.GetStream().Read(pakiet, 0, pakiet.Length);

                    // A body that arrives in pieces gets up to 10 more reads, 20 ms apart.
                    // Whatever has arrived by then is returned, even if it is shorter than the
                    // header said.
                    int proby = 10;
                    int odczytaneTeraz = 0;
                    while (odczytano < proba && proby > 0)
                    {
                        proby--;
                        System.Threading.Thread.Sleep(20);
                        var reszta = new byte[proba - odczytano];
                        odczytaneTeraz = ConnectionTcp.GetStream().Read(reszta, 0, reszta.Length);
                        if (odczytaneTeraz > 0)
                        {
                            Array.Copy(reszta, 0, pakiet, odczytano, odczytaneTeraz);
                            odczytano += odczytaneTeraz;
                        }
                    }
                    // The body goes through SumaTabel together with the count actually read, and
                    // below only that many bytes are kept.
                    odczytywanie = SumaTabel(odczytywanie, pakiet, odczytano);

                }
                else if (ConnectionCom != null)
                {
                    odczytano = ConnectionCom.Read(odczytywanie, 0, odczytywanie.Length);

                }
            }

            catch (Exception e)
            {
                _logger.LogError("Błąd podczas próby odczytu :" + e.Message);
                return new byte[0] { };
            }

            List<byte> wynik = null;

            if (odczytano >= 0)
            {
                wynik = new List<byte>(odczytywanie.Take(odczytano));
            }
            _logger.LogInformation("Odebrano dane :" + TekstDlaLogu(wynik));
            return wynik.ToArray();
        }

        #endregion Łączenie i send/read



        #region Generate Tags And Receipt
        /// <summary>
        /// Returns null when there are no tags, meaning nothing to print. Otherwise it fills
        /// RozkazDlaDrukarkiFiskalnej and returns that same object. m_strAuthorizatioDescription is
        /// built from tags 1B01, 1A08 and 1A04 and the TID. Example: 1B01 "17", 1A08 "A1B2", 1A04
        /// "SHOP" and TID "T1" give "17A1B2;SHOP;T1".
        /// </summary>
        private RozkazDF GenerateReceipt(int status, bool Wycofanie, bool CzyUniewaznienie, Dictionary<string, string> SplitedOnTags)
        {

            if (SplitedOnTags.Count == 0)
            {
                _logger.LogInformation("Brak konieczności wydruku potwierdzenia");
                return null;
            }
            m_strAuthorizatioDescription = string.Empty;
            m_strAuthorizatioDescription = SplitedOnTags.GetValueOrDefault("1B01");

            if (SplitedOnTags.TryGetValue("1A08", out string? kodAutoryzacji))
            {
                m_strAuthorizatioDescription += kodAutoryzacji + ";";
            }
            if (SplitedOnTags.TryGetValue("1A04", out string? nazwaAkceptanta))
            {
                m_strAuthorizatioDescription += nazwaAkceptanta + ";";
            }
            m_strAuthorizatioDescription += _tID;


            RozkazDlaDrukarkiFiskalnej = new RozkazDF(EnumRodzajOperacji.WydrukPotwierdzeniaKartyKredytowej);

            // Any status other than 0, including 9999, marks the printout as a refusal.
            if (status == 0)
            {
                RozkazDlaDrukarkiFiskalnej.CzyOdmowa = false;
            }
            else
            {
                RozkazDlaDrukarkiFiskalnej.CzyOdmowa = true; ;
            }

            // The invalidation flag is only taken from the caller when Wycofanie is true; CzyZwrot
            // simply mirrors Wycofanie.
            if (Wycofanie)
            {
                RozkazDlaDrukarkiFiskalnej.CzyUniewaznienie = CzyUniewaznienie;
            }
            else
            {
                RozkazDlaDrukarkiFiskalnej.CzyUniewaznienie = false;
            }

            RozkazDlaDrukarkiFiskalnej.CzyZwrot = Wycofanie;

            RozkazDlaDrukarkiFiskalnej.TID = _tID;
            RozkazDlaDrukarkiFiskalnej.MID = _mID;
            RozkazDlaDrukarkiFiskalnej.NumerRachunku = NumerRachunku;
            // int.Parse throws on a non-numeric _userId, so a bad operator id stops receipt
            // generation here.
            RozkazDlaDrukarkiFiskalnej.OPRID = int.Parse(_userId);
            RozkazDlaDrukarkiFiskalnej.IloscKopii = 1;

            // The Count check always passes at this point because empty input already returned. So
            // only status 9999 skips the tag-derived fields.
            if (status != 9999
                && (SplitedOnTags.Count > 0
                ))
            {
                RozkazDlaDrukarkiFiskalnej.DCC_Klauzula = SplitedOnTags.GetValueOrDefault("1A15");
                RozkazDlaDrukarkiFiskalnej.DCC_Narzut = SplitedOnTags.GetValueOrDefault("1B05");
                RozkazDlaDrukarkiFiskalnej.DCC_Kurs = SplitedOnTags.GetValueOrDefault("1A0A");
                RozkazDlaDrukarkiFiskalnej.ATC = SplitedOnTags.GetValueOrDefault("9F36");

                RozkazDlaDrukarkiFiskalnej.DCC_Waluta = SplitedOnTags.GetValueOrDefault("1A0B");

                if (SplitedOnTags.ContainsKey("1A0C"))
                {
                    if (int.TryParse(SplitedOnTags["1A0C"], out int dccKwota))
                    {
                        // Tag 1A0C holds minor units. For example "12345" becomes 123.45 and is
                        // formatted with "f2" in the current culture. A missing or unparsable
                        // value gives "0".
                        RozkazDlaDrukarkiFiskalnej.DCC_KwotaWaluty = (0.01M * dccKwota).ToString("f2");
                    }
                    else
                    {
                        RozkazDlaDrukarkiFiskalnej.DCC_KwotaWaluty = "0";
                    }
                }
                else
                {
                    RozkazDlaDrukarkiFiskalnej.DCC_KwotaWaluty = "0";
                }

                RozkazDlaDrukarkiFiskalnej.NazwaAkceptanta = SplitedOnTags.GetValueOrDefault("1A04");

                // Each ??= line gives a printable default when the tag was absent and
                // GetValueOrDefault returned null.
                RozkazDlaDrukarkiFiskalnej.NazwaAkceptanta ??= "NIEZNANY";

                RozkazDlaDrukarkiFiskalnej.NazwaKartyKredytowej = SplitedOnTags.GetValueOrDefault("1A04");

                RozkazDlaDrukarkiFiskalnej.NazwaKartyKredytowej ??= "NIEZNANY";

                RozkazDlaDrukarkiFiskalnej.TrybOdczytuKarty = SplitedOnTags.GetValueOrDefault("1A06");

                RozkazDlaDrukarkiFiskalnej.TrybOdczytuKarty ??= "NIEZNANY";

                RozkazDlaDrukarkiFiskalnej.NazwaKlienta1 = SplitedOnTags.GetValueOrDefault("1A05");

                RozkazDlaDrukarkiFiskalnej.NazwaKlienta1 ??= "**** **** **** ****";

                RozkazDlaDrukarkiFiskalnej.KodAutoryzacji = SplitedOnTags.GetValueOrDefault("1A08");

                RozkazDlaDrukarkiFiskalnej.KodAutoryzacji ??= "BRAK AUTHC";

                if (SplitedOnTags.ContainsKey("9F02"))
                {
                    if (int.TryParse(SplitedOnTags["9F02"], out int kwota))
                    {
                        // Tag 9F02 is read as minor units. For example "000000001550" becomes
                        // 15.50. KwotaTransakcji is set only when the parse succeeds; values too
                        // large for int fall back to 0.
                        RozkazDlaDrukarkiFiskalnej.KwotaNaKarcie = 0.01M * kwota;
                        RozkazDlaDrukarkiFiskalnej.KwotaTransakcji = RozkazDlaDrukarkiFiskalnej.KwotaNaKarcie.ToString("f2");
                    }
                    else
                    {
                        RozkazDlaDrukarkiFiskalnej.KwotaNaKarcie = 0M;
                    }
                }
                else
                {
                    RozkazDlaDrukarkiFiskalnej.KwotaNaKarcie = 0M;
                }

                RozkazDlaDrukarkiFiskalnej.AID = SplitedOnTags.GetValueOrDefault("4F");

                RozkazDlaDrukarkiFiskalnej.TransactionReferenceNumber = SplitedOnTags.GetValueOrDefault("1B09");
                RozkazDlaDrukarkiFiskalnej.OTCEntry = SplitedOnTags.GetValueOrDefault("1B10");

                // Tag 1B11, when present, is appended to the 1B10 text in square brackets.
                if (SplitedOnTags.TryGetValue("1B11", out string? DodTranState))
                {
                    RozkazDlaDrukarkiFiskalnej.OTCEntry += "[" + DodTranState + "]";
                }

                // These two assignments take the tag value, or null when the tag is absent, and
                // the MID replaces the _mID value set above.
                RozkazDlaDrukarkiFiskalnej.MID = SplitedOnTags.GetValueOrDefault("1A1F");
                RozkazDlaDrukarkiFiskalnej.Kryptogram = SplitedOnTags.GetValueOrDefault("9F26");

                // Transaction CVM Results
                if (SplitedOnTags.ContainsKey("1B08") && SplitedOnTags["1B08"].Length > 0)
                {
                    // Reads tag 1B08 as a string of digit flags, one per position, and needs at
                    // least 7 characters. A '1' in positions 0–2 gives " PIN ", then positions 3
                    // to 6 each append one more method. Example: "1001000" gives " PIN  SIGNATURE
                    // ". A value of 6 characters or fewer leaves the field unchanged; "BRAK" is
                    // used only when the tag is missing or empty.
                    var transCVMRes = SplitedOnTags["1B08"];
                    if (transCVMRes.Length > 0 && transCVMRes.Length > 6)
                    {
                        if (transCVMRes.Substring(0, 1).Contains("1") || transCVMRes.Substring(1, 1).Contains("1") || transCVMRes.Substring(2, 1).Contains("1"))
                        {
                            RozkazDlaDrukarkiFiskalnej.SposobAutoryzacjiTransakcji = " PIN ";
                        }
                        if (transCVMRes.Substring(3, 1).Contains("1"))
                        {
                            RozkazDlaDrukarkiFiskalnej.SposobAutoryzacjiTransakcji += " SIGNATURE ";
                        }
                        if (transCVMRes.Substring(4, 1).Contains("1"))
                        {
                            RozkazDlaDrukarkiFiskalnej.SposobAutoryzacjiTransakcji += " PERSONAL ID ";
                        }
                        if (transCVMRes.Substring(5, 1).Contains("1"))
                        {
                            RozkazDlaDrukarkiFiskalnej.SposobAutoryzacjiTransakcji += " BEZ CVM ";
                        }
                        if (transCVMRes.Substring(6, 1).Contains("1"))
                        {
                            RozkazDlaDrukarkiFiskalnej.SposobAutoryzacjiTransakcji += " CDCVM ";
                        }
                    }
                }
                else
                {
                    RozkazDlaDrukarkiFiskalnej.SposobAutoryzacjiTransakcji = "BRAK";
                }


                //Transaction condition


                if (SplitedOnTags.ContainsKey("1A07") && int.TryParse(SplitedOnTags["1A07"], out int value))
                {
                    // Any other integer, for example 2, maps to "OFFLINE". A non-numeric or
                    // missing 1A07 leaves TrybPrzetwarzania unset.
                    RozkazDlaDrukarkiFiskalnej.TrybPrzetwarzania = value switch
                    {
                        1 => "ONLINE",
                        3 => "OFFLINE (BEZCHIPOWE)",
                        4 => "ODESŁANIE",
                        5 => "REJESTRACJA",
                        _ => "OFFLINE",
                    };
                }
                RozkazDlaDrukarkiFiskalnej.PodmiotRealizujacyAutoryzacje = "MERCHANT";
                RozkazDlaDrukarkiFiskalnej.NumerTransakcjiZTerminala = SplitedOnTags.GetValueOrDefault("1B01");
                RozkazDlaDrukarkiFiskalnej.NumerTransakcjiZTerminala ??= string.Empty;

                RozkazDlaDrukarkiFiskalnej.CzySprzedazNaKarteKredytowa = true;
                RozkazDlaDrukarkiFiskalnej.CzyPreAutoryzacja = false;
            }
            

            // Refusals keep the single copy set earlier. For approvals, 3 raises a question to the
            // cashier and leaves the count at 1; any other configured value is copied into
            // IloscKopii.
            if (!RozkazDlaDrukarkiFiskalnej.CzyOdmowa)
            {
                if (_iloscKopiiSTD == 3)
                {
                    OnMessageFromTerminal.Invoke(this, new TerminalMessage(true, "Czy drukować potwierdzenie dla klienta", null, true, true));
                }
                else
                {

                    RozkazDlaDrukarkiFiskalnej.IloscKopii = _iloscKopiiSTD;
                }
            }

            _logger.LogInformation("Wydruk potwierdzenia " + RozkazDlaDrukarkiFiskalnej.NazwaAkceptanta + " Kod :" + RozkazDlaDrukarkiFiskalnej.KodAutoryzacji);
            // Whatever tag 1A0A put into DCC_Kurs above is replaced here, on every path through
            // this method.
            RozkazDlaDrukarkiFiskalnej.DCC_Kurs = "2"; //musi tu być już takie coś a nie na wewnątrz
            return RozkazDlaDrukarkiFiskalnej;
        }

        #endregion

        #region Close Day

        /// <summary>
        /// Connects, sends "2881111" and collects the text of every "2880300" reply into dane. Then
        /// it disconnects and, only when printing on its own printer is enabled, parses dane into
        /// tags and builds a RaportKoncaDniaTerminal order in RozkazDlaDrukarkiFiskalnej. No event
        /// is raised for that order. It returns true after any read that does not throw.
        /// </summary>
        public async override Task<bool> CloseDay()
        {
            _logger.LogInformation("Zamknięcie dnia ");

            var dane = string.Empty;


            try
            {
                Connect();
                var komenda = UtworzKomende("2881111");
                Send(komenda);

                var proba = 0;
                // The loop allows 30 rounds of reading plus a 300 ms pause. Any received message
                // resets the counter, so the limit is on silent rounds rather than total time.
                while (proba < 30)
                {
                    var odcztanie = TryRead();
                    if (odcztanie != null && odcztanie.Length > 0)
                    {
                        var message = Kodowanie.ZWindowsEE(odcztanie.ToArray());
                        // Splits the decoded text at each '\x02' character, so several frames read
                        // together are handled one by one.
                        var messages = message.Split(new char[] { '\x02' }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (var m in messages)
                        {
                            proba = 0;
                            string[]? argumenty = m.Split('|');

                            // Each frame starts with the separator, so index 0 is empty or framing
                            // and index 1 holds the command code. A frame with fewer than two
                            // fields would throw here.
                            switch (argumenty[1])
                            {
                                case "2830110":
                                    _logger.LogInformation("Odebrano komunikat oczekiwania " + (argumenty.Length > 2 ? argumenty[2] + "[s]" : string.Empty));
                                    // Inside the switch, continue moves to the next frame while
                                    // break only leaves the switch. Only the 2880300 case reaches
                                    // the proba++ below through the normal path.
                                    continue;
                                case "2820110":
                                    _logger.LogInformation("Odebrano komunikat zakończ wyświetlanie komunikatu");
                                    continue;
                                case "2880300":

                                    // Field 2 counts how many parts remain; 0 marks the last one.
                                    // Text that does not parse is treated as 1, so reading goes
                                    // on.
                                    if (!int.TryParse(argumenty[2], out int lp))
                                    {
                                        lp = 1;
                                    }

                                    if (lp == 0)
                                    {
                                        // Setting 1000 makes the proba++ below push the counter
                                        // past 30, so the loop ends after this round's pause.
                                        proba = 1000;
                                    }

                                    // Parts are simply concatenated, so a tag split across two
                                    // replies is rejoined before PodzielNaTagiPlatnosc sees it.
                                    dane += argumenty[6];
                                    break;
                            }
                        }
                    }
                    proba++;
                    Thread.Sleep(300);
                }
            }
            finally
            {
                Rozlacz();
            }

            // Count() here counts characters of the collected text, not tags or transactions.
            _logger.LogInformation("Dane odebrano " + dane.Count().ToString());

            if (!(CzyWydrukiNaWlasnejDrukarce))
            {
                _logger.LogInformation("Zakończono zamknięcie dnia bez wydruku");
                return true;
            }

            List<System.Collections.Generic.KeyValuePair<string, string>> daneTag = PodzielNaTagiPlatnosc(dane);
            _logger.LogInformation("Przekodowano na tagi " + daneTag.Count().ToString());

            //Utworzenie wydruku

            RozkazDlaDrukarkiFiskalnej = new RozkazDF(EnumRodzajOperacji.RaportKoncaDniaTerminal)
            {
                Linijki = new List<RozkazDFLinijka>
                {
                    new RozkazDFLinijka { NazwaTowaruBezNormalizacji = "TID :" + _tID },
                    new RozkazDFLinijka { NazwaTowaruBezNormalizacji = "MID :" + _mID },
                    new RozkazDFLinijka { NazwaTowaruBezNormalizacji = "KASA :" + global::Narzedzia.Parametry.SSP_Nazwa },
                    new RozkazDFLinijka { NazwaTowaruBezNormalizacji = "    ZAMKNIĘCIE DNIA" }
                }
            };


            var daneDoDrukowania = new List<InfoOTranskacjiFirstData>();
            var danePojedynczejTransakcji = new InfoOTranskacjiFirstData();
            // The flat tag list is cut into transactions: when a key already exists in the current
            // record, that record is closed and a new one begins with this tag. Example: keys A,
            // B, A, B give two records of A and B each.
            foreach (var dataTag in daneTag)
            {
                if (danePojedynczejTransakcji.Tagi.TryGetValue(dataTag.Key, out var transwartosc))
                {
                    daneDoDrukowania.Add(danePojedynczejTransakcji);
                    danePojedynczejTransakcji = new InfoOTranskacjiFirstData();
                }
                danePojedynczejTransakcji.Tagi.Add(dataTag.Key, dataTag.Value);

            }
            if (danePojedynczejTransakcji.Tagi.Count > 0) daneDoDrukowania.Add(danePojedynczejTransakcji);


            // When there are no transactions max stays at int.MinValue, which takes the "BRAK
            // DANYCH TRANSAKCYJNYCH" branch below. Otherwise the line shows the lowest and highest
            // terminal transaction numbers.
            int min = int.MaxValue;
            int max = int.MinValue;
            // Totals are grouped by the text form of TypTransakcji. The SortedList makes the
            // per-type lines print in sorted key order.
            var obroty = new SortedList<string, LiczenieObrotu>();
            LiczenieObrotu? obrot = null;
            decimal sumaObrotu = 0M;
            foreach (var danaTransakcja in daneDoDrukowania)
            {
                sumaObrotu += danaTransakcja.Kwota;
                string klucz = danaTransakcja.TypTransakcji.ToString();
                if (!obroty.TryGetValue(klucz, out obrot))
                {
                    obroty.Add(klucz, new LiczenieObrotu());
                };
                obroty[klucz].Ilosc += 1;
                obroty[klucz].Kwota += danaTransakcja.Kwota;

                if (danaTransakcja.NumerTransakcjiZTerminala < min)
                {
                    min = danaTransakcja.NumerTransakcjiZTerminala;
                }
                if (danaTransakcja.NumerTransakcjiZTerminala > max)
                {
                    max = danaTransakcja.NumerTransakcjiZTerminala;
                }
            }
            RozkazDlaDrukarkiFiskalnej.Linijki.Add(new RozkazDFLinijka { NazwaTowaruBezNormalizacji = string.Empty });
            if (max < 0)
            {
                RozkazDlaDrukarkiFiskalnej.Linijki.Add(new RozkazDFLinijka { NazwaTowaruBezNormalizacji = "BRAK DANYCH TRANSAKCYJNYCH" });
            }
            else
            {
                RozkazDlaDrukarkiFiskalnej.Linijki.Add(new RozkazDFLinijka { NazwaTowaruBezNormalizacji = "OD RACH.:" + min.ToString() + " DO RACH.:" + max.ToString() });
            }

            // Each type prints as "name :[count] amount". For example 3 transactions totalling
            // 45.5 print as "[3] 45.50" after the name.
            foreach (var typTransakcji in obroty.Keys)
            {
                if (obroty.TryGetValue(typTransakcji, out obrot))
                {
                    RozkazDlaDrukarkiFiskalnej.Linijki.Add(new RozkazDFLinijka { NazwaTowaruBezNormalizacji = typTransakcji + " :[" + obrot.Ilosc.ToString() + "] " + obrot.Kwota.ToString("F2") });
                };

            }
            // The grand total sums every transaction's Kwota, whatever its type.
            RozkazDlaDrukarkiFiskalnej.Linijki.Add(new RozkazDFLinijka { NazwaTowaruBezNormalizacji = "Suma obrotu:" + sumaObrotu.ToString("f2") });
            RozkazDlaDrukarkiFiskalnej.Linijki.Add(new RozkazDFLinijka { NazwaTowaruBezNormalizacji = "    SALDA UZGODNIONE" });
            RozkazDlaDrukarkiFiskalnej.Linijki.Add(new RozkazDFLinijka { NazwaTowaruBezNormalizacji = " PROSZĘ ZACHOWAĆ WYDRUK" });
            _logger.LogInformation("Zakończono zamknięcie dnia");

            return true;

        }



        #endregion
        #region Charge



        /// <summary>
        /// Stores the transaction number for the receipt and resets the seen-message list. A zero
        /// amount is rejected before any connection is made. If Connect returns false nothing is
        /// sent and only the disconnect in finally runs; otherwise it sends a hello, then the sale
        /// command, and blocks in OdczytTransakcji until the outcome has been raised through the
        /// events.
        /// </summary>
        public override void Charge(decimal amount, string transactionId)
        {
            NumerRachunku = transactionId;
            _otrzymaneKomunikaty.Clear();

            if (amount == 0)
            {
                throw new Exception("Nieprawidłowa wartość kwoty  0");
            }

            try
            {
                if (Connect())
                {
                    var rodzajTransakcji = "00";

                    // Example: 12.345 becomes the absolute value of 1234.5, is passed to
                    // ZaokraglijDoInt, and the result is padded to 12 digits. A negative amount is
                    // sent as its absolute value.
                    _amount = Math.Abs(amount * 100).ZaokraglijDoInt().ToString().Trim().PadLeft(12, '0');

                    // The hello must succeed before the transaction command; WyslijHello throws on
                    // no reply or on status 1 or 2, and the catch below rethrows that.
                    WyslijHello();
                    Thread.Sleep(100);

                    // Charge, PreAuthorization, Refund and Reverse share this field layout and
                    // differ only in the type code ("00", "1W", "20"), the flag after the "0"
                    // field and the final field, which only Reverse fills with the payment id.
                    var tresTransakcji = string.Format("2811111|{0}|0|{1}|||||PLN|0||||0||{2}|||{3}||||||||||||||||{4}", rodzajTransakcji, _amount, "0", _userId, "");
                    var daneDoWyslania = UtworzKomende(tresTransakcji);
                    Send(daneDoWyslania);
                    OdczytTransakcji(false, false, amount);

                }
            }
            catch(Exception e)
            {
                _logger.LogError("Wystąpił błąd ->" + e.Message);
                throw e;
            }
            finally
            {
                Rozlacz();
            }
        }
        #endregion



        #region PreAuth

        /// <summary>
        /// Same flow as Charge with type "1W", but every step sits inside an outer try. Errors,
        /// including the zero-amount one, are logged by each handler they pass through before being
        /// rethrown.
        /// </summary>
        public override void PreAuthorization(decimal amount, string transactionId)
        {
            try
            {
                _otrzymaneKomunikaty.Clear();

                if (amount == 0)
                {
                    throw new Exception("Nieprawidłowa wartość kwoty  0");
                }
                try
                {
                    Connect();

                    _amount = Math.Abs(amount * 100).ZaokraglijDoInt().ToString().Trim().PadLeft(12, '0');

                    var rodzajTransakcji = "1W"; //rezerwacja na karcie

                    WyslijHello();
                    Thread.Sleep(100);

                    var tresTransakcji = string.Format("2811111|{0}|0|{1}|||||PLN|0||||0||{2}|||{3}||||||||||||||||{4}", rodzajTransakcji, _amount, "0", _userId, "");
                    var daneDoWyslania = UtworzKomende(tresTransakcji);
                    Send(daneDoWyslania);
                    OdczytTransakcji(false, false, amount);
                }
                catch (Exception e)
                {
                    _logger.LogInformation("Wystąpił błąd ->" + e.Message);
                    throw e;
                }
                finally { Rozlacz(); }
            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
                throw e;
            }
        }

        #endregion

        #region Storno

        /// <summary>
        /// Has no zero-amount check: the default 0 is sent as twelve zeros. The flag field is "1"
        /// and the last field carries paymentId. OdczytTransakcji gets true as its invalidation
        /// argument.
        /// </summary>
        public override void Reverse(int paymentId, decimal amount = 0M)
        {

            _otrzymaneKomunikaty.Clear();

            try
            {
                this.Connect();
                this.WyslijHello();
                Thread.Sleep(100);

                var rodzajTransakcji = "00";
                string polecenie = "1";
                string storno = Math.Abs(amount * 100).ZaokraglijDoInt().ToString().Trim().PadLeft(12, '0');
                string tresTransakcji = string.Format("2811111|{0}|0|{1}|||||PLN|0||||0||{2}|||{3}||||||||||||||||{4}", new object[] {
                    rodzajTransakcji,
                    storno,
                    polecenie,
                    _userId,
                    paymentId });
                byte[] daneDoWyslania = this.UtworzKomende(tresTransakcji);
                this.Send(daneDoWyslania);
                this.OdczytTransakcji(false, true, 0M);
                
            }
            catch (Exception e)
            {
                _logger.LogInformation("Wystąpił błąd ->" + e.Message);
                throw e;
            }
            finally { Rozlacz(); }
        }

        #endregion

        #region Zwrot


        /// <summary>
        /// Uses type "20" with flag "0". Passing true as the first argument to OdczytTransakcji
        /// makes GenerateReceipt mark the printout with CzyZwrot.
        /// </summary>
        public override void Refund(decimal amount)
        {
            _otrzymaneKomunikaty.Clear();
            if (amount == 0)
            {
                throw new Exception("Nieprawidłowa wartość kwoty  0");
            }


            try
            {
                Connect();

                var rodzajTransakcji = "20";
                var polecenie = "0";

                _amount = Math.Abs(amount * 100).ZaokraglijDoInt().ToString().Trim().PadLeft(12, '0');


                WyslijHello();
                Thread.Sleep(100);

                var tresTransakcji = string.Format("2811111|{0}|0|{1}|||||PLN|0||||0||{2}|||{3}||||||||||||||||{4}", rodzajTransakcji, _amount, polecenie, _userId, "");
                var daneDoWyslania = UtworzKomende(tresTransakcji);
                Send(daneDoWyslania);
                OdczytTransakcji(true, false, amount);
            }
            catch (Exception e)
            {
                _logger.LogInformation("Wystąpił błąd ->" + e.Message);
                throw e;
            }
            finally
            {
                Rozlacz();
            }
        }

        #endregion

        #region Hello i statusy transakcji

        /// <summary>
        /// Sends a hello carrying tags 1C10 to 1C19 (program name, "1", a fixed time text and a
        /// version), each encoded by UtworzTag, or the short form when old hello is selected. It
        /// then reads one reply, takes the status and, on first success, the TID. Statuses 1 and 2
        /// disconnect and throw; status 0 may trigger the version-3 hello; other statuses return
        /// without action.
        /// </summary>
        private void WyslijHello()
        {
            var czas = "2022/01/01 00:00:00";
            var wersja = "0046010";

            var danePodRespondTo = string.Format("1C10{0}1C11{1}1C12{2}1C19{3}", UtworzTag(global::Narzedzia.DaneStale.NazwaProgramu), UtworzTag("1"), UtworzTag(czas), UtworzTag(wersja));

            // The length is written in decimal and padded to 4 digits, unlike the hex lengths
            // inside the tags. For example a 60-character payload gives "0060".
            var len = danePodRespondTo.Length.ToString().PadLeft(4, '0');

            var daneDoWyslania = UtworzKomende(string.Format("2841111|0|||||0|{0}|{1}", len, danePodRespondTo));
            if (_czyStaryHello)
            {
                daneDoWyslania = UtworzKomende("2841011|0");
            }
            
            Send(daneDoWyslania);
            var daneStatus = TryRead();


            if (daneStatus == null || daneStatus.Length == 0)
            {
                throw new Exception("Brak odpowiedzi z urządzenia");
            }


            var wynik = Encoding.UTF8.GetString(daneStatus.ToArray());

            int status;
            try
            {
                // Takes the text after "2840000" and drops empty fields. Example:
                // "|2840000|0|x|T123|" gives ["0", "x", "T123"], so the status is 0 and the TID is
                // "T123". A reply without the marker throws an index error, which the catch turns
                // into a disconnect and a parse failure.
                var poszczegolne = wynik.Split(new string[] { "2840000" }, StringSplitOptions.None)[1].Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                if (!int.TryParse(poszczegolne[0].Trim(), out status))
                {
                    Rozlacz();
                    _logger.LogInformation("Error status answer in hello function ");
                    throw new Exception("Błąd przetwarzania danych o statusie terminala");
                }

                if (_tID.Length == 0 && poszczegolne.Length > 2)
                {
                    _tID = poszczegolne[2];
                    _logger.LogInformation("TID Terminala =" + _tID);
                }
            }
            catch (Exception e)
            {
                Rozlacz();
                _logger.LogInformation("Error parsing data: " + e.Message);
                throw new Exception("Błąd przetwarzania danych o statusie terminala");
            }
            switch (status)
            {
                case 0:
                    if (!_czyStaryHello && _czyPytamyWersja3)
                    {
                        // Repeats the hello with "3" in the field where the first one sent "0",
                        // reusing the same length and payload.
                        daneDoWyslania = UtworzKomende(string.Format("2841111|0|||||3|{0}|{1}", len, danePodRespondTo));
                        Send(daneDoWyslania);
                        daneStatus = TryRead();
                        if (daneStatus == null || daneStatus.Length == 0)
                        {
                            throw new Exception("Brak odpowiedzi z urządzenia pytanie werrsja 3");
                        }
                        wynik = Encoding.UTF8.GetString(daneStatus.ToArray());
                        var elementy = wynik.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                        if (elementy.Length > 5)
                        {
                            // The parsed list is not kept; the only effect is the per-tag log
                            // lines when full logging is on.
                            PodzielNaTagiPlatnosc(elementy[5]);
                        }
                    }
                    break;
                case 1: //Terminal is blocked
                    Rozlacz();
                    _logger.LogInformation("Status 1 - error blocking further processing");
                    throw new Exception("Terminal zgłasza błędny status uniemożliwiający dalszą pracę");
                case 2: //error
                    Rozlacz();
                    _logger.LogInformation("Status 2 - error but further processing is possible");
                    throw new Exception("Terminal zgłasza błędny status, spróbuj ponownie za chwilę");

            }
        }

        /// <summary>
        /// Disconnects first, then makes up to 10 connect attempts 500 ms apart. Each attempt sends
        /// "2811211" and reads up to 10 replies. The status is field 3 and the tags field 5 of the
        /// split reply. Status stays -1 and the list empty when nothing usable arrives, and the
        /// link is left closed.
        /// </summary>
        private List<System.Collections.Generic.KeyValuePair<string, string>> StatusOstatniejTransakcji(out int Status)
        {
            Status = -1;
            List<System.Collections.Generic.KeyValuePair<string, string>> otrzymaneDane = new List<System.Collections.Generic.KeyValuePair<string, string>>();
            Rozlacz();
            System.Threading.Thread.Sleep(50);

            byte[]? data = null;
            string[] poszczegolne = new string[0];
            for (var p = 0; p < 10; p++)
            {
                if (Connect())
                {
                    var daneDoWyslania = UtworzKomende("2811211");
                    Send(daneDoWyslania);
                    System.Threading.Thread.Sleep(50);
                    for (int pp = 0; pp < 10; pp++)
                    {
                        data = TryRead();
                        if (data != null)
                        {
                            if (data.Length > 5)
                            {
                                // Splitting on both '|' and '\x02' with empty entries removed puts
                                // the command code at index 0 here, not at index 1 as in
                                // OdczytTransakcji. Empty fields in the reply would shift the
                                // indices used below.
                                poszczegolne = Encoding.UTF8.GetString(data.ToArray()).Split(new char[] { '|', '\x02' }, StringSplitOptions.RemoveEmptyEntries);
                                if (poszczegolne.Length > 0)
                                {
                                    if (!poszczegolne[0].Contains("2810200"))
                                    {
                                        _logger.LogInformation("Błędna odpowiedź na pytanie o status transakcji " + TekstDlaLogu(data));
                                        // A reply with another command code is logged, its data
                                        // cleared and the inner loop ended. Setting pp to 100
                                        // makes the pp++ test fail, so the next connect attempt
                                        // begins.
                                        pp = 100;
                                        data = new byte[0];
                                        System.Threading.Thread.Sleep(150);
                                    }
                                    if (pp < 100)
                                    {
                                        if (poszczegolne.Length > 5)
                                        {
                                            if (poszczegolne[0] == "2810200")
                                            {
                                                break;
                                            }

                                        }
                                    }
                                }
                            }
                            else
                            {
                                _logger.LogInformation("Odebrano pustą odpowiedź na pytanie o status transakcji " + TekstDlaLogu(data));
                            }
                        }
                        else
                        {
                            _logger.LogInformation("Odebrano null odpowiedź na pytanie o status transakcji");
                        }

                    }
                    Rozlacz();
                    data ??= new byte[0];

                    // Fewer than 11 bytes counts as no answer, and another connect attempt follows
                    // after the 500 ms pause.
                    if (data.Length > 10)
                    {
                        break;
                    }

                }
                System.Threading.Thread.Sleep(500);
            }

            if (data == null || data.Length == 0)
            {
                return otrzymaneDane;
            }

            // Example: "|2810200|a|b|0|c|9F02…|" splits into ["2810200", "a", "b", "0", "c",
            // "9F02…"], giving status 0 from index 3 and tags from index 5.
            if (poszczegolne.Length > 5)
            {
                if (!int.TryParse(poszczegolne[3], out Status))
                {
                    Status = -1;
                }
                otrzymaneDane = PodzielNaTagiPlatnosc(poszczegolne[5]);
            }

            return otrzymaneDane;
        }

        #endregion

        #region Odczyt transakcji


        /// <summary>
        /// Reads until a final outcome and reports it through OnReceiptRecieved,
        /// OnStatusInformation, OnResponseFromTerminal and OnMessageFromTerminal. It returns on a
        /// final status, a timeout, no connection, a null read, or DLE and EOT in the data. On
        /// serial it acknowledges every frame. A 2810000 reply with nonzero field 2 is held in
        /// argumenty and merged with the next 2810000 reply.
        /// </summary>
        private void OdczytTransakcji(bool CzyWycofanie,bool CzyUniewaznienie ,decimal Kwota)
        {
            string[] argumenty = new string[0];
            DateTime KiedyOstatnioKomenda = DateTime.Now;
            int ileProbROceny = 0;
            var daneWejsciowe = new string[0];

            while (true)
            {
                // The 130-second limit counts from the last non-empty read, or from a later point
                // set by a wait message. Empty reads do not reset it.
                if ((DateTime.Now.Subtract(KiedyOstatnioKomenda).TotalSeconds) > 130)
                {
                    _logger.LogInformation("Przekroczono czas sesji - anulowano");
                    OnResponseFromTerminal?.Invoke(this, TerminalResponseStatus.Abort);
                    return;

                }
                if (ConnectionTcp == null)
                {
                    if (ConnectionCom == null)
                    {
                        _logger.LogInformation("Brak skonfigurowanego połączenia z urządzeniem");
                        OnMessageFromTerminal?.Invoke(this, new TerminalMessage(false, "Brak skonfigurowanego połączenia z urządzeniem", null, false, false));
                        return;
                    }
                }

                var daneDoOceny = TryRead();

                // TryRead gives null only when a TCP length header came back shorter than two
                // bytes, and that ends the transaction with a message.
                if (daneDoOceny == null)
                {

                    _logger.LogInformation("Brak odpowiedzi z urządzenia");
                    OnMessageFromTerminal?.Invoke(this, new TerminalMessage(false, "Brak odpowiedzi z urządzenia", null, false, false));
                    return;
                }
                // An empty result comes from a read exception or a zero-byte read, so the loop
                // tries again until the time limit.
                if (daneDoOceny.Length == 0)
                {
                    continue;
                }
                KiedyOstatnioKomenda = DateTime.Now;


                // Each STX…ETX frame's checksum is compared with the byte after ETX and answered
                // with ACK or NAK. Three NAKs in a row throw, and any ACK resets the count.
                if (ConnectionCom != null)
                {
                    List<byte> doKontroliBytow = new List<byte>();
                    for (int i = 0; i < daneDoOceny.Length; i++)
                    {
                        if (daneDoOceny[i] == STX)
                        {
                            doKontroliBytow.Clear();
                        }
                        doKontroliBytow.Add(daneDoOceny[i]);
                        if (daneDoOceny[i] == ETX)
                        {
                            var lrc = ObliczLrc(doKontroliBytow.ToArray());
                            // ElementAtOrDefault returns 0 when the checksum byte lies beyond this
                            // read, so a frame cut at that point only matches if its checksum
                            // happens to be 0.
                            if (lrc == daneDoOceny.ElementAtOrDefault(i + 1))
                            {
                                Send(new byte[] { ACK }); //to odbiera dane
                                ileProbROceny = 0;
                            }
                            else
                            {
                                Send(new byte[] { NAK });
                                ileProbROceny++;
                                if (ileProbROceny >= 3)
                                {
                                    _logger.LogInformation("Przekroczono limit prób potwierdzenia odbioru pakietu");
                                    throw new Exception("Przekroczono limit prób potwierdzenia odbioru pakietu");
                                }
                            }
                            // Skips the checksum byte so it is not taken as the start of the next
                            // frame.
                            i++;
                            doKontroliBytow.Clear();
                            continue;
                        }
                    }

                }



                string message = Kodowanie.ZWindowsEE(daneDoOceny.ToArray());

                var messages = message.Split(new char[] { '\x02' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var m in messages)
                {
                    daneWejsciowe = m.Split('|');
                    if (daneWejsciowe.Length < 2)
                    {
                        continue;
                    }

                    // If the previous message was a held part, a following 2810000 gets field 5
                    // summed and field 6 prefixed with the held values. Example: held "3" and
                    // "9F02…" plus new "2" and "1A08…" give "5" and "9F02…1A08…". The hold is
                    // cleared after any message.
                    if (argumenty.Length > 0)
                    {
                        if (daneWejsciowe[1] == "2810000")
                        {

                            if (int.TryParse(argumenty[5], out int arg) && int.TryParse(daneWejsciowe[5], out int ile))
                            {
                                daneWejsciowe[5] = (arg + ile).ToString();
                            }

                            daneWejsciowe[6] = argumenty[6] + daneWejsciowe[6];
                        }
                        argumenty = new string[0];
                    }
                    switch (daneWejsciowe[1])
                    {
                        case "2830110": //Trwa przetwarzenie, komunikat do wyświetlenia wyświetl
                            _logger.LogInformation("Odebrano komunikat oczekiwania " + (daneWejsciowe.Length > 2 ? daneWejsciowe[2] + "[s]" : string.Empty));

                            // A numeric wait moves the reference time forward. For example 30
                            // seconds makes the limit 160 seconds from now.
                            if (daneWejsciowe.Length > 2 && int.TryParse(daneWejsciowe[2], out int czekaj))
                            {
                                KiedyOstatnioKomenda = DateTime.Now.AddSeconds(czekaj);
                            }
                            continue;
                        case "2820110":
                            _logger.LogInformation("Odebrano komunikat zakończ wyświetlanie komunikatu");
                            continue;
                        // Field 2 counts the parts still to come, so a nonzero value keeps this
                        // part for merging and reading continues. At 0 the status comes from field
                        // 4; if that is not numeric it is fetched through
                        // StatusOstatniejTransakcji, which reconnects. The receipt is raised
                        // before the status is examined, even for refusals, and may be null when
                        // no tags came.
                        case "2810000": //przetwarzanie transakcji
                            int lp = 0;
                            if (!int.TryParse(daneWejsciowe[2], out lp))
                            {
                                lp = 0;
                            }
                            if (lp != 0)
                            {
                                argumenty = daneWejsciowe;
                                continue;
                            }
                            int info;
                            if (!int.TryParse(daneWejsciowe[4], out info))
                            {
                                _logger.LogInformation("Brak informacji o  statusie transakcji");
                                // Only the status is used from this call; its tag list is dropped,
                                // and the receipt below is still built from the current message.
                                StatusOstatniejTransakcji(out info);
                                _logger.LogError("Brak informacji o autoryzacji");

                            }
                            else
                            {
                                Rozlacz();
                            }

                            RozkazDF drukKontener = GenerateReceipt(info,CzyWycofanie,CzyUniewaznienie, GetSplittedOnTags(daneWejsciowe));

                            OnReceiptRecieved?.Invoke(this, drukKontener);

                            _logger.LogInformation("Odebrano informację o zakończeniu transakcji status " + info.ToString());
                            // Only status 0 reports Completion with the parsed tags; every other
                            // value, including -1 from a failed status query, reports Abort.
                            switch (info)
                            {
                                case -1:
                                    _logger.LogInformation("Błąd odczytu statusu");
                                    OnResponseFromTerminal?.Invoke(this, TerminalResponseStatus.Abort);
                                    return;
                                case 0:
                                    StatusInformation stInf = new StatusInformation(GetSplittedOnTags(daneWejsciowe));
                                    OnStatusInformation?.Invoke(this, stInf);
                                    OnResponseFromTerminal.Invoke(this, TerminalResponseStatus.Completion);
                                    _logger.LogInformation("Autoryzacja POLCARD udana", stInf);
                                    return;
                                case 1000: //odmowa
                                    OnResponseFromTerminal.Invoke(this, TerminalResponseStatus.Abort);
                                    _logger.LogInformation("Odmowa", new StatusInformation(GetSplittedOnTags(daneWejsciowe)));
                                    return;
                                case 4400:
                                    _logger.LogInformation("Nie znaleziono transakcji oryginalnej", new StatusInformation(GetSplittedOnTags(daneWejsciowe)));
                                    OnResponseFromTerminal.Invoke(this, TerminalResponseStatus.Abort);
                                    return;
                                case 4401:
                                    OnResponseFromTerminal.Invoke(this, TerminalResponseStatus.Abort);
                                    _logger.LogInformation("Oryginalna transakcja zatwierdzona", new StatusInformation(GetSplittedOnTags(daneWejsciowe)));
                                    return;
                                case 4402:
                                    OnResponseFromTerminal.Invoke(this, TerminalResponseStatus.Abort);
                                    _logger.LogInformation("Oryginalna transakcja nie zaakceptowana", new StatusInformation(GetSplittedOnTags(daneWejsciowe)));
                                    return;
                                case 4403:
                                    OnResponseFromTerminal.Invoke(this, TerminalResponseStatus.Abort);
                                    _logger.LogInformation("Niezgodność transakcji oryginalnej ze stornowaną", new StatusInformation(GetSplittedOnTags(daneWejsciowe)));
                                    return;
                                case 4407:
                                    OnResponseFromTerminal.Invoke(this, TerminalResponseStatus.Abort);
                                    _logger.LogInformation("Terminal nie był w stanie wykonać transakcji kartą", new StatusInformation(GetSplittedOnTags(daneWejsciowe)));
                                    return;
                                case 4404:
                                case 4405:
                                case 4406:
                                default:
                                    _logger.LogInformation("Brak autoryzacji" + Environment.NewLine + "kod błędu: " + info);
                                    OnResponseFromTerminal.Invoke(this, TerminalResponseStatus.Abort);
                                    return;
                            }
                        // Field 3 holds the display text. A text already seen in this operation is
                        // skipped. A text containing "innym kodem lub karta" clears the history so
                        // earlier texts can be shown again.
                        case "2820010": //komunikat info
                            string? jakiWyswietlic = null;
                            try
                            {
                                jakiWyswietlic = daneWejsciowe[3].Trim();
                            }
                            catch (Exception e)
                            {
                                _logger.LogError(e, "Błąd przy odczycie argumentów polecenia 2820010");
                            }
                            if (_otrzymaneKomunikaty.Contains(jakiWyswietlic))
                            {
                                continue;
                            }
                            if (jakiWyswietlic.Contains("innym kodem lub karta"))
                            {
                                _otrzymaneKomunikaty.Clear(); //start nowego cyklu. 
                            }
                            else
                            {
                                _otrzymaneKomunikaty.Add(jakiWyswietlic);
                            }
                            switch (jakiWyswietlic)
                            {
                                // These two texts raise a message and Abort, but break only leaves
                                // this switch, so reading continues until a final status or
                                // another exit.
                                case "ODMOWA":
                                case "AUTORYZACJA NIEMOZLIWA":
                                    OnMessageFromTerminal?.Invoke(this, new TerminalMessage(false, jakiWyswietlic));
                                    OnResponseFromTerminal.Invoke(this, TerminalResponseStatus.Abort);
                                    _logger.LogInformation(jakiWyswietlic);
                                    break;
                            }

                            continue;

                        // Polls the last-transaction status up to 10 times with 100 ms pauses,
                        // stopping on the first value other than 9999 or -1. Each poll can itself
                        // take several seconds of reconnects. Anything but 0 reports Abort; for 0
                        // only a receipt built from this message is raised before returning.
                        case "2830010": //koniec przetwarzania 
                            _logger.LogWarning("Wystąpił błąd 2830010 - brak możliwości dalszej obróbki transakcji");

                            int statusOstatniejTransakcji = 0;


                            for (byte il =10; il > 0; il--)
                            {
                                StatusOstatniejTransakcji(out statusOstatniejTransakcji);
                                if (statusOstatniejTransakcji != 9999 && statusOstatniejTransakcji != -1)
                                {
                                    break;
                                }
                                Thread.Sleep(100);
                            }

                            if (statusOstatniejTransakcji == 0)
                            {
                                _logger.LogInformation("Transakcję uznano za autoryzowaną po odczycie statusu ostatniej transakcji");
                            }
                            else
                            {
                                _logger.LogInformation("Transakcję uznano za odrzuconą po odczycie statusu ostatniej transakcji " + statusOstatniejTransakcji.ToString());
                                OnResponseFromTerminal.Invoke(this, TerminalResponseStatus.Abort);
                                return;
                            }
                            OnReceiptRecieved?.Invoke(this, GenerateReceipt(statusOstatniejTransakcji, CzyWycofanie, CzyUniewaznienie, GetSplittedOnTags(daneWejsciowe)));

                            return;
                        // An unknown code is reported as UnknownReponse, and reading continues
                        // with the next message.
                        default:
                            _logger.LogInformation("Odebrano komunikat nierozpozonany:" + daneWejsciowe[1]);
                            OnResponseFromTerminal.Invoke(this, TerminalResponseStatus.UnknownReponse);
                            continue;
                    }

                }

                // Contains checks the two bytes separately, so DLE and EOT anywhere in the read,
                // not only next to each other, count as the terminal hanging up.
                if (daneDoOceny.Contains(DLE) && daneDoOceny.Contains(EOT)) break;
            }
            _logger.LogInformation("terminal zerwał połączenie");
            OnResponseFromTerminal.Invoke(this, TerminalResponseStatus.Abort);
            return;
        }

        //Pamietaj, że jak jest za krótki argumenty to przy C# to wywali wyjątek
        private Dictionary<string, string> GetSplittedOnTags(string[] argumenty)
        {
            // Tags are parsed only when field 5 is an integer; its value is not otherwise used.
            // TryAdd keeps the first occurrence of a repeated tag, so later duplicates are
            // dropped.
            Dictionary<string, string> daneWPytaniu = new Dictionary<string, string>();
            if (argumenty.Length > 5 && int.TryParse(argumenty[5], out int ilePolImage))
            {
                var daneWTagach = PodzielNaTagiPlatnosc(argumenty[6]);
                foreach (var elTagi in daneWTagach)
                {
                    daneWPytaniu.TryAdd(elTagi.Key, elTagi.Value);
                }
            }

            return daneWPytaniu;
        }

        #endregion Odczyt transakcji

        #endregion Private Methods
    }
}

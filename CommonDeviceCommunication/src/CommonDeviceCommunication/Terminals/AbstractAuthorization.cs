/*
 * Defines the common base for terminal drivers. The constructor stores a logger and a connection
 * type. Subclasses implement the abstract operations: connect, configure, charge, pre-authorize,
 * reverse, refund and close day. They report back through public delegate fields for responses,
 * messages, connection state, status and receipts. The class also supplies control-byte constants,
 * TCP and serial connection fields, and helpers that turn hex text into characters, join byte
 * arrays and format bytes for logs. Dispose is empty here and is virtual so subclasses can release
 * what they open.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Sockets;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using CommonDeviceCommunication.DrukarkaFiskalna;
using CommonDeviceCommunication.Enums;

namespace CommonDeviceCommunication.Terminals
{
    public abstract class AbstractAuthorization : IDisposable
    {
        #region pola
        public ILogger _logger;
        #endregion

        #region pola stałe

        /// <summary>
        /// Standard ASCII control-code values, kept in one place for all subclasses to share when
        /// framing or acknowledging messages.
        /// </summary>
        protected const byte STX = 2;
        protected const byte ETX = 3;
        protected const byte EOT = 4;
        protected const byte ACK = 6;
        protected const byte NAK = 21;
        protected const byte DLE = 16;
        protected TcpClient ConnectionTcp;
        protected const short TCPConnetctioResponseTimeOut = 300;
        protected const short TCPReconnectInterval = 5;

        protected System.IO.Ports.SerialPort ConnectionCom;
        public const int TimeOut = 60;
        public const int PaymentConfirmationCopyTimeOut = 20;
        #endregion

        #region pola i odpowiadające im właściwośći i zdarzenia

        protected RozkazDF RozkazDlaDrukarkiFiskalnej;

        private bool m_CzyWydrukiNaWlasnejDrukarce;

        protected readonly DeviceConnectionType _deviceConnectionType;

        public bool CzyWydrukiNaWlasnejDrukarce
        {
            get
            {
                return m_CzyWydrukiNaWlasnejDrukarce;
            }
            set
            {
                m_CzyWydrukiNaWlasnejDrukarce = value;
            }
        }

        /// <summary>
        /// These are public delegate fields, not events, so any caller can invoke them or replace
        /// them by plain assignment, dropping every handler added before; use += to add a handler
        /// alongside the others.
        /// </summary>
        public EventHandler<TerminalResponseStatus> OnResponseFromTerminal;
        public EventHandler<TerminalMessage> OnMessageFromTerminal;
        public EventHandler<ConnectionState> ConnectionStateChanged;
        public EventHandler<object> OnStatusInformation;
        public EventHandler<object> OnReceiptRecieved;

        #endregion

        #region konstruktor i destruktor

        /// <summary>
        /// Only stores the two arguments; no connection is opened here.
        /// </summary>
        public AbstractAuthorization(ILogger logger, DeviceConnectionType deviceConnectionType)
        {
            _logger = logger;
            _deviceConnectionType = deviceConnectionType;
        }

        public virtual void Dispose()
        {
        }
        #endregion

        public abstract bool Connect();

        public abstract Task<bool> SetConnection(string connection, string parameters);

        public abstract void Charge(decimal amount, string transactionId);

        public abstract void PreAuthorization(decimal amount, string transactionId);

        public abstract void Reverse(int paymentId, decimal amount = 0);

        public abstract void Refund(decimal amount);

        public abstract Task<bool> CloseDay();

        /// <summary>
        /// Defaults to false; subclasses override it to report something else.
        /// </summary>
        public virtual bool CzyMaKoniecZmiany => false;

        protected List<string> RecentlyReceivedMessages = new List<string>();

        #region pomocnicze

        /// <summary>
        /// Reads the input two characters at a time as a hex byte and appends the character with
        /// that code, so "4142" gives "AB". Pairs that are not valid hex are skipped without error,
        /// and a trailing odd character is ignored, so "41ZZ4" gives "A". A null input throws on
        /// the Length access.
        /// </summary>
        protected string PrzekodujBajtyTekstemNaTekst(String Weszlo)
        {
            try
            {
                String Wynik = String.Empty;
                byte b = 0;
                for (int x = 0; x < Weszlo.Length; x += 2)
                {
                    if (Weszlo.Length > x + 1)
                        if (byte.TryParse(Weszlo.Substring(x, 2), System.Globalization.NumberStyles.HexNumber, null, out b) == true)
                        {
                            Wynik += ((char)b).ToString();
                        }
                }
                return Wynik;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns a new array holding Jedna followed by the first IloscZnakowDrugiejTabeli bytes
        /// of Druga, and a negative count means all of Druga. For example, {1,2}, {3,4,5} and a
        /// count of 2 give {1,2,3,4}. With a count of zero, Jedna itself is returned rather than a
        /// copy. A count larger than Druga.Length throws IndexOutOfRangeException.
        /// </summary>
        protected byte[] SumaTabel(byte[] Jedna, byte[] Druga, int IloscZnakowDrugiejTabeli)
        {
            if (IloscZnakowDrugiejTabeli == 0)
                return Jedna;

            if (IloscZnakowDrugiejTabeli < 0)
                IloscZnakowDrugiejTabeli = Druga.Length;

            byte[] NowaTabela = new byte[Jedna.Length + IloscZnakowDrugiejTabeli];
            int x;
            for (x = 0; x < Jedna.Length; x++)
            {
                NowaTabela[x] = Jedna[x];
            }
            for (int y = 0; y < IloscZnakowDrugiejTabeli; y++)
            {
                NowaTabela[y + Jedna.Length] = Druga[y];
            }
            return NowaTabela;
        }

        /// <summary>
        /// Writes each byte as two uppercase hex digits separated by single spaces, so {0x02, 0x1F}
        /// gives "02 1F". A null input gives the text "null" and an empty sequence gives an empty
        /// string.
        /// </summary>
        protected string TekstDlaLogu(IEnumerable<byte> bajty)
        {
            if (bajty == null)
                return "null";
            if (bajty.Count() == 0)
                return string.Empty;
            String Wynik = string.Empty;
            for (int i = 0; i < bajty.Count(); i++)
            {
                byte b = bajty.ElementAt(i);
                Wynik += (string.IsNullOrEmpty(Wynik) ? string.Empty : " ") + b.ToString("X2");
            }
            return Wynik;
        }

        /// <summary>
        /// This public field backs the read-only AuthorizatioDescription property, so callers can
        /// still change the value through the field directly.
        /// </summary>
        public string m_strAuthorizatioDescription = string.Empty;

        /// <summary>
        /// The default text is returned as a normal value, not thrown, for drivers that do not
        /// override Test.
        /// </summary>
        public virtual string Test()
        {
            return "Brak implementacji testu";
        }

        public string AuthorizatioDescription
        {
            get
            {
                return m_strAuthorizatioDescription;
            }
        }
        #endregion

        #region deprecated

        /// <summary>
        /// Obsolete only makes calls produce a compiler warning; because the methods stay abstract,
        /// every subclass must still implement them.
        /// </summary>
        [Obsolete]
        public abstract bool IsClientMeetsTheCriteria(string p_strIdentyfikatorKlienta, decimal p_rachunek, byte p_byFPLID);

        [Obsolete]
        public abstract bool IsGivesInformationAboutLimits();

        /// <summary>
        /// Every subclass must implement these two as well; nothing in this class calls them.
        /// </summary>
        public abstract string PobierzDaneWejsciowe();

        public abstract string PobierzIdentyfikatorKlienta(string p_strDaneWejsciowe);

        #endregion
    }
}

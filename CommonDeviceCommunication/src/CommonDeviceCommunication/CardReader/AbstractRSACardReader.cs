/*
 * Base class for serial or TCP card readers. Subclasses implement OdczytajCzytnik and
 * NazwaCzytnika and build their exchanges from protected helpers: WyslijRS and OdbierzRS for
 * m_PortRS, or WyslijKomendeTCP and OdczytajOdpowiedzTCP for a connection to m_strNazwaSerwera on
 * m_iPort. UstawPortRS parses a comma-separated port description into m_PortRS and test-opens it,
 * leaving it closed. The serial helpers open the port when it is closed and close it again
 * afterwards, so a subclass that opens the port first keeps it open across several exchanges.
 * Errors go into m_strKomunikatBledu and out through OnWyslanieKomunikatu, while ZalogujOdczyt
 * appends timestamped lines to a per-day text file.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;

namespace CommonDeviceCommunication.CardReader
{
    public abstract class AbstractRSACardReader : IDisposable
    {
        /// <summary>
        /// Raised by WyslijKomunikatBledu with the error message string as the sender instead of
        /// this reader, and EventArgs.Empty as the arguments.
        /// </summary>
        public event EventHandler OnWyslanieKomunikatu;
        public SerialPort m_PortRS;
        /// <summary>
        /// Set from outside to request a ZapiszCzytnik call after the next read; CardReaderLoop
        /// sets it back to false after trying.
        /// </summary>
        public bool m_bCzyZapisywacDane = false;
        /// <summary>
        /// Host and port used by PolaczZSerwerem; they must be set before any TCP helper is called.
        /// </summary>
        protected int m_iPort = 0;
        protected string m_strKomunikatBledu = string.Empty;
        protected string m_strNazwaSerwera = "";
        /// <summary>
        /// Replaced by a fresh client in PolaczZSerwerem whenever it is not connected;
        /// m_networkStream belongs to the client current at that time.
        /// </summary>
        private TcpClient m_tcpClient = new TcpClient();
        private NetworkStream m_networkStream;

        /// <summary>
        /// One file per calendar day in the Narzedzia.Katalogi.DrukarkaFiskalnaLog directory, with
        /// month and day not zero-padded, so month 3 and day 5 end in _3_5.TXT, not _03_05.
        /// </summary>
        private string NazwaPlikuLogu
        {
            get
            {
                DateTime teraz = DateTime.Now;
                return Path.Combine(global::Narzedzia.Katalogi.DrukarkaFiskalnaLog, "LOG_Czytnika" + teraz.Year.ToString() + "_" + teraz.Month.ToString() + "_" + teraz.Day.ToString() + ".TXT");
            }
        }

        /// <summary>
        /// Writes each byte as two uppercase hex digits plus a space, so {0x01, 0xAB} becomes "01
        /// AB ", and logs that text; the string overload trims the trailing space.
        /// </summary>
        public void ZalogujOdczyt(byte[] Dane)
        {
            string DaneZLogu = string.Empty;
            foreach (byte odczyt in Dane)
            {
                DaneZLogu += odczyt.ToString("X2") + " ";
            }

            ZalogujOdczyt(DaneZLogu);
        }

        public void ZalogujOdczyt(string Komunikat)
        {
            StreamWriter swLog = null;
            // Up to five attempts to open the file for appending, 250 ms apart, since another
            // writer may hold it; if every attempt fails the message is dropped without an error.
            for (int Czekanie = 5; (swLog == null) && (Czekanie > 0); Czekanie--)
            {
                try
                {
                    swLog = new StreamWriter(NazwaPlikuLogu, true);
                }
                catch
                {
                    swLog = null;
                    System.Threading.Thread.Sleep(250);
                }

            }

            if (swLog == null)
                return;

            try
            {
                // A line is the time to the millisecond, an arrow and the trimmed message;
                // exceptions while writing are swallowed.
                swLog.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + "  -> " + Komunikat.Trim());
                swLog.Close();
            }
            catch (Exception)
            {
            }
        }

        public abstract byte[] OdczytajCzytnik();
        public abstract string NazwaCzytnika();

        /// <summary>
        /// Overridable settings read by CardReaderLoop: whether the reader should serve employee
        /// identification, and a pause in milliseconds after each accepted read.
        /// </summary>
        public virtual bool _CzyUzywamyPortuRS => true;
        public virtual bool _CzyNadajeSieDoIdentyfikacjiPracownikow => true;
        public virtual int _OpoznieniePoOdczycieWMilisekundach => 0;

        /// <summary>
        /// Initial wait before polling for a TCP reply, and the count of 100 ms polls after it;
        /// with the defaults a reply can take up to 500 + 30 × 100 = 3500 ms beyond the connect
        /// time.
        /// </summary>
        protected virtual int _OpoznienieOdczytuTCP => 500;
        protected virtual int _IloscPetliTCP => 30;

        /// <summary>
        /// Seconds within which CardReaderLoop suppresses a repeat of identical card data.
        /// </summary>
        public virtual int _Opoznienie
        {
            get { return 3; }
        }

        /// <summary>
        /// Releases the serial port, closes the TCP stream and client, and clears the stored error
        /// text.
        /// </summary>
        public void Dispose()
        {
            m_PortRS?.Dispose();
            RozlaczTCP();
            m_strKomunikatBledu = string.Empty;

        }

        /// <summary>
        /// Returns a new array with Jedna followed by Druga, e.g. {1, 2} and {3} give {1, 2, 3};
        /// OdbierzRS uses it to join serial chunks.
        /// </summary>
        private byte[] SumaTabel(byte[] Jedna, byte[] Druga)
        {
            byte[] Buffor = new byte[Jedna.Length + Druga.Length];

            for (int x = 0; x < Jedna.Length; x++)
            {
                Buffor[x] = Jedna[x];
            }

            for (int x = 0; x < Druga.Length; x++)
            {
                Buffor[x + Jedna.Length] = Druga[x];
            }

            return Buffor;
        }
        /// <summary>
        /// Stores the message, passes it to ZapiszDoLogu and raises OnWyslanieKomunikatu with the
        /// message as sender.
        /// </summary>
        protected void WyslijKomunikatBledu(string TrescKomunikatu)
        {
            m_strKomunikatBledu = TrescKomunikatu;
            ZapiszDoLogu(TrescKomunikatu);
            if (this.OnWyslanieKomunikatu != null)
            {
                this.OnWyslanieKomunikatu(TrescKomunikatu, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Collects one reply: waits up to 80 × 30 ms = 2.4 s for the first byte, then reads
        /// whatever is buffered with 30 ms pauses until a read finds nothing or 600 rounds pass, so
        /// a reply counts as complete once the line has been quiet for about 30 ms. Returns an
        /// empty array when there is no port, it cannot be opened, a read fails or anything else
        /// throws.
        /// </summary>
        protected byte[] OdbierzRS()
        {
            try
            {
                if (m_PortRS == null)
                {
                    return new byte[] { };
                }

                byte[] pom = new byte[] { };
                // Records whether the caller had the port open, so that only a port opened here is
                // closed at the end.
                bool czyBylOtwarty = m_PortRS.IsOpen;
                if (!czyBylOtwarty)
                {
                    try
                    {
                        m_PortRS.Open();
                    }
                    catch (Exception Wyjatek)
                    {
                        ZapiszDoLogu("ORS3" + Wyjatek.Message);
                        return pom;
                    }
                }

                byte[] Odczyt = new byte[] { };
                short ilosc_prob = 80;

                while ((m_PortRS.BytesToRead == 0) && (ilosc_prob > 0))
                {
                    ilosc_prob--;
                    System.Threading.Thread.Sleep(30);
                }

                // Reused as a cap on read rounds; the loop normally ends on the first empty read.
                ilosc_prob = 600;
                do
                {
                    ilosc_prob--;
                    try
                    {
                        int CtBajtow = m_PortRS.BytesToRead;
                        if (CtBajtow > 0)
                        {
                            Odczyt = new byte[CtBajtow];
                            m_PortRS.Read(Odczyt, 0, CtBajtow);
                        }
                        else
                        {
                            Odczyt = new byte[] { };
                        }
                    }
                    catch (Exception Wyjatek)
                    {
                        WyslijKomunikatBledu("ORS2" + Wyjatek.Message);
                        if (!czyBylOtwarty)
                            m_PortRS.Close();
                        return new byte[] { };
                    }

                    if ((Odczyt != null))
                    {
                        if (pom.Length == 0)
                        {
                            pom = Odczyt;
                        }
                        else
                        {
                            pom = SumaTabel(pom, Odczyt);
                        }
                    }

                    // The pause begins only after data has arrived, giving the device time to send
                    // its next chunk.
                    if (pom.Length != 0)
                    {
                        System.Threading.Thread.Sleep(30);
                    }
                } while ((Odczyt.Length != 0) && (ilosc_prob > 0));

                // Logging is skipped while Narzedzia.Parametry.CzySzybkiWydrukParagonow is set.
                if (!global::Narzedzia.Parametry.CzySzybkiWydrukParagonow)
                    ZapiszDoLogu(pom, false);

                if (!czyBylOtwarty)
                {
                    try
                    {
                        m_PortRS.Close();
                    }
                    catch (Exception Wyjatek)
                    {
                        WyslijKomunikatBledu("ORS1" + Wyjatek.Message);
                    }
                }

                return pom;
            }
            catch (Exception)
            {
                //Do nothing!
            }
            return new byte[] { };
        }

        /// <summary>
        /// Writes the whole buffer, opening and closing the port around the write if it was closed.
        /// It returns true only when the write succeeded and false when there is no port or opening
        /// or writing throws. A failure to close afterwards is logged but does not change the
        /// result.
        /// </summary>
        protected bool WyslijRS(byte[] Dane)
        {
            if (m_PortRS == null)
                return false;

            try
            {
                bool czyWyslano = true;
                bool czyBylOtwarty = m_PortRS.IsOpen;

                if (!czyBylOtwarty)
                {
                    try
                    {
                        m_PortRS.Open();
                    }
                    catch (Exception ee)
                    {
                        WyslijKomunikatBledu("WRS1" + ee.Message);
                        return false;
                    }
                }

                try
                {
                    m_PortRS.Write(Dane, 0, Dane.Length);
                }
                catch (Exception ee)
                {
                    czyWyslano = false;
                    WyslijKomunikatBledu("WRS2" + ee.Message);
                }

                if (czyWyslano && !global::Narzedzia.Parametry.CzySzybkiWydrukParagonow)
                    ZapiszDoLogu(Dane, true);

                if (!czyBylOtwarty)
                {
                    try
                    {
                        m_PortRS.Close();
                    }
                    catch (Exception ex)
                    {
                        ZapiszDoLogu("WRS3" + ex.Message);
                    }
                }
                return czyWyslano;
            }
            catch (Exception)
            {

            }

            return false;
        }


        /// <summary>
        /// Fills m_PortRS through the static overload. Any exception is stored, written to the
        /// reader's log file and raised as an error event, and the method then returns false.
        /// </summary>
        public virtual bool UstawPortRS(string OpisPortu)
        {
            try
            {
                return UstawPortRS(OpisPortu, ref m_PortRS);
            }
            catch (Exception ex)
            {
                m_strKomunikatBledu = ex.Message;
                ZalogujOdczyt(m_strKomunikatBledu);
                WyslijKomunikatBledu(m_strKomunikatBledu);
                return false;
            }
        }

        /// <summary>
        /// Hook that CardReaderLoop calls on each idle round when no handler takes the data; the
        /// base version does nothing.
        /// </summary>
        public virtual void RaportujNiktNieCzyta()
        {

        }

        /// <summary>
        /// Parses "name,baud,databits,parity,stopbits", e.g. "COM3,19200,8,E,1" gives 19200 baud, 8
        /// data bits, even parity and one stop bit. Missing fields default to 9600, 8, None and
        /// One. A non-numeric baud or data-bit field throws, and a port that cannot be constructed
        /// leaves p_port null before the exception propagates.
        /// </summary>
        public static bool UstawPortRS(string OpisPortu, ref SerialPort p_port)
        {
            string[] strOpis = OpisPortu.Trim().Split(',');

            try
            {
                p_port = new SerialPort(strOpis[0]);
            }
            catch (Exception ex)
            {
                p_port = null;
                throw ex;
            }
            if (strOpis.Length > 1)
            {
                try
                {
                    p_port.BaudRate = System.Convert.ToInt32(strOpis[1]);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            else
            {
                p_port.BaudRate = 9600;
            }

            if (strOpis.Length > 2)
            {
                try
                {
                    p_port.DataBits = System.Convert.ToInt32(strOpis[2]);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            else
            {
                p_port.DataBits = 8;
            }

            // Parity is the letter N, E, O, M or S in either case; any other text means None.
            if (strOpis.Length > 3)
            {
                try
                {
                    switch (strOpis[3].ToUpper())
                    {
                        case "N":
                            p_port.Parity = Parity.None;
                            break;
                        case "E":
                            p_port.Parity = Parity.Even;
                            break;
                        case "O":
                            p_port.Parity = Parity.Odd;
                            break;
                        case "M":
                            p_port.Parity = Parity.Mark;
                            break;
                        case "S":
                            p_port.Parity = Parity.Space;
                            break;
                        default:
                            p_port.Parity = Parity.None;
                            break;
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            else
            {
                p_port.Parity = Parity.None;
            }

            // Accepts 0, 1, 1.5 or 2 after trimming; 0 and unknown text both map to One.
            if (strOpis.Length > 4)
            {
                try
                {
                    switch (strOpis[4].Trim())
                    {
                        case "0":
                            p_port.StopBits = StopBits.One;
                            break;
                        case "1":
                            p_port.StopBits = StopBits.One;
                            break;
                        case "1.5":
                            p_port.StopBits = StopBits.OnePointFive;
                            break;
                        case "2":
                            p_port.StopBits = StopBits.Two;
                            break;
                        default:
                            p_port.StopBits = StopBits.One;
                            break;
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            else
            {
                p_port.StopBits = StopBits.One;
            }

            // A test open, so a missing or busy port fails here; finally closes it again, so
            // callers find the port closed and open it themselves.
            try
            {
                p_port.Open();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (p_port.IsOpen)
                {
                    p_port.Close();
                }
            }
            return true;
        }



        protected void ZapiszDoLogu(string Komunikat)
        {

        }

        protected void ZapiszDoLogu(byte[] Dane, bool CzyWyslane)
        {
        }

        /// <summary>
        /// Two-digit uppercase hex, e.g. 0x0A gives "0A" and 0xFF gives "FF".
        /// </summary>
        protected string BajtToHex(byte Weszlo)
        {
            string Wyszlo = Weszlo.ToString("X");
            if (Wyszlo.Length < 2)
            {
                Wyszlo = "0" + Wyszlo;
            }
            return Wyszlo;
        }

        /// <summary>
        /// Closes the stream and client when present but keeps the client object; PolaczZSerwerem
        /// replaces it on the next call because it no longer reports Connected.
        /// </summary>
        protected void RozlaczTCP()
        {
            if (m_networkStream != null)
                m_networkStream.Close();

            if (m_tcpClient != null)
                m_tcpClient.Close();
        }

        /// <summary>
        /// Sends only when a connection can be made, then waits 300 ms; if connecting fails nothing
        /// is sent and the error goes out through WyslijKomunikatBledu.
        /// </summary>
        protected void WyslijKomendeTCP(byte[] tab_bySend)
        {
            if (PolaczZSerwerem())
            {
                m_networkStream.Write(tab_bySend, 0, tab_bySend.Length);
                System.Threading.Thread.Sleep(300);
            }
        }

        /// <summary>
        /// Waits _OpoznienieOdczytuTCP, polls DataAvailable every 100 ms up to _IloscPetliTCP
        /// times, then performs a single Read of at most ReceiveBufferSize bytes (512 after
        /// PolaczZSerwerem). A reply arriving in several parts is returned only as far as that
        /// first read got. The result is empty when connecting fails, nothing arrives or the read
        /// returns 0.
        /// </summary>
        protected byte[] OdczytajOdpowiedzTCP()
        {
            System.Threading.Thread.Sleep(_OpoznienieOdczytuTCP);
            if (!PolaczZSerwerem())
                return new byte[0];

            int Proby = _IloscPetliTCP;
            while (Proby > 0)
            {
                if (m_networkStream.DataAvailable)
                    break;
                System.Threading.Thread.Sleep(100);
                Proby--;
            }

            if (!m_networkStream.DataAvailable)
                return new byte[0];

            byte[] inStream = new byte[m_tcpClient.ReceiveBufferSize];
            int iOdczytano = m_networkStream.Read(inStream, 0, m_tcpClient.ReceiveBufferSize);
            if (iOdczytano == 0)
                return new byte[0];

            // Trims the result to the bytes actually read.
            byte[] Odczyt = new byte[iOdczytano];
            for (Proby = 0; Proby < iOdczytano; Proby++)
            {
                Odczyt[Proby] = inStream[Proby];
            }

            return Odczyt;
        }

        /// <summary>
        /// Keeps the current connection while Connected is true; otherwise it closes the old one
        /// and connects a new client with 512-byte buffers, a 1 s send timeout and a 3 s receive
        /// timeout. Any error is raised through WyslijKomunikatBledu and yields false.
        /// </summary>
        protected bool PolaczZSerwerem()
        {
            if (m_tcpClient == null)
                m_tcpClient = new TcpClient();

            try
            {
                if (!m_tcpClient.Connected)
                {
                    RozlaczTCP();
                    m_tcpClient = new TcpClient();
                    m_tcpClient.SendBufferSize = 512;
                    m_tcpClient.ReceiveBufferSize = 512;
                    m_tcpClient.SendTimeout = 1000;
                    m_tcpClient.ExclusiveAddressUse = false;
                    m_tcpClient.Connect(m_strNazwaSerwera, m_iPort);
                    m_networkStream = m_tcpClient.GetStream();
                    // Set after GetStream; it bounds the blocking Read in OdczytajOdpowiedzTCP.
                    m_tcpClient.ReceiveTimeout = 3000;

                    if (!m_networkStream.CanRead)
                    {
                        m_tcpClient.Close();
                        throw new Exception("Nie mozna czytac portu");
                    }

                    if (!m_networkStream.CanWrite)
                    {
                        m_tcpClient.Close();
                        throw new Exception("Nie mozna pisac do portu");
                    }
                }
            }
            catch (Exception ee)
            {
                WyslijKomunikatBledu(ee.Message);
                return false;
            }

            return true;
        }
        /// <summary>
        /// Called by CardReaderLoop when m_bCzyZapisywacDane is set; the base returns false, which
        /// the loop treats as a failed write.
        /// </summary>
        public virtual bool ZapiszCzytnik()
        { return false; }
    }
}

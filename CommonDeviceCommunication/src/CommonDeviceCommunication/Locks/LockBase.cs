/*
 * Provides an abstract base for electronic lock drivers: derived classes implement writing,
 * reading and erasing cards, while the base supplies shared plumbing. One TCP client and its
 * stream are opened or reopened on demand by PolaczZSerwerem and used by WyslijKomendeTCP and
 * OdczytajOdpowiedzTCP for a send-then-poll exchange. An HTTP helper sends a single request and
 * reports its status through WynikOperacjiHTTP. A daily text log, written by ZapiszDoLogu and
 * pruned by UstawPlikLogu, records traffic from both transports. Dynamic lists of cards and extra
 * rooms, set through public properties, back lookup helpers, and PrzekodujKarte converts card
 * codes between numeric forms chosen by TypPrzekodowaniaKarty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace CommonDeviceCommunication.Locks
{    
    /// <summary>
    /// Klasa bazowa dla obsługi zamków elektronicznych.
    /// </summary>
    public abstract class LockBase
    {
        public int NumerPodtypuZamka;
        public string WybranyZamek;
        public string NumerZamkaKasowany;

        /// <summary>
        /// Określa typ przekodowania karty używany podczas operacji na kodzie zamka.
        /// </summary>
        public byte TypPrzekodowaniaKarty = 3;

        /// <summary>
        /// Przechowuje wynik operacji HTTP.
        /// </summary>
        public HttpStatusCode WynikOperacjiHTTP = HttpStatusCode.BadRequest;

        /// <summary>
        /// Unix epoch in UTC, the zero point for all millisecond timestamps in the mktime region.
        /// </summary>
        private DateTime PoczatekSwiata = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        private string m_strPlikLogu = string.Empty;
        /// <summary>
        /// Used only as the lock object in ZapiszDoLogu, so log writes from one instance happen one
        /// at a time.
        /// </summary>
        private string m_strNumerZapisuDoLogu = string.Empty;
        /// <summary>
        /// UsunKarteGoscia stores the card here before calling KasujKarte, which takes only an
        /// operator id, so the card number reaches the derived class through this field.
        /// </summary>
        public string NumerKarty = string.Empty;
        protected string m_strNazwaSerwera = "";
        protected int m_iPort;
        /// <summary>
        /// Replaced with a fresh client by PolaczZSerwerem whenever the connection is found down,
        /// so other code should read it only after that call.
        /// </summary>
        protected TcpClient m_tcpClient = new TcpClient();
        /// <summary>
        /// Stays null until the first successful PolaczZSerwerem; the send and read methods use it
        /// only after that call returns true.
        /// </summary>
        protected NetworkStream StrumienSieciowy;
        /// <summary>
        /// Digit alphabet for GeneratorKlucza; '0' sits at index 0, which lets the first digit skip
        /// it.
        /// </summary>
        private string WszystkieCyfry = "0123456789";

        /// <summary>
        /// Metoda inicjalizująca operacje na zamku.
        /// </summary>
        internal virtual void Inicjalizuj()
        {

        }

        /// <summary>
        /// Określa, czy istnieje możliwość usunięcia karty bez jej posiadania.
        /// </summary>
        public virtual bool CzyMoznaUsunacKarteBezJejPosiadania
        {
            get { return false; }
        }

        /// <summary>
        /// Usuwa kartę gościa z systemu.
        /// </summary>
        /// <param name="RMK_ID">Identyfikator karty gościa.</param>
        /// <param name="Karta">Numer karty gościa.</param>
        /// <returns>True, jeśli operacja się powiodła; w przeciwnym razie false.</returns>
        public virtual bool UsunKarteGoscia(int RMK_ID, string Karta)
        {
            // Set before the empty check, so the field holds the given value even when the call
            // then throws.
            NumerKarty = Karta;
            if (string.IsNullOrEmpty(Karta)) throw new ArgumentException("Karta nie może być nullem");
            try
            {
                // KasujKarte is given operator id 0; any exception from it is caught and turned
                // into a false result instead of reaching the caller.
                KasujKarte(0);
            }
            catch (Exception e)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Zapisuje kartę do zamka.
        /// </summary>
        /// <param name="kartaInfo">Informacje o karcie do zapisania.</param>
        /// <param name="RZMID">Identyfikator rezerwacji.</param>
        /// <param name="OPRID">Identyfikator operatora.</param>
        /// <param name="CzyPierwszaKarta">Określa, czy to pierwsza karta.</param>
        /// <param name="StaryKodZamka">Poprzedni kod zamka.</param>
        public abstract void ZapiszKarte(ZamekKartaInfo kartaInfo, long RZMID, int OPRID, bool CzyPierwszaKarta, string StaryKodZamka);

        #region PomieszczeniaDodatkowe

        protected List<string> ListaPomieszczenDodatkowych(int RZMID)
        {
            // Filters the per-stay list by RZMID; when PomieszczeniaDodatkoweDlaMeldunku has not
            // been set, Where throws here.
            var lista = PomieszczeniaDodatkoweDlaMeldunku.Where(x => x.RZMID == RZMID).ToList();
            if (lista == null)
                return new List<string>();
            if (lista.Count == 0)
                return new List<string>();
            // Projects each matching dynamic entry to its POD_Zamek lock number, keeping list
            // order and duplicates.
            List<string> LS = new List<string>(); foreach (dynamic DYN in lista) LS.Add(DYN.POD_Zamek); return LS;
        }

        /// <summary>
        /// Lista pomieszczen dodatkowych dla obiektu, uzywana w przypadku braku listy PomieszczeniaDodatkoweDlaMeldunku
        /// </summary>
        public List<dynamic> ListaPomieszczenDodatkowychObiektu { get; set; } = null;


        public List<dynamic> Karty { get; set; } = null;

        /// <summary>
        /// Lista pomieszczen dodatkowych dla pojedynczej karty
        /// </summary>
        public List<dynamic> PomieszczeniaDodatkoweDlaMeldunku { get; set; } = null;

        protected dynamic PomieszczenieDodatkowePoNumerzeZamka(string NumerZamkaPomieszczenia)
        {
            // Both null and empty lists give null, which the callers below turn into their own
            // "not found" values.
            if (ListaPomieszczenDodatkowychObiektu == null) return null;
            if (ListaPomieszczenDodatkowychObiektu.Count == 0) return null;
            // Only the first entry with this POZ_Zamek is returned, so a duplicate lock number
            // resolves to the earliest room in the list.
            return ListaPomieszczenDodatkowychObiektu.Where(x => x.POZ_Zamek == NumerZamkaPomieszczenia).FirstOrDefault();
        }

        protected dynamic PomieszczenieDodatkowePoId(int POD_ID)
        {
            if (ListaPomieszczenDodatkowychObiektu == null || ListaPomieszczenDodatkowychObiektu.Count == 0) return null;
            return ListaPomieszczenDodatkowychObiektu.Where(x => x.POD_ID == POD_ID).FirstOrDefault();
        }

        protected int IDPomieszczeniaDodatkowego(string NumerZamkaPomieszczenia)
        {
            dynamic POD = PomieszczenieDodatkowePoNumerzeZamka(NumerZamkaPomieszczenia);
            // 0 stands for "no room with this lock number", so callers must treat 0 as not found.
            if (POD == null) return 0;
            return POD.POD_ID;
        } 

        protected string ZamekPOD(int POD_ID)
        {
            dynamic POD = PomieszczenieDodatkowePoId(POD_ID);
            // An unknown POD_ID gives an empty string rather than null.
            if (POD == null) return "";
            return POD.POZ_Zamek;
        }

        protected string NazwaPOD(string NumerZamkaPomieszczenia)
        {
            dynamic POD = PomieszczenieDodatkowePoNumerzeZamka(NumerZamkaPomieszczenia);
            if (POD == null) return string.Empty;

            return POD.POD_Nazwa;
        }

        #endregion

        /// <summary>
        /// Łączy listy dodatkowych zamków pokoju rozdzielone znakiem '|'.
        /// </summary>
        public List<string> DodatkoweZamkiPokoju(string ZD1, string ZD2)
        {
            // Empty segments are dropped, so "A||B" and "|C|" together give [A, B, C]; duplicates
            // between the two strings are kept. A null argument throws here.
            string[] tab_ZD1 = ZD1.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            string[] tab_ZD2 = ZD2.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            List<string> Wynik = new List<string>();
            foreach (string Zamek in tab_ZD1) if (Zamek.Length > 0) Wynik.Add(Zamek);
            foreach (string Zamek in tab_ZD2) if (Zamek.Length > 0) Wynik.Add(Zamek);
            return Wynik;
        }

        /// <summary>
        /// Generuje nazwę pliku logu na podstawie daty.
        /// </summary>
        /// <param name="DataLogu">Data logu.</param>
        /// <returns>Nazwa pliku logu.</returns>
        private static string NazwaPlikuLogu(DateTime DataLogu)
        {
            // Month and day are not zero-padded: day 5 of month 3 of year Y gives
            // LOGZamkow_Y_3_5.TXT in the ZamkiLog directory.
            return Path.Combine(global::Narzedzia.Katalogi.ZamkiLog, "LOGZamkow_" + DataLogu.Year.ToString() + "_" + DataLogu.Month.ToString() + "_" + DataLogu.Day.ToString() + ".TXT");
        }

        /// <summary>
        /// Tworzy tekstową listę unikalnych kodów kart pokoju rozdzielonych znakiem '|'
        /// </summary>
        public virtual string ListaKartPokoju(int ZAS_ID)
        {
            List<string> Wyniki = new List<string>();
            // Walks every card in Karty regardless of ZAS_ID; a null Karty throws here.
            foreach (dynamic DYN in this.Karty)
            {
                string KK = DYN.KodKarty;
                // Keeps the first occurrence of each code, so codes X, Y, X give "X|Y"; with no
                // cards the result is an empty string.
                if (!Wyniki.Contains(KK)) Wyniki.Add(KK);
            }
            string Wynik = string.Empty;
            if (Wyniki.Count > 0) Wynik = string.Join("|", Wyniki);
            return Wynik;
        }

        /// <summary>
        /// Ustawia ścieżkę do pliku logu na podstawie bieżącej daty.
        /// </summary>
        public void UstawPlikLogu()
        {
            string Nazwa1 = string.Empty;
            // Deletes files dated from 30 through 149 days back, one day at a time; today's and
            // the most recent 29 days' files are kept.
            for (DateTime i = DateTime.Today.AddDays(-30); i > DateTime.Today.AddDays(-150); i = i.AddDays(-1))
            {
                Nazwa1 = NazwaPlikuLogu(i);
                if (File.Exists(Nazwa1)) File.Delete(Nazwa1);
            }
            // The path is fixed to today's date here; ZapiszDoLogu only calls this while the path
            // is empty, so a long-lived instance keeps writing to the file of the day of its first
            // log entry unless this method is called again.
            m_strPlikLogu = NazwaPlikuLogu(DateTime.Today);
        }

        /// <summary>
        /// Zapisuje komunikat do pliku logu.
        /// </summary>
        /// <param name="Komunikat">Tekst do zapisania w logu.</param>
        public void ZapiszDoLogu(string Komunikat)
        {
            // Serialises writers sharing this instance so that lines from concurrent calls do not
            // interleave in the file.
            lock (m_strNumerZapisuDoLogu)
            {
                if (m_strPlikLogu.Length == 0) UstawPlikLogu();
                StreamWriter swLog = null;
                // Up to five attempts to open the file in append mode, 250 ms apart, ride out a
                // moment when another writer holds it; after the fifth failure the message is
                // dropped without an error.
                for (int i = 5; swLog == null && i > 0; i--)
                {
                    try { swLog = new StreamWriter(m_strPlikLogu, true); }
                    catch (Exception e) { swLog = null; Thread.Sleep(250); }
                }
                if (swLog == null) return;
                try
                {
                    // The timestamp has day and month but no year, with milliseconds, e.g. "05-03
                    // 14:02:09.123 -> text".
                    swLog.WriteLine(DateTime.Now.ToString("dd-MM HH:mm:ss.fff") + " -> " + Komunikat);
                    swLog.Close();
                }
                catch (Exception e) { }
            }
        }

        /// <summary>
        /// Nazwa pliku sterownika.
        /// </summary>
        public virtual string NazwaPlikuDrivera
        {
            get { return ""; }
        }

        /// <summary>
        /// Czy sterownik zwraca bezpośredni odczyt z pliku. W przeciwnym wypadku jest stosowane kodowanie:
        /// ' 0-9 ' Odczyt utrwalonych kodow kart na zamkach w postaci cyfr w tym miejscu pliku'|' 'danych specyficznych dla kart elektronicznych, zakodowane wg opcji globalnej'|' 'danych wymaganych przez system do łatwej konwersji na opcje sprzętową'|' 'danych uzupelniajacych z aplikacji lub sprzetu wykorzystywane najczesciej do operacji na saldach  
        /// </summary>
        public virtual bool CzyOdczytZPlikuBezposredni
        {
            get { return true; }
        }

        /// <summary>
        /// Maksymalna wartość numeru pokoju dla zamka
        /// </summary>
        public virtual int MaksymalnyNumerPokoju
        {
            get { return 254; }
        }

        /// <summary>
        /// Nazwa drivera dla tego zamka
        /// </summary>
        protected virtual string NazwaDrivera
        {
            get { return ""; }
        }

        /// <summary>
        /// Katalog gdzie znjaduj sie dirver dla tego zamka
        /// </summary>
        protected virtual string KatalogDrivera
        {
            get { return ""; }
        }

        /// <summary>
        /// Czas oczekiwania na odpowiedź w metodzie OdczytajOdpowiedzTCP
        /// </summary>
        protected virtual int OpoznienieOdczytuTCP
        {
            // With the default 500 ms and 30 polls of 100 ms each, OdczytajOdpowiedzTCP waits
            // about 3.5 s at most for the first byte.
            get { return 500; }
        }

        /// <summary>
        /// Number of 100 ms polls OdczytajOdpowiedzTCP makes while waiting for data to appear.
        /// </summary>
        protected virtual int IloscPetliTCP
        {
            get { return 30; }
        }

        protected void RozlaczTCP()
        {
            // The stream is closed before the client; PolaczZSerwerem calls this before building a
            // new client, so a stale socket is released first.
            if (StrumienSieciowy != null) StrumienSieciowy.Close();
            if (m_tcpClient != null) m_tcpClient.Close();
        }

        #region Socket operations

        /// <summary>
        /// Wysyła komendę do urządzenia poprzez protokół TCP.
        /// </summary>
        /// <param name="p_strKomenda">Komenda do wysłania.</param>
        protected void WyslijKomendeTCP(string p_strKomenda)
        {
            if (CzyLogowacKomunikacje)
                ZapiszDoLogu("Wysłano TCP ->" + p_strKomenda);
            // ASCII encoding turns characters outside 0-127 into '?', so commands must be plain
            // ASCII; when logging is on, the text is logged here and again as hex by the byte
            // overload.
            byte[] tab_bySend = Encoding.ASCII.GetBytes(p_strKomenda);
            WyslijKomendeTCP(tab_bySend);
        }

        /// <summary>
        /// Wysyła komendę do urządzenia poprzez protokół TCP.
        /// </summary>
        /// <param name="tab_bySend">Komenda do wysłania.</param>
        protected void WyslijKomendeTCP(byte[] tab_bySend)
        {
            // Connects or reconnects first; if that fails the command is only logged, nothing is
            // sent and no exception reaches the caller.
            if (PolaczZSerwerem())                               
            {                
                if (CzyLogowacKomunikacje)
                {
                    string Wynik = string.Empty;
                    foreach (byte b in tab_bySend) Wynik += b.ToString("X2").Trim() + " ";
                    ZapiszDoLogu("Wysłano TCP -> " + Wynik);
                }
                StrumienSieciowy.Write(tab_bySend, 0, tab_bySend.Length);
                // A fixed 300 ms pause after each write gives the device time before the next
                // command or read.
                Thread.Sleep(300);
            }
            else
                ZapiszDoLogu("Brak połaczenia z serwerem podczas wysyłki komendy ");
        }

        protected byte[] OdczytajOdpowiedzTCP(int IloscZnakow)
        {
            // Initial delay before polling, so a device that answers after a pause is not judged
            // silent.
            Thread.Sleep(OpoznienieOdczytuTCP);
            if (!PolaczZSerwerem()) return new byte[0];
            int i = IloscPetliTCP;
            while (i > 0 && (!StrumienSieciowy.DataAvailable)) { Thread.Sleep(100); i--; }
            // If no byte arrived within the polling window an empty array is returned, which
            // callers must treat as "no answer".
            if (!StrumienSieciowy.DataAvailable) return new byte[0];

            // 0 means "read whatever is available up to one receive buffer", 512 bytes after
            // PolaczZSerwerem configures the client.
            if (IloscZnakow == 0) IloscZnakow = m_tcpClient.ReceiveBufferSize;
            Thread.Sleep(50);
            byte[] tab_byWynik = new byte[0]; byte[] Przelotka = new byte[0]; int iLiczbaZnakow = 0;

            // Keeps reading while data is waiting and fewer than IloscZnakow bytes are collected;
            // each chunk is appended through SumaTabel.
            while (StrumienSieciowy.DataAvailable && tab_byWynik.Length < IloscZnakow)
            {
                Przelotka = new byte[m_tcpClient.ReceiveBufferSize];
                iLiczbaZnakow = StrumienSieciowy.Read(Przelotka, 0, Math.Min(IloscZnakow, Przelotka.Length));
                tab_byWynik = SumaTabel(tab_byWynik, Przelotka, iLiczbaZnakow);
                // When the frame is short and the stream is momentarily empty, waits
                // MozliwaPrzerwaWTransmisjiTCPMilisekund (100 ms by default) so a frame split
                // across packets is still gathered in this call.
                if (MozliwaPrzerwaWTransmisjiTCPMilisekund > 0 && tab_byWynik.Length < IloscZnakow && !StrumienSieciowy.DataAvailable)
                    Thread.Sleep(MozliwaPrzerwaWTransmisjiTCPMilisekund);
            }

            if (CzyLogowacKomunikacje)
            {
                string Wynik = string.Empty;
                foreach (byte b in tab_byWynik) Wynik += b.ToString("X2").Trim() + " ";
                ZapiszDoLogu("Odczytano TCP <- " + Wynik);
            }
            return tab_byWynik;
        }

        protected bool PolaczZSerwerem()
        {
            // A nulled client is recreated before the Connected check, which then reports false
            // and forces a full reconnect below.
            if (m_tcpClient == null) { m_tcpClient = new TcpClient(); Thread.Sleep(200); }
            bool Inicjalizuj = false;
            // A client that reports disconnected, or throws while asked, is treated the same and
            // rebuilt from scratch.
            try { if (!m_tcpClient.Connected) Inicjalizuj = true; }
            catch (Exception) { Inicjalizuj = true; }
            try
            {
                if (Inicjalizuj)
                {
                    // Closes any old stream and socket before the new client replaces them.
                    RozlaczTCP();
                    m_tcpClient = new TcpClient();
                    m_tcpClient.SendBufferSize = 512;
                    m_tcpClient.ReceiveBufferSize = 512;
                    m_tcpClient.SendTimeout = 1000;
                    m_tcpClient.ExclusiveAddressUse = false;
                       
        
                    // Blocks until connected or an exception is thrown; an exception is caught
                    // below, logged with host and port, and reported as false.
                    m_tcpClient.Connect(m_strNazwaSerwera, m_iPort);
                    StrumienSieciowy = m_tcpClient.GetStream();

                    if (StrumienSieciowy == null) throw new Exception();
                    // The 3 s receive timeout is set once the stream exists, so a Read that finds
                    // no data fails instead of blocking forever.
                    m_tcpClient.ReceiveTimeout = 3000;
                    // A stream that cannot read or write closes the client and goes to the failure
                    // path, so a true result means the stream supports both directions.
                    if (!StrumienSieciowy.CanRead) { m_tcpClient.Close(); throw new Exception(); }
                    if (!StrumienSieciowy.CanWrite) { m_tcpClient.Close(); throw new Exception(); }
                }
            }
            catch (Exception ex)
            {
                ZapiszDoLogu("Błąd połaczenia TCP do serwera " + m_strNazwaSerwera + " port : " + m_iPort.ToString() + " komunikat :" + ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Dostępne w przypadku gdy koniec ramki nie jest znany
        /// </summary>
        public virtual int MozliwaPrzerwaWTransmisjiTCPMilisekund { get { return 100; } }

        /// <summary>
        /// Gates the hex dumps of sent and received TCP bytes; HTTP traffic and errors are logged
        /// regardless of this value.
        /// </summary>
        public virtual bool CzyLogowacKomunikacje { get { return false; } }

        #endregion

        #region Procedury HTTP

        /// <summary>
        /// Wysyła żądanie do serwera HTTP i pobiera odpowiedź.
        /// </summary>
        /// <param name="AdresMetody">Adres metody serwera.</param>
        /// <param name="DaneDoWyslania">Dane do wysłania.</param>
        /// <param name="RodzajWysylki">Rodzaj wysyłania.</param>
        /// <param name="MetodaWysylki">Metoda wysyłania.</param>
        /// <param name="Autentykacja">Dane autentykacji.</param>
        /// <returns>Odpowiedź serwera w postaci tekstu.</returns>
        public string WyslijZadanieDoSerweraIPobierzOdpowiedz(string AdresMetody, byte[] DaneDoWyslania, string RodzajWysylki, string MetodaWysylki, string Autentykacja)
        {
            // Ustawienia domyślne w przypadku błędu połączenia
            WynikOperacjiHTTP = HttpStatusCode.NotFound;
            // Every path returns a string: the response body, the status description, an error
            // body or an exception message, so success must be judged by WynikOperacjiHTTP rather
            // than by the text.
            try
            {
                // Konfiguracja protokołu SSL/TLS
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                // An empty method defaults to POST.
                if (MetodaWysylki.Length == 0) MetodaWysylki = "POST";
                if (!AdresMetody.ToUpper().Contains("HTTP")) AdresMetody = "http://" + AdresMetody;
                if (!Uri.TryCreate(AdresMetody, UriKind.Absolute, out Uri UR))
                {
                    ZapiszDoLogu("Błąd tworzenia zadania serwera zły adres");
                    return "Error in Address " + AdresMetody;
                }
                HttpWebRequest HttpWeb = WebRequest.CreateDefault(UR) as HttpWebRequest;
                if (HttpWeb == null)
                {
                    ZapiszDoLogu("Błąd tworzenia zadania serwera");
                    return string.Empty;
                }
                ZapiszDoLogu("Zapytanie HTTP " + AdresMetody + " metoda " + MetodaWysylki + " Typ zawartości " + RodzajWysylki);
                HttpWeb.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                HttpWeb.Method = MetodaWysylki;
                // An empty Autentykacja adds no Authorization header; the value is sent exactly as
                // given.
                if (Autentykacja.Length > 0) HttpWeb.Headers.Add("Authorization", Autentykacja);

                // Content type is set only for POST, defaulting to application/json; for other
                // methods RodzajWysylki is only logged.
                if (MetodaWysylki == "POST")
                {
                    if (RodzajWysylki.Length == 0) RodzajWysylki = "application/json";
                    HttpWeb.ContentType = RodzajWysylki;
                }

                // The body is written only when there is data; the full payload is then logged as
                // UTF-8 text.
                if (DaneDoWyslania != null && DaneDoWyslania.Length > 0)
                {
                    Stream StrumienZadania = HttpWeb.GetRequestStream();
                    StrumienZadania.Write(DaneDoWyslania, 0, DaneDoWyslania.Length);
                    StrumienZadania.Close();
                    ZapiszDoLogu("Wysłane dane:" + Encoding.UTF8.GetString(DaneDoWyslania));
                }

                foreach (string Skladnik in HttpWeb.Headers.Keys)
                {
                    // The Authorization value is logged as "***", while the other headers are
                    // logged with their values.
                    string WartoscNaglowka = string.Equals(Skladnik, "Authorization", StringComparison.OrdinalIgnoreCase) ? "***" : HttpWeb.Headers.Get(Skladnik);
                    ZapiszDoLogu("Nagłówek " + Skladnik + " = " + WartoscNaglowka);
                }
                HttpWebResponse ResponseHttp = HttpWeb.GetResponse() as HttpWebResponse;
                if (ResponseHttp == null)
                {
                    ZapiszDoLogu("Brak odpowiedzi serwera");
                    return string.Empty;
                }
                Stream ResponseStream = ResponseHttp.GetResponseStream();

                if (ResponseStream == null)
                {
                    ZapiszDoLogu("Brak strumienia odpowiedzi serwera");
                    return string.Empty;
                }

                // The status is stored only after a response stream exists; the early returns
                // above leave WynikOperacjiHTTP at NotFound.
                WynikOperacjiHTTP = ResponseHttp.StatusCode;
                StreamReader StrumienOdczytu = new StreamReader(ResponseStream);
                string Wynik = StrumienOdczytu.ReadToEnd();
                StrumienOdczytu.Close();
                ZapiszDoLogu("Status odpowiedzi :" + ResponseHttp.StatusDescription);
                ZapiszDoLogu("Odpowiedź :" + Wynik);
                // An empty body is replaced by the status description, so a 204 answer returns
                // text such as "No Content".
                if (Wynik.Length == 0) Wynik = ResponseHttp.StatusDescription;
                ResponseHttp.Close();
                return Wynik;
            }
            catch (WebException ex)
            {
                string Wynik = string.Empty;
                HttpWebResponse responseHttp = ex.Response as HttpWebResponse;
                if (responseHttp != null)
                {
                    // HTTP error responses (4xx, 5xx) come here; their status code overwrites the
                    // default NotFound.
                    WynikOperacjiHTTP = responseHttp.StatusCode;
                    Stream ResponseStream = responseHttp.GetResponseStream();
                    if (ResponseStream != null)
                    {
                        StreamReader StrumienOdczytu = new StreamReader(ResponseStream);
                        Wynik = StrumienOdczytu.ReadToEnd();
                        StrumienOdczytu.Close();
                    }
                    responseHttp.Close();
                }
                // The server's error body is preferred; without one the exception message is
                // returned, and WynikOperacjiHTTP stays NotFound when no response was received.
                if (Wynik.Length > 0)
                {
                    ZapiszDoLogu("Błąd:" + Wynik);
                    return Wynik;
                }
                else
                {
                    ZapiszDoLogu("Błąd:" + ex.Message);
                    Wynik = ex.Message;
                    return Wynik;
                }
            }
            catch (Exception ex)
            {
                // Non-web failures, such as a bad method name, return their message while
                // WynikOperacjiHTTP keeps the NotFound set at the start.
                ZapiszDoLogu("Błąd:" + ex.Message);
                return ex.Message;
            }
        }

        #endregion

        protected byte[] SumaTabel(byte[] Jedna, byte[] Druga, int IloscZnakowDrugiejTabeli)
        {
            // With nothing to append the same first array instance is returned, not a copy.
            if (IloscZnakowDrugiejTabeli == 0) return Jedna;
            // Concatenates Jedna with the first IloscZnakowDrugiejTabeli bytes of Druga, e.g.
            // [1,2] with [3,4,5] and count 2 gives [1,2,3,4].
            byte[] tab_Wynik = new byte[Jedna.Length + IloscZnakowDrugiejTabeli];
            Buffer.BlockCopy(Jedna, 0, tab_Wynik, 0, Jedna.Length);
            Buffer.BlockCopy(Druga, 0, tab_Wynik, Jedna.Length, IloscZnakowDrugiejTabeli);
            return tab_Wynik;
        }

        #region mktime
        public long CzasBiezacyWMs
        {
            get
            {
                // Milliseconds since the epoch, truncated to a whole number.
                return (long)(DateTime.UtcNow - PoczatekSwiata).TotalMilliseconds;
            }
        }

        public long CzasJakoTimestamp(DateTime D)
        {
            // A DateTime of Unspecified kind is treated as local by ToUniversalTime; the epoch
            // itself gives 0 and one second later gives 1000.
            return (long)(D.ToUniversalTime() - PoczatekSwiata).TotalMilliseconds;
        }

        public DateTime TimestampJakoCzas(long ts)
        {
            // Inverse of CzasJakoTimestamp: 1000 gives the epoch plus one second, shown in the
            // machine's local time.
            return PoczatekSwiata.AddMilliseconds(ts).ToLocalTime(); //Z formatu timestamp w milisekundach dla bieżącej strefy czasowej
        }

        #endregion



        protected readonly string _serviceSoftwareDirectory;

        protected string ServiceSoftwareDirectory
        {
            get { return _serviceSoftwareDirectory; }
        }

        //COM


        private readonly long _baudRate;

        protected long BaudRate
        {
            get { return _baudRate; }
        }


        private readonly byte _comPort;

        protected byte ComPort
        {
            get { return _comPort; }
        }


        /// <summary>
        /// Odczytuje kartę z zamka i zwraca informacje o karcie.
        /// </summary>
        /// <param name="Wynik">Wynik operacji odczytu.</param>
        /// <returns>Informacje o odczytanej karcie.</returns>
        public abstract ZamekKartaInfo CzytajKarte(ref string Wynik);

        public abstract void KasujKarte(int OPRID);

        /// <summary>
        /// Przekodowuje karty gościa dla obsługiwanego zamka na bazie wejscia i kodu pomieszczenia
        /// </summary>
        /// <param name="Wejscie"></param>
        public string PrzekodujKarte(string Wejscie)
        {
            long Nowy = 0;
            long Mnoznik = 1;
            // A type value not handled below reaches default and returns the input untouched,
            // without even trimming.
            switch (TypPrzekodowaniaKarty)
            {
                case (byte)TYPPRZEKODOWANIAKARTY.HEXnaDEC:
                    {
                        // Decimal is tried before hex, so "1234" is read as decimal 1234, and only
                        // strings with letters such as "A1B2" fall back to hex.
                        if (!long.TryParse(Wejscie.Trim(), out Nowy))
                            if (!long.TryParse(Wejscie.Trim(), System.Globalization.NumberStyles.HexNumber, null, out Nowy))
                                return "ParseERROR [" + Wejscie + "]";

                        // BitConverter uses the machine byte order; on a little-endian machine
                        // "A1B2" (41394) gives bytes B2 A1 00 00.
                        var tab_bySource = BitConverter.GetBytes(Nowy);
                        Wejscie = string.Empty;

                        // Only the lowest four bytes are written, each as two hex digits, so the
                        // example gives "B2A10000" and anything above 32 bits is dropped.
                        for (int i = 0; i < tab_bySource.Length && i < 4; i++)
                        {
                            Wejscie += tab_bySource[i].ToString("X2");
                        }
                        break;
                    }
                case (byte)TYPPRZEKODOWANIAKARTY.DECnaHEX:
                    {
                        if (!long.TryParse(Wejscie.Trim(), out Nowy))
                            if (!long.TryParse(Wejscie.Trim(), System.Globalization.NumberStyles.HexNumber, null, out Nowy))
                                return "ParseERROR [" + Wejscie + "]" ;

                        byte[] tab_bySource = BitConverter.GetBytes(Nowy);
                        Nowy = 0;
                        int CoPrzerobic = 8; 
                        // GetBytes of a long yields eight bytes; when the upper four are all zero
                        // only the lower four are converted, so a 32-bit code stays 32-bit.
                        if (tab_bySource.Length < 8) CoPrzerobic = 4;
                        else
                        {
                            if ((tab_bySource[7] + tab_bySource[6] + tab_bySource[5] + tab_bySource[4]) == 0)
                                CoPrzerobic = 4;
                        }
                     
                        // Byte i gets weight 256 to the power (CoPrzerobic-1-i), reversing the
                        // byte order: 0x12345678 gives bytes 78 56 34 12 on little-endian, rebuilt
                        // as 0x78563412 = 2018915346.
                        for (int i = CoPrzerobic-1; i >= 0; i--)
                           {
                            Nowy += tab_bySource[i] * Mnoznik;
                            Mnoznik *= 256;
                        }

                        Wejscie = Nowy.ToString();
                        break;
                    }
                case (byte)TYPPRZEKODOWANIAKARTY.BezZmian:
                    {
                        Wejscie = Wejscie.Trim();
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
            return Wejscie;
        }

        #region Hasla

        /// <summary>
        /// Metoda do usuwania hasła z zamka.
        /// </summary>
        /// <param name="Zamek">dla tego zamka parametr HAS_ID</param>
        /// <param name="Haslo">dla tego zamka parametr HAS_Kod</param>
        public virtual void UsunHasloZamka(string Zamek, string Haslo)
        {
            return;
        }

        #endregion

        public int GeneratorKlucza(byte length)
        {
            if (length <= 0)
            {
                // length is a byte, so only 0 is replaced, giving a six-digit key.
                length = 6;
            }

            StringBuilder randomString = new StringBuilder(length);

            for (var i = 0; i < length; i++)
            {
                // The first digit is drawn from indexes 1 to 9, so the key never starts with zero
                // and has exactly length digits, e.g. length 6 gives 100000 to 999999.
                if (i == 0)
                    randomString.Append(WszystkieCyfry[1 + RandomNumberGenerator.GetInt32(0, WszystkieCyfry.Length - 1)]);
                else
                    randomString.Append(WszystkieCyfry[RandomNumberGenerator.GetInt32(0, WszystkieCyfry.Length)]);
            }
            // Up to nine digits always fit in an int; from ten digits on, int.Parse can throw
            // OverflowException.
            return int.Parse(randomString.ToString());
        }


        protected byte ObliczSumeXOR(string Wejscie)
        {
            byte Wynik = 0;
            // XOR of all UTF-8 bytes: "AB" gives 0x41 ^ 0x42 = 0x03, and an empty string gives 0.
            byte[] tabBajtow = Encoding.UTF8.GetBytes(Wejscie);
            for (int i = 0; i < tabBajtow.Length; i++)
            {
                Wynik ^= tabBajtow[i];
            }
            return Wynik;
        }

        /// <summary>
        /// Pobiera RMKID z listy kart na podstawie kodu karty
        /// </summary>
        public int PobierzRMKID(string KodKarty)
        {
            // Returns the RMK_ID of the first card with this code, or 0 when no card matches.
            return Karty.Where(x => x.KodKarty == KodKarty)?.FirstOrDefault()?.RMK_ID ?? 0;
        }

        public virtual void DisposeResources() { }

    }
}

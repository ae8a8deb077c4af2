/*
 * Abstract base for fiscal printer drivers. WykonajRozkaz takes one RozkazDF command, dispatches
 * on its operation kind, and drives the abstract and virtual printing steps that each printer
 * subclass supplies, recording the outcome with ZapiszDFN and ZmienStatusParagonu. Receipt and
 * invoice lines first pass through WywalNieprawidlowyVAT and WywalUjemne, which drop lines with
 * rates outside PrawidloweStawkiVAT and offset non-positive lines against positive ones of the
 * same rate. Subclasses reach the device through shared helpers here: a TCP client
 * (PolaczZSerwerem, WyslijKomunikatTCP, OdczytajOdpowiedzTCP) or a serial port configured by
 * UstawPortRS and used by WyslijRS and OdbierzRS. Errors travel through the shared KomunikatBledu
 * and BladWykonaniaRozkazu fields and the WyslanieKomunikatu event, and all logging goes to
 * FiscalPrinterLoop.Instance.
 */
using Newtonsoft.Json;
using Narzedzia;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Cache;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Globalization;
using System.IO;

namespace CommonDeviceCommunication.DrukarkaFiskalna
{
	/// <summary>
	/// All steps of one command share the instance fields below. The protected printing steps and
	/// sum helpers therefore read the command that WykonajRozkaz stored last, and the error fields
	/// that the previous step left behind.
	/// </summary>
	public abstract class DF : IDisposable
	{
        /// <summary>
        /// Holds the command being executed. WykonajRozkaz overwrites it at the start of every
        /// call, and the printing steps and the Suma helpers read their lines from here rather than
        /// from a parameter.
        /// </summary>
        protected RozkazDF DaneParagonu = new RozkazDF(EnumRodzajOperacji.Brak);         // Paragon do wydrukowania
        /// <summary>
        /// Most WykonajRozkaz branches call OdczytajInformacje while this is blank after Trim. The
        /// receipt path also passes it to ZapiszParagonDoBazy when the receipt is stored.
        /// </summary>
        public string NumerUnikatowy = String.Empty;                        // To jest z reguły numer SN albo EJ drukarki
        public string TypDrukarki = String.Empty;                           // jak baza w Brirovio - na przykład MERA-SPARK-K
        /// <summary>
        /// Host passed to TcpClient.BeginConnect together with Port in PolaczZSerwerem.
        /// </summary>
        public string AdresIP = String.Empty;                               // Dla drukarek fiskalnych na sieci TCPIP
        protected string WersjaDrukarki = String.Empty;                     // Odczyt informacji o drukarce
        /// <summary>
        /// The rate number that CzyStawkaJestZwolniona treats as exempt. WartoscStawki returns -1
        /// for it instead of a percentage.
        /// </summary>
        protected byte NumerZwolnionejStawkiVAT = 5;                        // Stawka bez podatku
        /// <summary>
        /// Rebuilt by UstawListePrawidlowychStawek from StawkiVAT. While it is empty, WykonajRozkaz
        /// skips the rate filter for receipts, so no receipt line is dropped because of its rate.
        /// </summary>
        protected List<byte> PrawidloweStawkiVAT = new List<byte>(); // W kolejności rosnącej - to jest lista poniewaz niektore stawki moga byc nieustawione
        /// <summary>
        /// Reading OdczytajKomunikatBledu returns this text and clears it. WyslijKomunikatBledu
        /// overwrites it, and the receipt path prepends or appends to it on some failures.
        /// </summary>
        public string KomunikatBledu = string.Empty;                        // Idealna sytuacja jest pusta tablica - ale tak bywa rzadko
        public string OdczytanyKomunikat = string.Empty;                    // Z odczytu drukarki 
        public string Komunikacja = string.Empty;                           // Do logu każdej komunikacji 
        public string KodKontrolnyParagonu = string.Empty;                  // HASH kod kontrolny paragonu
        /// <summary>
        /// The WyslanieStawekVAT command replaces this list from
        /// FiscalPrinterLoop.Instance.ListaPobranychStawekVAT. WartoscStawki looks up rates here by
        /// VAT_Nr.
        /// </summary>
        public List<OpisStawkiVAT> StawkiVAT = new List<OpisStawkiVAT>();   // Lista stawek VAT 

        /// <summary>
        /// PolaczZSerwerem recreates this client when it is null, has no stream, or is not
        /// connected. After a broken connection has been closed it is set to null.
        /// </summary>
        protected TcpClient m_tcpClient = new TcpClient();
        /// <summary>
        /// KodBledu and StatusKomendy carry the result of WyslijZadanieDoSerweraIPobierzOdpowiedz.
        /// That method returns an empty string on every failure, so callers read these two fields
        /// to learn why.
        /// </summary>
        public string KodBledu = string.Empty;
        public HttpStatusCode StatusKomendy = HttpStatusCode.OK;

        private bool m_CzyRejestracjaPlatnosci;
        private bool m_CzyPolaczenieEthernet;
        /// <summary>
        /// The receipt path resets this to false at the start of each receipt. It becomes true when
        /// every line is a returnable package and none is goods.
        /// </summary>
        protected bool CzyZawieraTylkoOpakowaniaZwrotne;
        private EnumWynikLinijki WynikLinijkiParagonu;
        /// <summary>
        /// Printer error number. OdczytajKomunikatBledu appends it in brackets when it is above
        /// zero, and the every-fifth-line status check adds it to the message.
        /// </summary>
        protected int BladWykonaniaRozkazu;
        protected int Port;
        protected byte NumerKolejnegoPakietu;
        public long NumerParagonu;
        /// <summary>
        /// Serial port built by UstawPortRSPodstawowe. WyslijRS and OdbierzRS open it just for the
        /// call when it is closed. The receipt path opens it up front so that it stays open across
        /// all steps.
        /// </summary>
        public System.IO.Ports.SerialPort PortRS;
        /// <summary>
        /// Stream of m_tcpClient, assigned only after a successful connect. PolaczZSerwerem treats
        /// a null stream as a sign that the client never connected and builds a new one.
        /// </summary>
        private NetworkStream StrumienSieciowy;
        /// <summary>
        /// OdczytajOdpowiedzTCP sets this when it cannot connect. On the next PolaczZSerwerem call
        /// the old client and stream are closed and discarded before a fresh connect.
        /// </summary>
        protected bool CzyBrakKomunikacjiTCP;

        /// <summary>
        /// Static and public, so one list is shared by every instance and by code outside the
        /// class. List&lt;char&gt;.Contains on it is a linear scan, and repeated entries do not
        /// change the result.
        /// </summary>
        public static readonly List<char> ListaZnakowZabronionychDlaDF = new List<char>()
        {
            '\'', '\"', '\\', '-', '~', '*', '^', '#', '@', '%', '$', '&', ';', '_', '|', '{', '}', '[', ']', '?', '<', '>', '+', '=',
            '–', '`', '!', '(', ')', '±', '÷', '×', '§', '°', '¤', '¢', '£', '¥', '©', '®', '™', '†', '‡', '…', '‰', '‹', '›', '«', '»',
            '„', '“', '”', '‘', '’', '′', '″', '‾', '‗', '¬', '¯', '¦', '¨', '©', '®', '™', '°', '±', '²', '³', '´', 'µ', '¶', '·', '¸',
            '¹', 'º', '»', '¼', '½', '¾', '¿', 'Æ'
        };

        public DF()
        {
            
        }

        /// <summary>
        /// Empty in the base class. A subclass may override it for its own start-up work.
        /// </summary>
        public virtual void Start()
        {

        }

        /// <summary>
        /// Device-specific steps that every printer subclass must supply. WykonajRozkaz calls them
        /// in a fixed order, for example header, each line and then summary for receipts and
        /// invoices. After a step fails, it reads KomunikatBledu and BladWykonaniaRozkazu to build
        /// its messages.
        /// </summary>
        public abstract bool KopiaPamieci();
        public abstract bool RaportDobowy();
        public abstract bool OtwarcieSzuflady();
        public abstract string OdczytajInformacje();
        public abstract bool WydrukujZamowienie();
        public abstract bool WydrukujDokumentNiefiskalny(List<string> wejscie);
        public abstract string NazwaDrukarki();
        public abstract void WyslanieDoWyswietlacza(string TekstDoWyslania);
        public abstract void UstawKomunikacje(string Parametry, byte pNumerZwolnionejStawkiVAT);
        protected abstract bool WydrukujNaglowekParagonu();
        /// <summary>
        /// NumerLinijki is the 0-based index into DaneParagonu.Linijki. NumerLinijkiParagonu starts
        /// at 1 and is passed by ref, so the implementation can advance the printer-side line
        /// number between calls.
        /// </summary>
        protected abstract EnumWynikLinijki WydrukujLinijkeParagonu(int NumerLinijki, ref int NumerLinijkiParagonu);
        protected abstract bool WydrukujPodsumowanieParagonu();
        protected abstract bool WydrukujNaglowekFaktury();
        /// <summary>
        /// Takes the 0-based index into DaneParagonu.Linijki of the line to print.
        /// </summary>
        protected abstract bool WydrukujLinijkeFaktury(int NumerLinijki);
        protected abstract bool WydrukujPodsumowanieFaktury();
        /// <summary>
        /// WykonajRozkaz calls this after a failure once a receipt or invoice has been started,
        /// including when the header step itself fails.
        /// </summary>
        protected abstract void AnulujParagon();
        protected abstract bool RaportKoncaZmiany();
        protected abstract bool RaportOkresowy(DateTime OdDnia, DateTime DoDnia);
        protected abstract bool WyslanieStawekVAT();

		/// <summary>
		/// Accepts a server certificate only when SslPolicyErrors is None. Any other result is
		/// logged and refused. WyslijZadanieDoSerweraIPobierzOdpowiedz installs this as the
		/// process-wide ServicePointManager callback.
		/// </summary>
		public bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
		{
			if (sslPolicyErrors == SslPolicyErrors.None)
			{
				return true;
			}

			ZapiszDoLogu($"Certificate error: {sslPolicyErrors}");

			// Do not allow this client to communicate with unauthenticated servers.
			return false;
		}

		/// <summary>
		/// Sends one HTTP request carrying the JSON form of p_DaneDoWyslania and returns the
		/// response body as text. On every failure it returns an empty string and fills
		/// StatusKomendy and KodBledu. For example, a relative URL gives BadRequest with "Error in
		/// Address ...", and an HTTP error reply gives that reply's own status with its body
		/// appended to KodBledu.
		/// </summary>
		public string WyslijZadanieDoSerweraIPobierzOdpowiedz(string AdresMetody, object p_DaneDoWyslania, EnumRodzajKomunikacji RodzajKomunikacji)
		{
			// Brak means no method was chosen, so nothing is sent and the caller sees BadRequest.
			if (RodzajKomunikacji == EnumRodzajKomunikacji.Brak)
			{
				StatusKomendy = HttpStatusCode.BadRequest;
				return string.Empty;
			}

			try
			{
				byte[] DaneDoWyslania;
				// A null payload gives an empty body. The request stream is then never opened, so
				// a GET or DELETE without data sends no body.
				if (p_DaneDoWyslania != null)
				{
					string DaneDoSerializacji = JsonConvert.SerializeObject(p_DaneDoWyslania);
					 DaneDoWyslania = Encoding.UTF8.GetBytes(DaneDoSerializacji);
				}
				else
				{
					DaneDoWyslania = new byte[0];
				}

				// ServicePointManager is global to the process, so this callback is installed only
				// when nothing else has set one. An existing callback is kept and also decides for
				// this request.
				if (System.Net.ServicePointManager.ServerCertificateValidationCallback == null)
				{
					System.Net.ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(ValidateServerCertificate);
				}

				System.Uri Address = null;
				// Only absolute URIs are accepted. A relative path fails here without touching the
				// network.
				if (!Uri.TryCreate(AdresMetody, UriKind.Absolute, out Address))
				{
					StatusKomendy = HttpStatusCode.BadRequest;
					KodBledu = "Error in Address " + AdresMetody;
					return string.Empty;
				}

				var RequestDef = WebRequest.CreateDefault(Address);
				var Request = RequestDef as System.Net.HttpWebRequest;
				// The 15000 ms limit covers getting the request stream and waiting for the
				// response.
				Request.Timeout = 15000;
				if (Request == null)
				{
					StatusKomendy = HttpStatusCode.BadRequest;
					KodBledu = "Error in Address " + AdresMetody;
					return string.Empty;
				}

				// Gzip and deflate replies are unpacked before reading, so the string returned
				// below is the plain body.
				Request.AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip;
				// Any value other than POST and DELETE is sent as GET.
				switch (RodzajKomunikacji)
				{
					case EnumRodzajKomunikacji.Brak:
						Request.Method = "GET";
						break;
					case EnumRodzajKomunikacji.GET:
						Request.Method = "GET";
						break;
					case EnumRodzajKomunikacji.POST:
						Request.Method = "POST";
						break;
					case EnumRodzajKomunikacji.DELETE:
						Request.Method = "DELETE";
						break;
					default:
						Request.Method = "GET";
						break;
				}

				Request.ContentType = "application/json";
				Request.Accept = "application/json text/json text/x-json text/javascript application/xml text/xml";
				Request.UserAgent = "S4H";

				// The body is written only when there is data. The stream is closed before
				// GetResponse so that the request is complete when it is sent.
				if (DaneDoWyslania.Length > 0)
				{
					var TramsmissionStream = Request.GetRequestStream();
					TramsmissionStream.Write(DaneDoWyslania, 0, DaneDoWyslania.Length);
					TramsmissionStream.Close();
				}
				// GetResponse throws WebException for HTTP error statuses, and the first catch
				// handles those. Reaching the lines below means the server accepted the request.
				var Response = Request.GetResponse() as HttpWebResponse;
				if (Response == null)
				{
					StatusKomendy = HttpStatusCode.GatewayTimeout;
					KodBledu = "Brak odpowiedzi";
					ZapiszDoLogu(KodBledu);
					return string.Empty;
				}

				var ResponseStream = Response.GetResponseStream();

				if (ResponseStream == null)
				{
					StatusKomendy = HttpStatusCode.GatewayTimeout;
					KodBledu = "Brak odpowiedzi - brak strumienia";
					ZapiszDoLogu(KodBledu);
					return string.Empty;
				}

				// The status and description of a successful reply are kept for the caller
				// alongside the returned body.
				StatusKomendy = Response.StatusCode;
				KodBledu = Response.StatusDescription;
				var CzytnikStrumienia = new System.IO.StreamReader(ResponseStream);
				var Odczyt = CzytnikStrumienia.ReadToEnd();
				CzytnikStrumienia.Close();
				Response.Close();

				return Odczyt;
			}
			catch (WebException eWeb)
			{
				// Conflict is what callers see for failures with no HTTP reply, such as a timeout
				// or a refused connection. When the server did reply, its own status replaces it
				// just below.
				StatusKomendy = HttpStatusCode.Conflict;
				KodBledu = eWeb.Message;
				ZapiszDoLogu(eWeb.Message);

				// For protocol errors the exception carries the server's reply. Its body is read
				// in full and appended to KodBledu after the status description.
				var CialoOdpowiedziNG = eWeb.Response as HttpWebResponse;
				var Cialo = string.Empty;
				if (CialoOdpowiedziNG != null)
				{
					StatusKomendy = CialoOdpowiedziNG.StatusCode;
					KodBledu = CialoOdpowiedziNG.StatusDescription;
					var CialoStrumien = CialoOdpowiedziNG.GetResponseStream();
					if (CialoStrumien != null)
					{
						using (var Reader = new StreamReader(CialoStrumien))
						{
							Cialo = Reader.ReadToEnd();
						}
					}
				}

				if (Cialo.Length > 0)
				{
					KodBledu = KodBledu + " " + Cialo;
					ZapiszDoLogu(Cialo);
					return string.Empty;
				}

				return string.Empty;
			}
			catch (Exception Ex)
			{
				// Any other failure, such as a serialisation error, also reports Conflict with the
				// exception message.
				StatusKomendy = HttpStatusCode.Conflict;
				KodBledu = Ex.Message;
				ZapiszDoLogu(Ex.Message);
				return string.Empty;
			}
		}

		#region I N T E R F A C E
		public int NumerBleduMechanizmuDrukujacego = 0;
        /// <summary>
        /// Cast to short and passed to ZapiszParagonDoBazy when a receipt is stored, so values
        /// above 32767 do not fit.
        /// </summary>
        public int DFTID = 0;

        /// <summary>
        /// WywalUjemne reads this. When it is false, non-positive lines marked CzyZaliczka are not
        /// gathered for offsetting.
        /// </summary>
        public virtual bool CzyKompensataZaliczek => true;
        public virtual bool CzyZapisywacFiskalizacje => true;

        // STATUS DRUKARKI ********************************************************************
        public virtual bool CzyZyje()
        {
            // Uses the quick status check. The base OdczytajStatusSzybko returns false, so a
            // subclass that overrides neither member always reports the printer as not alive.
            return OdczytajStatusSzybko();
        }

        /// <summary>
        /// Tests with a LINQ filter whether any byte equals Znak. For example, {1, 2, 3} with 2
        /// gives true. A LINQ query object is never null, so the answer comes from Count.
        /// </summary>
        public bool CzyTablicaBajtowZawieraZnak(byte[] Tablica, byte Znak)
        {
            var Trafienia = from X in Tablica where X == Znak select X;
            if (Trafienia == null)
            {
                return false;
            }

            return Trafienia.Count() > 0;
        }

        /// <summary>
        /// // Wydruk kopii dokumentu fiskalnego -> tutaj operuje się numerami paragonów lub faktur a nie zakresami dat
        /// </summary>
        /// <param name="Numer">Dokument lub faktura fiskalna </param>
        /// <param name="CzyParagon">Tu jest bool bo tylko paragony albo faktury fiskalne - ewentualnie raporty dobowe</param>
        public virtual bool WydrukKopiiDokumentuZPamieciFiskalnej(int Numer, bool CzyParagon, DateTime Od, DateTime Do)
        {
            // The base version only logs and returns true. For a printer without an override, the
            // copy command is therefore stored as printed and OnFiscalDocumentCopyPrinted fires
            // with true.
            ZapiszDoLogu("Wydruk kopii dokumentów nie jest obsługiwany " + Numer.ToString() + " " + SqlKonw.Bol(CzyParagon));
            return true;
        }

        public string PrzygotujKODQR()
        {
            // Builds the QR text from DaneParagonu according to Parametry.PAR_TypKoduQR, joining
            // fields with '#'. Type 0 and unknown types give an empty string.
            var StringToReturn = String.Empty;

            switch (Parametry.PAR_TypKoduQR)
            {
                case 1:
                    StringToReturn = Parametry.SSPID.ToString() + "#" + DaneParagonu.NumerRachunku;
                    break;

                case 2:
                    // Type 2 example: SSPID 12, NumerRachunku A7 and line values 10.00 and 5.50
                    // give 12#A7#<current time as yyyy.MM.dd HH:mm>#15.50. The decimal separator
                    // follows the current culture.
                    StringToReturn = Parametry.SSPID.ToString() + "#" + DaneParagonu.NumerRachunku + "#" + DateTime.Now.ToString("yyyy.MM.dd HH:mm");
                    Decimal Suma = 0;
                    foreach (var Linia in DaneParagonu.Linijki)
                    {
                        Suma = Suma + Linia.Wartosc;
                    }

                    StringToReturn = StringToReturn + "#" + Suma.ToString("f2");
                    break;
                case 3:
                    // Type 3 also lists, for each line, the name, the quantity to three decimals
                    // and the gross price to two, then adds the total at the end.
                    StringToReturn = Parametry.SSPID.ToString() + "#" + DaneParagonu.NumerRachunku + "#" + DateTime.Now.ToString("yyyy.MM.dd HH:mm");
                    Suma = 0;
                    foreach (var Linia in DaneParagonu.Linijki)
                    {
                        StringToReturn = StringToReturn + "#" + Linia.NazwaTowaru + "#" + Linia.Ilosc.ToString("f3") + "#" + Linia.CenaBrutto.ToString("f2");
                        Suma = Suma + Linia.Wartosc;
                    }

                    StringToReturn = StringToReturn + "#" + Suma.ToString("f2");
                    break;

                case 4:
                    // Type 4 ignores the document and uses the configured text as it is.
                    StringToReturn = Parametry.PAR_TekstReklamowyNaDF;
                    break;
            }

            // The text is capped at 3160 characters, so a long type 3 listing is cut mid-field
            // rather than rejected.
            if (StringToReturn.Length > 3160)
            {
                StringToReturn = StringToReturn.Substring(0, 3160);
            }

            return StringToReturn;
        }
        #endregion I N T E R F A C E

        /// <summary>
        /// Digit count for WydrukujDuzyNumer. Longer numbers keep their last 6 digits, and shorter
        /// ones are padded to be centred.
        /// </summary>
        public virtual int MaksymalnaDlugoscDuzegoNumerka => 6; // Tylko wartość 6, ale może być obsługa ewentualnie dla kasy NCR
        public virtual int MaksymalnaDlugoscParagonu => 999;
        /// <summary>
        /// Milliseconds that OdbierzRS sleeps between first-phase polls and after each chunk it
        /// reads. With 100 tries, the first wait lasts about 3 s.
        /// </summary>
        public virtual int CzasOczekiwaniaNaSkompletowanieOdpowiedziWMs => 30;
        /// <summary>
        /// WykonajRozkaz uses the online receipt path and the pre-print status check only when the
        /// line count is below this value. With 0 both are off, because a count cannot be below
        /// zero.
        /// </summary>
        public virtual int IloscLinijekDlaParagonuOnLine => 0;
        /// <summary>
        /// Number of polls OdbierzRS makes while waiting for the first byte.
        /// </summary>
        protected virtual short StandardowaIloscProbPortuRS => 100;
        /// <summary>
        /// When true, each byte log line also shows the bytes decoded as UTF-8 text in brackets.
        /// </summary>
        protected virtual bool CzyDopisywacTekstyDoLogu => false;
        #region Pola do pracy przez LAN

        // Nie wszyskie drukarki mogą pracować po sieci LAN (TCPIP) może to zmienić wartość na false
        protected virtual bool CzyPolaczenieEthernet
        {
            get => m_CzyPolaczenieEthernet;
            set => m_CzyPolaczenieEthernet = value;
        }

        public virtual int CzasOpoznieniaPrzedKolejnymRozkazemMilisekund => 100;

        /// <summary>
        /// Rate numbers above this are left out of PrawidloweStawkiVAT, so receipt lines using them
        /// are dropped by WywalNieprawidlowyVAT.
        /// </summary>
        protected virtual Byte NajwyzszyNumerStawkiVAT => 7;
        #endregion

        /// <summary>
        /// ///Niektóre drukarki chcą rejestrować opakowania zwrotne z ujemną kwotą - przykładowe Sharp 35; 36;ast, mera sp35,36 -> True NCR,OCEAN itd NIE WOLNO
        /// </summary>
        protected virtual bool CzyMozliwaObslugaSamychOpakowan => false;
        /// <summary>
        /// Extra pause in OdczytajOdpowiedzTCP once the stream runs dry, so that a reply split
        /// across packets can still be read as one. A value of 0 disables the pause.
        /// </summary>
        protected virtual int MozliwaPrzerwaWTransmisjiTCPMilisekund => 0;
        /// <summary>
        /// Number of 15 ms polls OdczytajOdpowiedzTCP makes for the first byte. The default of 75 ×
        /// 15 ms gives about 1.1 s before it gives up.
        /// </summary>
        protected virtual int DomyslnyCzasOczekiwaniaTCP => 75;

        #region Połączenie TCP oraz RS

        /// <summary>
        /// Makes sure m_tcpClient is connected to AdresIP:Port and that StrumienSieciowy is usable,
        /// reusing a live connection when there is one. A new connect waits at most 200 ms. Any
        /// exception returns false.
        /// </summary>
        protected bool PolaczZSerwerem()
        {
            // An earlier failed read marked the link as broken. Whatever is left is closed, and
            // the method starts over from a null client.
            if (CzyBrakKomunikacjiTCP)
            {
                try
                {
                    if (m_tcpClient.Connected)
                    {
                        m_tcpClient.Close();
                    }

                    StrumienSieciowy.Close();
                }
                catch (Exception e)
                {
                    // Exceptions while closing are only logged, because the client is discarded
                    // right after.
                    ZapiszDoLogu("Błąd przy zamykaniu uszkodzonego połączenia" + e.Message);
                }

                ZapiszDoLogu("Zamknięto uszkodzone połączenie TCP");
                m_tcpClient = null;
                CzyBrakKomunikacjiTCP = false;
            }

            // A client without a stream never finished connecting, so it is replaced.
            if (m_tcpClient == null)
            {
                m_tcpClient = new TcpClient();
            }
            else if (StrumienSieciowy == null)
            {
                m_tcpClient.Close();
                m_tcpClient = new TcpClient();
            }

            try
            {
                // A client that is still connected is reused as it is, with no new handshake.
                if (!m_tcpClient.Connected)
                {
                    m_tcpClient = new TcpClient();
                    var WaitResult = m_tcpClient.BeginConnect(AdresIP, Port, null, null);
                    // Waits up to 200 ms, then checks Connected rather than the wait result. A
                    // slower connect returns false.
                    WaitResult.AsyncWaitHandle.WaitOne(TimeSpan.FromMilliseconds(200));
                    if (!m_tcpClient.Connected)
                    {
                        return false;
                    }

                    // EndConnect completes the asynchronous connect. The 3000 ms timeouts set next
                    // apply to later blocking reads and writes on the stream.
                    m_tcpClient.EndConnect(WaitResult);
                    StrumienSieciowy = m_tcpClient.GetStream();
                    m_tcpClient.ReceiveTimeout = 3000;
                    m_tcpClient.SendTimeout = 3000;
                    // A stream that cannot both read and write is not usable for request and
                    // reply, so the client is closed and the call fails.
                    if (!StrumienSieciowy.CanRead)
                    {
                        m_tcpClient.Close();
                        return false;
                    }

                    if (!StrumienSieciowy.CanWrite)
                    {
                        m_tcpClient.Close();
                        return false;
                    }
                }
            }
            catch (Exception Ex)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Closes the stream and the client when they exist. Dispose calls this.
        /// </summary>
        protected void Rozlacz()
        {
            if (StrumienSieciowy != null)
            {
                StrumienSieciowy.Close();
            }

            if (m_tcpClient != null)
            {
                m_tcpClient.Close();
            }
        }

        /// <summary>
        /// Connects if needed, waits 25 ms, then writes the whole buffer. It returns false when it
        /// cannot connect or the write throws. Sent bytes are logged unless fast receipt printing
        /// is on.
        /// </summary>
        protected bool WyslijKomunikatTCP(byte[] tab_bySend)
        {
            if (!PolaczZSerwerem())
            {
                return false;
            }

            try
            {
                if (!StrumienSieciowy.CanWrite)
                {
                    return false;
                }

                Thread.Sleep(25); // Ewentualnie opóźnienie transmisji - chodzi o to aby drukarka miała czas na przestawienie się na obsługę TCPIP

                StrumienSieciowy.Write(tab_bySend, 0, tab_bySend.Length);
                if (!Parametry.CzySzybkiWydrukParagonow)
                {
                    ZapiszDoLogu(tab_bySend, true);
                }
            }
            catch (Exception Ex)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Waits OpoznienieOdczytu ms, then polls for the first byte and reads for as long as data
        /// is available. An empty array means no reply. A failed connect also sets
        /// CzyBrakKomunikacjiTCP, so the next connect rebuilds the client.
        /// </summary>
        protected byte[] OdczytajOdpowiedzTCP(int OpoznienieOdczytu)
        {
            Thread.Sleep(OpoznienieOdczytu);
            if (!PolaczZSerwerem())
            {
                if (!Parametry.CzySzybkiWydrukParagonow)
                {
                    ZapiszDoLogu(new byte[0], false);
                }

                CzyBrakKomunikacjiTCP = true;
                return new byte[0];
            }

            var CzekajNaDane = DomyslnyCzasOczekiwaniaTCP;

            // Each pass sleeps 15 ms. The loop ends early as soon as any byte is buffered.
            while (CzekajNaDane > 0)
            {
                if (StrumienSieciowy.DataAvailable)
                {
                    break;
                }

                Thread.Sleep(15);
                CzekajNaDane -= 1;
            }

            // Nothing arrived within the poll budget. The empty reply is logged and returned
            // without marking the link broken.
            if (!StrumienSieciowy.DataAvailable)
            {
                if (!Parametry.CzySzybkiWydrukParagonow)
                {
                    ZapiszDoLogu(new byte[0], false);
                }

                return new byte[0];
            }

            var Wynik = new byte[0];
            int ODczytano = 0;
            var BajtyDoOdczytu = new Byte[1];

            // Reads whatever is buffered on each pass and stops once DataAvailable is false. Bytes
            // that arrive after that belong to the next read, unless
            // MozliwaPrzerwaWTransmisjiTCPMilisekund pauses to let them land first.
            while (StrumienSieciowy.DataAvailable)
            {
                // The buffer is sized to the socket receive buffer, and only the ODczytano bytes
                // actually read are appended.
                BajtyDoOdczytu = new byte[m_tcpClient.ReceiveBufferSize];
                ODczytano = StrumienSieciowy.Read(BajtyDoOdczytu, 0, BajtyDoOdczytu.Length);
                Wynik = SumaTabel(Wynik, BajtyDoOdczytu, ODczytano);
                if (MozliwaPrzerwaWTransmisjiTCPMilisekund > 0)
                {
                    if (!StrumienSieciowy.DataAvailable)
                    {
                        Thread.Sleep(MozliwaPrzerwaWTransmisjiTCPMilisekund);
                    }
                }
            }

            if (!Parametry.CzySzybkiWydrukParagonow)
            {
                ZapiszDoLogu(Wynik, false);
            }

            return Wynik;
        }

        /// <summary>
        /// Returns a new array made of Jedna followed by the first IloscZnakowDrugiejTabeli bytes
        /// of Druga. For example, {1,2,3} and {9,8,7} with a count of 2 give {1,2,3,9,8}. A count
        /// of 0 returns Jedna itself, not a copy.
        /// </summary>
        protected byte[] SumaTabel(byte[] Jedna, byte[] Druga, int IloscZnakowDrugiejTabeli)
        {
            if (IloscZnakowDrugiejTabeli == 0)
            {
                return Jedna;
            }

            var Wynik = new byte[Jedna.Length + IloscZnakowDrugiejTabeli];
            Buffer.BlockCopy(Jedna, 0, Wynik, 0, Jedna.Length);
            Buffer.BlockCopy(Druga, 0, Wynik, Jedna.Length, IloscZnakowDrugiejTabeli);

            return Wynik;
        }
        #endregion Połączenie TCP oraz RS

        /// <summary>
        /// When true, the receipt path checks status after the header and after every fifth line.
        /// When false, CzyStatusOK starts out true, and only the final check before the summary
        /// runs.
        /// </summary>
        protected virtual bool CzyPytacOStatusWTrakcieDruku => true;

        /// <summary>
        /// When true, returnable packages are skipped in the main line loop and printed in a second
        /// pass after all goods.
        /// </summary>
        protected virtual bool CzyOsobnoDrukowacOpakowania => false;



        #region Komunikacja
        /// <summary>
        /// Only the receipt-copy command raises this, passing the copy's success as the bool.
        /// </summary>
        public EventHandler<bool> OnFiscalDocumentCopyPrinted; //  DFN wysyła event informujący o wydrukowaniu kopii paragonu
        /// <summary>
        /// WyslijKomunikatBledu and WyslijOrazWyczyscKomunikatBledu raise this, with the message
        /// text itself as sender and empty event args.
        /// </summary>
        public event EventHandler WyslanieKomunikatu;

        public virtual bool WydrukujKODQR(string Kod)
        {
            // The base version logs and returns false. The receipt paths that call it ignore the
            // result.
            ZapiszDoLogu("Wydruk kodu QR nie jest obługiwany " + Kod);
            return false;
        }
        public string OdczytajKomunikatBledu
        {
            // Reading this clears KomunikatBledu, so a second read returns only the number part.
            // With BladWykonaniaRozkazu 12 and PodajOpisBledu(12) returning paper, the result is
            // the message followed by " [12:paper]". An empty description gives " [12]", and a
            // value of 0 or less adds nothing.
            get
            {
                // Dodaj kod błędu
                var KodBleduS = string.Empty;
                if (BladWykonaniaRozkazu > 0)
                {
                    KodBleduS = PodajOpisBledu(BladWykonaniaRozkazu);
                    if (KodBleduS.Length > 0)
                    {
                        KodBleduS = string.Format(" [{0}:{1}]", BladWykonaniaRozkazu, KodBleduS);
                    }
                    else
                    {
                        KodBleduS = string.Format(" [{0}]", BladWykonaniaRozkazu);
                    }
                }
                var StringDoZwrocenia = KomunikatBledu + KodBleduS;
                KomunikatBledu = string.Empty;
                return StringDoZwrocenia;
            }
        }

        public bool CzyRejestracjaPlatnosci
		{
			get => m_CzyRejestracjaPlatnosci;
			set => m_CzyRejestracjaPlatnosci = value;
		}
        #endregion

        public virtual void UstawListePrawidlowychStawek()
        {
            // Starts from a new empty list, so a null or empty StawkiVAT leaves
            // PrawidloweStawkiVAT empty and turns the receipt rate filter off.
            PrawidloweStawkiVAT = new List<byte>();
            if (StawkiVAT == null)
            {
                return;
            }

            if (StawkiVAT.Count == 0)
            {
                return;
            }

            foreach (var Stawka in StawkiVAT)
            {
                // Rates marked as not subject to tax or as farmer rates are never valid for
                // printing and are skipped.
                if (Stawka.VAT_CzyNiePodlega)
                {
                    continue;
                }

                if (Stawka.VAT_CzyStawkaDlaRolnika)
                {
                    continue;
                }

                if (Stawka.VAT_Nr > NajwyzszyNumerStawkiVAT)
                {
                    // W watpliwych przypadkach na przykład stawki B i W na drukarce DUDE nie drukuj paragonu
                    continue;
                }

                // Remaining rates are added in the order they have in StawkiVAT.
                PrawidloweStawkiVAT.Add(Stawka.VAT_Nr);
            }
        }

        /// <summary>
        /// Trims, then cuts the text to Dlugosc characters. For example, "  abcdef " with 3 gives
        /// "abc". Null comes back as null.
        /// </summary>
        protected string StringNieDluzszyNiz(string Wejscie, int Dlugosc)
        {
            if (Wejscie != null)
            {
                Wejscie = Wejscie.Trim();
                if (Wejscie.Length <= Dlugosc)
                {
                    return Wejscie;
                }

                return Wejscie.Substring(0, Dlugosc);
            }

            return Wejscie;
        }

        /// <summary>
        /// Runs one command. It stores the command in DaneParagonu, turns a null command or one
        /// with Rozkaz Brak into a status query, and then dispatches on the operation. Most
        /// branches record Wydrukowany or BladWydruku through ZapiszDFN and return the matching
        /// bool. A device step that fails leaves its text in KomunikatBledu.
        /// </summary>
        public virtual bool WykonajRozkaz(RozkazDF Rozkaz)
        {
            var NumerLinijki = 0;
            var NumerLinijkiParagonu = 0;
            DaneParagonu = Rozkaz;
            if (DaneParagonu == null)
            {
                DaneParagonu = new RozkazDF(EnumRodzajOperacji.Status);
                ZapiszDoLogu("Wstawiono pusty wiersz - rozkaz=null");
            }

            if (DaneParagonu.Rozkaz == EnumRodzajOperacji.Brak)
            {
                DaneParagonu = new RozkazDF(EnumRodzajOperacji.Status);
                ZapiszDoLogu("Wstawiono pusty wiersz - brak nagłowka");
            }

            var NumerDokumentu = 0;
            switch (DaneParagonu.Rozkaz)
            {
                case EnumRodzajOperacji.Brak:
                    return true;

                case EnumRodzajOperacji.WydrukParagonuProForma:
                    // The base DrukowanieRachunkuProforma returns true, so without an override a
                    // pro forma command is stored as printed although nothing is sent.
                    if (DrukowanieRachunkuProforma())
                    {
                        DaneParagonu.ZapiszDFN(EnumStatusParagonu.Wydrukowany);
                        return true;
                    }

                    DaneParagonu.ZapiszDFN(EnumStatusParagonu.BladWydruku);
                    return false;

                case EnumRodzajOperacji.WydrukPotwierdzeniaKartyKredytowej:
                    if (NumerUnikatowy.Trim().Length == 0)
                    {
                        OdczytajInformacje();
                    }

                    ZapiszDoLogu("Wydruk potwierdzenia karty kredytowej");
                    // The first call prints the original. A second copy, with CzyOryginal false,
                    // is printed only when IloscKopii is above 1, and its result is ignored.
                    if (!WydrukPotwierdzeniaKK(true))
                    {
                        DaneParagonu.ZapiszDFN(EnumStatusParagonu.BladWydruku);
                        WyslijKomunikatBledu(KomunikatBledu);
                        return false;
                    }

                    if (DaneParagonu.IloscKopii > 1)
                    {
                        WydrukPotwierdzeniaKK(false);
                    }

                    DaneParagonu.ZapiszDFN(EnumStatusParagonu.Wydrukowany);
                    return true;

                case EnumRodzajOperacji.UstawienieCzasu:
                    var CzasDrukarki = Rozkaz.FiscalPrinterDateTime;
                    // The time is logged in round-trip format with its offset before being passed
                    // to UstawCzas. The base UstawCzas returns false, so this command fails on
                    // printers without an override.
                    ZapiszDoLogu("Wysłanie czasu : " + CzasDrukarki.ToString("yyyy-MM-ddTHH\\:mm\\:ss.fffffffzzz", CultureInfo.InvariantCulture));
                    if (UstawCzas(CzasDrukarki))
                    {
                        DaneParagonu.ZapiszDFN(EnumStatusParagonu.Wydrukowany);
                        return true;
                    }

                    DaneParagonu.ZapiszDFN(EnumStatusParagonu.BladWydruku);
                    return false;

                case EnumRodzajOperacji.WyslanieStawekVAT:
                    // The rate list comes from the shared FiscalPrinterLoop and replaces StawkiVAT
                    // even when it is null or empty. In that case the command fails before
                    // anything is sent to the printer.
                    StawkiVAT = FiscalPrinterLoop.Instance.ListaPobranychStawekVAT;
                    if (StawkiVAT == null)
                    {
                        DaneParagonu.ZapiszDFN(EnumStatusParagonu.BladWydruku);
                        return false;
                    }

                    if (StawkiVAT.Count == 0)
                    {
                        DaneParagonu.ZapiszDFN(EnumStatusParagonu.BladWydruku);
                        return false;
                    }

                    ZapiszDoLogu("Wysłanie stawek VAT");
                    if (NumerUnikatowy.Trim().Length == 0)
                    {
                        OdczytajInformacje();
                    }

                    if (WyslanieStawekVAT())
                    {
                        DaneParagonu.ZapiszDFN(EnumStatusParagonu.Wydrukowany);
                        return true;
                    }

                    DaneParagonu.ZapiszDFN(EnumStatusParagonu.BladWydruku);
                    return false;

                case EnumRodzajOperacji.RaportDobowy:
                    ZapiszDoLogu("Start raportu dobowego");
                    if (NumerUnikatowy.Trim().Length == 0)
                    {
                        OdczytajInformacje();
                    }

                    // RaportDobowy's outcome is only logged. Whether the drawer opens or not, and
                    // whether the report succeeds or not, the command is stored as Wydrukowany and
                    // returns true.
                    if (Rozkaz.IsOpenDrawer)
                    {
                        if (OtwarcieSzuflady())
                        {
                            ZapiszDoLogu("Otwarcie szuflady OK");
                            if (RaportDobowy())
                            {
                                ZapiszDoLogu("Koniec raportu prawidłowy");
                            }
                            else
                            {
                                ZapiszDoLogu("Błąd raportu dobwego " + KomunikatBledu + "[" + BladWykonaniaRozkazu.ToString() + "]");
                            }
                        }
                        else
                        {
                            ZapiszDoLogu("Błąd otwarcia szuflady");
                            if (RaportDobowy())
                            {
                                ZapiszDoLogu("Koniec raportu prawidłowy");
                            }
                            else
                            {
                                ZapiszDoLogu("Błąd raportu dobwego " + KomunikatBledu);
                            }
                        }
                    }
                    else if (!RaportDobowy())
                    {
                        ZapiszDoLogu("Błąd raportu dobwego " + KomunikatBledu + "[" + BladWykonaniaRozkazu.ToString() + "]");
                    }

                    DaneParagonu.ZapiszDFN(EnumStatusParagonu.Wydrukowany);
                    return true;

                case EnumRodzajOperacji.OtwarcieSzuflady:
                    if (NumerUnikatowy.Trim().Length == 0)
                    {
                        OdczytajInformacje();
                    }

                    ZapiszDoLogu("Otwarcie szuflady");
                    if (OtwarcieSzuflady())
                    {
                        DaneParagonu.ZapiszDFN(EnumStatusParagonu.Wydrukowany);
                        return true;
                    }

                    DaneParagonu.ZapiszDFN(EnumStatusParagonu.BladWydruku);
                    return false;

                case EnumRodzajOperacji.WyslanieDoWyswietlacza:
                    if (NumerUnikatowy.Trim().Length == 0)
                    {
                        OdczytajInformacje();
                    }

                    // The status is stored before the text goes to the display, and the display
                    // step returns nothing, so this command always succeeds. The text sent is the
                    // trimmed Opis of the command.
                    DaneParagonu.ZapiszDFN(EnumStatusParagonu.Wydrukowany);
                    WyslanieDoWyswietlacza();
                    return true;

                case EnumRodzajOperacji.WydrukKopiiParagonu:
                    // A receipt number that is not an int becomes 0. The command's date range is
                    // passed along as well.
                    if (!int.TryParse(DaneParagonu.NumerRachunku, out NumerDokumentu))
                    {
                        NumerDokumentu = 0;
                    }

                    ZapiszDoLogu("Wydruk kopii paragonu numer " + NumerDokumentu.ToString());
                    if (WydrukKopiiDokumentuZPamieciFiskalnej(NumerDokumentu, true, DaneParagonu.OdDaty, DaneParagonu.DoDaty))
                    {
                        OnFiscalDocumentCopyPrinted?.Invoke(this, true);
                        DaneParagonu.ZapiszDFN(EnumStatusParagonu.Wydrukowany);
                        return true;
                    }

                    OnFiscalDocumentCopyPrinted?.Invoke(this, false);
                    DaneParagonu.ZapiszDFN(EnumStatusParagonu.BladWydruku);
                    return false;

                case EnumRodzajOperacji.WydrukKopiiFaktury:
                    // NumerWydrukuFaktury is turned into text and parsed back, so a value whose
                    // text is not an int becomes 0.
                    if (!int.TryParse(DaneParagonu.NumerWydrukuFaktury.ToString(), out NumerDokumentu))
                    {
                        NumerDokumentu = 0;
                    }

                    ZapiszDoLogu(string.Format("Wydruk kopii {0} numer ", DaneParagonu.Rozkaz) + NumerDokumentu.ToString());
                    if (WydrukKopiiDokumentuZPamieciFiskalnej(NumerDokumentu, false, DaneParagonu.OdDaty, DaneParagonu.DoDaty))
                    {
                        DaneParagonu.ZapiszDFN(EnumStatusParagonu.Wydrukowany);
                        return true;
                    }

                    DaneParagonu.ZapiszDFN(EnumStatusParagonu.BladWydruku);
                    return false;

                case EnumRodzajOperacji.WydrukDuzegoNumerka:
                    // WydrukujDuzyNumer takes an int, so a bill number that does not parse prints
                    // as 0.
                    if (!int.TryParse(DaneParagonu.NumerRachunku, out NumerDokumentu))
                    {
                        NumerDokumentu = 0;
                    }

                    if (WydrukujDuzyNumer(NumerDokumentu))
                    {
                        DaneParagonu.ZapiszDFN(EnumStatusParagonu.Wydrukowany);
                        return true;
                    }

                    DaneParagonu.ZapiszDFN(EnumStatusParagonu.BladWydruku);
                    return false;

                case EnumRodzajOperacji.RaportZmiany:
                    if (NumerUnikatowy.Trim().Length == 0)
                    {
                        OdczytajInformacje();
                    }

                    if (RaportKoncaZmiany())
                    {
                        DaneParagonu.ZapiszDFN(EnumStatusParagonu.Wydrukowany);
                        return true;
                    }

                    DaneParagonu.ZapiszDFN(EnumStatusParagonu.BladWydruku);
                    return false;

                case EnumRodzajOperacji.Paragon:
                    // Reset for each receipt, because the flag is an instance field that subclass
                    // steps read.
                    CzyZawieraTylkoOpakowaniaZwrotne = false;
                    ZapiszDoLogu("Start paragonu " + DaneParagonu.NumerRachunku);
                    if (DaneParagonu.Linijki.Count == 0)
                    {
                        ZapiszDoLogu("Brak linijek");
                        DaneParagonu.ZapiszDFN(EnumStatusParagonu.BladWydruku);
                        return false;
                    }

                    var CzySaOpakowania = false;
                    var CzySaTowary = false;
                    // The rate filter runs only when a list of valid rates exists. Lines removed
                    // here are already gone before negative lines are offset.
                    if (PrawidloweStawkiVAT.Count > 0)
                    {
                        DaneParagonu = WywalNieprawidlowyVAT(DaneParagonu);
                    }

                    var CzyBladUjemnych = false;
                    try
                    {
                        // WywalUjemne offsets non-positive lines against positive ones and throws
                        // NotSupportedException when an amount cannot be offset. Any exception
                        // makes the receipt a critical error that is neither stored nor printed.
                        DaneParagonu = WywalUjemne(DaneParagonu);
                    }
                    catch (NotSupportedException)
                    {
                        CzyBladUjemnych = true;
                    }
                    catch (Exception)
                    {
                        CzyBladUjemnych = true;
                    }

                    if (CzyBladUjemnych)
                    {
                        DaneParagonu.CzyBladKrytyczny = true;
                        ZapiszDoLogu("Błąd usuwania linijek ujemnych");
                        DaneParagonu.ZapiszDFN(EnumStatusParagonu.BladWydruku);
                        return false;
                    }

                    // Offsetting can remove every line, for example when a sale is fully cancelled
                    // by its return.
                    if (DaneParagonu.Linijki.Count == 0)
                    {
                        ZapiszDoLogu("Brak linijek nieujemnych");
                        DaneParagonu.ZapiszDFN(EnumStatusParagonu.BladWydruku);
                        return false;
                    }

                    // The port is opened here and stays open through the receipt, so WyslijRS and
                    // OdbierzRS find it open and leave it that way. Several exits below close it
                    // again after a 200 ms pause.
                    if (PortRS != null && !PortRS.IsOpen)
                    {
                        try
                        {
                            PortRS.Open();
                        }
                        catch (Exception Ex)
                        {
                            WyslijKomunikatBledu(Ex.Message);
                            DaneParagonu.ZapiszDFN(EnumStatusParagonu.BladWydruku);
                            return false;
                        }
                    }

                    if (NumerUnikatowy.Trim().Length == 0)
                    {
                        OdczytajInformacje();
                    }

                    // When this check runs and the printer reports a problem, the receipt stops
                    // before anything is stored or sent, and a default message is used if the
                    // printer gave none.
                    if (DaneParagonu.Linijki.Count < IloscLinijekDlaParagonuOnLine && !OdczytajStatusSzybko())
                    {
                        if (KomunikatBledu.Length == 0)
                        {
                            KomunikatBledu = "Drukarka fiskalna sygnalizuje błąd";
                        }

                        WyslijKomunikatBledu(KomunikatBledu);
                        if (PortRS != null)
                        {
                            try
                            {
                                if (PortRS.IsOpen)
                                {
                                    Thread.Sleep(200);
                                    PortRS.Close();
                                }
                            }
                            catch (Exception Ex)
                            {
                                WyslijKomunikatBledu(Ex.Message);
                            }
                        }

                        DaneParagonu.ZapiszDFN(EnumStatusParagonu.BladWydruku);
                        return false;
                    }

                    foreach (var Linia in DaneParagonu.Linijki)
                    {
                        if (Parametry.CzyZablokowacWydrukRabatowNaDF)
                        {
                            // Setting the base price equal to the gross price means no line shows
                            // a discount, so SumaRabatow returns 0 for this receipt.
                            Linia.CenaPodstawowa = Linia.CenaBrutto;
                        }

                        if (Linia.CzyOpakowanieZwrotne)
                        {
                            CzySaOpakowania = true;
                        }
                        else
                        {
                            CzySaTowary = true;
                        }
                    }

                    // A receipt counts as packages only when it has at least one package line and
                    // no goods.
                    if (CzySaOpakowania && !CzySaTowary)
                    {
                        CzyZawieraTylkoOpakowaniaZwrotne = true;
                    }

                    // For a printer that can print packages neither separately nor on their own,
                    // nothing is printed, yet the command is stored as Wydrukowany and returns
                    // true.
                    if (CzyZawieraTylkoOpakowaniaZwrotne && !CzyOsobnoDrukowacOpakowania && !CzyMozliwaObslugaSamychOpakowan)
                    {
                        ZapiszDoLogu("Paragon zawiera tylko opakowania zwrotne - drukarka nie obsługuje takiej formy wydruku");
                        DaneParagonu.ZapiszDFN(EnumStatusParagonu.Wydrukowany);
                        return true;
                    }

                    // Names are checked once per name and rate through two shared caches in
                    // FiscalPrinterLoop.Instance. SprawdzaneJuzTowary maps a name to the rate it
                    // was checked with. SprawdzoneTowaryOrazIchNazwy maps the key name###rate%% to
                    // the name to print, so Milk at rate 2 uses the key Milk###2%%.
                    if (Parametry.CzyKontrolaSchodkaPodatkowego)
                    {
                        var NazwaSprawdzona = string.Empty;
                        var KluczTowaru = string.Empty;
                        foreach (var Linia in DaneParagonu.Linijki)
                        {
                            if (FiscalPrinterLoop.Instance.SprawdzaneJuzTowary.ContainsKey(Linia.NazwaTowaru))
                            {
                                var StawkaSprawdzona = FiscalPrinterLoop.Instance.SprawdzaneJuzTowary[Linia.NazwaTowaru];
                                // A name seen again with a different rate drops both cache
                                // entries, so it is checked afresh for the new rate.
                                if (StawkaSprawdzona != Linia.StawkaVAT)
                                {
                                    FiscalPrinterLoop.Instance.SprawdzoneTowaryOrazIchNazwy.Remove(Linia.NazwaTowaru + "###" + StawkaSprawdzona.ToString() + "%%");
                                    FiscalPrinterLoop.Instance.SprawdzaneJuzTowary.Remove(Linia.NazwaTowaru);
                                }
                            }

                            NazwaSprawdzona = string.Empty;
                            KluczTowaru = Linia.NazwaTowaru + "###" + Linia.StawkaVAT.ToString() + "%%";
                            if (!FiscalPrinterLoop.Instance.SprawdzoneTowaryOrazIchNazwy.TryGetValue(KluczTowaru, out NazwaSprawdzona))
                            {
                                // Cached under the name as received, so later receipts with that
                                // name reuse the checked name without calling SprawdzBazeTowarowa
                                // again.
                                FiscalPrinterLoop.Instance.SprawdzaneJuzTowary.Add(Linia.NazwaTowaru, Linia.StawkaVAT);
                                Linia.NazwaTowaru = SprawdzBazeTowarowa(Linia.NazwaTowaru, Linia.StawkaVAT);
                                FiscalPrinterLoop.Instance.SprawdzoneTowaryOrazIchNazwy.Add(KluczTowaru, Linia.NazwaTowaru);
                            }
                            else
                            {
                                Linia.NazwaTowaru = NazwaSprawdzona;
                            }
                        }
                    }

                    // When this option is on, the buyer's tax number is moved into Operator as
                    // NIP:<number> and cleared from NIP.
                    if (Parametry.CzyParagonyZOszukanymNipem && DaneParagonu.NIP.Trim().Length > 0)
                    {
                        DaneParagonu.Operator = "NIP:" + DaneParagonu.NIP.Trim();
                        DaneParagonu.NIP = string.Empty;
                    }

                    var NumerRachunku = Rozkaz.NumerRachunku;
                    // The receipt is stored before printing. The store can change the number,
                    // which is written back to Rozkaz through ref. A failed store is a critical
                    // error, and nothing is printed.
                    if (!Rozkaz.ZapiszParagonDoBazy((short)DFTID, NumerUnikatowy, ref NumerRachunku))
                    {
                        DaneParagonu.CzyBladKrytyczny = true;
                        ZapiszDoLogu("Błąd zapisu paragonu do bazy danych");
                        DaneParagonu.ZapiszDFN(EnumStatusParagonu.BladWydruku);
                        return false;
                    }

                    Rozkaz.NumerRachunku = NumerRachunku;
                    // If the printer takes no status queries during printing, the check after the
                    // header counts as passed.
                    var CzyStatusOK = !CzyPytacOStatusWTrakcieDruku;
                    // The online path applies only to receipts below IloscLinijekDlaParagonuOnLine
                    // lines that are not packages alone and that either have no packages or print
                    // them separately. A failed online print is cancelled. A successful one can
                    // add a QR code and open the drawer.
                    if (DaneParagonu.Linijki.Count < IloscLinijekDlaParagonuOnLine && !CzyZawieraTylkoOpakowaniaZwrotne && (!CzySaOpakowania || CzyOsobnoDrukowacOpakowania))
                    {
                        var CzyWydrukowano = WydrukujParagonOnline();
                        if (CzyWydrukowano)
                        {
                            Rozkaz.ZmienStatusParagonu(EnumStatusParagonu.Wydrukowany);
                            ZapiszDoLogu("Koniec wydruku paragonu prawidłowy");
                            if (Parametry.PAR_TypKoduQR > 0)
                            {
                                WydrukujKODQR(PrzygotujKODQR());
                            }
                        }
                        else
                        {
                            Rozkaz.ZmienStatusParagonu(EnumStatusParagonu.BladWydruku);
                            ZapiszDoLogu("Anulowanie paragonu");
                            AnulujParagon();
                        }

                        DaneParagonu.ZapiszDFN(CzyWydrukowano ? EnumStatusParagonu.Wydrukowany : EnumStatusParagonu.BladWydruku);
                        if (CzyWydrukowano && Rozkaz.IsOpenDrawer && !OtwarcieSzuflady())
                        {
                            ZapiszDoLogu("Błąd otwarcia szuflady");
                        }

                        return CzyWydrukowano;
                    }

                    // From here the receipt is printed step by step. Each failed step calls
                    // AnulujParagon and stores BladWydruku before returning false.
                    if (!WydrukujNaglowekParagonu())
                    {
                        AnulujParagon();
                        Rozkaz.ZmienStatusParagonu(EnumStatusParagonu.BladWydruku);
                        if (KomunikatBledu.Length == 0)
                        {
                            KomunikatBledu = "Drukarka fiskalna sygnalizuje błąd - anulowano paragon";
                        }

                        WyslijKomunikatBledu(KomunikatBledu);
                        if (PortRS != null)
                        {
                            try
                            {
                                if (PortRS.IsOpen)
                                {
                                    Thread.Sleep(200);
                                    PortRS.Close();
                                }
                            }
                            catch (Exception Ex)
                            {
                                WyslijKomunikatBledu(Ex.Message);
                            }
                        }

                        DaneParagonu.ZapiszDFN(EnumStatusParagonu.BladWydruku);
                        return false;
                    }

                    if (!CzyStatusOK)
                    {
                        // The status is read only after a header that printed without error.
                        CzyStatusOK = OdczytajStatusSzybko();
                    }

                    if (!CzyStatusOK)
                    {
                        AnulujParagon();
                        KomunikatBledu += "Drukarka fiskalna sygnalizuje błąd wydruku nagłówka";
                        DaneParagonu.ZapiszDFN(EnumStatusParagonu.BladWydruku);
                        return false;
                    }

                    // NumerLinijki indexes DaneParagonu.Linijki and also counts skipped packages,
                    // so it stays aligned with the list. NumerLinijkiParagonu starts at 1 and can
                    // be advanced by the subclass through ref.
                    NumerLinijki = 0;
                    NumerLinijkiParagonu = 1;
                    foreach (var Linia in DaneParagonu.Linijki)
                    {
                        if (CzyOsobnoDrukowacOpakowania && Linia.CzyOpakowanieZwrotne)
                        {
                            NumerLinijki++;
                            continue;
                        }

                        ZapiszDoLogu("Linijka paragonu " + Linia.NazwaTowaru + " " + Linia.Ilosc.ToString() + " " + Linia.CenaBrutto.ToString() + " " + Linia.StawkaVAT.ToString());
                        WynikLinijkiParagonu = WydrukujLinijkeParagonu(NumerLinijki, ref NumerLinijkiParagonu);
                        if (WynikLinijkiParagonu != EnumWynikLinijki.Poprawnie)
                        {
                            // The ERRLN prefix marks the message as a failure while printing
                            // lines.
                            KomunikatBledu = "ERRLN " + KomunikatBledu;
                            WyslijKomunikatBledu(KomunikatBledu);
                            AnulujParagon();
                            if (PortRS != null)
                            {
                                try
                                {
                                    if (PortRS.IsOpen)
                                    {
                                        Thread.Sleep(200);
                                        PortRS.Close();
                                    }
                                }
                                catch (Exception Ex)
                                {
                                    WyslijKomunikatBledu(Ex.Message);
                                }
                            }

                            DaneParagonu.ZapiszDFN(EnumStatusParagonu.BladWydruku);
                            return false;
                        }

                        NumerLinijki++;
                        // After each list index that is a multiple of 5 (5, 10, ...), the status
                        // is checked unless fast printing is on or status queries are off. On
                        // failure, printer information is read, the error number is appended, and
                        // the receipt is cancelled.
                        if (Math.IEEERemainder(NumerLinijki, 5) == 0 && !Parametry.CzySzybkiWydrukParagonow && CzyPytacOStatusWTrakcieDruku && !OdczytajStatusSzybko())
                        {
                            OdczytajInformacje();
                            KomunikatBledu = KomunikatBledu + DaneStale.ENTER.ToString() + " Numer błędu " + BladWykonaniaRozkazu.ToString();
                            WyslijKomunikatBledu(KomunikatBledu);
                            AnulujParagon();
                            if (PortRS != null)
                            {
                                try
                                {
                                    if (PortRS.IsOpen)
                                    {
                                        Thread.Sleep(200);
                                        PortRS.Close();
                                    }
                                }
                                catch (Exception Ex)
                                {
                                    WyslijKomunikatBledu(Ex.Message);
                                }
                            }

                            DaneParagonu.ZapiszDFN(EnumStatusParagonu.BladWydruku);
                            return false;
                        }
                    }

                    // Second pass: the index restarts at 0 and the printer line number at 1, and
                    // only package lines are printed, after all goods. Package failures cancel the
                    // receipt without closing the port.
                    if (CzySaOpakowania && CzyOsobnoDrukowacOpakowania)
                    {
                        NumerLinijkiParagonu = 1;
                        NumerLinijki = 0;
                        foreach (var Linia in DaneParagonu.Linijki)
                        {
                            if (Linia.CzyOpakowanieZwrotne)
                            {
                                ZapiszDoLogu("Linijka paragonu opakowanie zwrotne " + Linia.NazwaTowaru + " " + Linia.Ilosc.ToString() + " " + Linia.CenaBrutto.ToString() + " " + Linia.StawkaVAT.ToString());
                                WynikLinijkiParagonu = WydrukujLinijkeParagonu(NumerLinijki, ref NumerLinijkiParagonu);
                                if (WynikLinijkiParagonu != EnumWynikLinijki.Poprawnie)
                                {
                                    ZapiszDoLogu("Błąd wydruku kaucji");
                                    AnulujParagon();
                                    DaneParagonu.ZapiszDFN(EnumStatusParagonu.BladWydruku);
                                    return false;
                                }
                            }

                            NumerLinijki++;
                        }
                    }

                    // This final status check runs for every receipt printed step by step. With
                    // the base OdczytajStatusSzybko it fails, so no receipt reaches the summary.
                    if (!OdczytajStatusSzybko())
                    {
                        if (KomunikatBledu.Length == 0)
                        {
                            KomunikatBledu = "Drukarka fiskalna sygnalizuje błąd";
                        }

                        WyslijKomunikatBledu(KomunikatBledu);
                        AnulujParagon();
                        if (PortRS != null)
                        {
                            try
                            {
                                if (PortRS.IsOpen)
                                {
                                    Thread.Sleep(200);
                                    PortRS.Close();
                                }
                            }
                            catch (Exception Ex)
                            {
                                WyslijKomunikatBledu(Ex.Message);
                            }
                        }

                        DaneParagonu.ZapiszDFN(EnumStatusParagonu.BladWydruku);
                        return false;
                    }

                    // The stored receipt is marked as sent to the printer before the summary is
                    // requested.
                    Rozkaz.ZmienStatusParagonu(EnumStatusParagonu.WyslanyDoDrukarki);
                    if (!WydrukujPodsumowanieParagonu())
                    {
                        if (KomunikatBledu.Length == 0)
                        {
                            KomunikatBledu = "Podczas podsumowania drukarka fiskalna zgłosiła błąd ";
                        }

                        WyslijKomunikatBledu(KomunikatBledu);
                        AnulujParagon();
                        Rozkaz.ZmienStatusParagonu(EnumStatusParagonu.BladWydruku);
                        if (PortRS != null)
                        {
                            try
                            {
                                if (PortRS.IsOpen)
                                {
                                    Thread.Sleep(200);
                                    PortRS.Close();
                                }
                            }
                            catch (Exception Ex)
                            {
                                WyslijKomunikatBledu(Ex.Message);
                            }
                        }

                        DaneParagonu.ZapiszDFN(EnumStatusParagonu.BladWydruku);
                        return false;
                    }

                    // The success path updates the stored receipt through
                    // Rozkaz.ZmienStatusParagonu. The QR code and the drawer come after the fiscal
                    // part, and their failures do not change the result.
                    Rozkaz.ZmienStatusParagonu(EnumStatusParagonu.Wydrukowany);
                    ZapiszDoLogu("Koniec wydruku paragonu prawidłowy");
                    if (PortRS != null)
                    {
                        try
                        {
                            if (PortRS.IsOpen)
                            {
                                Thread.Sleep(200);
                                PortRS.Close();
                            }
                        }
                        catch (Exception Ex)
                        {
                            WyslijKomunikatBledu(Ex.Message);
                        }
                    }

                    if (Parametry.PAR_TypKoduQR > 0)
                    {
                        WydrukujKODQR(PrzygotujKODQR());
                        ZapiszDoLogu("Wydruk kodu QR");
                    }

                    if (Rozkaz.IsOpenDrawer)
                    {
                        if (OtwarcieSzuflady())
                        {
                            ZapiszDoLogu("Otwarcie szuflady OK");
                        }
                        else
                        {
                            ZapiszDoLogu("Błąd otwarcia szuflady");
                        }
                    }

                    return true;

                case EnumRodzajOperacji.Rachunek:
                    ZapiszDoLogu("Start Rachunek nr: " + DaneParagonu.NumerFaktury);
                    // A bill is printed as plain non-fiscal text from BillLines, without the
                    // filtering and offsetting used for receipts.
                    var CzyWydrukowanoRachunek = WydrukujDokumentNiefiskalny(DaneParagonu.BillLines);
                    if (CzyWydrukowanoRachunek)
                    {
                        DaneParagonu.ZapiszDFN(EnumStatusParagonu.Wydrukowany);
                        Rozkaz.ZmienStatusParagonu(EnumStatusParagonu.Wydrukowany);
                        return CzyWydrukowanoRachunek;
                    }

                    DaneParagonu.ZapiszDFN(EnumStatusParagonu.BladWydruku);
                    Rozkaz.ZmienStatusParagonu(EnumStatusParagonu.BladWydruku);
                    return CzyWydrukowanoRachunek;

                case EnumRodzajOperacji.Faktura:
                    ZapiszDoLogu("Start faktury nr: " + DaneParagonu.NumerFaktury);
                    if (DaneParagonu.Linijki.Count == 0)
                    {
                        ZapiszDoLogu("Brak linijek");
                        DaneParagonu.ZapiszDFN(EnumStatusParagonu.BladWydruku);
                        return false;
                    }

                    // Invoices skip the receipt rate filter but still offset non-positive lines. A
                    // failed offset returns false without marking the command as critical.
                    var CzyBladUjemnychFaktury = false;
                    try
                    {
                        DaneParagonu = WywalUjemne(DaneParagonu);
                    }
                    catch (NotSupportedException)
                    {
                        CzyBladUjemnychFaktury = true;
                    }
                    catch (Exception)
                    {
                        CzyBladUjemnychFaktury = true;
                    }

                    if (CzyBladUjemnychFaktury)
                    {
                        DaneParagonu.ZapiszDFN(EnumStatusParagonu.BladWydruku);
                        return false;
                    }

                    if (NumerUnikatowy.Trim().Length == 0)
                    {
                        OdczytajInformacje();
                    }

                    // Three spellings are tried in turn until SprawdzBazeTowarowa returns
                    // something non-empty. For Bread at rate 3 they are Bread, Bread V3 and V3
                    // Bread. With the base lookup, the first spelling already returns the name
                    // itself.
                    if (Parametry.CzyKontrolaSchodkaPodatkowego)
                    {
                        foreach (var Linia in DaneParagonu.Linijki)
                        {
                            var NazwaZBazy = SprawdzBazeTowarowa(Linia.NazwaTowaru, Linia.StawkaVAT);
                            if (NazwaZBazy.Length == 0)
                            {
                                NazwaZBazy = SprawdzBazeTowarowa(Linia.NazwaTowaru + " V" + Linia.StawkaVAT.ToString(), Linia.StawkaVAT);
                                if (NazwaZBazy.Length == 0)
                                {
                                    NazwaZBazy = SprawdzBazeTowarowa("V" + Linia.StawkaVAT.ToString() + " " + Linia.NazwaTowaru, Linia.StawkaVAT);
                                }
                            }

                            if (NazwaZBazy != Linia.NazwaTowaru)
                            {
                                Linia.NazwaTowaru = NazwaZBazy;
                            }
                        }
                    }

                    // Both the header and a status check must pass. Short-circuit evaluation skips
                    // the status check when the header fails.
                    if (!WydrukujNaglowekFaktury() || !OdczytajStatusSzybko())
                    {
                        WyslijKomunikatBledu(KomunikatBledu);
                        AnulujParagon();
                        DaneParagonu.ZapiszDFN(EnumStatusParagonu.BladWydruku);
                        return false;
                    }

                    NumerLinijki = 0;
                    foreach (var Linia in DaneParagonu.Linijki)
                    {
                        // A line with a blank name cancels the whole invoice, even when earlier
                        // lines have already been sent.
                        if (Linia.NazwaTowaru.Trim().Length == 0)
                        {
                            WyslijKomunikatBledu(KomunikatBledu);
                            AnulujParagon();
                            DaneParagonu.ZapiszDFN(EnumStatusParagonu.BladWydruku);
                            return false;
                        }

                        ZapiszDoLogu("Linijka faktury " + Linia.NazwaTowaru + " " + Linia.Ilosc.ToString() + " " + Linia.CenaBrutto.ToString() + " " + Linia.StawkaVAT.ToString());
                        if (!WydrukujLinijkeFaktury(NumerLinijki))
                        {
                            WyslijKomunikatBledu(KomunikatBledu);
                            AnulujParagon();
                            DaneParagonu.ZapiszDFN(EnumStatusParagonu.BladWydruku);
                            return false;
                        }

                        NumerLinijki++;
                    }

                    if (!WydrukujPodsumowanieFaktury())
                    {
                        WyslijKomunikatBledu(KomunikatBledu);
                        AnulujParagon();
                        DaneParagonu.ZapiszDFN(EnumStatusParagonu.BladWydruku);
                        return false;
                    }

                    ZapiszDoLogu("Wydrukowano podsumowanie faktury");
                    DaneParagonu.ZapiszDFN(EnumStatusParagonu.Wydrukowany);
                    Rozkaz.ZmienStatusParagonu(EnumStatusParagonu.Wydrukowany);
                    if (Rozkaz.IsOpenDrawer)
                    {
                        if (OtwarcieSzuflady())
                        {
                            ZapiszDoLogu("Otwarcie szuflady OK");
                        }
                        else
                        {
                            ZapiszDoLogu("Błąd otwarcia szuflady");
                        }
                    }

                    return true;

                case EnumRodzajOperacji.RaportOkresowy:
                    ZapiszDoLogu("Start raportu okresowego");
                    DateTime RaportOd;
                    DateTime RaportDo;
                    try
                    {
                        // NazwaKlienta1 holds both dates as two 10-character fields back to back.
                        // Text shorter than 20 characters, or not parseable in the current
                        // culture, fails the command, which returns false without a ZapiszDFN
                        // status.
                        RaportOd = DateTime.Parse(DaneParagonu.NazwaKlienta1.Substring(0, 10));
                        RaportDo = DateTime.Parse(DaneParagonu.NazwaKlienta1.Substring(10, 10));
                    }
                    catch (Exception Ex)
                    {
                        WyslijKomunikatBledu(Ex.Message);
                        return false;
                    }

                    if (NumerUnikatowy.Trim().Length == 0)
                    {
                        OdczytajInformacje();
                    }

                    if (!RaportOkresowy(RaportOd, RaportDo))
                    {
                        WyslijKomunikatBledu(KomunikatBledu);
                        DaneParagonu.ZapiszDFN(EnumStatusParagonu.BladWydruku);
                        return false;
                    }

                    DaneParagonu.ZapiszDFN(EnumStatusParagonu.Wydrukowany);
                    return true;

                case EnumRodzajOperacji.Zamowienie:
                // Orders and the terminal end-of-day report share one printing step,
                // WydrukujZamowienie.
                case EnumRodzajOperacji.RaportKoncaDniaTerminal:
                    ZapiszDoLogu("Start zamówienia");
                    if (NumerUnikatowy.Trim().Length == 0)
                    {
                        OdczytajInformacje();
                    }

                    if (!WydrukujZamowienie())
                    {
                        DaneParagonu.ZapiszDFN(EnumStatusParagonu.BladWydruku);
                        WyslijKomunikatBledu(KomunikatBledu);
                        return false;
                    }

                    DaneParagonu.ZapiszDFN(EnumStatusParagonu.Wydrukowany);
                    return true;

                case EnumRodzajOperacji.KopiaKarty:
                    ZapiszDoLogu("Kopia pamięci");
                    if (NumerUnikatowy.Trim().Length == 0)
                    {
                        OdczytajInformacje();
                    }

                    // KopiaKarty runs KopiaPamieci, and its result becomes the command's result.
                    var CzyKopiaWykonana = KopiaPamieci();
                    if (!CzyKopiaWykonana)
                    {
                        WyslijKomunikatBledu(KomunikatBledu);
                        DaneParagonu.ZapiszDFN(EnumStatusParagonu.BladWydruku);
                        return CzyKopiaWykonana;
                    }

                    DaneParagonu.ZapiszDFN(EnumStatusParagonu.Wydrukowany);
                    return CzyKopiaWykonana;

                case EnumRodzajOperacji.Status:
                default:
                    // Status, and any operation not handled above, asks for printer information.
                    // Any non-empty reply counts as success and is kept in OdczytanyKomunikat.
                    OdczytanyKomunikat = OdczytajInformacje();
                    if (OdczytanyKomunikat.Length > 0)
                    {
                        DaneParagonu.ZapiszDFN(EnumStatusParagonu.Wydrukowany);
                        return true;
                    }

                    DaneParagonu.ZapiszDFN(EnumStatusParagonu.BladWydruku);
                    return false;
            }
        }

        /// <summary>
        /// Keeps only characters that parse as a byte on their own, which means the digits 0-9. For
        /// example, AB-12 3 gives 123.
        /// </summary>
        protected string WyluskajSameCyfry(string Wejscie)
        {
            var Wynik = "";
            byte TST = 0;
            for (int i = 0; i < Wejscie.Length; i++)
            {
                if (byte.TryParse(Wejscie.Substring(i, 1), out TST))
                {
                    Wynik = Wynik + Wejscie.Substring(i, 1);
                }
            }

            return Wynik;
        }

        /// <summary>
        /// Stores the message in KomunikatBledu, logs it, and raises WyslanieKomunikatu with the
        /// text as sender.
        /// </summary>
        protected void WyslijKomunikatBledu(string TrescKomunikatu)
        {
            KomunikatBledu = TrescKomunikatu;
            ZapiszDoLogu(TrescKomunikatu);
            if (WyslanieKomunikatu != null)
            {
                WyslanieKomunikatu(TrescKomunikatu, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Like WyslijKomunikatBledu, but it sends the current KomunikatBledu and clears it first,
        /// so the field is empty afterwards.
        /// </summary>
        protected void WyslijOrazWyczyscKomunikatBledu()
        {
            var TrescKomunikatu = KomunikatBledu;
            KomunikatBledu = string.Empty;
            ZapiszDoLogu(TrescKomunikatu);
            if (WyslanieKomunikatu != null)
            {
                WyslanieKomunikatu(TrescKomunikatu, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Appends all of Druga. An empty Druga returns Jedna itself.
        /// </summary>
        public byte[] SumaTabel(byte[] Jedna, byte[] Druga)
        {
            return SumaTabel(Jedna, Druga, Druga.Length);
        }

        /// <summary>
        /// Returns -1 for the exempt rate number, the entry's VAT_Procent when StawkiVAT has that
        /// number, and 0 when it does not. A result of 0 can therefore mean a zero rate or an
        /// unknown one.
        /// </summary>
        protected decimal WartoscStawki(byte Stawka)
        {
            if (CzyStawkaJestZwolniona(Stawka))
            {
                return -1.0M;
            }

            var OpisStawki = StawkiVAT.Find(delegate (OpisStawkiVAT X) { return X.VAT_Nr == Stawka; });
            if (OpisStawki != null)
            {
                return OpisStawki.VAT_Procent;
            }
            else
            {
                return 0.0M;
            }
        }

        #region Konwersje
        protected string KonwersjaDecimal(decimal wejscie)
        {
            // Gives two decimals with a dot whatever the culture. For example, 12.5 becomes 12.50,
            // and a culture's comma separator becomes a dot.
            return wejscie.ToString("F2").Replace(',', '.');
        }

        protected string KonwersjaDecimal(decimal wejscie, int IloscMiejsc)
        {
            // Same as above with a chosen number of decimals, so (3.14159, 3) gives 3.142.
            var StringFormatu = "F" + IloscMiejsc.ToString().Trim();
            return wejscie.ToString(StringFormatu).Replace(',', '.');
        }

        protected void ZapiszDoLogu(string Komunikat)
        {
            // Every log line is prefixed with NazwaDrukarki() and an arrow, so entries from
            // different printers in the shared log can be told apart.
            FiscalPrinterLoop.Instance.ZapiszDoLogu(NazwaDrukarki() + " -> " + Komunikat);
        }

        /// <summary>
        /// Hook that maps a product name and rate to the name to print. The base returns the name
        /// unchanged. An empty result makes the invoice path try its other spellings.
        /// </summary>
        protected virtual string SprawdzBazeTowarowa(string Nazwa, byte Stawka)
        {
            return Nazwa;
        }

        protected void ZapiszDoLogu(byte[] Dane, bool CzyWyslane)
        {
            // Logs raw bytes with a direction marker, PC -> DF for sent and PC <- DF for received,
            // in the spaced text form from ZamianaStringiBajty.
            FiscalPrinterLoop.Instance.ZapiszDoLogu(NazwaDrukarki() + (CzyWyslane ? " PC -> DF " : " PC <- DF ") + ZamianaStringiBajty.BajtyNaStringZeSpacjami(Dane) + (CzyDopisywacTekstyDoLogu ? " [" + Encoding.UTF8.GetString(Dane) + "]" : string.Empty));
        }
		#endregion

		#region  IDisposable Support
		/// <summary>
		/// Drops the current command, disposes the serial port, closes the TCP link and clears the
		/// text fields. The events and public settings are left as they are.
		/// </summary>
		public void Dispose()
        {
            DaneParagonu = null;
            PortRS?.Dispose();
            Rozlacz();
            KomunikatBledu = string.Empty;
            OdczytanyKomunikat = string.Empty;
            Komunikacja = string.Empty;
        }
        #endregion IDisposable Support

        /// <summary>
        /// Reads a serial reply in two phases. First it polls for any byte up to
        /// StandardowaIloscProbPortuRS times, CzasOczekiwaniaNaSkompletowanieOdpowiedziWMs apart
        /// (100 × 30 ms by default). Then it reads chunks until one read finds nothing, the
        /// requested count is reached with nothing left buffered, or 600 passes are used up. A
        /// count of 0 means read until the line stays quiet for one pause.
        /// </summary>
        protected byte[] OdbierzRS(int IloscBajtowDoCzytania)
        {
            if (PortRS == null)
            {
                return new byte[0];
            }

            var BajtyDoZwrocenia = new byte[0];
            // Remembers whether the port was already open, so that it is closed again only if this
            // call opened it.
            var bPortZOstatni = PortRS.IsOpen;
            if (!bPortZOstatni)
            {
                try
                {
                    PortRS.Open();
                }
                catch (Exception ex)
                {
                    ZapiszDoLogu("ORS3" + ex.Message);
                    return BajtyDoZwrocenia;
                }
            }

            var TablicaZnakow = new byte[0];
            var loop = this.StandardowaIloscProbPortuRS;
            var IloscOdczytanychBajtow = 0;

            // pierwsza zasadnicza pętla 
            try
            {
                // If no byte arrives in this phase, the first read below finds nothing and an
                // empty array is returned.
                while (PortRS.BytesToRead == 0 && loop > 0)
                {
                    loop -= 1;
                    Thread.Sleep(CzasOczekiwaniaNaSkompletowanieOdpowiedziWMs);
                }
            }
            catch (Exception Ex)
            {
                WyslijKomunikatBledu("ORS4" + Ex.Message);
                return new byte[0];
            }


            // An upper bound on chunks, so a line that keeps sending cannot hold the loop
            // indefinitely.
            loop = 600; // kontrola awarii łącza
            do
            {
                loop -= 1;
                try
                {
                    IloscOdczytanychBajtow = PortRS.BytesToRead;
                    if (IloscOdczytanychBajtow > 0)
                    {
                        TablicaZnakow = new byte[IloscOdczytanychBajtow];
                        PortRS.Read(TablicaZnakow, 0, IloscOdczytanychBajtow);
                    }
                    else
                    {
                        TablicaZnakow = new byte[0];
                    }
                }
                catch (Exception exx)
                {
                    WyslijKomunikatBledu("ORS2" + exx.Message);
                    return new byte[0];
                }

                if (TablicaZnakow != null)
                {
                    if (TablicaZnakow.Length > 0)
                    {
                        BajtyDoZwrocenia = SumaTabel(BajtyDoZwrocenia, TablicaZnakow);
                        // The pause after each chunk gives the printer time to send the rest
                        // before the next check.
                        Thread.Sleep(CzasOczekiwaniaNaSkompletowanieOdpowiedziWMs);
                    }
                }

            }
            while ((TablicaZnakow.Length > 0) && (loop > 0) && ((IloscBajtowDoCzytania == 0) || (BajtyDoZwrocenia.Length < IloscBajtowDoCzytania) || (PortRS.BytesToRead > 0)));
            if (!Parametry.CzySzybkiWydrukParagonow)
            {
                ZapiszDoLogu(BajtyDoZwrocenia, false);
            }

            if (!bPortZOstatni)
            {
                try
                {
                    PortRS.Close();
                }
                catch (Exception ex)
                {
                    WyslijKomunikatBledu("ORS1" + ex.Message);
                }
            }

            return BajtyDoZwrocenia;
        }

        protected bool WyslijRS(string Dane)
        {
            // Sends the text as UTF-8 bytes.
            return WyslijRS(Encoding.UTF8.GetBytes(Dane));
        }

        /// <summary>
        /// Writes the bytes, opening the port for this call only when it was closed and closing it
        /// again 200 ms after. Returns false if the port is missing, cannot be opened, or the write
        /// throws. A failed write is logged with its bytes even in fast printing mode.
        /// </summary>
        protected bool WyslijRS(byte[] Dane)
        {
            if (PortRS == null)
            {
                return false;
            }

            var bWyslijDane = true;
            var bPortZOstatni = PortRS.IsOpen;
            if (!bPortZOstatni)
            {
                try
                {
                    PortRS.Open();
                }
                catch (Exception ex)
                {
                    WyslijKomunikatBledu("WRS1" + ex.Message);
                    return false;
                }
            }

            try
            {
                PortRS.Write(Dane, 0, Dane.Length);
            }
            catch (Exception ex)
            {
                bWyslijDane = false;
                WyslijKomunikatBledu("WRS2" + ex.Message);
            }

            if (bWyslijDane)
            {
                if (!Parametry.CzySzybkiWydrukParagonow)
                {
                    ZapiszDoLogu(Dane, true);
                }
            }
            else
            {
                ZapiszDoLogu("Błąd transmisji do drukarki fiskalnej");
                ZapiszDoLogu(Dane, true);
            }

            if (!bPortZOstatni)
            {
                try
                {
                    Thread.Sleep(200);
                    PortRS.Close();
                }
                catch (Exception ex)
                {
                    ZapiszDoLogu("WRS3" + ex.Message);
                }
            }

            return bWyslijDane;
        }

        /// <summary>
        /// Tries up to 10 times to create and test the port, disposing a failed port and waiting
        /// 500 ms between attempts. A port that never opens costs about 5 s of waits before false
        /// is returned.
        /// </summary>
        public bool UstawPortRS(string OpisPortu)
        {
            var Odczyty = 10;
            var Wynik = false;

            ZapiszDoLogu("Start procedury UstawPortRS " + OpisPortu);

            while ((Wynik == false) && (Odczyty > 0))
            {
                Wynik = UstawPortRSPodstawowe(OpisPortu);
                if (Wynik == false)
                {
                    PortRS?.Dispose();
                    Thread.Sleep(500);
                }

                Odczyty -= 1;
            }

            ZapiszDoLogu("Koniec procedury UstawPortRS " + OpisPortu + " " + (Wynik == true ? "OK" : "BŁAD"));
            return Wynik;
        }
        /// <summary>
        /// OpisPortu is a comma list of name, baud, data bits, parity letter and stop bits. Missing
        /// parts default to 9600, 8, None and One. For example, COM3,19200,7,E,1 gives COM3 at
        /// 19200 baud, 7 data bits, even parity and one stop bit. Any setting failure sends the
        /// error, disposes the port and returns false.
        /// </summary>
        private bool UstawPortRSPodstawowe(string OpisPortu)
        {
            ZapiszDoLogu("start procedury UstawPortRSPodstawowe " + OpisPortu);
            // Only the whole string is trimmed. The port name and parity letter are used
            // untrimmed, so COM3, 19200, 8, E keeps the leading space before E and falls back to
            // no parity, while the numeric parts still parse.
            var ARG = OpisPortu.Trim().Split(',');
            try
            {
                PortRS = new System.IO.Ports.SerialPort(ARG[0]);
            }
            catch (System.IO.IOException EX)
            {
                KomunikatBledu = EX.Message;
                WyslijKomunikatBledu(KomunikatBledu);
                PortRS?.Dispose();
                return false;
            }
            catch (Exception EX)
            {
                KomunikatBledu = EX.Message;
                WyslijKomunikatBledu(KomunikatBledu);
                PortRS?.Dispose();
                return false;
            }

            ZapiszDoLogu("Wykonano tworzenie nowego portu " + ARG[0]);
            // ZMIANA PRĘDKOŚCI
            if (ARG.Length > 1)
            {
                try
                {
                    // Convert.ToInt32 throws on non-numeric text. The exception is caught below
                    // and fails this attempt.
                    PortRS.BaudRate = System.Convert.ToInt32(ARG[1]);
                }
                catch (System.IO.IOException EX)
                {
                    KomunikatBledu = EX.Message;
                    WyslijKomunikatBledu(KomunikatBledu);
                    PortRS.Dispose();
                    return false;
                }
                catch (Exception EX)
                {
                    KomunikatBledu = EX.Message;
                    WyslijKomunikatBledu(KomunikatBledu);
                    PortRS.Dispose();
                    return false;
                }
                ZapiszDoLogu("Wykonano wymuszenie prędkości " + ARG[1]);
            }
            else
            {
                // Jezeli prędkość nie jest wymuszona
                try
                {
                    PortRS.BaudRate = 9600;
                }
                catch (System.IO.IOException EX)
                {
                    KomunikatBledu = EX.Message;
                    WyslijKomunikatBledu(KomunikatBledu);
                    PortRS.Dispose();
                    return false;
                }
                catch (Exception EX)
                {
                    KomunikatBledu = EX.Message;
                    WyslijKomunikatBledu(KomunikatBledu);
                    PortRS.Dispose();
                    return false;
                }
                ZapiszDoLogu("Ustawiono prędkość domyślną 9600 ");
            }

            // ILE BITÓW DANYCH 
            if (ARG.Length > 2)
            {
                try
                {
                    PortRS.DataBits = System.Convert.ToInt32(ARG[2]);
                }
                catch (System.IO.IOException EX)
                {
                    KomunikatBledu = EX.Message;
                    WyslijKomunikatBledu(KomunikatBledu);
                    PortRS.Dispose();
                    return false;
                }
                catch (Exception EX)
                {
                    KomunikatBledu = EX.Message;
                    WyslijKomunikatBledu(KomunikatBledu);
                    PortRS.Dispose();
                    return false;
                }
                ZapiszDoLogu("Wykonano wymuszenie ilości bitów danych " + ARG[2]);
            }
            else
            {
                // Domyślne ilość bitów 
                try
                {
                    PortRS.DataBits = 8;
                }
                catch (System.IO.IOException EX)
                {
                    KomunikatBledu = EX.Message;
                    WyslijKomunikatBledu(KomunikatBledu);
                    PortRS.Dispose();
                    return false;
                }
                catch (Exception EX)
                {
                    KomunikatBledu = EX.Message;
                    WyslijKomunikatBledu(KomunikatBledu);
                    PortRS.Dispose();
                    return false;
                }
                ZapiszDoLogu("Wykonano ustawienie domyślnej ilości bitów danych (8)");
            }

            // PARZYSTOŚĆ 
            if (ARG.Length > 3)
            {
                try
                {
                    // E, M, O and S, in either case, pick even, mark, odd and space parity. Any
                    // other letter, including N, gives no parity.
                    switch ((ARG[3].ToUpper()))
                    {
                        case "E":
                            PortRS.Parity = System.IO.Ports.Parity.Even;
                            break;
                        case "M":
                            PortRS.Parity = System.IO.Ports.Parity.Mark;
                            break;
                        case "O":
                            PortRS.Parity = System.IO.Ports.Parity.Odd;
                            break;
                        case "S":
                            PortRS.Parity = System.IO.Ports.Parity.Space;
                            break;
                        case "N":
                        default:
                            PortRS.Parity = System.IO.Ports.Parity.None;
                            break;
                    }
                }
                catch (System.IO.IOException EX)
                {
                    KomunikatBledu = EX.Message;
                    WyslijKomunikatBledu(KomunikatBledu);
                    PortRS.Dispose();
                    return false;
                }
                catch (Exception EX)
                {
                    KomunikatBledu = EX.Message;
                    WyslijKomunikatBledu(KomunikatBledu);
                    PortRS.Dispose();
                    return false;
                }
                ZapiszDoLogu("Wykonano wymuszenie parzystości " + ARG[3].ToUpper());
            }
            else
            {
                // Domyślne ilość bitów 
                try
                {
                    PortRS.Parity = System.IO.Ports.Parity.None;
                }
                catch (System.IO.IOException EX)
                {
                    KomunikatBledu = EX.Message;
                    WyslijKomunikatBledu(KomunikatBledu);
                    PortRS.Dispose();
                    return false;
                }
                catch (Exception EX)
                {
                    KomunikatBledu = EX.Message;
                    WyslijKomunikatBledu(KomunikatBledu);
                    PortRS.Dispose();
                    return false;
                }
                ZapiszDoLogu("Wykonano ustawienie domyślnej parzystości (bez parzystości - None) ");
            }

            // ILE BITÓW STOPU
            if (ARG.Length > 4)
            {
                try
                {
                    // Maps 0, 1, 1.5 and 2 to StopBits values, and anything else falls back to
                    // One. SerialPort rejects StopBits.None with an exception, so 0 fails this
                    // attempt.
                    switch ((ARG[4].Trim()))
                    {
                        case "0":
                            PortRS.StopBits = System.IO.Ports.StopBits.None;
                            break;
                        case "1":
                            PortRS.StopBits = System.IO.Ports.StopBits.One;
                            break;
                        case "1.5":
                            PortRS.StopBits = System.IO.Ports.StopBits.OnePointFive;
                            break;
                        case "2":
                            PortRS.StopBits = System.IO.Ports.StopBits.Two;
                            break;
                        default:
                            PortRS.StopBits = System.IO.Ports.StopBits.One;
                            break;
                    }
                }
                catch (System.IO.IOException EX)
                {
                    KomunikatBledu = EX.Message;
                    WyslijKomunikatBledu(KomunikatBledu);
                    PortRS.Dispose();
                    return false;
                }
                catch (Exception EX)
                {
                    KomunikatBledu = EX.Message;
                    WyslijKomunikatBledu(KomunikatBledu);
                    PortRS.Dispose();
                    return false;
                }
                ZapiszDoLogu("Wykonano wymuszenie ilości bitów stopu " + ARG[4]);
            }
            else
            {
                // Domyślne ilość bitów 
                try
                {
                    PortRS.StopBits = System.IO.Ports.StopBits.One;
                }
                catch (System.IO.IOException EX)
                {
                    KomunikatBledu = EX.Message;
                    WyslijKomunikatBledu(KomunikatBledu);
                    PortRS.Dispose();
                    return false;
                }
                catch (Exception EX)
                {
                    KomunikatBledu = EX.Message;
                    WyslijKomunikatBledu(KomunikatBledu);
                    PortRS.Dispose();
                    return false;
                }
                ZapiszDoLogu("Wykonano ustawienie domyślnej ilości bitów stopu na 1 ");
            }

            // These timeouts bound each blocking Read or Write on the port: 700 ms for reads and
            // 2000 ms for writes.
            PortRS.ReadTimeout = 700;
            PortRS.WriteTimeout = 2000;
            ZapiszDoLogu("Wykonano ustawienie Read i write Timeout ");

            // A port that is already open is closed first, so that the test open below starts from
            // a closed port.
            if (PortRS.IsOpen)
            {
                ZapiszDoLogu("Port jest otwarty");
                try
                {
                    Thread.Sleep(200);
                    PortRS.Close();
                }
                catch (Exception ex)
                {
                    ZapiszDoLogu(ex.Message);
                }
            }

            // Opening tests that the settings work. The finally block closes the port again after
            // 200 ms, so on success the port is configured but left closed, and later calls open
            // it when they need it.
            try
            {
                PortRS.Open();
            }
            catch (System.IO.IOException EX)
            {
                KomunikatBledu = EX.Message;
                WyslijKomunikatBledu(KomunikatBledu);
                PortRS.Dispose();
                return false;
            }
            catch (Exception EX)
            {
                KomunikatBledu = EX.Message;
                WyslijKomunikatBledu(KomunikatBledu);
                PortRS.Dispose();
                return false;
            }
            finally
            {
                ZapiszDoLogu("Po otwarciu portu");
                try
                {
                    if (PortRS.IsOpen)
                    {
                        Thread.Sleep(200);
                        ZapiszDoLogu("Próba zamykania portu");
                        PortRS.Close();
                    }
                }
                catch (System.IO.IOException EX)
                {
                    KomunikatBledu = EX.Message;
                    WyslijKomunikatBledu(KomunikatBledu);
                    PortRS.Dispose();
                }
                catch (Exception EX)
                {
                    KomunikatBledu = EX.Message;
                    WyslijKomunikatBledu(KomunikatBledu);
                    PortRS.Dispose();
                }
            }

            ZapiszDoLogu("Koniec procedury UstawPortRSPodstawowe");
            return true;
        }

        protected bool CzyStawkaJestZwolniona(byte Stawka)
        {
            // True only for the rate number held in NumerZwolnionejStawkiVAT, which is 5 unless
            // changed.
            if (Stawka == this.NumerZwolnionejStawkiVAT)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        // Funkcje wypełniające rozkaz do wydruk paragonu lub faktury
        protected decimal SumaRabatow()
        {
            // Adds the rounded Ilosc × (CenaBrutto − CenaPodstawowa) of lines whose gross price is
            // above the base price. For example, 2 × (10.00 − 8.00) adds 4.00. Other lines add
            // nothing.
            decimal RM = 0;
            foreach (var X in DaneParagonu.Linijki)
            {
                if (X.CenaBrutto > X.CenaPodstawowa)
                {
                    RM = RM + ZaokraglanieLiczb.ZaokraglijKwote((X.Ilosc * (X.CenaBrutto - X.CenaPodstawowa)));
                }
            }

            return RM;
        }

        protected decimal SumaDokumentu()
        {
            // Sum of Wartosc over all lines, packages included.
            decimal RM = 0;
            foreach (var X in DaneParagonu.Linijki)
            {
                RM = RM + X.Wartosc;
            }

            return RM;
        }

        protected decimal SumaDokumentuBezKaucji()
        {
            // Sum of Wartosc over lines that are not returnable packages.
            decimal RM = 0;
            foreach (var X in DaneParagonu.Linijki)
            {
                if (!X.CzyOpakowanieZwrotne)
                {
                    RM = RM + X.Wartosc;
                }
            }

            return RM;
        }

        protected decimal SumaKaucjiWplaconych()
        {
            // Sum of Wartosc over package lines with a positive quantity.
            decimal RM = 0;
            foreach (var X in DaneParagonu.Linijki)
            {
                if ((X.Ilosc > 0) && (X.CzyOpakowanieZwrotne))
                {
                    RM = RM + X.Wartosc;
                }
            }

            return RM;
        }

        protected decimal SumaKaucjiWyplaconych()
        {
            // Negated sum of Wartosc over package lines with a negative quantity, so a line with
            // Wartosc −3.00 adds 3.00.
            decimal RM = 0;
            foreach (var X in DaneParagonu.Linijki)
            {
                if ((X.Ilosc < 0) && (X.CzyOpakowanieZwrotne))
                {
                    RM = RM - X.Wartosc;
                }
            }
            return RM;
        }

        protected string Decimal2StringKrotko(decimal Wejscie)
        {
            // Zero becomes the literal V0. Other values use up to four decimals with no trailing
            // zeros, so 23 gives 23 and 1.23456 gives 1.2346, with the current culture's
            // separator.
            if (Wejscie == 0)
            {
                return "V0";
            }

            return Wejscie.ToString("#.####");
        }

        protected decimal SumaDokumentuZDotacja()
        {
            // Sum of WartoscPodstawowa over all lines.
            decimal RM = 0;
            foreach (var X in DaneParagonu.Linijki)
            {
                RM = RM + X.WartoscPodstawowa;
            }

            return RM;
        }


        protected void WyslanieDoWyswietlacza()
        {
            // Sends the trimmed Opis of the current command to the display. Nothing is sent when
            // DaneParagonu is null.
            if (DaneParagonu != null)
            {
                WyslanieDoWyswietlacza(this.DaneParagonu.Opis.Trim());
            }
        }

        protected virtual bool WydrukPotwierdzeniaKK(bool CzyOryginal)
        {
            // The base version reports that the printer does not support this and returns false,
            // so the card-confirmation command fails without an override.
            WyslijKomunikatBledu("Drukarka nie realizuje tego polecenia");
            return false;
        }

        protected virtual bool UstawCzas(DateTime Czas)
        {
            // The base returns false, so UstawienieCzasu fails on printers without an override.
            return false;
        }

        public virtual bool UstawienieStartowe()
        {
            // The base does nothing and returns true.
            return true;
        }

        // Poniżej dwie funkcje odpowiedzialne za aktualizację ujemnych pozycji - implementacje dla drukarek takich jak sp35,36
        protected virtual RozkazDF WywalNieprawidlowyVAT(RozkazDF Dane)
        {
            // Wywala z listy stawki mające wartość -1 czyli powiedzmy bony
            Dane.Linijki.RemoveAll(delegate (RozkazDFLinijka X) { return !PrawidloweStawkiVAT.Contains(X.StawkaVAT); });
            // Dane is changed in place and the same object is returned. Every line whose StawkaVAT
            // is missing from PrawidloweStawkiVAT has been removed.
            return Dane;
        }

        protected virtual RozkazDF WywalUjemne(RozkazDF Dane)
        {
            // Removes non-positive lines and subtracts their amounts from positive lines with the
            // same rate, NumerDF and package flag, preferring lines with the same name. It changes
            // Dane in place and returns it. It throws NotSupportedException when any negative
            // amount is left over.
            if (Dane == null)
            {
                return Dane;
            }

            bool bPozwolNaUjemneOpakowania = true;

            // Parametry.NotOpakowaniaMinus turns off the exemption that lets negative package
            // lines stay on the document as they are.
            if (Parametry.NotOpakowaniaMinus)
            {
                bPozwolNaUjemneOpakowania = false;
            }

            // A line is offset when its price or quantity is zero or less and it is not a package
            // kept as negative. Advance lines marked CzyZaliczka are picked only when
            // CzyKompensataZaliczek is true.
            var LinijkiUjemne = Dane.Linijki.FindAll(delegate (RozkazDFLinijka X)
            {
                if (X.CenaBrutto <= 0 || X.Ilosc <= 0)
                {
                    if (!X.CzyOpakowanieZwrotne || !bPozwolNaUjemneOpakowania)
                    {
                        return this.CzyKompensataZaliczek || !X.CzyZaliczka; // Jeżeli CzyKompensataZaliczek jest prawda
                    }
                }

                return false;
            }
            );

            if (LinijkiUjemne == null)
            {
                return Dane;
            }

            if (LinijkiUjemne.Count() == 0)
            {
                return Dane;
            }

            var Ujemne = new RozkazDF(EnumRodzajOperacji.Brak);
            Ujemne.Linijki.AddRange(LinijkiUjemne);
            // The removal uses only the price, quantity and package tests.
            Dane.Linijki.RemoveAll(delegate (RozkazDFLinijka X)
            {
                return ((X.CenaBrutto <= 0 || X.Ilosc <= 0) && (!X.CzyOpakowanieZwrotne || !bPozwolNaUjemneOpakowania));
            }
            );

            // When nothing positive is left, the empty Dane is returned, and WykonajRozkaz reports
            // that no lines remain.
            if (Dane.Linijki.Count == 0)
            {
                Ujemne = null; // UWAGA WYJATEK
                return Dane;
            }

            // Na tym etapie mamy w Dane wszystkei dodatnie i w Ujemne wszystkie ujeme linijki i trzeba teraz kwoty ujemne odjąć od kwoty dodatnich
            // Najłatwiej to zrobić odmnażając to co dodatnie przez - 1 a kwotę dodatnią zostawiając i dodając to co dodatnie do ujemnego
            RozkazDFLinijka Ujemna = null;
            RozkazDFLinijka Ta = null;
            decimal RMUJ = 0.0M;
            decimal RMDOD = 0.0M;
            for (int i = 0; i < Ujemne.Linijki.Count; i++)
            {
                Ta = Ujemne.Linijki[i];
                Ujemna = null;

                // First it looks for a positive line with the same rate, NumerDF, package flag and
                // name whose quantity cancels Ta's and whose value stays at or above zero with Ta
                // added. The second loop drops the name test.
                for (int j = 0; j < Dane.Linijki.Count; j++)
                {
                    if (Dane.Linijki[j].StawkaVAT == Ta.StawkaVAT && Dane.Linijki[j].NumerDF == Ta.NumerDF && Dane.Linijki[j].CzyOpakowanieZwrotne == Ta.CzyOpakowanieZwrotne && Dane.Linijki[j].NazwaTowaru == Ta.NazwaTowaru && (Dane.Linijki[j].Ilosc + Ta.Ilosc == 0.0M) && (Dane.Linijki[j].CenaBrutto * Dane.Linijki[j].Ilosc + Ta.CenaBrutto * Ta.Ilosc >= 0.0M))
                    {
                        Ujemna = Dane.Linijki[j];
                        break;
                    }
                }

                if (Ujemna == null)
                {
                    for (int j = 0; j < Dane.Linijki.Count; j++)
                    {
                        if (Dane.Linijki[j].StawkaVAT == Ta.StawkaVAT && Dane.Linijki[j].NumerDF == Ta.NumerDF && Dane.Linijki[j].CzyOpakowanieZwrotne == Ta.CzyOpakowanieZwrotne && (Dane.Linijki[j].Ilosc + Ta.Ilosc == 0.0M) && (Dane.Linijki[j].CenaBrutto * Dane.Linijki[j].Ilosc + Ta.CenaBrutto * Ta.Ilosc >= 0.0M))
                        {
                            Ujemna = Dane.Linijki[j];
                            break;
                        }
                    }
                }


                // Matched by quantity: the line's unit price is lowered by Ta's. For 2 × 5.00 and
                // a return of −2 × 3.00, the line becomes 2 × 2.00 = 4.00. With equal prices it
                // reaches 0 and is removed. Ta's price of 0 marks it settled.
                if (Ujemna != null)
                {
                    Ujemna.CenaBrutto = Ujemna.CenaBrutto - Ta.CenaBrutto;
                    // Settling an advance keeps the line's base price and flags it
                    // CzyRozliczenieZaliczki. Otherwise the base price follows the new gross
                    // price, so no discount appears.
                    if (Ta.CzyZaliczka)
                    {
                        Ujemna.CzyRozliczenieZaliczki = true;
                    }
                    else
                    {
                        Ujemna.CenaPodstawowa = Ujemna.CenaBrutto;
                    }
                    Ta.CenaBrutto = 0; // UJEMNA WARTOŚĆ CENY BRUTTO
                    if (Ujemna.CenaBrutto == 0.0M)
                    {
                        Dane.Linijki.Remove(Ujemna); // skoro cena brutto jest 0 to usunąć 
                    }
                }
                else
                {
                    // With no quantity match, Ta becomes −1 × its total. For example, 1 × −8.00
                    // becomes −1 × 8.00 with RMUJ 8.00, and that amount is then taken from
                    // positive lines one by one.
                    RMUJ = -(Ta.CenaBrutto * Ta.Ilosc);
                    Ta.Ilosc = -1;
                    Ta.CenaBrutto = RMUJ;
                    // TU MOŻLIWA JEST KOMPENSATA Z KILKU POZYCJI DODATNICH !!!!
                    do
                    {
                        // Each pass takes the first positive line of the same rate, NumerDF and
                        // package flag, preferring the same name. The loop ends when none is left
                        // or RMUJ is used up.
                        Ujemna = null;
                        for (int j = 0; j < Dane.Linijki.Count; j++)
                        {
                            if (Dane.Linijki[j].StawkaVAT == Ta.StawkaVAT && Dane.Linijki[j].NumerDF == Ta.NumerDF && Dane.Linijki[j].NazwaTowaru == Ta.NazwaTowaru && Dane.Linijki[j].CzyOpakowanieZwrotne == Ta.CzyOpakowanieZwrotne && Dane.Linijki[j].CenaBrutto * Dane.Linijki[j].Ilosc >= 0.0M)
                            {
                                Ujemna = Dane.Linijki[j];
                                break;
                            }
                        }

                        if (Ujemna == null)
                        {
                            for (int j = 0; j < Dane.Linijki.Count; j++)
                            {
                                if (Dane.Linijki[j].StawkaVAT == Ta.StawkaVAT && Dane.Linijki[j].NumerDF == Ta.NumerDF && Dane.Linijki[j].CzyOpakowanieZwrotne == Ta.CzyOpakowanieZwrotne && Dane.Linijki[j].CenaBrutto * Dane.Linijki[j].Ilosc >= 0.0M)
                                {
                                    Ujemna = Dane.Linijki[j];
                                    break;
                                }
                            }
                        }
                        if (Ujemna != null)
                        {
                            // Each matched line is collapsed to quantity 1 at its total value. For
                            // example, 3 × 2.00 (6.00) against RMUJ 8.00 drops to 0 and is
                            // removed, leaving 2.00; a following line of 1 × 10.00 becomes 1 ×
                            // 8.00, and Ta is settled.
                            RMDOD = Ujemna.CenaBrutto * Ujemna.Ilosc;
                            Ujemna.Ilosc = 1;
                            if (RMDOD >= RMUJ)
                            {
                                Ta.CenaBrutto = 0; // UJEMNA WARTOŚĆ CENY BRUTTO ORAZ ILOŚĆ = -1 - lista jest Ujemne
                                Ujemna.CenaBrutto = RMDOD - RMUJ;
                                RMUJ = 0;
                            }
                            else
                            {
                                Ujemna.CenaBrutto = 0;
                                RMUJ = RMUJ - RMDOD;
                                Ta.CenaBrutto = RMUJ;
                            }
                            if (Ujemna.CenaBrutto == 0.0M)
                            {
                                Dane.Linijki.Remove(Ujemna);
                            }
                            else
                            {
                                // For an advance, the base price keeps the total before offsetting
                                // and the line is flagged CzyRozliczenieZaliczki. Otherwise the
                                // base and gross prices become equal.
                                if (!Ta.CzyZaliczka)
                                {
                                    Ujemna.CenaPodstawowa = Ujemna.CenaBrutto;
                                }
                                else
                                {
                                    Ujemna.CenaPodstawowa = RMDOD; // Czyli cena przed rabatem itd.
                                    Ujemna.CzyRozliczenieZaliczki = true;
                                }
                            }
                        }
                    }
                    while (Ujemna != null && RMUJ > 0);
                }
            }

            // Any negative line whose price is still non-zero could not be fully offset. The error
            // is sent and NotSupportedException is thrown for WykonajRozkaz to catch, after Dane
            // has already been changed.
            if (Ujemne.Linijki.Where(X => X.CenaBrutto != 0.0M).Count() > 0)
            {
                Ujemne = null; // UWAGA WYJĄTEK
                KomunikatBledu = "Brak możliwości kompensaty ujemnych pozycji";
                ZapiszDoLogu(KomunikatBledu);
                WyslijKomunikatBledu(KomunikatBledu);
                throw new NotSupportedException("Brak możliwości kompensaty ujemnych pozycji");
            }

            Ujemne = null; // UWAGA WYJĄTEK
            return Dane;
        }

        public virtual bool DrukowanieRachunkuProforma()
        {
            // The base returns true without printing, so pro forma commands succeed on printers
            // that do not override it.
            return true;
        }

        /// <summary>
        /// Sprawdza czy drukarka się załącza
        /// </summary>
        public virtual bool OdczytajStatusSzybko()
        {
            // The base reports a problem on every call. CzyZyje and every status check in
            // WykonajRozkaz use it.
            return false;
        }

        protected virtual bool WydrukujParagonOnline()
        {
            // The base returns false, so a receipt sent down the online path is cancelled.
            return false;
        }

        protected virtual string PodajOpisBledu(int p_iKodBledu)
        {
            // The base has no descriptions, so OdczytajKomunikatBledu shows only the error number.
            return string.Empty;
        }

        /// <summary>
        /// Draws the number as 7 text rows of '#', each digit a 5-column glyph in a 7-column slot.
        /// It passes the rows, with a blank line before and after, to WydrukujDuzyNumerWnetrze and
        /// returns its result.
        /// </summary>
        public bool WydrukujDuzyNumer(int Numer)
        {
            var Linie = new List<string>();

            var NR = Numer.ToString().Trim();
            // Over-long numbers keep their last digits, so 1234567 becomes 234567.
            if (NR.Length > this.MaksymalnaDlugoscDuzegoNumerka)
            {
                NR = NR.Substring(NR.Length - this.MaksymalnaDlugoscDuzegoNumerka);
            }

            if (NR.Length < this.MaksymalnaDlugoscDuzegoNumerka)
            {
                // Left padding of half the missing width centres the digits: (6 − 2) / 2 = 2
                // spaces for 42. An odd gap rounds down, so 123 gets 1 space.
                NR = NR.PadLeft(((MaksymalnaDlugoscDuzegoNumerka - NR.Length) / 2) + NR.Length);
            }

            // 49 columns fit 7 slots of 7, so at most 7 characters can be drawn into this grid.
            var ES = 49;
            var BAJTY = new char[7, ES];
            for (int i = 0; i < 7; i++)
            {
                for (int j = 0; j < ES; j++)
                {
                    BAJTY[i, j] = ' ';
                }
            }

            char Z = '#';
            var j2 = 0;
            var AA = 7;
            for (int i = 0; i < NR.Length; i++)
            {
                // Padding spaces and any other non-digit match no case and leave their slot blank.
                switch (NR[i])
                {
                    case '0':
                        BAJTY[0, (i * AA) + 1] = Z;
                        BAJTY[0, (i * AA) + 2] = Z;
                        BAJTY[0, (i * AA) + 3] = Z;
                        BAJTY[1, (i * AA) + 0] = Z;
                        BAJTY[1, (i * AA) + 4] = Z;
                        BAJTY[2, (i * AA) + 0] = Z;
                        BAJTY[2, (i * AA) + 4] = Z;
                        BAJTY[3, (i * AA) + 0] = Z;
                        BAJTY[3, (i * AA) + 4] = Z;
                        BAJTY[4, (i * AA) + 0] = Z;
                        BAJTY[4, (i * AA) + 4] = Z;
                        BAJTY[5, (i * AA) + 0] = Z;
                        BAJTY[5, (i * AA) + 4] = Z;
                        BAJTY[6, (i * AA) + 1] = Z;
                        BAJTY[6, (i * AA) + 2] = Z;
                        BAJTY[6, (i * AA) + 3] = Z;
                        break;
                    case '1':
                        BAJTY[0, (i * AA) + 2] = Z;
                        BAJTY[1, (i * AA) + 1] = Z;
                        BAJTY[1, (i * AA) + 2] = Z;
                        BAJTY[2, (i * AA) + 2] = Z;
                        BAJTY[3, (i * AA) + 2] = Z;
                        BAJTY[4, (i * AA) + 2] = Z;
                        BAJTY[5, (i * AA) + 2] = Z;
                        BAJTY[6, (i * AA) + 1] = Z;
                        BAJTY[6, (i * AA) + 2] = Z;
                        BAJTY[6, (i * AA) + 3] = Z;
                        break;
                    case '2':
                        BAJTY[0, (i * AA) + 1] = Z;
                        BAJTY[0, (i * AA) + 2] = Z;
                        BAJTY[0, (i * AA) + 3] = Z;
                        BAJTY[1, (i * AA) + 0] = Z;
                        BAJTY[1, (i * AA) + 4] = Z;
                        BAJTY[2, (i * AA) + 4] = Z;
                        BAJTY[3, (i * AA) + 3] = Z;
                        BAJTY[4, (i * AA) + 2] = Z;
                        BAJTY[5, (i * AA) + 1] = Z;
                        BAJTY[6, (i * AA) + 0] = Z;
                        BAJTY[6, (i * AA) + 1] = Z;
                        BAJTY[6, (i * AA) + 2] = Z;
                        BAJTY[6, (i * AA) + 3] = Z;
                        BAJTY[6, (i * AA) + 4] = Z;
                        break;
                    case '3':
                        BAJTY[0, (i * AA) + 1] = Z;
                        BAJTY[0, (i * AA) + 2] = Z;
                        BAJTY[0, (i * AA) + 3] = Z;
                        BAJTY[1, (i * AA) + 0] = Z;
                        BAJTY[1, (i * AA) + 4] = Z;
                        BAJTY[2, (i * AA) + 4] = Z;
                        BAJTY[3, (i * AA) + 2] = Z;
                        BAJTY[3, (i * AA) + 3] = Z;
                        BAJTY[4, (i * AA) + 4] = Z;
                        BAJTY[5, (i * AA) + 0] = Z;
                        BAJTY[5, (i * AA) + 4] = Z;
                        BAJTY[6, (i * AA) + 1] = Z;
                        BAJTY[6, (i * AA) + 2] = Z;
                        BAJTY[6, (i * AA) + 3] = Z;
                        break;
                    case '4':
                        BAJTY[0, (i * AA) + 2] = Z;
                        BAJTY[0, (i * AA) + 3] = Z;
                        BAJTY[1, (i * AA) + 1] = Z;
                        BAJTY[1, (i * AA) + 3] = Z;
                        BAJTY[2, (i * AA) + 0] = Z;
                        BAJTY[2, (i * AA) + 3] = Z;
                        BAJTY[3, (i * AA) + 0] = Z;
                        BAJTY[3, (i * AA) + 3] = Z;
                        BAJTY[4, (i * AA) + 0] = Z;
                        BAJTY[4, (i * AA) + 1] = Z;
                        BAJTY[4, (i * AA) + 2] = Z;
                        BAJTY[4, (i * AA) + 3] = Z;
                        BAJTY[4, (i * AA) + 4] = Z;
                        BAJTY[5, (i * AA) + 3] = Z;
                        BAJTY[6, (i * AA) + 3] = Z;
                        break;
                    case '5':
                        BAJTY[0, (i * AA) + 0] = Z;
                        BAJTY[0, (i * AA) + 1] = Z;
                        BAJTY[0, (i * AA) + 2] = Z;
                        BAJTY[0, (i * AA) + 3] = Z;
                        BAJTY[0, (i * AA) + 4] = Z;
                        BAJTY[1, (i * AA) + 0] = Z;
                        BAJTY[2, (i * AA) + 0] = Z;
                        BAJTY[2, (i * AA) + 1] = Z;
                        BAJTY[2, (i * AA) + 2] = Z;
                        BAJTY[2, (i * AA) + 3] = Z;
                        BAJTY[3, (i * AA) + 4] = Z;
                        BAJTY[4, (i * AA) + 4] = Z;
                        BAJTY[5, (i * AA) + 0] = Z;
                        BAJTY[5, (i * AA) + 4] = Z;
                        BAJTY[6, (i * AA) + 1] = Z;
                        BAJTY[6, (i * AA) + 2] = Z;
                        BAJTY[6, (i * AA) + 3] = Z;
                        break;
                    case '6':
                        BAJTY[0, (i * AA) + 1] = Z;
                        BAJTY[0, (i * AA) + 2] = Z;
                        BAJTY[0, (i * AA) + 3] = Z;
                        BAJTY[1, (i * AA) + 0] = Z;
                        BAJTY[2, (i * AA) + 0] = Z;
                        BAJTY[3, (i * AA) + 0] = Z;
                        BAJTY[3, (i * AA) + 1] = Z;
                        BAJTY[3, (i * AA) + 2] = Z;
                        BAJTY[3, (i * AA) + 3] = Z;
                        BAJTY[4, (i * AA) + 0] = Z;
                        BAJTY[4, (i * AA) + 4] = Z;
                        BAJTY[5, (i * AA) + 0] = Z;
                        BAJTY[5, (i * AA) + 4] = Z;
                        BAJTY[6, (i * AA) + 1] = Z;
                        BAJTY[6, (i * AA) + 2] = Z;
                        BAJTY[6, (i * AA) + 3] = Z;
                        break;
                    case '7':
                        BAJTY[0, (i * AA) + 0] = Z;
                        BAJTY[0, (i * AA) + 1] = Z;
                        BAJTY[0, (i * AA) + 2] = Z;
                        BAJTY[0, (i * AA) + 3] = Z;
                        BAJTY[0, (i * AA) + 4] = Z;
                        BAJTY[1, (i * AA) + 4] = Z;
                        BAJTY[2, (i * AA) + 3] = Z;
                        BAJTY[3, (i * AA) + 2] = Z;
                        BAJTY[4, (i * AA) + 1] = Z;
                        BAJTY[5, (i * AA) + 0] = Z;
                        BAJTY[6, (i * AA) + 0] = Z;
                        break;
                    case '8':
                        BAJTY[0, (i * AA) + 1] = Z;
                        BAJTY[0, (i * AA) + 2] = Z;
                        BAJTY[0, (i * AA) + 3] = Z;
                        BAJTY[1, (i * AA) + 0] = Z;
                        BAJTY[1, (i * AA) + 4] = Z;
                        BAJTY[2, (i * AA) + 0] = Z;
                        BAJTY[2, (i * AA) + 4] = Z;
                        BAJTY[3, (i * AA) + 1] = Z;
                        BAJTY[3, (i * AA) + 2] = Z;
                        BAJTY[3, (i * AA) + 3] = Z;
                        BAJTY[4, (i * AA) + 0] = Z;
                        BAJTY[4, (i * AA) + 4] = Z;
                        BAJTY[5, (i * AA) + 0] = Z;
                        BAJTY[5, (i * AA) + 4] = Z;
                        BAJTY[6, (i * AA) + 1] = Z;
                        BAJTY[6, (i * AA) + 2] = Z;
                        BAJTY[6, (i * AA) + 3] = Z;
                        break;
                    case '9':
                        BAJTY[0, (i * AA) + 1] = Z;
                        BAJTY[0, (i * AA) + 2] = Z;
                        BAJTY[0, (i * AA) + 3] = Z;
                        BAJTY[1, (i * AA) + 0] = Z;
                        BAJTY[1, (i * AA) + 4] = Z;
                        BAJTY[2, (i * AA) + 0] = Z;
                        BAJTY[2, (i * AA) + 4] = Z;
                        BAJTY[3, (i * AA) + 1] = Z;
                        BAJTY[3, (i * AA) + 2] = Z;
                        BAJTY[3, (i * AA) + 3] = Z;
                        BAJTY[3, (i * AA) + 4] = Z;
                        BAJTY[4, (i * AA) + 4] = Z;
                        BAJTY[5, (i * AA) + 3] = Z;
                        BAJTY[6, (i * AA) + 1] = Z;
                        break;
                }
            }

            var RM = string.Empty;
            Linie.Add(string.Empty);

            for (int i = 0; i < 7; i++)
            {
                RM = string.Empty;
                for (j2 = 0; j2 < ES; j2++)
                {
                    // Only the columns of the used slots are copied, minus the final gap column,
                    // so 2 digits give 13 columns.
                    if (j2 < NR.Length * AA - 1)
                    {
                        RM = RM + BAJTY[i, j2];
                    }
                }

                j2 = RM.Length;
                // Trailing spaces after the last '#' are cut, so the rows end unevenly on the
                // right.
                while (RM[j2 - 1] != Z && j2 > 0)
                {
                    j2 = j2 - 1;
                }

                RM = RM.Substring(0, j2);
                Linie.Add(RM);
            }

            Linie.Add(string.Empty);
            return WydrukujDuzyNumerWnetrze(Linie, NR);
        }
        /// <summary>
        /// The base returns true without printing. A subclass receives the drawn lines and the
        /// padded number text.
        /// </summary>
        protected virtual bool WydrukujDuzyNumerWnetrze(List<string> X, string NR)
        {
            return true;
        }

        /// <summary>
        /// Queues a non-fiscal printout. It splits the text on CRLF or LF, adds each line with
        /// quantity 1 to a new Zamowienie command, and returns the result of
        /// FiscalPrinterLoop.Instance.WrzucRozkaz. An empty string still yields one empty line.
        /// </summary>
        public static bool DrukujNaFiskalnej(string p_strTresc)
        {
            // Obsługa kuponów niefiskalnych jakby tak ktoś chciał

            var X = new RozkazDF(EnumRodzajOperacji.Zamowienie); // Niefiskalny
            var Linie = p_strTresc.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);
            if (Linie.Length == 0)
            {
                return true;
            }

            for (int i = 0; i < Linie.Length; i++)
            {
                X.Linijki.Add(new RozkazDFLinijka(Linie[i], 1));
            }

            return FiscalPrinterLoop.Instance.WrzucRozkaz(X);
        }
    }
}

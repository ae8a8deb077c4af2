/*
 * Runs a worker loop that drives up to two fiscal printers, taking queued print commands from
 * MagazynKolejkiRozkazow.Singleton and executing them one at a time. Start stores the printer
 * types and connection strings and launches a foreground thread running DrukowanieParagonow. That
 * method builds the DF objects, opens their connections, then repeatedly picks one queued command,
 * routes it (or its split parts) to printer 1 and/or printer 2, and removes, updates or logs the
 * queued entry depending on the result. WrzucRozkaz is the producer side: it drops duplicates,
 * splits over-long receipts, stores them in the queue and can block until they are printed. Stop
 * sets m_bStop and waits for the loop flags to clear. Calls into Drukarka1 are serialised on
 * drukarka1Lock, and calls into Drukarka2 on a lock of the object itself.
 */
using CommonDeviceCommunication.Enums;
using Narzedzia;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;

namespace CommonDeviceCommunication.DrukarkaFiskalna
{
    /// <summary>
    /// Printing state is shared between the worker thread (DrukowanieParagonow) and callers of
    /// WrzucRozkaz, CzyDrukarkiZyja and Stop. Those callers reach the printers only through the
    /// locks, or through the persistent queue.
    /// </summary>
    public class FiscalPrinterLoop : DeviceCommunicationLoopBase
    {

        /// <summary>
        /// Static slot for a shared instance; this class only exposes it and never assigns it
        /// itself.
        /// </summary>
        public static FiscalPrinterLoop Instance { get; set; }
        /// <summary>
        /// Upper bound on lines per stored receipt, used by WrzucRozkaz to split. The loop
        /// overwrites the default at startup with the smaller of the two printers' limits, so it
        /// only reflects the hardware after DrukowanieParagonow has begun.
        /// </summary>
        public int MaksymalnaDlugoscParagonu = 9999;

        /// <summary>
        /// Guards every call into Drukarka1 made from the loop and from CzyDrukarkiZyja, so a
        /// liveness check never interleaves with a command being sent.
        /// </summary>
        object drukarka1Lock=new object();

        /// <summary>
        /// Carries the message raised by OnFiscalBillPrintError when the queue cannot be read.
        /// </summary>
        public class OnFiscalBillPrintErrorEventArgs : EventArgs
        {
            public OnFiscalBillPrintErrorEventArgs(string message)
            {
                Message = message;
            }

            public string Message { get; }
        }

        public event EventHandler<int> OnWydrukujPodsumowanieParagonuExecuted;
        public event EventHandler<bool> OnFiscalDocumentCopyPrinted;
        /// <summary>
        /// Passed into every DF constructor, so copy-printed notifications from either printer
        /// surface through OnFiscalDocumentCopyPrinted.
        /// </summary>
        private void ZglosWydrukKopiiDokumentu(object sender, bool e) => OnFiscalDocumentCopyPrinted?.Invoke(sender, e);
        public event EventHandler OnKomunikatOdDrukarki1;
        public event EventHandler OnKomunikatOdDrukarki2;
        /// <summary>
        /// Raised with false when a printer fails a liveness check or a serial port on printer 1
        /// never opens, and with true when all configured printers respond. CzyDrukarkiZyja raises
        /// it on every call, so handlers fire repeatedly, not just on changes.
        /// </summary>
        public event EventHandler<bool> OnFiscalPrinterStatusChanged;

        /// <summary>
        /// Reports which command finished and whether it succeeded. For split receipts the RozkazDF
        /// is the per-printer part built in the loop, not the entry stored in the queue.
        /// </summary>
        public class OnCommandCompletionEventArgs
        {
            public OnCommandCompletionEventArgs( RozkazDF rozkazDF,bool isSuccess)
            {
                RozkazDF = rozkazDF;
                IsSuccess = isSuccess;
            }

            public bool IsSuccess { get; set; }

            public RozkazDF RozkazDF { get; set; }
        }

        public event EventHandler<OnCommandCompletionEventArgs> OnCommandCompletion;
        public event EventHandler<OnFiscalBillPrintErrorEventArgs> OnFiscalBillPrintError;

        #region Public

        public SortedList<string, byte> SprawdzaneJuzTowary = new SortedList<string, byte>();

        public SortedList<string, string> SprawdzoneTowaryOrazIchNazwy = new SortedList<string, string>();

        /// <summary>
        /// Exempt VAT rate number handed to UstawKomunikacje. It keeps the default of 5 unless
        /// WczytajStawkiVAT finds a rate flagged as exempt.
        /// </summary>
        byte m_byNumerZwolnionejStawkiVAT = 5;
        public DF Drukarka1;
        public DF Drukarka2;

        /// <summary>
        /// Only records settings and starts the thread; all printer creation and connection work
        /// happens later on that thread. Changing the types or connections after this call has no
        /// effect once the loop has read them.
        /// </summary>
        public bool Start(int pDrukarka1, int pDrukarka2, string pPolaczenie1, string pPolaczenie2)
        {
            m_iTypDrukarki1 = pDrukarka1;
            m_iTypDrukarki2 = pDrukarka2;
            m_strKomunikacjaDrukarka1 = pPolaczenie1;
            m_strKomunikacjaDrukarka2 = pPolaczenie2;
            // Cleared before the thread exists so a previous Stop does not make the new loop exit
            // at once.
            m_bStop = false;
            try
            {
                m_WatekDrukowaniaParagonowGlowny = new System.Threading.Thread(
                           () =>
                           {
                               try
                               {
                                   DrukowanieParagonow();
                               }
                               catch (Exception ex)
                               {
                                   // Any exception escaping DrukowanieParagonow is reported here
                                   // and ends the thread. The loop does not restart by itself.
                                   this.ZglosException(ex);
                               }

                           }
                    )
                {

                    Name = "GlownaPetla_DrukowanieParagonow",
                    IsBackground = false,
                    Priority = ThreadPriority.Normal
                };
                m_WatekDrukowaniaParagonowGlowny.Start();
            }
            catch (Exception ex)
            {
                ZglosException(ex);
                return false;
            }
            // Set only after Thread.Start succeeded; a failure to create or start the thread
            // returns false with this flag untouched.
            m_bWystartowala = true;
            // Returns after a 250 ms pause, but the printers may still be connecting, since that
            // happens on the worker thread.
            Thread.Sleep(250);

            return true;
        }

        #endregion

        #region Private
        string m_strKomunikacjaDrukarka1 = string.Empty;
        string m_strKomunikacjaDrukarka2 = string.Empty;
        string m_strNumerZapisuDoLogu = string.Empty;
        string m_strKomunikatBledu = string.Empty;
        string m_iPlikLogu = string.Empty;
        /// <summary>
        /// True while the main polling loop runs; Stop waits for it to become false.
        /// </summary>
        bool m_bCzyPracujeDF;
        /// <summary>
        /// True during printer setup, before the polling loop starts; Stop also waits on it.
        /// </summary>
        bool m_bCzyDFStartuje;
        /// <summary>
        /// Set to true for the duration of executing one picked command.
        /// </summary>
        bool m_bTrwaObslugaRozkazu;
        int m_iTypDrukarki1 = 0;
        int m_iTypDrukarki2 = 0;
        int m_iNumerOperacji = 1;
        /// <summary>
        /// Counts every message event raised by either printer; the handlers at the end of the file
        /// increment it.
        /// </summary>
        int m_iIloscBledow;
        /// <summary>
        /// Text sent to the printer display at startup. It is replaced by the advertising texts
        /// when the first one is non-empty, and suppressed when it contains NOTEXT in any case.
        /// </summary>
        string m_strKomunikatPowitalny="ZALTAREN v.1.0";
        Thread m_WatekDrukowaniaParagonowGlowny;
        /// <summary>
        /// Rate descriptions from the last successful WczytajStawkiVAT. The loop hands this list to
        /// each printer at startup, and WczytajStawkiVAT replaces it with a new list instance
        /// rather than editing it.
        /// </summary>
        public List< OpisStawkiVAT> ListaPobranychStawekVAT =new List<OpisStawkiVAT>();

        /// <summary>
        /// Rate letter to percentage map used by WartoscStawki; only the first row for each letter
        /// is kept.
        /// </summary>
        public SortedList<string, decimal> WartosciStawekVAT = new SortedList<string, decimal>();
        /// <summary>
        /// Setting this after the worker thread has chosen the printer class does not change the
        /// printer in use.
        /// </summary>
        public int _TypDrukarki1
        {
            get { return m_iTypDrukarki1; }
            set
            {
                m_iTypDrukarki1 = value;

            }
        }
        public string _strKomunikacjaDrukarka1
        {
            get { return m_strKomunikacjaDrukarka1; }
            set
            {
                m_strKomunikacjaDrukarka1 = value;

            }
        }
        /// <summary>
        /// Pobiera wartość stawki VAT po jej literze
        /// </summary>
        /// <param name="LiteraStawki">Znak identyfikujący stawkę</param>
        /// <returns>0 jeśli nie odnaleziono danej stawki</returns>
        public decimal WartoscStawki(string LiteraStawki)
        {
            decimal Wartosc = 0;
            if (!WartosciStawekVAT.TryGetValue(LiteraStawki, out Wartosc))
            {
                return 0;
            }
            return Wartosc;
        }
        /// <summary>
        /// Loads rates from data rows, typically before Start, so the loop can pass them to the
        /// printers. The list is reset even when the input is null or empty, but the letter map is
        /// left as it was in those cases. It returns true whenever at least one row was given.
        /// </summary>
        public bool WczytajStawkiVAT(DataRow[] stawki)
        {
            ListaPobranychStawekVAT = new List<OpisStawkiVAT>();
            if (stawki == null)
            {
                return false;
            }
            if (stawki.Length <= 0)
            {
                return false;
            }
            WartosciStawekVAT.Clear();
            OpisStawkiVAT Na = null;
            string Identyfikator = string.Empty;
            foreach (DataRow x in stawki)
            {
                // Each row is parsed by OpisStawkiVAT. Duplicate letters all enter the list, but
                // only the first one reaches WartosciStawekVAT.
                Na = new OpisStawkiVAT(x);
                Identyfikator = Na.Litera.ToString() + "";
                if (!WartosciStawekVAT.Keys.Contains(Identyfikator))
                {
                    WartosciStawekVAT.Add(Identyfikator, Na.VAT_Procent);
                }

                ListaPobranychStawekVAT.Add(Na);
            }
            if (ListaPobranychStawekVAT != null)
            {
                if (ListaPobranychStawekVAT.Count > 0)
                {
                    // The first rate flagged as exempt wins. If none is flagged,
                    // m_byNumerZwolnionejStawkiVAT keeps its earlier value.
                    foreach (OpisStawkiVAT X in ListaPobranychStawekVAT)
                    {
                        if (X.VAT_CzyZwolniona)
                        {
                            m_byNumerZwolnionejStawkiVAT = X.VAT_Nr;
                            break;
                        }
                    }
                }
                else
                {
                    ZglosBlad("Brak aktualnych stawek VAT");
                }
            }
            else
            {
                ZglosBlad("Brak aktualnych stawek VAT");
            }
            return true;
        }

        /// <summary>
        /// Writes a one-line log of a command's identifiers and outcome and always returns true.
        /// The DSLID list is de-duplicated in first-seen order across all lines' links, with each
        /// entry followed by "|". For example, links with DSLID 7, 9 and 7 give two entries.
        /// </summary>
        public bool ZapiszStatusWydrukuParagonu(RozkazDF R, bool Wynik)
        {

            List<Int64> ListaDSLID = new List<Int64>();
            string ListaDSL = string.Empty;
            foreach (RozkazDFLinijka X in R.Linijki)
            {
                foreach (RozkazDFPowiazanie P in X.Powiazania)
                {
                    if (!ListaDSLID.Contains(P.DSLID))
                    {
                        ListaDSLID.Add(P.DSLID);
                        ListaDSL += $"{SqlKonw.Lon(P.DSLID)}|";
                    }
                }
            }
            ZapiszDoLogu(string.Format(" PFNID: {0}  DFNID: {1} DSRID: {2} FVNID: {3} NumerParagonu: {4} KodKontrolny: {5}, Wynik: {6} DSLe: {7} DSNID: {8} OPRID: {9}", R.PFNID, R.DFNID, R.DSRID, R.FVNID, R.NumerParagonu, R.KodKontrolny, Wynik, ListaDSL, R.DSNID, R.OPRID));
            return true;
        }

        public bool ZapiszWykonanieRozkazu(RozkazDF R, bool Wynik)
        {
            // The && short-circuits: if removing the command from the queue fails, no status line
            // is logged and false is returned.
            return MagazynKolejkiRozkazow.Singleton.Usun(R) && ZapiszStatusWydrukuParagonu(R, Wynik);
        }

        /// <summary>
        /// Worker body started by Start. It creates and connects the printers, then loops until
        /// m_bStop, each pass handling at most one queued command. Setup happens once; a printer
        /// that fails here is not recreated later.
        /// </summary>
        public void DrukowanieParagonow()
        {

            ZapiszDoLogu("obsługi drukarek fiskalnych " + (Parametry.CzySzybkiWydrukParagonow ? "Szybki wydruk paragonów" : "Standardowy wydruk paragonów"));
            
            if (Parametry.TekstReklamowy1.Length > 0)
            {
                // Both advertising lines are converted from WindowsPL to ASCII and joined with LF,
                // so the display receives them as two lines.
                m_strKomunikatPowitalny = Kodowanie.ZmienKodowanieCiaguZnakow(Parametry.TekstReklamowy1, EnumKodowanieZnakow.WindowsPL, EnumKodowanieZnakow.ASCII) + DaneStale.LF.ToString() + Kodowanie.ZmienKodowanieCiaguZnakow(Parametry.TekstReklamowy2, EnumKodowanieZnakow.WindowsPL, EnumKodowanieZnakow.ASCII);
            }
            SortedList<int, RozkazDF> DrukarkaParagon = new SortedList<int, RozkazDF>();
            List<RozkazDF> ListaDoWykonania = new List<RozkazDF>();
            List<RozkazDF> ListaDrukarkaDwa = new List<RozkazDF>();
            List<RozkazDF> ListaDrukarkaJeden = new List<RozkazDF>();

            RozkazDF R9 = new RozkazDF(EnumRodzajOperacji.Brak);
            RozkazDF R10 = new RozkazDF(EnumRodzajOperacji.Brak);
            int IloscProbDF = 0;
            string Identyfikator = "";
            // Reset again here so the loop runs even if m_bStop was set between Start and this
            // point.
            m_bStop = false;
            // None leaves Drukarka1 null. Any value not listed falls into the default branch and
            // gets the DFElzabSTX implementation.
            switch ((FiscalPrinterType)m_iTypDrukarki1)
            {
                case FiscalPrinterType.None:
                    ZapiszDoLogu("Brak pierwszej drukarki fiskalnej");
                    break;

                case FiscalPrinterType.ElzabSTX:
                case FiscalPrinterType.ElzabSTXRS:
                default:
                    Drukarka1 = new DFElzabSTX(ZglosWydrukKopiiDokumentu);
                    ZapiszDoLogu(Drukarka1.NazwaDrukarki());
                    break;

                case FiscalPrinterType.POSNETProtocol:
                    Drukarka1 = new DFPOSNETONLINEEthernet(ZglosWydrukKopiiDokumentu);
                    ZapiszDoLogu(Drukarka1.NazwaDrukarki());
                    break;

                case FiscalPrinterType.POSNETProtocolRS:
                    Drukarka1 = new DFPOSNETONLINE(ZglosWydrukKopiiDokumentu);
                    ZapiszDoLogu(Drukarka1.NazwaDrukarki());
                    break;

                case FiscalPrinterType.NovitusXML:
                case FiscalPrinterType.NovitusXMLRS:
                    Drukarka1 = new DFNOVITUSONLINEXML(ZglosWydrukKopiiDokumentu);
                    ZapiszDoLogu(Drukarka1.NazwaDrukarki());
                    break;
            }


            // Same mapping for printer 2, except that POSNETProtocolRS is grouped with the default
            // here and gets DFElzabSTX.
            switch ((FiscalPrinterType)m_iTypDrukarki2)
            {
                case FiscalPrinterType.None:
                    ZapiszDoLogu("Brak drugiej drukarki fiskalnej");
                    break;

                case FiscalPrinterType.ElzabSTX:
                case FiscalPrinterType.ElzabSTXRS:
                case FiscalPrinterType.POSNETProtocolRS:
                default:
                    Drukarka2 = new DFElzabSTX(ZglosWydrukKopiiDokumentu);
                    ZapiszDoLogu(Drukarka2.NazwaDrukarki());
                    break;

                case FiscalPrinterType.POSNETProtocol:
                    Drukarka2 = new DFPOSNETONLINEEthernet(ZglosWydrukKopiiDokumentu);
                    ZapiszDoLogu(Drukarka2.NazwaDrukarki());
                    break;

                case FiscalPrinterType.NovitusXML:
                case FiscalPrinterType.NovitusXMLRS:
                    Drukarka2 = new DFNOVITUSONLINEXML(ZglosWydrukKopiiDokumentu);
                    ZapiszDoLogu(Drukarka2.NazwaDrukarki());
                    break;
            }
            // With no printers the method returns before m_bCzyPracujeDF is set, so a later Stop
            // does not wait.
            if (Drukarka1 == null && Drukarka2==null)
            {
                ZapiszDoLogu("Brak drukarek fiskalnych");
                return;
            }
            if (Drukarka1 != null)
            {
                lock (drukarka1Lock)
                {
                    // The effective receipt limit is the minimum over the configured printers. For
                    // example, limits of 100 and 60 give 60, which WrzucRozkaz then uses to split.
                    MaksymalnaDlugoscParagonu = Drukarka1.MaksymalnaDlugoscParagonu;
                    Drukarka1.DFTID = m_iTypDrukarki1;
                    // Rates and the list of valid rates are set before each printer's Start, so
                    // they must already be loaded by WczytajStawkiVAT at this point.
                    Drukarka1.StawkiVAT = ListaPobranychStawekVAT;
                    Drukarka1.UstawListePrawidlowychStawek();
                    Drukarka1.Start();
                }
            }
            if (Drukarka2 != null)
            {
                lock(Drukarka2)
                {
                if (MaksymalnaDlugoscParagonu > Drukarka2.MaksymalnaDlugoscParagonu)
                {
                    MaksymalnaDlugoscParagonu = Drukarka2.MaksymalnaDlugoscParagonu;
                }              
                Drukarka2.DFTID = m_iTypDrukarki2;

                Drukarka2.StawkiVAT = ListaPobranychStawekVAT;
                Drukarka2.UstawListePrawidlowychStawek();
                Drukarka2.Start();
                }
            }
            // Marks the setup phase so Stop waits for it instead of returning while ports are
            // still being opened.
            m_bCzyDFStartuje = true;
            int TimeOutComm1 = 0;
            ZapiszDoLogu("Serwis wystartował");
            // Normalised so the Length test below cannot throw on a null connection string.
            if (m_strKomunikacjaDrukarka1 == null)
                m_strKomunikacjaDrukarka1 = string.Empty;
            if (Drukarka1 != null)
            {
                // An empty connection string skips all setup for printer 1, including event
                // subscription and the welcome text. The printer object still exists and is still
                // polled by CzyDrukarkiZyja.
                if (m_strKomunikacjaDrukarka1.Length > 0)
                {
                    lock (drukarka1Lock)
                    {
                        ZapiszDoLogu("Start ustawianie komunikacji drukarka numer 1");
                        Drukarka1.WyslanieKomunikatu += Drukarka1_WyslanieKomunikatu;
                        ZapiszDoLogu("Ustawiono zdarzenie wysyłania komunikatów");
                        try
                        {
                            // Exceptions are only logged; a failed connection is detected
                            // afterwards through PortRS, or later through the liveness checks.
                            Drukarka1.UstawKomunikacje(m_strKomunikacjaDrukarka1, m_byNumerZwolnionejStawkiVAT);
                            Drukarka1.UstawienieStartowe();
                        }
                        catch (Exception ex)
                        {
                            ZapiszDoLogu("ustawienie komunikacji " + ex.Message);
                        }
                        ZapiszDoLogu("Ustawienie komunikacji zakończone");
                        // Only the three non-serial types skip this block. RS variants and any
                        // other value are treated as serial: setup is retried up to 10 times, 1.5
                        // s apart (about 15 s in total), until PortRS is non-null.
                        if ((FiscalPrinterType)m_iTypDrukarki1 != FiscalPrinterType.ElzabSTX && (FiscalPrinterType)m_iTypDrukarki1 != FiscalPrinterType.POSNETProtocol && (FiscalPrinterType)m_iTypDrukarki1 != FiscalPrinterType.NovitusXML)
                        {
                            TimeOutComm1 = 10;
                            while (Drukarka1.PortRS == null && TimeOutComm1 > 0)
                            {
                                TimeOutComm1--;
                                try
                                {
                                    Drukarka1.UstawKomunikacje(m_strKomunikacjaDrukarka1, m_byNumerZwolnionejStawkiVAT);
                                    Drukarka1.UstawienieStartowe();
                                }
                                catch (Exception ex)
                                {
                                    ZapiszDoLogu("ustawienie komunikacji " + ex.Message);
                                }
                                if (Drukarka1.PortRS == null)
                                {
                                    Thread.Sleep(1500);
                                }
                            }
                            ZapiszDoLogu("Pętla sprawdzania czy PORT nie jest null zakończona");
                            // A port that never opens reports the printer as down and sets
                            // m_bStop. Setup of printer 2 still runs, but the polling loop is then
                            // skipped entirely.
                            if (Drukarka1.PortRS == null)
                            {
                                OnFiscalPrinterStatusChanged?.Invoke(this, false);
                                m_bStop = true;
                            }
                        }
                        else
                        {
                            ZapiszDoLogu("Drukarka nie korzysta z połączenia RS232");
                        }

                        #region Złapanie informacji

                        try
                        {
                            // If this throws, Identyfikator keeps its earlier value, which is what
                            // gets logged on the next line.
                            Identyfikator = Drukarka1.OdczytajInformacje();
                        }
                        catch (Exception ex)
                        {
                            ZapiszDoLogu("Odczytanie informacji " + ex.Message);
                        }
                        ZapiszDoLogu("Odczytanie informacji zakończone " + Identyfikator);

                        // The NOTEXT test is case-insensitive because the text is upper-cased
                        // first.
                        if (m_strKomunikatPowitalny.ToUpper().Contains("NOTEXT"))
                        {
                        }
                        else
                        {
                               try
                                {
                                    Drukarka1.WyslanieDoWyswietlacza(m_strKomunikatPowitalny);


                                }
                                catch (Exception ex)
                                {
                                    ZapiszDoLogu("Wysłanie do logu " + ex.Message);
                                }

                        }

                        #endregion
                    }
                    ZapiszDoLogu("Wysyłanie do wyświetlacza zakończone");
                }
            }
            ZapiszDoLogu("Badanie pierwszej drukarki zakończone" + (m_bStop ? "STOP" : ""));
            // Printer 2 repeats the printer 1 sequence under a lock on the Drukarka2 object
            // itself.
            if (Drukarka2 != null)
            {
                if (m_strKomunikacjaDrukarka2.Length > 0)
                {
                    lock (Drukarka2)
                    {
                        Drukarka2.WyslanieKomunikatu += Drukarka2_WyslanieKomunikatu;
                        try
                        {
                            Drukarka2.UstawKomunikacje(m_strKomunikacjaDrukarka2, m_byNumerZwolnionejStawkiVAT);
                            Drukarka2.UstawienieStartowe();

                        }
                        catch (Exception ex)
                        {
                            ZapiszDoLogu("ustawienie komunikacji " + ex.Message);
                        }
                        ZapiszDoLogu("ustawienie komunikacji zakończone");
                        if ((FiscalPrinterType)m_iTypDrukarki2 != FiscalPrinterType.ElzabSTX && (FiscalPrinterType)m_iTypDrukarki2 != FiscalPrinterType.POSNETProtocol && (FiscalPrinterType)m_iTypDrukarki2 != FiscalPrinterType.NovitusXML)
                        {
                            TimeOutComm1 = 10;
                            while (Drukarka2.PortRS == null && TimeOutComm1 > 0)
                            {
                                TimeOutComm1--;
                                try
                                {
                                    Drukarka2.UstawKomunikacje(m_strKomunikacjaDrukarka2, m_byNumerZwolnionejStawkiVAT);
                                    Drukarka2.UstawienieStartowe();

                                }
                                catch (Exception ex)
                                {
                                    ZapiszDoLogu("Ustawienie komunikacji ponownie " + ex.Message);
                                }
                                if (Drukarka2.PortRS == null)
                                {
                                    Thread.Sleep(1500);
                                }
                            }
                            ZapiszDoLogu("Koniec badania czy port nie jest nullem");
                            // A serial port that stays closed on printer 2 also stops the loop,
                            // but unlike printer 1 it raises no status event.
                            if (Drukarka2.PortRS == null)
                            {
                                m_bStop = true;
                            }
                        }
                        #region Złapanie informacji

                        try
                        {
                            Identyfikator = Drukarka2.OdczytajInformacje();


                        }
                        catch (Exception ex)
                        {
                            ZapiszDoLogu("Odczytanie informacji " + ex.Message);
                        }

                        ZapiszDoLogu("Odczytano informacje " + Identyfikator);
                        if (m_strKomunikatPowitalny.ToUpper().Contains("NOTEXT"))
                        {
                        }
                        else
                        {
                            try
                            {
                                Drukarka2.WyslanieDoWyswietlacza(m_strKomunikatPowitalny);
                            }
                            catch (Exception ex)
                            {
                                ZapiszDoLogu("Wysłanie do wyświetlacza " + ex.Message);
                            }
                        }
                        #endregion


                    }
                }
            }
            ZapiszDoLogu("Badanie drugiej drukarki drukarki zakończone" + (m_bStop ? "STOP" : ""));
            // Setup is finished; from here Stop waits on m_bCzyPracujeDF instead.
            m_bCzyDFStartuje = false;
            m_bCzyPracujeDF = true;
            // Starting at MinValue makes the first communication failure log immediately. Later
            // failures are logged at most once every 3 minutes.
            DateTime dtOstatniBladKomunikacjiZDFCzasowo = DateTime.MinValue;
            int KluczParagonu = 0;
            RozkazDF R5 = null;
            List<RozkazDF> ListaWNA = null;
            // bCzyZyje remembers whether printers were seen dead, bOstatnioZyla caches the last
            // liveness result, and bOstatnioNiezyla marks the first pass after recovery so the
            // chosen command's retry count is reset.
            bool bCzyZyje = true;
            bool bOstatnioZyla = false;
            bool bOstatnioNiezyla = false;
            while (!m_bStop)
            {
                bOstatnioNiezyla = false;
                // While printers are known to be down, the queue is not read at all; liveness is
                // polled every 2 s instead.
                if (!bOstatnioZyla)
                {
                    bOstatnioZyla = CzyDrukarkiZyja;
                    if (!bOstatnioZyla)
                    {
                        Thread.Sleep(2000);
                        bCzyZyje = bOstatnioZyla;
                        if (DateTime.Now.Subtract(dtOstatniBladKomunikacjiZDFCzasowo).TotalMinutes > 3)
                        {
                            ZapiszDoLogu("Błąd drukarek fiskalnych");

                            dtOstatniBladKomunikacjiZDFCzasowo = DateTime.Now;
                        }
                        continue;
                    }
                }
                ListaDoWykonania = null;
                KluczParagonu = 0;
                // On a read error the error event is raised with the string "FiscalBillPrint" as
                // sender, and the returned list is still processed.
                ListaWNA = MagazynKolejkiRozkazow.Singleton.ListaRozkazow(out var CzyBladPobrania);
                if (CzyBladPobrania)
                {
                    OnFiscalBillPrintError?.Invoke("FiscalBillPrint",
                        new OnFiscalBillPrintErrorEventArgs("Bląd pod czas wykonania rozkazu : " +
                                                            MagazynKolejkiRozkazow.Singleton.OstatniBlad));
                    ZapiszDoLogu("Błąd pobrania rozkazów -> "+  MagazynKolejkiRozkazow.Singleton.OstatniBlad);
                }
                if (ListaWNA.Count > 0)
                {
                    // Only when more than 30 commands are waiting, every drawer-open command
                    // except the first is deleted from the store and from the local list. For
                    // example, 40 queued commands including 3 drawer-opens leave 38.
                    if (ListaWNA.Count > 30)
                    {

                        //Dajemy tylko jedno polecenie otwarcia szuflady .
                        RozkazDF Polecenie = ListaWNA.Where(X => X.Rozkaz == EnumRodzajOperacji.OtwarcieSzuflady).FirstOrDefault();
                        if (Polecenie != null)
                        {
                            foreach (RozkazDF X in ListaWNA.Where(X => X.Rozkaz == EnumRodzajOperacji.OtwarcieSzuflady && X != Polecenie))
                            {
                                MagazynKolejkiRozkazow.Singleton.Usun(X);
                            }
                            ListaWNA.RemoveAll(X => X.Rozkaz == EnumRodzajOperacji.OtwarcieSzuflady && X != Polecenie);
                        }
                    }
                    // Liveness is checked again before each command. If the printers are down,
                    // nothing runs this pass, and the cached false sends the next pass into the 2
                    // s polling branch.
                    bOstatnioZyla = CzyDrukarkiZyja;

                    if (bOstatnioZyla)
                    {

                        if (!bCzyZyje)
                        {
                            bCzyZyje = bOstatnioZyla;
                            bOstatnioNiezyla = true;

                        }
                        // Picks the command with the fewest attempts; OrderBy is stable, so ties
                        // keep queue order. It runs if it has at most 3 attempts, if 30 s have
                        // passed since its last try, or if printers just recovered. For example, 5
                        // attempts with the last try 10 s ago means it is skipped this pass.
                        R5 = ListaWNA.OrderBy(R => R.IloscProbWykonaniaRozkazu).FirstOrDefault();
                        if ((R5.IloscProbWykonaniaRozkazu <= 3 || ((DateTime.Now.Subtract(R5.OstatniaProbaWydruku).TotalSeconds >= 30))) || bOstatnioNiezyla)
                        {
                            if (bOstatnioNiezyla)
                            {
                                R5.IloscProbWykonaniaRozkazu = 0;
                            }
                            R5.OdbierzPoZapisie();
                            ListaDoWykonania = new List<RozkazDF> { R5 };
                        }


                    }
                }
                m_strKomunikatBledu = string.Empty;
                if (ListaDoWykonania != null)
                {
                    m_bTrwaObslugaRozkazu = true;
                    // Resets the idle counter, so the periodic connection check below only counts
                    // consecutive passes without work.
                    IloscProbDF = 0;

                    R9 = ListaDoWykonania[0];
                    ListaDrukarkaDwa = new List<RozkazDF>();
                    ListaDrukarkaJeden = new List<RozkazDF>();

                    switch (R9.Rozkaz)
                    {
                        // Single-printer commands go to printer 2 only when it exists and at least
                        // one line names NumerDF 2; otherwise they go to printer 1.
                        case EnumRodzajOperacji.Zamowienie:
                        case EnumRodzajOperacji.Faktura:
                        case EnumRodzajOperacji.OtwarcieSzuflady:
                        case EnumRodzajOperacji.RaportZmiany:
                        case EnumRodzajOperacji.RaportOkresowy:
                        case EnumRodzajOperacji.WydrukPotwierdzeniaKartyKredytowej:
                        case EnumRodzajOperacji.WydrukParagonuProForma:
                        case EnumRodzajOperacji.WydrukDuzegoNumerka:
                        case EnumRodzajOperacji.WydrukKopiiParagonu:
                        case EnumRodzajOperacji.WydrukKopiiFaktury:
                        case EnumRodzajOperacji.Rachunek:
                        case EnumRodzajOperacji.RaportDobowy:
                        case EnumRodzajOperacji.RaportKoncaDniaTerminal:
                        case EnumRodzajOperacji.Brak:

                            if (Drukarka2 != null)
                            {
                                if (R9.Linijki.FindAll(X => X.NumerDF == 2).Count > 0)
                                {
                                    ListaDrukarkaDwa.Add(R9);
                                }
                                else
                                {
                                    ListaDrukarkaJeden.Add(R9);
                                }
                            }
                            else
                            {
                                ListaDrukarkaJeden.Add(R9);
                            }
                            break;

                        // An empty receipt is removed and reported as failed. The break leaves
                        // both lists empty, so nothing is printed.
                        case EnumRodzajOperacji.Paragon:

                            if (R9.Linijki.Count == 0)
                            {
                                MagazynKolejkiRozkazow.Singleton.Usun(R9);
                                OnCommandCompletion?.Invoke(this, new OnCommandCompletionEventArgs(R9, false));
                                break;
                            }
                            // Receipts are split when a second printer exists or when each VAT
                            // rate must get its own receipt. Otherwise the queued receipt is
                            // printed whole on printer 1.
                            if (Drukarka2 != null || Parametry.CzyOsobneParagonyNaKazdaStawkeVAT)
                            {
                                DrukarkaParagon = new SortedList<int, RozkazDF>();
                                foreach (RozkazDFLinijka X in R9.Linijki)
                                {

                                    if (Drukarka2 != null)
                                    {
                                        // The key is 1,000,000 times the printer number, plus the
                                        // rate number when receipts are split per rate. For
                                        // example, with printer 2 present and per-rate splitting
                                        // on, lines (DF 2, rate 1), (DF 1, rate 2) and (DF 2, rate
                                        // 1) give keys 2000001 and 1000002: one two-line part for
                                        // printer 2 and one one-line part for printer 1.
                                        KluczParagonu = 1000000 * ((X.NumerDF == 2) ? 2 : 1);

                                    }
                                    else
                                    {
                                        KluczParagonu = 1000000;
                                    }
                                    if (Parametry.CzyOsobneParagonyNaKazdaStawkeVAT)
                                    {
                                        KluczParagonu += X.StawkaVAT;
                                    }

                                    if (!DrukarkaParagon.TryGetValue(KluczParagonu, out R10))
                                    {
                                        // Each part copies the header and ID of the queued receipt
                                        // but starts with a zero paid amount; its own Rozkaz is
                                        // Brak.
                                        R10 = new RozkazDF(EnumRodzajOperacji.Brak);
                                        R10.ID = R9.ID;
                                        R10.PobierzNaglowek(R9);
                                        R10.KwotaZaplacona = 0;

                                        DrukarkaParagon.Add(KluczParagonu, R10);
                                    }

                                    R10.Linijki.Add(X);

                                    if (Drukarka2 != null && (X.NumerDF == 2))
                                    {
                                        // Parts are added to a printer list once, in the order
                                        // their first line appears.
                                        if (!ListaDrukarkaDwa.Contains(R10))
                                        {
                                            ListaDrukarkaDwa.Add(R10);
                                        }
                                    }
                                    else
                                    {
                                        if (!ListaDrukarkaJeden.Contains(R10))
                                        {
                                            ListaDrukarkaJeden.Add(R10);
                                        }
                                    }

                                }
                            }
                            else
                            {
                                ListaDrukarkaJeden.Add(R9);
                            }
                            break;

                        case EnumRodzajOperacji.WyslanieDoWyswietlacza:
                            // The queued entry is removed here only when it carries no lines. Text
                            // goes to printer 1's display only when it is alive, and both lists
                            // stay empty, so nothing else runs.
                            if (R9.Linijki.Count == 0)
                            {
                                MagazynKolejkiRozkazow.Singleton.Usun(R9);
                            }
                            if (Drukarka1 != null && Drukarka1.CzyZyje())
                            {
                                Drukarka1.WyslanieDoWyswietlacza(R9.Opis);
                            }

                            break;

                        // These commands are sent to every configured printer, printer 1 first.
                        case EnumRodzajOperacji.KopiaKarty:
                        case EnumRodzajOperacji.WyslanieStawekVAT:
                        case EnumRodzajOperacji.UstawienieCzasu:
                        case EnumRodzajOperacji.Status:
                            ListaDrukarkaJeden.Add(R9);
                            if (Drukarka2 != null)
                            {
                                ListaDrukarkaDwa.Add(R9);
                            }
                            break;
                    }
                    string BOperacja = string.Empty;
                    string KodKontrolnyParagonu = string.Empty;
                    // Set by any failure, or by a missing printer 1, and prevents printer 2 from
                    // running for this command.
                    bool CzyBladKrytyczny = false;
                    var pierwszaIteracja = true;
                    if (Drukarka1 != null)
                    {
                        pierwszaIteracja = true;
                        foreach (RozkazDF X in ListaDrukarkaJeden)
                        {
                            // The printer's inter-command delay is applied between consecutive
                            // parts but not before the first one.
                            if (pierwszaIteracja) pierwszaIteracja = false;
                            else Thread.Sleep(Drukarka1.CzasOpoznieniaPrzedKolejnymRozkazemMilisekund);

                            lock (drukarka1Lock)
                            {
                                // On failure the attempt count and message are stored on the
                                // queued command R5, not on the part. Critical errors drop it from
                                // the queue; otherwise it is updated for a later retry. Remaining
                                // parts for this printer are abandoned.
                                if (!Drukarka1.WykonajRozkaz(X))
                                {
                                    R5.IloscProbWykonaniaRozkazu = 1 + R5.IloscProbWykonaniaRozkazu;
                                    R5.Wynik = "Błąd:" + Drukarka1.OdczytajKomunikatBledu.Trim();
                                    R5.PFNID = X.PFNID;
                                    if (X.CzyBladKrytyczny)
                                    {
                                        MagazynKolejkiRozkazow.Singleton.Usun(R5);
                                    }
                                    else
                                    {
                                        MagazynKolejkiRozkazow.Singleton.Zmien(R5);
                                    }

                                    CzyBladKrytyczny = true;
                                    BOperacja = "Błąd:" + Drukarka1.OdczytajKomunikatBledu.Trim();
                                    // Either flag turns the failure into a final outcome: the
                                    // command is removed and its status logged.
                                    if (R5.CzyUsunacRozkazZKolejki || X.CzyUsunacRozkazZKolejki)
                                    {
                                        ZapiszWykonanieRozkazu(R5, false);
                                    }
                                    OnCommandCompletion?.Invoke(this, new OnCommandCompletionEventArgs(X, false));
                                    break;
                                }

                                R5.PFNID = X.PFNID;

                                    // Invoices use the invoice print number and everything else
                                    // the fiscal print number; a non-positive result is stored as
                                    // 1.
                                    R5.NumerParagonu = X.Rozkaz == EnumRodzajOperacji.Faktura ? X.NumerWydrukuFaktury : X.NumerWydrukuFiskalnego;

                                    if (R5.NumerParagonu <= 0)
                                    {
                                        R5.NumerParagonu = 1;
                                    }

                                    R5.KodKontrolny = Drukarka1.KodKontrolnyParagonu;
                                R5.Wynik = "OK";
                                // When the printer requires fiscalisation records, removal goes
                                // through ZapiszWykonanieRozkazu so the outcome is also logged;
                                // otherwise the command is just removed.
                                if (Drukarka1.CzyZapisywacFiskalizacje)
                                {
                                    ZapiszWykonanieRozkazu(R5, true);
                                }
                                else
                                {
                                    MagazynKolejkiRozkazow.Singleton.Usun(R5);
                                }

                                ZapiszDoLogu( "Zakończono wykonywanie rozkazu " + R5.ID.ToString());
                                OnCommandCompletion?.Invoke(this, new OnCommandCompletionEventArgs(X, true));
                            }
                        }
                    }
                    else if (ListaDrukarkaJeden.Count > 0)
                    {
                        CzyBladKrytyczny = true;
                        R5.Wynik = "Błąd: brak pierwszej drukarki fiskalnej";
                        MagazynKolejkiRozkazow.Singleton.Usun(R5);
                        OnCommandCompletion?.Invoke(this, new OnCommandCompletionEventArgs(R5, false));
                    }
                    if (Drukarka2 != null && !CzyBladKrytyczny)
                    {
                       pierwszaIteracja = true;
                        foreach (RozkazDF X in ListaDrukarkaDwa)
                        {
                            if (pierwszaIteracja) pierwszaIteracja = false;
                            else Thread.Sleep(Drukarka2.CzasOpoznieniaPrzedKolejnymRozkazemMilisekund);

                            lock (Drukarka2)
                            {
                                if (!Drukarka2.WykonajRozkaz(X))
                                {

                                    CzyBladKrytyczny = true;
                                    // After an earlier successful part, BOperacja already holds
                                    // "OK", so the printer's message is appended to it.
                                    BOperacja += Drukarka2.OdczytajKomunikatBledu.Trim();
                                    R5.IloscProbWykonaniaRozkazu = 1 + R5.IloscProbWykonaniaRozkazu;
                                    R5.Wynik = BOperacja;
                                    R5.PFNID = X.PFNID;
                                    MagazynKolejkiRozkazow.Singleton.Zmien(R5);
                                    // Printer 2 failures stay queued for retry until the attempt
                                    // count passes 5, unless a removal flag ends them sooner.
                                    if ((R5.IloscProbWykonaniaRozkazu > 5) || R5.CzyUsunacRozkazZKolejki || X.CzyUsunacRozkazZKolejki)
                                    {
                                        ZapiszWykonanieRozkazu(R5, false);
                                    }
                                    OnCommandCompletion?.Invoke(this, new OnCommandCompletionEventArgs(X, false));
                                    break;
                                }

                                BOperacja = "OK";
                                // Each success overwrites R5's receipt number and control code, so
                                // after several parts R5 holds the values of the last one.
                                KodKontrolnyParagonu += Drukarka2.KodKontrolnyParagonu;
                                R5.NumerParagonu = X.Rozkaz == EnumRodzajOperacji.Faktura ? X.NumerWydrukuFaktury : X.NumerWydrukuFiskalnego;

                                if (R5.NumerParagonu <= 0)
                                {
                                    R5.NumerParagonu = 1;
                                }
                                R5.KodKontrolny = Drukarka2.KodKontrolnyParagonu;

                                R5.Wynik = BOperacja;
                                R5.PFNID = X.PFNID;
                                if (Drukarka2.CzyZapisywacFiskalizacje)
                                {
                                    ZapiszWykonanieRozkazu(R5, true);
                                }
                                else
                                {
                                    MagazynKolejkiRozkazow.Singleton.Usun(R5);
                                }
                                OnCommandCompletion?.Invoke(this, new OnCommandCompletionEventArgs(X, true));
                            }
                        }
                    }
                    m_bTrwaObslugaRozkazu = false;
                }
                else
                {
                    // Passes without work sleep 500 ms. After 121 of them in a row (about a
                    // minute), either a quick status read of each printer is done or a heartbeat
                    // line is logged, depending on CzyKontrolaDFFull.
                    IloscProbDF++;
                    if (IloscProbDF > 120)
                    {
                        IloscProbDF = 0;
                        if (Parametry.CzyKontrolaDFFull)
                        {
                            ZapiszDoLogu("Kontrola połączenia z drukarką");
                            if (Drukarka1 != null)
                            {
                                Drukarka1.OdczytajStatusSzybko();
                            }
                            if (Drukarka2 != null)
                            {
                                Drukarka2.OdczytajStatusSzybko();
                            }
                            // The continue skips the 500 ms sleep for this pass.
                            continue;
                        }
                        else
                        {
                            ZapiszDoLogu("Kontrola prawidłowej pracy pętli drukarki");
                        }
                    }
                    else
                    {
                        Thread.Sleep(500);
                    }
                }
            }
            ZapiszDoLogu("Koniec pętli");
            // Clearing this lets a waiting Stop return before its 60 s limit.
            m_bCzyPracujeDF = false;
        }
        /// <summary>
        /// Checks printer 1, then printer 2, each under its own lock, and returns false at the
        /// first one that is not alive. With no printers configured it returns true. Every call
        /// raises OnFiscalPrinterStatusChanged with a null sender.
        /// </summary>
        public bool CzyDrukarkiZyja
        {
            get
            {
                if (Drukarka1 != null)
                {
                    lock (drukarka1Lock)
                    {
                        if (!Drukarka1.CzyZyje())
                        {
                            OnFiscalPrinterStatusChanged?.Invoke(null, false);
                            return false;
                        }
                    }
                }
                if (Drukarka2 != null)
                {
                    lock (Drukarka2)
                    {
                        if (!Drukarka2.CzyZyje())
                        {
                            OnFiscalPrinterStatusChanged?.Invoke(null, false);
                            return false;
                        }
                    }

                }
                OnFiscalPrinterStatusChanged?.Invoke(null, true);
                return true;
            }
        }
        /// <summary>
        /// Logs the command and queues it in waiting mode.
        /// </summary>
        public bool WrzucRozkaz(RozkazDF Polecenie)
        {
            ZapiszDoLogu($"Rozkaz Id : {Polecenie.ID} Rachinek : {Polecenie.NumerRachunku}");
            return WrzucRozkaz(Polecenie, true);
        }
        /// <summary>
        /// Stores a command in the persistent queue for the worker loop. Card confirmations,
        /// drawer-opens and daily reports are accepted only once per type while one is queued, and
        /// identical receipts are rejected. In these duplicate cases true is returned, as if the
        /// command had been queued.
        /// </summary>
        public bool WrzucRozkaz(RozkazDF Polecenie, bool CzyMamCzekac)
        {
            if (Polecenie.Rozkaz == EnumRodzajOperacji.WydrukPotwierdzeniaKartyKredytowej)
            {
                if (MagazynKolejkiRozkazow.Singleton.CzyJestRozkazTypu(Polecenie.Rozkaz))
                {
                    return true;
                }
            }

            if (Polecenie.Rozkaz == EnumRodzajOperacji.OtwarcieSzuflady)
            {
                if (MagazynKolejkiRozkazow.Singleton.CzyJestRozkazTypu(Polecenie.Rozkaz))
                {
                    return true;
                }
            }

            if (Polecenie.Rozkaz == EnumRodzajOperacji.RaportDobowy)
            {
                if (MagazynKolejkiRozkazow.Singleton.CzyJestRozkazTypu(Polecenie.Rozkaz))
                {
                    ZapiszDoLogu("Odrzucono zdublowany raport dobowy");
                    return true;
                }
            }

            if (Polecenie.Rozkaz == EnumRodzajOperacji.Paragon)
            {
                if (MagazynKolejkiRozkazow.Singleton.CzyJestIdentycznyParagon(Polecenie))
                {
                    ZapiszDoLogu("Odrzucono identyczny paragon");
                    return true;
                }
            }

            List<Int64> DodaneID = new List<Int64>();

            ZapiszDoLogu("Wrzucanie rozkazu " + Polecenie.ID + " " + Polecenie.Rozkaz);
            if (Polecenie == null)
            {
                ZapiszDoLogu("Polecenie jest null");
                return false;
            }
            
            // Receipts within the limit are stored as is. Longer ones are cut into consecutive
            // chunks of MaksymalnaDlugoscParagonu lines.
            if (Polecenie.Linijki.Count <= MaksymalnaDlugoscParagonu)
            {
                try
                {
                    if (!MagazynKolejkiRozkazow.Singleton.Dodaj(Polecenie))
                    {
                        ZapiszDoLogu("Nieudane wrzucanie rozkazu do bazy lokalnej");
                        return false;
                    }
                    DodaneID.Add(Polecenie.ID);
                }
                catch (Exception ex)
                {
                    ZapiszDoLogu("Błąd przy wrzucaniu rozkazu do bazy " + ex.Message);
                    ZglosException(ex);
                    return false;
                }
            }
            else
            {
                // Number of chunks is the line count divided by the limit, rounded up. For
                // example, 250 lines with a limit of 100 give 3 chunks of 100, 100 and 50 lines.
                var IloscParagonowPodzielonychParagon = Convert.ToInt32(Math.Ceiling((decimal)Polecenie.Linijki.Count / (decimal)MaksymalnaDlugoscParagonu));

                RozkazDF[] Paragony = new RozkazDF[IloscParagonowPodzielonychParagon];
                int Item;

                Item = 0;
                for (int Poz = 0; Poz < IloscParagonowPodzielonychParagon; Poz++)
                {
                    // Chunks share the original ID and header but are created with Rozkaz Brak.
                    Paragony[Poz] = new RozkazDF(EnumRodzajOperacji.Brak);
                    Paragony[Poz].ID = Polecenie.ID;
                    Paragony[Poz].PobierzNaglowek(Polecenie);

                    for (int i = Item; i < (Item + MaksymalnaDlugoscParagonu) && i < Polecenie.Linijki.Count; i++)
                    {
                        Paragony[Poz].Linijki.Add(Polecenie.Linijki[i]);
                    }
                    Item = Item + MaksymalnaDlugoscParagonu;
                }

                for (int Poz = 0; Poz < IloscParagonowPodzielonychParagon; Poz++)
                {
                    try
                    {

                        if (!MagazynKolejkiRozkazow.Singleton.Dodaj(Paragony[Poz]))
                        {
                            ZapiszDoLogu("Nieudane wrzucanie rozkazu do bazy lokalnej podzielone");
                            // A failed store leaves earlier chunks in the queue and returns false.
                            return false;
                        }
                        // The same ID is recorded once per chunk, so the wait below polls that ID
                        // repeatedly.
                        DodaneID.Add(Polecenie.ID);

                    }
                    catch (Exception ex)
                    {
                        ZapiszDoLogu("Błąd przy wrzucaniu rozkazu do bazy podzielone " + ex.Message);
                        ZglosException(ex);
                        return false;
                    }
                }
            }

            if (!CzyMamCzekac)
            {
                return true;
            }

            // Only receipts wait, and only when a positive timeout is configured. Every other
            // command returns true as soon as it is stored.
            if (Parametry.PAR_CzasOczekiwaniaNaOdpowiedzDF > 0 && Polecenie.Rozkaz==EnumRodzajOperacji.Paragon)
            {

                int SekundyOczekiwania = 0;
                bool CzyWykonanePolecenie = true;

                // Polls once per second until no added ID remains in the queue. For example, with
                // a timeout of 3 it checks about three times; if an ID is still queued after the
                // third check, the counter reaches 3 and false is returned.
                while (SekundyOczekiwania < Parametry.PAR_CzasOczekiwaniaNaOdpowiedzDF)
                {
                    CzyWykonanePolecenie = true;
                    foreach (long Id in DodaneID)
                    {
                        if (MagazynKolejkiRozkazow.Singleton.CzyJest(Id))
                        {
                            CzyWykonanePolecenie = false;
                            break;
                        }
                    }

                    if (CzyWykonanePolecenie)
                    {
                        break;
                    }

                    SekundyOczekiwania++;
                    Thread.Sleep(1000);
                }
                if (SekundyOczekiwania >= Parametry.PAR_CzasOczekiwaniaNaOdpowiedzDF)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Display text goes through the queue like any command. Because it is not a receipt,
        /// WrzucRozkaz returns without waiting for it to be shown.
        /// </summary>
        public void WyslijDoWyswietlaczaDrukarki(string NapisDoWyslania)
        {
            RozkazDF DoWyslania = new RozkazDF(EnumRodzajOperacji.WyslanieDoWyswietlacza);
            DoWyslania.Opis = NapisDoWyslania;
            WrzucRozkaz(DoWyslania);
        }

        /// <summary>
        /// Requests shutdown and waits up to 600 × 100 ms = 60 s for setup and the polling loop to
        /// finish. The loop only sees m_bStop at the top of a pass, so a pass in progress completes
        /// first; on timeout the thread is aborted and any exception from that is logged.
        /// </summary>
        public void Stop()
        {
            ZapiszDoLogu(" Main thread of fiskal print is suspend start ! ");
            m_bStopCzytnika = true;
            m_bStop = true;

            int IloscCykli = 600;
            while (IloscCykli > 0 && (m_bCzyDFStartuje || m_bCzyPracujeDF))
            {
                IloscCykli--;
                Thread.Sleep(100);
            }
            if (IloscCykli < 1)
            {
                try
                {
                    m_WatekDrukowaniaParagonowGlowny.Abort();
                }
                catch (Exception ex)
                {
                    ZapiszDoLogu(ex.Message);
                }
                ZapiszDoLogu(" stop Main thread of fiskal print try count is over. ");
            }
            ZapiszDoLogu(" Main thread of fiskal print was suspended ! ");
        }
        #endregion

        /// <summary>
        /// Counts the message and re-raises it with the sender converted to a string as the sender,
        /// so subscribers receive the text rather than the printer object.
        /// </summary>
        private void Drukarka2_WyslanieKomunikatu(object sender, EventArgs e)
        {
            m_iIloscBledow++;
            string Tekst = Convert.ToString(sender);
            OnKomunikatOdDrukarki2?.Invoke(Tekst, EventArgs.Empty);
        }

        /// <summary>
        /// Same forwarding for printer 1, sharing the m_iIloscBledow counter with printer 2.
        /// </summary>
        private void Drukarka1_WyslanieKomunikatu(object sender, EventArgs e)
        {
            m_iIloscBledow++;
            string Tekst = Convert.ToString(sender);
            OnKomunikatOdDrukarki1?.Invoke(Tekst, EventArgs.Empty);
        }
    }
}

/*
 * Runs one card reader on its own foreground thread. Start chooses the reader class from the
 * EnumCardReader value, and the thread configures the serial port and polls until Stop is called.
 * Each non-empty read goes to _onOdebranoCzytnikRS unless it repeats the previous one within the
 * reader's _Opoznienie seconds. Exceptions on the thread become OnCardReaderError. Stop sets
 * m_bStopCzytnika and waits on m_bCzyPracujeCzytnikKart, the two fields shared between the caller
 * and the worker thread.
 */
using System;
using System.Linq;
using System.Threading;
using Narzedzia;
using CommonDeviceCommunication.CardReader;
using CommonDeviceCommunication.Enums;


namespace CommonDeviceCommunication.CardReader
{
    /// <summary>
    /// Obsługa jednego czytnika Smart Card
    /// </summary>
    public class CardReaderLoop
    {
        /// <summary>
        /// Set by Stop and cleared when the loop starts; checked once per polling round.
        /// </summary>
        private bool m_bStopCzytnika;
        /// <summary>
        /// True only while the polling loop runs; Stop waits for it to fall.
        /// </summary>
        private bool m_bCzyPracujeCzytnikKart = false;

        /// <summary>
        /// Set when Start succeeds, including for Brak, where no thread is started.
        /// </summary>
        private bool m_bWystartowala;
        public bool _Wystartowala { get { return m_bWystartowala; } }

        public event EventHandler<string> OnCardReaderError;
        public event EventHandler<string> LogInfo;
        public event EventHandler<byte[]> _onOdebranoCzytnikRS;

        private EnumCardReader _cardReaderType;
        private string _cardReaderConnection;
        /// <summary>
        /// Replaced by the reader's _CzyNadajeSieDoIdentyfikacjiPracownikow once the thread has
        /// created the reader.
        /// </summary>
        public bool CzyCzytnikRSDopinacDoIdentyfikacjiPracownikow = true;

        public static CardReaderLoop Instance { get; set; }

        private Thread m_WatekOdczytuCzytnikowRS;

        /// <summary>
        /// Stores the type and connection text and, unless the type is Brak, starts the polling
        /// thread; returns false only when creating or starting the thread throws. Being a
        /// foreground thread, it keeps the process alive until Stop ends the loop.
        /// </summary>
        public bool Start(EnumCardReader enumCardReader, string cardReaderConnection)
        {
            _cardReaderType = enumCardReader;
            _cardReaderConnection = cardReaderConnection;

            if (_cardReaderType != EnumCardReader.Brak)
            {
                try
                {
                    // An exception inside the loop is caught here and raised as OnCardReaderError,
                    // which ends the thread.
                    m_WatekOdczytuCzytnikowRS = new Thread(() => { try { OdczytCzytnikowRS(); } catch (Exception ex) { ReportException(ex); } })
                    {
                        Name = "GlownaPetla_OdczytCzytnikowRS",
                        IsBackground = false,
                        Priority = ThreadPriority.AboveNormal,
                    };
                    m_WatekOdczytuCzytnikowRS.Start();
                }
                catch (Exception ex)
                {
                    ReportException(ex);
                    return false;
                }
            }

            m_bWystartowala = true;
            return true;
        }

        /// <summary>
        /// Returns early for Brak, unknown types or a failed port setup, and in those cases
        /// m_bCzyPracujeCzytnikKart never becomes true.
        /// </summary>
        private void OdczytCzytnikowRS()
        {
            m_bStopCzytnika = false;

            AbstractRSACardReader czytnik;
            byte[] OdczytCzytnika = new byte[0];
            byte[] Poprzedni = new byte[0];
            DateTime OstatniCzasOdczytu = DateTime.Now;

            switch (_cardReaderType)
            {
                case EnumCardReader.Brak:
                    return;
                case EnumCardReader.Netronic:
                    czytnik = new NETRONIX();
                    break;
                case EnumCardReader.NetronicPacDug:
                    czytnik = new CzytnikNetronixPACDUG();
                    break;
                default:
                    return;
            }

            CzyCzytnikRSDopinacDoIdentyfikacjiPracownikow = czytnik._CzyNadajeSieDoIdentyfikacjiPracownikow;
            czytnik.OnWyslanieKomunikatu += new EventHandler(Czytnik_WyslanieKomunikatu);

            if (!czytnik.UstawPortRS(_cardReaderConnection))
            {
                czytnik.ZalogujOdczyt("Błąd konfiguracji portu");
                return;
            }

            czytnik.ZalogujOdczyt("Udana konfiguracja portu");

            m_bCzyPracujeCzytnikKart = true;
            while (!m_bStopCzytnika)
            {
                // The reader is polled only while a handler is subscribed; otherwise
                // RaportujNiktNieCzyta is called and the loop waits 400 ms.
                if (_onOdebranoCzytnikRS != null)
                {
                    OdczytCzytnika = czytnik.OdczytajCzytnik();
                    // A pending write request is handled after the read and cleared whether or not
                    // it succeeded.
                    if (czytnik.m_bCzyZapisywacDane)
                    {
                        if (!czytnik.ZapiszCzytnik())
                        { Czytnik_WyslanieKomunikatu("Nie udało się zapisać danych na karcie", new EventArgs()); }
                        czytnik.m_bCzyZapisywacDane = false;
                    }
                    if (OdczytCzytnika.Length != 0)
                    {
                        // Ignores data equal to the last accepted read within _Opoznienie seconds
                        // of it. With 3 s, a card left on the reader is passed on once and again
                        // only after more than 3 s have gone by since it was last accepted.
                        if (OdczytCzytnika.SequenceEqual(Poprzedni) && (DateTime.Now.AddSeconds(-czytnik._Opoznienie) <= OstatniCzasOdczytu))
                        {
                        }
                        else
                        {
                            OstatniCzasOdczytu = DateTime.Now;
                            Poprzedni = OdczytCzytnika;
                            if (_onOdebranoCzytnikRS != null)
                            {
                                _onOdebranoCzytnikRS(this, OdczytCzytnika);
                            }
                            if (czytnik._OpoznieniePoOdczycieWMilisekundach > 0)
                            {
                                System.Threading.Thread.Sleep(czytnik._OpoznieniePoOdczycieWMilisekundach);
                            }
                        }
                    }
                    else
                    {
                        // Nothing read: waits 400 ms before polling again.
                        System.Threading.Thread.Sleep(400);
                    }
                }
                else
                {
                    czytnik.RaportujNiktNieCzyta();
                    System.Threading.Thread.Sleep(400);
                }
            }
            m_bCzyPracujeCzytnikKart = false;
        }

        private void Czytnik_WyslanieKomunikatu(object sender, EventArgs e)
        {
            string Komunikat;
            Komunikat = WalkaZNullami.String2String(sender);
        }

        public void ReportException(Exception p_ex)
        {
            ReportError(p_ex.Message);
        }

        public void ReportError(string p_strKomunikat)
        {
            // Raised with a null sender and the message as the argument.
            OnCardReaderError?.Invoke(null, p_strKomunikat);
        }

        public void WriteToLog(string Komunikat)
        {
            LogInfo?.Invoke(null, Komunikat);
        }

        /// <summary>
        /// Asks the loop to end and waits up to 600 × 100 ms = 60 s; if the loop never started the
        /// wait ends at once. If the loop is still running after that, the thread is interrupted,
        /// which takes effect only when it is sleeping or blocked.
        /// </summary>
        public void Stop()
        {
            WriteToLog(" Main thread of card reader start suspending ! ");
            m_bStopCzytnika = true;

            int Proby = 600;
            while ((Proby > 0) && (m_bCzyPracujeCzytnikKart))
            {
                Proby--;
                Thread.Sleep(100);
            }
            if (Proby < 1)
            {
                try
                {
                    m_WatekOdczytuCzytnikowRS.Interrupt(); // Thread.Abort is not supported on .NET 5+
                }
                catch (Exception ex)
                {
                    WriteToLog(ex.Message);
                }
                WriteToLog(" stop Main thread of card reader try count is over. ");

            }
            WriteToLog(" Main thread of card reader was suspended ! ");
        }
    }
}

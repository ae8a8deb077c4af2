/*
 * Runs a single worker thread that repeatedly services a hotel lock encoder, waiting Pause
 * milliseconds between passes. Start launches the thread only when the configured lock type is
 * CISA. The worker also exits early unless the CISA lock instance is the master. The loop ends
 * when Stop sets CzyStop or the fiscal printer loop signals its own stop. Stop waits on the shared
 * CzyAktywny flag for up to 10 seconds. ParseParametryPolaczenia separately turns a serial
 * connection string into port settings.
 */
using CommonDeviceCommunication.Locks;
using CommonDeviceCommunication.Narzedzia;
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.IO.Ports;
using CommonDeviceCommunication.DrukarkaFiskalna;

namespace CommonDeviceCommunication.LockCoder
{
    public static class LockCoderLoop
    {
        /// <summary>
        /// Znak oddzielający -> pamiętaj żeby go nie użyć w żadnym innym miejscu jako znak z Fiskali
        /// </summary>
        public const char Separator = '|';
        public static event ObslugaKoderowLog WyslijLog;
        static Thread Watek;
        static bool CzyAktywny = false;
        static bool CzyStop = false;
        /// <summary>
        /// Milliseconds slept between passes of the worker loop.
        /// </summary>
        static int _Pause = 2000;
        public static int Pause
        {
            get { return _Pause; }
            // Values below 200 are raised to 200, so setting 50 gives 200.
            set { _Pause = value < 200 ? 200 : value; }
        }

        /// <summary>
        /// Checked before each pass. The getter returns true unconditionally, so passes are never
        /// held back.
        /// </summary>
        static bool CzyWykonac
        {
            get
            {
                return true;
            }
        }

        #region Komendy
        /// <summary>
        /// Dodaje polecenie do kolejki oczekujących
        /// </summary>
        /// <param name="Typ">Jakie chcemy wykonać poleenie ENUM</param>
        /// <param name="Dane">Dodatkowe parametry</param>
        /// <returns></returns>
        public static long Dodaj(EnumRozkazyPOZ Typ, string Dane)
        {
            // Logs only when a debugger is attached.
            if (Debugger.IsAttached)
                Loguj(String.Format("Adding request information for #{0} with parameters {1}", Typ, Dane));
            throw new NotImplementedException();
        }
        #endregion

        static void PoleceniaKoderow(string przerwa)
        {
            LockBase Lock = null;
            
            // A lock is chosen only for CISA when this instance is the master. Otherwise the
            // thread returns without ever setting CzyAktywny, so Stop returns at once.
            if (global::Narzedzia.Parametry.ZATID == (byte)EnumRodzajZamka.CISA && CommonDeviceCommunication.Locks.ZamekCISA.Instance.CzyMaster)
            {
                Lock = CommonDeviceCommunication.Locks.ZamekCISA.Instance;
            }
            if (Lock == null)
                return;

            Loguj("Thread successfully started");

            if (!string.IsNullOrEmpty(przerwa))
            {
                // Text that does not parse leaves the previous Pause in place. A parsed value
                // still goes through the 200 ms floor.
                if (Int32.TryParse(przerwa, out Int32 obslugaKoderowPause))
                    Pause = obslugaKoderowPause;
            }

            CzyAktywny = true;
            // The loop also ends when the fiscal printer loop stops, so this thread cannot outlive
            // it.
            while (!CzyStop && !FiscalPrinterLoop.Instance._Stop)
            {
                while (!CzyWykonac)
                    Thread.Sleep(1000);

                #region Tu podłączamy się pod służbowe polecenie

                if (global::Narzedzia.Parametry.ZATID == (byte)EnumRodzajZamka.CISA)
                {
                    throw new NotImplementedException();
                }

                #endregion

                // Stop waits at most 10 s. If Pause is longer than that, Stop can return while the
                // thread is still asleep here.
                Thread.Sleep(Pause);
            }
            // If an exception escapes the loop, this line is skipped, CzyAktywny stays true, and
            // Stop waits its full 10 s.
            CzyAktywny = false;
        }
        /// <summary>
        /// Uruchamia nowy wątek
        /// </summary>
        /// <param name="przerwa">Przerwa między kolejnymi przebiegami w milisekundach</param>
        public static void Start(string przerwa)
        {
            // Prevents a second worker while the first is still alive.
            if (Watek != null && Watek.IsAlive)
                return;

            if (global::Narzedzia.Parametry.ZATID == 0)
                return;

            // Only the CISA lock type starts the worker. ZATID 0, checked above, also returns
            // early.
            if (!new byte[] { (byte)EnumRodzajZamka.CISA }.Contains(global::Narzedzia.Parametry.ZATID))
                return;

            // The flag is reset before the thread starts, so a Stop from an earlier run does not
            // end the new loop at once.
            CzyStop = false;

            Watek = new Thread(delegate ()
            {
                try
                {
                    PoleceniaKoderow(przerwa);
                }
                catch (Exception ex)
                {
                    // Exceptions are caught and written to the console so they do not crash the
                    // process, and nothing is logged through WyslijLog.
                    System.Console.WriteLine("Exception in thread 'ObslugaKoderowZamkowHotelowych': " + ex.Message);
                }
            });
            Watek.Name = "ObslugaKoderowZamkowHotelowych";
            // A foreground thread keeps the process alive until the loop ends, so Stop must be
            // called on shutdown.
            Watek.IsBackground = false;
            Watek.Priority = ThreadPriority.BelowNormal;
            Watek.Start();
        }

        /// <summary>
        /// Zatrzymuje wątek
        /// Czeka do 10 sekund na zakończenie pętli
        /// </summary>
        public static void Stop()
        {
            CzyStop = true;
            if (Watek == null) return;
            // 50 checks 200 ms apart give the 10-second limit. The thread is not joined or
            // aborted.
            Int32 i = 50;
            while (CzyAktywny && i > 0)
            {
                i--;
                Thread.Sleep(200);
            }
        }


        private static void Loguj(string Tekst)
        {
            // Without subscribers the message is dropped. Each message is prefixed with
            // "ObslugaKoderow -> ".
            if (WyslijLog != null)
                WyslijLog(String.Format("ObslugaKoderow -> {0}", Tekst));
        }

        /// <summary>
        /// W formacie -> COM8, 9600,8,N,1
        /// </summary>
        /// <param name="StringPolaczenia"></param>
        /// <param name="NazwaPortu"></param>
        /// <param name="Predkosc"></param>
        /// <param name="Parzystosc"></param>
        /// <param name="DataBity"></param>
        /// <param name="StopBity"></param>
        public static void ParseParametryPolaczenia(string StringPolaczenia, out string NazwaPortu, out Int32 Predkosc, out Parity Parzystosc, out Int32 DataBity, out StopBits StopBity)
        {
            // The defaults are 9600 baud, 8 data bits, no parity and one stop bit, with a null
            // port. They stay in place for empty input.
            NazwaPortu = null;
            Predkosc = 9600;
            Parzystosc = Parity.None;
            DataBity = 8;
            StopBity = StopBits.One;

            if (string.IsNullOrEmpty(StringPolaczenia)) return;

            // Empty pieces are dropped, so "COM8,,9600" still puts 9600 in the second slot.
            string[] Elementy = StringPolaczenia.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            // Any parse error or a missing field ends parsing silently, and the values set before
            // it are kept. For example, "COM3,19200" gives COM3 at 19200 baud with the default 8,
            // N, 1.
            try
            {
                NazwaPortu = Elementy[0].Trim().ToUpper();
                Predkosc = Int32.Parse(Elementy[1]);
                DataBity = Int32.Parse(Elementy[2]);
                // Parity is picked by the first letter of the fourth field, matched against the
                // Parity enum names. "E" gives Even. A field with a leading space matches no name,
                // so First throws and parity stays None.
                string pr = Enum.GetNames(typeof(Parity)).First(x => x.First() == Elementy[3].First());
                Parzystosc = (Parity)Enum.Parse(typeof(Parity), pr);
                // A stop-bit value not listed here leaves the default of one. For example,
                // "com8,9600,8,E,2" gives COM8, 9600, 8, Even, Two.
                switch (Elementy[4])
                {
                    case "1":
                        StopBity = StopBits.One;
                        break;
                    case "1.5":
                    case "1,5":
                        StopBity = StopBits.OnePointFive;
                        break;
                    case "2":
                        StopBity = StopBits.Two;
                        break;
                }
            }
            catch { }
        }
    }
}

/*
 * Drives a fiscal printer over TCP or a serial port by wrapping each text command in a framed
 * packet and reading a short reply. PrzygotujRamke builds the frame, and WyslanieKomendyElzabSTX
 * sends it and collects the reply bytes. Every public and overridden operation builds a command
 * string from three-letter codes and GS/RS/US-separated fields, sends it through that method, and
 * then checks the reply's second field. UstawKomunikacje must run first, because it chooses the
 * transport, fills PortRS or AdresIP/Port, and reads device identity. Print jobs first poll
 * CzekamNaInnyWydruk so they wait until the printer is idle.
 */
using Narzedzia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

namespace CommonDeviceCommunication.DrukarkaFiskalna
{
    public class DFElzabSTX : DF
    {
        public event EventHandler<int> WydrukujPodsumowanieParagonuExecuted;
        /// <summary>
        /// Control characters that delimit the frame (STX/ETX) and the fields inside a command: GS
        /// separates groups, RS separates fields within a group, US separates subfields, and FS
        /// follows the packet number.
        /// </summary>
        public const string STX = "\x02";
        public const string ETX = "\x03";
        public const string FS = "\x1c";
        public const string GS = "\x1d";
        public const string RS = "\x1e";
        public const string US = "\x1f";
        /// <summary>
        /// Two status queries. PytanieOStatus is parsed by OdczytajStatusSzybko and PytanieOStatus2
        /// by CzyDrukuje, and each reply layout is split differently.
        /// </summary>
        private const string PytanieOStatus = "ySR" + GS + "R3";
        private const string PytanieOStatus2 = "YSR" + GS + "R2";
        protected override bool CzyMozliwaObslugaSamychOpakowan { get { return false; } }
        protected override bool CzyDopisywacTekstyDoLogu { get { return true; } }
        /// <summary>
        /// Every command and reply is encoded and decoded with Windows code page 1250, so Polish
        /// characters in item names and texts keep their byte values.
        /// </summary>
        private readonly Encoding _encoding = Encoding.GetEncoding(1250);

        CRCDlaElzab ObiektCRC = new CRCDlaElzab();
        /// <summary>
        /// Stores the callback in the base class's OnFiscalDocumentCopyPrinted. No connection is
        /// made here; UstawKomunikacje sets up the transport.
        /// </summary>
        public DFElzabSTX(EventHandler<bool> onFiscalDocumentCopyPrinted)
        {
            this.OnFiscalDocumentCopyPrinted = onFiscalDocumentCopyPrinted;
        }
       

        #region przygotowanie ramki
        /// <summary>
        /// Frame layout is STX, packet number, FS, command text, the checksum as four uppercase hex
        /// digits, then ETX. The checksum covers only the number, FS and command bytes. Example: NR
        /// 7 with command "LDO" and checksum bytes {0x34,0x12} gives STX "7" FS "LDO" "1234" ETX.
        /// </summary>
        public byte[] PrzygotujRamke(string TrescRamki)
        {
            string pierwszaCzesc = string.Empty;
            string DrugaCzesc = string.Empty;

            pierwszaCzesc = KolejnyNumerPakietu.NR.ToString();
            pierwszaCzesc += FS;
            pierwszaCzesc += TrescRamki;

            List<byte> Wynik = new List<byte>(_encoding.GetBytes(pierwszaCzesc));

            List<byte> CRC = new List<byte>(ObiektCRC.ComputeChecksumBytes(Wynik.ToArray()));
            // The checksum bytes are reversed before hex formatting, so the byte order returned by
            // ComputeChecksumBytes is swapped in the frame. PadLeft keeps the field four
            // characters wide when fewer than two bytes come back.
            CRC.Reverse();
            DrugaCzesc = BitConverter.ToString(CRC.ToArray()).Replace("-", string.Empty).PadLeft(4, '0');
            // STX is added in front only after the CRC is computed, so it stays outside the
            // checked bytes.
            Wynik.InsertRange(0, Encoding.ASCII.GetBytes(STX));
            Wynik.InsertRange(Wynik.Count, Encoding.ASCII.GetBytes(DrugaCzesc));
            Wynik.InsertRange(Wynik.Count, Encoding.ASCII.GetBytes(ETX));
            return Wynik.ToArray();
        }
        /// <summary>
        /// Sends one framed command and puts the raw reply in Wynik, which stays empty when nothing
        /// is read. On TCP the return value reflects only whether sending succeeded, so an empty
        /// reply still yields true. On serial, a reply shorter than DlugoscOdpowiedzi yields false.
        /// Every caller here passes 5 and then checks the reply text itself.
        /// </summary>
        protected bool WyslanieKomendyElzabSTX(string Ramka, int DlugoscOdpowiedzi, out byte[] Wynik)
        {
            Wynik = new byte[0];
            bool ZamykacPort = false;
            var LicznikRetry = 50;

            byte[] buffer = PrzygotujRamke(Ramka);
            // TCP path: the connection is closed with Rozlacz after every command, whether or not
            // a reply arrived.
            if (CzyPolaczenieEthernet)
            {
                Thread.Sleep(10);
                if (WyslijKomunikatTCP(buffer))
                {
                    if (DlugoscOdpowiedzi > 0)
                    {
                        Wynik = new byte[0];
                        // Polls up to 50 times, reading with a 100 ms argument and then sleeping
                        // 100 ms. It stops at the first non-empty read, or at once when
                        // CzyBrakKomunikacjiTCP reports a lost link.
                        while (Wynik.Length < 1 && LicznikRetry > 0)
                        {
                            Wynik = OdczytajOdpowiedzTCP(100);
                            if (CzyBrakKomunikacjiTCP)
                            {
                                LicznikRetry = 0;
                                break;
                            }
                            else
                            {
                                if (Wynik.Length >= 1)
                                {
                                    break;
                                }
                            }
                            LicznikRetry--;
                            Thread.Sleep(100);
                        }
                    }
                    Rozlacz();
                }
                else
                {
                    Rozlacz();
                    return false;
                }
            }
            else
            {
                // Serial path: a port that was already open is left open. ZamykacPort records that
                // this call opened it, so that only this call closes it on failure.
                if (!PortRS.IsOpen)
                {
                    ZamykacPort = true;
                    try
                    {
                        PortRS.Open();
                    }
                    catch (Exception ex)
                    {
                        KomunikatBledu += ex.Message;
                        WyslijKomunikatBledu(KomunikatBledu);
                        return false;
                    }
                }
                if (!WyslijRS(buffer))
                {
                    if (PortRS.IsOpen & ZamykacPort)
                    {
                        try
                        {
                            PortRS.Close();
                        }

                        catch (Exception ex)
                        {
                            WyslijKomunikatBledu(ex.Message);
                            KomunikatBledu = ex.Message;
                        }
                    }
                    return false;
                }
                else
                {
                    if (DlugoscOdpowiedzi > 0)
                    {
                        Wynik = OdbierzRS(DlugoscOdpowiedzi);

                        // A short read counts as failure. Before closing the port it opened, the
                        // method waits 200 ms.
                        if (Wynik.Length < DlugoscOdpowiedzi)
                        {
                            if (PortRS.IsOpen & ZamykacPort)
                            {
                                try
                                {
                                    Thread.Sleep(200);
                                    PortRS.Close();
                                }
                                catch (Exception ex)
                                {
                                    WyslijKomunikatBledu(ex.Message);
                                    KomunikatBledu = ex.Message;
                                }
                            }
                            return false;
                        }
                    }
                }
            }
            return true;
        }
        #endregion

       
        #region dostepne
        /// <summary>
        /// Combines a fixed label with TypDrukarki and WersjaDrukarki, which OdczytajInformacje
        /// fills from the device reply.
        /// </summary>
        public override string NazwaDrukarki()
        {
            return "ELZAB STX [" + TypDrukarki + "]-[" + WersjaDrukarki + "]";
        }

        /// <summary>
        /// Prints free text as a non-fiscal printout in three steps: an opening "K" command, one
        /// "NAA" line per entry, and a closing "M" command. If a line fails, "M" is still sent so
        /// that the printer is not left inside the printout. Returns false if the printer stays
        /// busy or any step fails.
        /// </summary>
        protected bool WydrukujNiefiskalny(List<string> Dane)
        {
            if (!CzekamNaInnyWydruk)
            {
                return false;

            }

            var _Data = new byte[0];
            if (WyslanieKomendyElzabSTX("RNP" + GS + "K", 5, out _Data))
            {
                var S2 = _encoding.GetString(_Data).Split(GS[0]);
            }
            else
            {
                return false;
            }
            var Znaki = string.Empty;

            foreach (var W in Dane)
            {
                Znaki = string.Empty;
                // Every character at or below 0x20 (controls such as tab or newline) becomes a
                // space. Example: "Ab\tc" is sent as "Ab c".
                foreach (var Znak in W)
                {
                    if (Znak > 0x20)
                    {
                        Znaki += Znak;
                    }
                    else
                    {
                        Znaki += " ";
                    }

                }
                // Lines are cut to 42 characters. An empty entry is sent as "." because an empty
                // line field is not sent.
                if (Znaki.Length > 42)
                {
                    Znaki = Znaki.Substring(0, 42);

                }
                else if (string.IsNullOrEmpty(Znaki))
                {
                   Znaki = ".";
                }
                if (WyslanieKomendyElzabSTX("RNP" + GS + "NAA" + Znaki, 5, out _Data))
                {
                    var S2 = _encoding.GetString(_Data).Split(GS[0], FS[0], RS[0]);
                }
                else
                {
                    WyslanieKomendyElzabSTX("RNP" + GS + "M", 5, out _Data);
                    return false;
                }
            }
            if (WyslanieKomendyElzabSTX("RNP" + GS + "M", 5, out _Data))
            {
                var S2 = _encoding.GetString(_Data).Split(GS[0]);
            }
            else
            {
                return false;
            }
            // Polls the busy state again after closing, so the result is true only once the
            // printer is idle.
            return CzekamNaInnyWydruk;
        }
        /// <summary>
        /// The result of the cancel command is ignored; the reply is decoded but not checked.
        /// </summary>
        protected override void AnulujParagon()
        {
            var _Data = new byte[0];
            if (WyslanieKomendyElzabSTX("LCL" + GS + "RB", 5, out _Data))
            {
                var S2 = _encoding.GetString(_Data).Split(GS[0]);
            }

        }
        /// <summary>
        /// The reply is parsed even when sending failed; an empty reply then splits into one field
        /// and returns false. A second field longer than five characters is treated as an error
        /// reply.
        /// </summary>
        public override bool RaportDobowy()
        {
            var _Data = new byte[0];
            var Wynik = WyslanieKomendyElzabSTX("RRP" + GS + "I1" + GS + "J1", 5, out _Data);
            var S2 = _encoding.GetString(_Data).Split(GS[0], FS[0]);
            if (S2.Length < 2)
            {
                return false;
            }
            if (S2[1].Length > 5)
            {
                return false;
            }
            return Wynik;
        }
        /// <summary>
        /// Prints the receipt lines' item names as a non-fiscal printout through
        /// WydrukujNiefiskalny.
        /// </summary>
        protected override bool RaportKoncaZmiany()
        {
            var Do_wydruku = new List<string>();
            foreach (var Linijka in this.DaneParagonu.Linijki)
            {
                Do_wydruku.Add(Linijka.NazwaTowaru);
            }
            return WydrukujNiefiskalny(Do_wydruku);

        }

        /// <summary>
        /// Reports success without sending anything to the device.
        /// </summary>
        public override bool KopiaPamieci()
        {
            return true;
        }

        public override bool OtwarcieSzuflady()
        {
            var _Data = new byte[0];
            return WyslanieKomendyElzabSTX("LDO", 5, out _Data);
        }
        /// <summary>
        /// Sends all seven tax letters A to G in one command, separated by RS. A letter with no
        /// matching StawkiVAT entry, or one marked VAT_CzyNiePodlega, is sent as "?". An exempt
        /// rate is sent as "=", and any other rate is sent as a percentage with two decimals and a
        /// comma. Example: A=23, B exempt, the rest missing gives "FTW" GS "AA23,00" RS "B=" RS
        /// "C?" … "G?".
        /// </summary>
        protected override bool WyslanieStawekVAT()
        {
            var _Data = new byte[0];
            var Polecenie = "FTW" + GS + "A";
            OpisStawkiVAT Stawka = null;
            IEnumerable<OpisStawkiVAT> StawkiLitery = null;
            bool Pierwsza = true;
            for (var Kod = 'A'; Kod <= 'G'; Kod++)
            {
                Stawka = null;
                StawkiLitery = this.StawkiVAT.Where(ST => ST.Litera == Kod);
                if (StawkiLitery != null)
                {
                    if (StawkiLitery.Count() > 0)
                    {
                        // Only the first rate per letter is used; duplicates for the same letter
                        // are ignored.
                        Stawka = StawkiLitery.First();
                    }
                }
                if (Pierwsza)
                {
                    Pierwsza = false;
                }
                else
                {
                    Polecenie += RS;
                }

                Polecenie += Kod;
                if (Stawka == null)
                {
                    Polecenie += "?";
                }
                else if (Stawka.VAT_CzyZwolniona)
                {
                    Polecenie += "=";
                }
                else if (Stawka.VAT_CzyNiePodlega)
                {
                    Polecenie += "?";
                }
                else
                {
                    // Replacing '.' with ',' gives a comma decimal whether the current culture
                    // formats with a dot or a comma.
                    Polecenie += Stawka.VAT_Procent.ToString("F2").Replace('.', ',');
                }
            }
            var Wynik = WyslanieKomendyElzabSTX(Polecenie, 5, out _Data);
            if (Wynik)
            {
                var S2 = _encoding.GetString(_Data).Split(GS[0], FS[0]);
                if (S2.Length > 1)
                {
                    // A second reply field longer than five characters carries an error code
                    // before its last five characters. The code is put into KomunikatBledu, and
                    // CzyUsunacRozkazZKolejki is set on DaneParagonu.
                    if (S2[1].Length > 5)
                    {
                        DaneParagonu.CzyUsunacRozkazZKolejki = true;
                        Polecenie = S2[1].Substring(0, S2[1].Length - 5);
                        KomunikatBledu = "BŁĄD NUMER " + Polecenie;
                        return false;
                    }
                }
            }
            return Wynik;
        }
        /// <summary>
        /// Dates are sent as six digits, two-digit year then month and day. The same Numer fills
        /// both the J and K fields, so it asks for a single document number within the date range.
        /// </summary>
        public override bool WydrukKopiiDokumentuZPamieciFiskalnej(int Numer, bool CzyParagon, DateTime Od, DateTime Do)
        {
            var _Data = new byte[0];
            var Wynik = WyslanieKomendyElzabSTX("dPC" + GS + "YA" + Od.ToString("yyMMdd") + RS + "B" + Do.ToString("yyMMdd") + GS + "ZJ" + Numer.ToString().Trim() + RS + "K" + Numer.ToString().Trim(), 5, out _Data);
            if (Wynik)
            {
                var S2 = _encoding.GetString(_Data).Split(GS[0], FS[0]);
            }

            return Wynik;
        }

        /// <summary>
        /// Returns true without sending any command.
        /// </summary>
        protected override bool RaportOkresowy(DateTime OdDnia, DateTime DoDnia)
        {
            return true;
        }

        protected override bool WydrukPotwierdzeniaKK(bool CzyOryginal)
        {
            return base.WydrukPotwierdzeniaKK(CzyOryginal);
        }
        /// <summary>
        /// Invoice lines use the receipt-line command. The line counter is a local that is thrown
        /// away, and only the Poprawnie result counts as success.
        /// </summary>
        protected override bool WydrukujLinijkeFaktury(int NumerLinijki)
        {
            var NumerLinijkiParagnu = 0;
            return this.WydrukujLinijkeParagonu(NumerLinijki, ref NumerLinijkiParagnu) == EnumWynikLinijki.Poprawnie;
        }

        /// <summary>
        /// The NR argument is not sent; the lines are printed as plain non-fiscal text.
        /// </summary>
        protected override bool WydrukujDuzyNumerWnetrze(List<string> X, string NR)
        {
            return WydrukujNiefiskalny(X);
        }
        /// <summary>
        /// Uses the same opening and closing steps as WydrukujNiefiskalny, with one "NF" field
        /// carrying Kod. The 900 ms pause runs after the idle check and before the first command.
        /// </summary>
        public override bool WydrukujKODQR(string Kod)
        {
            if (!CzekamNaInnyWydruk)
            {
                return false;

            }

            Thread.Sleep(900);
            var _Data = new byte[0];
            if (WyslanieKomendyElzabSTX("RNP" + GS + "K", 5, out _Data))
            {
                var S2 = _encoding.GetString(_Data).Split(GS[0]);
            }
            else
            {
                return false;
            }
            if (WyslanieKomendyElzabSTX("RNP" + GS + "NF" + Kod, 5, out _Data))
            {
                var S2 = _encoding.GetString(_Data).Split(GS[0]);
            }
            else
            {
                return false;
            }
            if (WyslanieKomendyElzabSTX("RNP" + GS + "M", 5, out _Data))
            {
                var S2 = _encoding.GetString(_Data).Split(GS[0]);
            }
            else
            {
                return false;
            }

            return CzekamNaInnyWydruk;
        }
        /// <summary>
        /// Closes the document with its total, taken from SumaDokumentuBezKaucji. The total is
        /// formatted with two decimals and a comma. If the total is accepted, the method then
        /// queries the counter and stores the next print number. A failed counter query does not
        /// make the method return false.
        /// </summary>
        protected override bool WydrukujPodsumowanieFaktury()
        {
            var _Data = new byte[0];
            if (WyslanieKomendyElzabSTX("LCL" + GS + "RA" + SumaDokumentuBezKaucji().ToString("f2").Replace('.', ','), 5, out _Data))
            {
                var S2 = _encoding.GetString(_Data).Split(GS[0], FS[0]);
                if (S2.Length < 2)
                {
                    return false;
                }
                if (S2[1].Length > 5)
                {
                    return false;
                }
                if (WyslanieKomendyElzabSTX("SQR" + GS + "A10", 5, out _Data))
                {
                    var S3 = _encoding.GetString(_Data).Split(GS[0], FS[0], RS[0]);
                    if (S3.Length > 3)
                    {
                        // Drops the first character and the last five characters of the fourth
                        // field, then adds one. Example: "A123" followed by five tail characters
                        // yields 123, so NumerWydrukuFaktury becomes 124.
                        var S4 = S3[3].Substring(1, S3[3].Length - 6);
                        var NrF = 0;
                        if (int.TryParse(S4.Trim(), out NrF))
                        {
                            DaneParagonu.NumerWydrukuFaktury = NrF + 1;
                        }


                    }
                }
            }
            else
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Order matters: an optional buyer NIP (sent only when longer than five characters), then
        /// the payment form, account number and operator text lines, then the total, then the
        /// counter query. Each of these steps except the counter query must return a reply with at
        /// least two fields and a second field of at most five characters. Otherwise the method
        /// stops with false.
        /// </summary>
        protected override bool WydrukujPodsumowanieParagonu()
        {
            var _Data = new byte[0];
            if (DaneParagonu.NIP.Length > 5)
            {
                if (WyslanieKomendyElzabSTX("LNP" + GS + "OA" + DaneParagonu.NIP.Trim(), 5, out _Data))
                {
                    var S2 = _encoding.GetString(_Data).Split(GS[0], FS[0]);
                    if (S2.Length < 2)
                    {
                        return false;
                    }
                    if (S2[1].Length > 5)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            if (WyslanieKomendyElzabSTX("LAL" + GS + "QAA" + DaneParagonu.FormaPlatnosci, 5, out _Data))
            {
                var S2 = _encoding.GetString(_Data).Split(GS[0], FS[0]);
                if (S2.Length < 2)
                {
                    return false;
                }
                if (S2[1].Length > 5)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
            if (WyslanieKomendyElzabSTX("LAL" + GS + "QAANumer rachunku " + DaneParagonu.NumerRachunku, 5, out _Data))
            {
                var S2 = _encoding.GetString(_Data).Split(GS[0], FS[0]);
                if (S2.Length < 2)
                {
                    return false;
                }
                if (S2[1].Length > 5)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
            if (WyslanieKomendyElzabSTX("LAL" + GS + "QAAOperator " + DaneParagonu.Operator, 5, out _Data))
            {
                var S2 = _encoding.GetString(_Data).Split(GS[0], FS[0]);
                if (S2.Length < 2)
                {
                    return false;
                }
                if (S2[1].Length > 5)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            if (WyslanieKomendyElzabSTX("LCL" + GS + "RA" + SumaDokumentuBezKaucji().ToString("f2").Replace('.', ','), 5, out _Data))
            {
                var S2 = _encoding.GetString(_Data).Split(GS[0], FS[0]);
                if (S2.Length < 2)
                {
                    return false;
                }
                if (S2[1].Length > 5)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
            // A failed or unparsable counter query leaves NumerWydrukuFiskalnego unchanged and
            // still returns true.
            if (WyslanieKomendyElzabSTX("SQR" + GS + "A10", 5, out _Data))
            {
                var S3 = _encoding.GetString(_Data).Split(GS[0], FS[0], RS[0]);
                if (S3.Length > 3)
                {
                    var S4 = S3[3].Substring(1, S3[3].Length - 6);
                    var NrF = 0;
                    if (int.TryParse(S4.Trim(), out NrF))
                    {
                        DaneParagonu.NumerWydrukuFiskalnego = NrF + 1;
                    }

                }
            }
            return true;
        }
        /// <summary>
        /// The unique number comes from the second field of the "FNR" reply. Its first character is
        /// dropped, and the last five are dropped when it is long enough. The type and version come
        /// from the "XTR" reply and are read only when it has more than three fields. A failed
        /// query keeps the previous values.
        /// </summary>
        public override string OdczytajInformacje()
        {
            var _Data = new byte[0];
            if (WyslanieKomendyElzabSTX("FNR", 5, out _Data))
            {
                var Slowa = _encoding.GetString(_Data).Split(GS[0]);
                if (Slowa.Length > 1)
                {
                    NumerUnikatowy = Slowa[1].Substring(1);
                    if (NumerUnikatowy.Length > 5)
                    {
                        NumerUnikatowy = NumerUnikatowy.Substring(0, NumerUnikatowy.Length - 5);
                    }
                }
            }
            if (WyslanieKomendyElzabSTX("XTR", 5, out _Data))
            {
                var Slowa = _encoding.GetString(_Data).Split(GS[0]);
                if (Slowa.Length > 3)
                {
                    TypDrukarki = Slowa[1].Substring(1);
                    WersjaDrukarki = Slowa[2].Substring(1);
                }
            }
            return NumerUnikatowy;
        }
        /// <summary>
        /// Succeeds only when the reply's second RS field has at least 14 characters and its
        /// character at index 8 is '0' or '1'.
        /// </summary>
        public override bool OdczytajStatusSzybko()
        {
            var _Data = new byte[0];
            if (!WyslanieKomendyElzabSTX(PytanieOStatus, 5, out _Data))
            {
                return false;
            }
            var S = _encoding.GetString(_Data).Split(RS[0]);
            if (S.Length < 2)
            {
                return false;
            }
            if (S[1].Length < 14)
            {
                return false;
            }
            if ((S[1][8] != '0') & (S[1][8] != '1'))
            {
                return false;
            }
            return true;

        }
        /// <summary>
        /// Returns true while the printer reports it is busy. Every failure, whether in sending, a
        /// short reply, unparsable hex or a zero value, returns false. CzekamNaInnyWydruk therefore
        /// treats a failed query as idle.
        /// </summary>
        protected bool CzyDrukuje()
        {
            var _Data = new byte[0];

            if (!WyslanieKomendyElzabSTX(PytanieOStatus2, 5, out _Data))
            {
                return false;
            }
            var S = _encoding.GetString(_Data).Split(GS[0], RS[0]);
            if (S.Length < 3)
            {
                return false;
            }
            if (S[2].Length < 7)
            {
                return false;
            }
            // The status word is the hex text between the first character and the last five.
            // Example: "x0201" plus tail gives 0x201 = 513.
            var Tekst = S[2].Substring(1, S[2].Length - 6);
            Int64 Liczba = 0;
            try
            {
                Liczba = Convert.ToInt64(Tekst, 16);
            }
            catch (Exception)
            {
                return false;
            }
            if (Liczba == 0)
            {
                return false;
            }
            // On little-endian platforms BitArray index i matches bit i of the value. If bit 0 is
            // set the result is true; otherwise bit 9 decides. Example: 513 gives true via bit 0,
            // 512 gives true via bit 9, and 4 gives false.
            BitArray BityStatusu = new BitArray(BitConverter.GetBytes(Liczba));
            if (!BityStatusu[0])
            {
                return BityStatusu[9];
            }
            else
            {
                return true;
            }
            
        }
        /// <summary>
        /// Every read of this property polls the device: up to 200 checks 100 ms apart, about 20 s
        /// plus the time spent communicating. It returns true as soon as CzyDrukuje reports not
        /// busy, and false if the printer is still busy after the last check.
        /// </summary>
        protected bool CzekamNaInnyWydruk
        {
            get
            {
                var licznik = 200;
                while (licznik > 0)
                {
                    if (!CzyDrukuje())
                    {
                        return true;

                    }
                    licznik--;
                    System.Threading.Thread.Sleep(100);
                }

                return false;
            }
        }
        /// <summary>
        /// First the "LPC" query must return the number 0 (the digits between its first character
        /// and last five). Any positive value aborts. Only then is "LOR" sent, and the second FS
        /// field must be under six characters for success.
        /// </summary>
        protected override bool WydrukujNaglowekParagonu()
        {
            if (!CzekamNaInnyWydruk)
            {
                return false;

            }
            var _Data = new byte[0];
            if (!WyslanieKomendyElzabSTX("LPC", 5, out _Data))
            {
                return false;
            }
            var S2 = _encoding.GetString(_Data).Split(GS[0]);
            if (S2.Length < 2)
            {
                return false;
            }
            if (S2[1].Length < 7)
            {
                return false;
            }
            var T = S2[1].Substring(1, S2[1].Length - 6);
            var NUM = 0;
            if (!int.TryParse(T, out NUM))
            {
                KomunikatBledu = "BŁĄD NUMER " + NUM.ToString();
                return false;
            }
            if (NUM > 0)
            {
                return false;
            }
            if (!WyslanieKomendyElzabSTX("LOR", 5, out _Data))
            {
                return false;
            }
            S2 = _encoding.GetString(_Data).Split(FS[0]);
            if (S2.Length < 2)
            {
                return false;
            }
            if (S2[1].Length < 6)
            {
                return true;
            }

            return false;

        }
        /// <summary>
        /// Sends "LPC" with A0 and requires 0, as the receipt header does. Then it sends the
        /// invoice number with the copy count, and then a text block. The block holds the bank
        /// account, the client name in up to three 42-character parts, the NIP and the due date.
        /// Each step must return a second field shorter than six characters.
        /// </summary>
        protected override bool WydrukujNaglowekFaktury()
        {
            var _Data = new byte[0];
            if (WyslanieKomendyElzabSTX("LPC" + GS + "A0", 5, out _Data))
            {
                var S2 = _encoding.GetString(_Data).Split(GS[0]);
                if (S2.Length < 2)
                {
                    return false;
                }
                if (S2[1].Length < 7)
                {
                    return false;
                }
                var T = S2[1].Substring(1, S2[1].Length - 6);
                var NUM = 0;
                if (!int.TryParse(T, out NUM))
                {
                    return false;
                }
                if (NUM > 0)
                {
                    return false;
                }
                // The count sent is one less than IloscKopii, and never below zero. Example: 3
                // gives "C2", and 0 gives "C0".
                var IloscKopii = DaneParagonu.IloscKopii - 1;
                if (IloscKopii < 0)
                {
                    IloscKopii = 0;
                }
                if (!WyslanieKomendyElzabSTX("LOI" + GS + "DA" + DaneParagonu.NumerFaktury.Trim() + RS + string.Format("C{0}", IloscKopii), 5, out _Data))
                {
                    return false;
                }
                S2 = _encoding.GetString(_Data).Split(FS[0]);
                if (S2.Length < 2)
                {
                    return false;
                }
                if (S2[1].Length >= 6)
                {
                    return false;
                }
                var polecenie = "LTD" + GS + "PAA" + "Konto:" + global::Narzedzia.Parametry.FirmaKontoBankowe + RS;
                var pierwsza = string.Empty;
                var druga = string.Empty;
                var trzecia = string.Empty;
                // The client name is cut at offsets 0, 42 and 84, and only non-empty parts after
                // the first are sent with US. Example: a 100-character name gives parts of 42, 42
                // and 16 characters. Text beyond 126 characters is not sent.
                pierwsza = StringNieDluzszyNiz(DaneParagonu.NazwaKlientaCala, 42);
                if (DaneParagonu.NazwaKlientaCala.Length > 42)
                {
                    druga = StringNieDluzszyNiz(DaneParagonu.NazwaKlientaCala.Substring(42), 42);
                }
                if (DaneParagonu.NazwaKlientaCala.Length > 84)
                {
                    trzecia = StringNieDluzszyNiz(DaneParagonu.NazwaKlientaCala.Substring(84), 42);
                }
                polecenie += "BA" + pierwsza;
                if (druga.Length > 0)
                {
                    polecenie += US + "B" + druga;
                }
                if (trzecia.Length > 0)
                {
                    polecenie += US + "C" + trzecia;
                }

                // The due date is sent as two-digit day, two-digit month and four-digit year,
                // separated by dots.
                polecenie += US + "D" + "NIP:" + DaneParagonu.NIP + RS + "C" + DaneParagonu.Termin.ToString("dd.MM.yyyy");
                if (!WyslanieKomendyElzabSTX(polecenie, 5, out _Data))
                {
                    return false;
                }
                S2 = _encoding.GetString(_Data).Split(FS[0], US[0], GS[0]);
                if (S2.Length < 2)
                {
                    return false;
                }
                if (S2[1].Length >= 6)
                {
                    return false;
                }


            }
            else
            {
                return false;

            }
            return true;
        }
        /// <summary>
        /// Like RaportKoncaZmiany, but it prints NazwaTowaruBezNormalizacji instead of NazwaTowaru.
        /// </summary>
        public override bool WydrukujZamowienie()
        {
            var Do_wydruku = new List<string>();
            foreach (var Linijka in this.DaneParagonu.Linijki)
            {
                Do_wydruku.Add(Linijka.NazwaTowaruBezNormalizacji);
            }
            return WydrukujNiefiskalny(Do_wydruku);

        }
        /// <summary>
        /// No command is sent; display text is discarded for this printer.
        /// </summary>
        public override void WyslanieDoWyswietlacza(string TekstDoWyslania)
        {
        }

        /// <summary>
        /// A line index past the end is logged and reported as Innyblad. A line is sent as
        /// packaging only when CzyOpakowanieZwrotne is set and NumerFaktury is blank; otherwise it
        /// goes out as an item line. Quantity has three decimals and prices two, all with comma
        /// decimals.
        /// </summary>
        protected override EnumWynikLinijki WydrukujLinijkeParagonu(int NumerLinijki, ref int NumerLinijkiParagonu)
        {
            RozkazDFLinijka Linijka;
            if (DaneParagonu.Linijki.Count > NumerLinijki)
            {
                Linijka = DaneParagonu.Linijki[NumerLinijki];

            }
            else
            {
                ZapiszDoLogu("Brak linijki paragonu o numerze " + NumerLinijki.ToString());
                return EnumWynikLinijki.Innyblad;
            }

            var Polecenie = string.Empty;
            if ((Linijka.CzyOpakowanieZwrotne) && (DaneParagonu.NumerFaktury.Trim().Length == 0))
            {
                Polecenie = "LRP" + GS + "HA" + Linijka.Ilosc.ToString("f3").Replace('.', ',') + RS + "B" + Linijka.CenaBrutto.ToString("f2").Replace('.', ',') + RS;
                Polecenie += "C100" ;

            }
            else
            {
                Polecenie = "LIT" + GS + "GA" + Linijka.NazwaTowaru + RS + "B" + Linijka.StawkaVATLiterami.ToString();
                Polecenie += RS + "C" + Linijka.Ilosc.ToString("f3").Replace('.', ',') + RS + "D" + Linijka.CenaBrutto.ToString("f2").Replace('.', ',') + RS;
                Polecenie += "E" + Linijka.Wartosc.ToString("f2").Replace('.', ',');

                // A base price above the gross price adds a text field with the difference.
                // Example: 12.50 and 10.00 add "Rabat 2,50", or "Rozliczono zaliczkę 2,50" when
                // CzyRozliczenieZaliczki is set.
                if (Linijka.CenaPodstawowa > Linijka.CenaBrutto)
                {
                    if (Linijka.CzyRozliczenieZaliczki)
                    {
                        Polecenie += RS + "HA" + "Rozliczono zaliczkę " + (Linijka.CenaPodstawowa - Linijka.CenaBrutto).ToString("f2").Replace('.', ',');
                    }
                    else
                    {
                        Polecenie += RS + "HA" + "Rabat " + (Linijka.CenaPodstawowa - Linijka.CenaBrutto).ToString("f2").Replace('.', ',');
                    }
                }

            }
            var _Data = new byte[0];
            if (!WyslanieKomendyElzabSTX(Polecenie, 5, out _Data))
            {
                return EnumWynikLinijki.Innyblad;
            }
            var BladLinijkiParagonu = 0;
            // A second reply field that parses as a positive number is logged and stored in
            // KomunikatBledu as a line error. A field longer than five characters also fails.
            var S2 = _encoding.GetString(_Data).Split(FS[0], GS[0]);
            if (S2.Length > 1)
            {
                if (int.TryParse(S2[1], out BladLinijkiParagonu))
                {
                    if (BladLinijkiParagonu > 0)
                    {
                        ZapiszDoLogu("Błąd komendy linijka numer " + BladLinijkiParagonu.ToString());
                        KomunikatBledu = "Błąd komendy linijka numer " + BladLinijkiParagonu.ToString();
                        return EnumWynikLinijki.Innyblad;
                    }
                }
                if (S2[1].Length > 5)
                {
                    return EnumWynikLinijki.Innyblad;
                }
            }

            return EnumWynikLinijki.Poprawnie;
        }

        /// <summary>
        /// Parameters without "COM" are read as an address and port split on ',', '|', ';' or ':'.
        /// The port defaults to 1001 when it is missing or not numeric. Parameters with "COM" go to
        /// the serial settings. Both paths then read the device identity and send one fixed setup
        /// command, whose result is ignored.
        /// </summary>
        public override void UstawKomunikacje(string Parametry, byte pNumerZwolnionejStawkiVAT)
        {
            if (!Parametry.Contains("COM"))
            {
                CzyPolaczenieEthernet = true;
                PortRS = null;
                var WP_S = Parametry.Split(',', '|', ';', ':');
                try
                {
                    AdresIP = WP_S[0].Trim();
                    if (WP_S.Length > 1)
                    {
                        if (!int.TryParse(WP_S[1].Trim(), out Port))
                        {
                            Port = 1001;
                        }
                    }
                    else
                    {
                        Port = 1001;

                    }
                }
                catch (Exception)
                {
                }


            }
            else
            {
                CzyPolaczenieEthernet = false;
                if (PortRS == null)
                {
                    PortRS = new System.IO.Ports.SerialPort();
                }
                NumerZwolnionejStawkiVAT = pNumerZwolnionejStawkiVAT;
                UstawPortRS(Parametry);
                // When the parameters have fewer than two parts after splitting on ',' or ';', the
                // baud rate is forced to 115200. Eight data bits, even parity and one stop bit are
                // always set after UstawPortRS, so they override whatever that call set.
                if (Parametry.Split(',', ';').Length < 2)
                {
                    PortRS.BaudRate = 115200;
                }
  
                PortRS.StopBits = System.IO.Ports.StopBits.One;
                PortRS.DataBits = 8;
                PortRS.Parity = System.IO.Ports.Parity.Even;

            }
            OdczytajInformacje();
            var _Data = new byte[0];
            WyslanieKomendyElzabSTX("YOW" + GS + "KS4FenraLin", 5, out _Data);

        }

        /// <summary>
        /// Public entry point for free-text printing. It waits for idle and returns the same result
        /// as WydrukujNiefiskalny.
        /// </summary>
        public override bool WydrukujDokumentNiefiskalny(List<string> wejscie)
        {
            return WydrukujNiefiskalny(wejscie);
        }
        #endregion

    }
}

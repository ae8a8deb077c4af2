/*
 * Drives a Novitus HDe fiscal printer through the Posnet-style command set inherited from
 * DFPosnetThermal. It changes how non-fiscal lines, the quick status query, the three invoice
 * steps (header, each line, summary) and the VAT rate table are sent. Each method builds a command
 * string and passes it to KomendaPosnet, which returns the success flag. The invoice methods read
 * from the shared DaneParagonu, and the header reports how many lines DaneParagonu.Linijki holds.
 * The status query manages its own connection and leaves its result in BladWykonaniaRozkazu.
 */
using Narzedzia;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace CommonDeviceCommunication.DrukarkaFiskalna
{
    /// <summary>
    /// Klasa reprezentująca komunikację z drukarką fiskalną posnet Novitus HD
    /// </summary>
    public class DrukarkaNovitusHDe : DFPosnetThermal
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public DrukarkaNovitusHDe(EventHandler<bool> onFiscalDocumentCopyPrinted = null)
        {
            // The callback may be null, which is also the default when no argument is given.
            OnFiscalDocumentCopyPrinted = onFiscalDocumentCopyPrinted;
        }

        protected override bool CzyOsobnoDrukowacOpakowania => true;

        /// <summary>
        /// Metoda zwracająca nazwę drukarki
        /// </summary>
        /// <returns>Nazwa drukarki</returns>
        public override string NazwaDrukarki()
        {
            return "Novitus HDe " + WersjaDrukarki;
        }

        /// <summary>
        /// Rodzaj wydruku nieuiskalnego Novitus HDe
        /// </summary>
        protected override byte RodzajWydrukuNieFiskalnego
        {
            get
            {
                return 200; // Novitus HDe
            }
        }

        /// <summary>
        /// Komenda kończąca raport niefiskalny
        /// </summary>
        protected override string KomendaKoncaRaportuNiefiskalnego
        {
            get
            {
                return base.KomendaKoncaRaportuNiefiskalnego;
            }
        }

        /// <summary>
        /// Metoda Umożliwia wydrukowanie tekstu na drukarce fiskalnej w postaci linijki niefiskalnej.
        /// </summary>
        /// <param name="Tresc">Tekst linijki niefiskalnej</param>
        /// <param name="RodzajWydruku">Rodzaj wydruku. Informuje o tym czy linijka ma być wyrównana, pogrubiona itd.</param>
        /// <param name="NumerLinijki">Numer linijki wydruku</param>
        /// <returns>Prawda kiedy bez błędu</returns>
        public override bool LinijkaNiefiskalna(string Tresc, byte RodzajWydruku, byte NumerLinijki)
        {
            // Blank or whitespace-only text reports success without sending anything to the
            // printer.
            if (Tresc.Trim().Length == 0)
            {
                return true; // nie wysyłamy pustych linijek
            }
            // For example, RodzajWydruku 1 and NumerLinijki 3 give "1;3;0;0;0;0;0$w", then the
            // text cut to 60 characters, then ENTER.
            string Rozkaz = RodzajWydruku.ToString().Trim() + @";" + NumerLinijki.ToString().Trim() + @";0;0;0;0;0" + @"$w" +
                StringNieDluzszyNiz(Tresc, 60) + DaneStale.ENTER.ToString();
            return KomendaPosnet(Rozkaz, true);
        }

        protected override string KoniecKomendyPoczatkuWydrukuNiefiskalnego
        {
            get { return base.KoniecKomendyPoczatkuWydrukuNiefiskalnego; }
        }

        /// <summary>
        /// Wysłanie do drukarki komendy otwarcia kopi pamięci.
        /// </summary>
        /// <returns>Prawda, kiedy bez błędu</returns>
        public override bool KopiaPamieci()
        {
            return base.KopiaPamieci();
        }

        /// <summary>
        /// Metoda odczytująca status drukarki (komenda #s)
        /// </summary>
        /// <returns>Prawda, kiedy drukarka nie zgłasza błędu</returns>
        public override bool OdczytajStatusSzybko()
        {
            // This is set only when this method opened the serial port itself. An already open
            // port is then left open for whoever opened it.
            bool CzyTrzebaZamknac = false; // Zmienna pomocnicza do zamykania połączenia dla RS
            if (!CzyPolaczenieEthernet)
            {
                // In serial mode with no port configured, the method returns false without setting
                // KomunikatBledu.
                if (PortRS == null) { return false; }
                if (!PortRS.IsOpen)
                {
                    CzyTrzebaZamknac = true;
                    try { PortRS.Open(); }
                    catch (Exception ex)
                    {
                        KomunikatBledu = ex.Message;
                        return false;
                    }
                }
            } 
            // The query is framed as ESC, "P0#s", ESC and a backslash.
            if (!KomendaPosnet(DaneStale.ESC.ToString() + @"P0#s" + DaneStale.ESC.ToString() + @"\", false))
            {
                KomunikatBledu = @"Błąd wysyłki pytania o status #s";
                if (!CzyPolaczenieEthernet)
                {
                    if (CzyTrzebaZamknac)
                    {
                        // The port is closed after a 200 ms pause. An exception from Close is
                        // appended to the message rather than rethrown.
                        try { System.Threading.Thread.Sleep(200); PortRS.Close(); }
                        catch (Exception ex)
                        {
                            KomunikatBledu += ex.Message;
                        }
                    }
                }
                else
                {
                    // Over Ethernet the connection is dropped on failure, as it is on success
                    // below.
                    Rozlacz();
                }
                return false; // Wyszedł błąd, nie symulujemy że był status sprawdzony pomyślnie 
            }
            // A short pause is made before the reply is read, over TCP or from the serial port.
            Thread.Sleep(50);
            byte[] OdebraneDane = CzyPolaczenieEthernet ? OdczytajOdpowiedzTCP(250) : OdbierzRS(6);
            string OdebraneDaneS = Encoding.UTF8.GetString(OdebraneDane);

            // The connection is released before parsing, so parsing works only on the bytes
            // already received.
            if (CzyPolaczenieEthernet)
            {
                Rozlacz();
            }
            else
            {
                if (CzyTrzebaZamknac)
                {
                    try { Thread.Sleep(200); PortRS.Close(); }
                    catch (Exception ex)
                    {
                        KomunikatBledu += ex.Message;
                    }
                }
            }
            // A reply of five characters or fewer counts as no answer. Otherwise the first five
            // characters are dropped as echo.
            if (OdebraneDaneS.Length > 5)
            {
                OdebraneDaneS = OdebraneDaneS.Substring(5); // ucinamy echo
                // This is preset to a nonzero value, so a reply that fails the shape checks below
                // makes the method return false.
                BladWykonaniaRozkazu = 250;

                // The reply must split on ';' and '/' into more than three fields, and its last
                // field must be longer than three characters. For example, "0;1;0;1/abcd" gives
                // five fields ending in "abcd", so "0" is parsed and the method returns true.
                string[] OdebraneDaneT = OdebraneDaneS.Split(';', '/');
                if (OdebraneDaneT.Length > 3)
                {
                    if (OdebraneDaneT[OdebraneDaneT.Length - 1].Length > 3)
                    {
                        try
                        {
                            BladWykonaniaRozkazu = WalkaZNullami.Int2Int(OdebraneDaneT[0].Trim()); // statusy operacji fiskalnej (w bitach)
                        }
                        catch (Exception ex)
                        {
                            WyslijKomunikatBledu(ex.Message);
                            // If the first field fails to convert, the error is reported and a
                            // nonzero code is stored.
                            BladWykonaniaRozkazu = 255;
                        }
                    }
                }
            }
            else
            {
                WyslijKomunikatBledu(@"Brak odpowiedzi na pytanie o status #s");
                BladWykonaniaRozkazu = 250;
            }
            // Any nonzero value, including status bits parsed from the reply, gives false.
            if (BladWykonaniaRozkazu > 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        protected override bool WydrukujNaglowekFaktury()
        {
            // Client name, street and city are each word-wrapped separately into address lines. A
            // word is added while the line plus the word stays under 44 characters. Lines begun
            // this way start with a space, and a single word longer than the limit is not split.
            List<string> pozycjeAdresu = new List<string>();
            string[] nazwa = (DaneParagonu.NazwaKlienta1 + " " + DaneParagonu.NazwaKlienta2 + " " + DaneParagonu.NazwaKlienta3).Split(' ');
            string s = "";
            for (int i = 0; i < nazwa.Length; i++)
            {
                if ((s + nazwa[i]).Length < 44)
                    s += " " + nazwa[i];
                else
                {
                    pozycjeAdresu.Add(s);
                    s = nazwa[i];
                }
            }
            if (s.Length > 0)
                pozycjeAdresu.Add(s);

            string[] ulica = DaneParagonu.Ulica.Split(' ');
            s = "";
            for (int i = 0; i < ulica.Length; i++)
            {
                if ((s + ulica[i]).Length < 44)
                    s += " " + ulica[i];
                else
                {
                    pozycjeAdresu.Add(s);
                    s = ulica[i];
                }
            }
            if (s.Length > 0)
                pozycjeAdresu.Add(s);

            string[] miasto = DaneParagonu.Miasto.Split(' ');
            s = "";
            for (int i = 0; i < miasto.Length; i++)
            {
                if ((s + miasto[i]).Length < 44)
                    s += " " + miasto[i];
                else
                {
                    pozycjeAdresu.Add(s);
                    s = miasto[i];
                }
            }
            if (s.Length > 0)
                pozycjeAdresu.Add(s);

            // With more than five wrapped lines, all fields are trimmed and joined with spaces,
            // then cut into 44-character pieces that ignore word boundaries. For example, a
            // 100-character text gives pieces of 44, 44 and 12.
            if (pozycjeAdresu.Count > 5)
            {
                pozycjeAdresu = new List<string>();
                s = DaneParagonu.NazwaKlienta1.Trim() + " " + DaneParagonu.NazwaKlienta2.Trim() + " " + DaneParagonu.NazwaKlienta3.Trim() + " " + DaneParagonu.Ulica.Trim() + " " + DaneParagonu.Miasto.Trim();
                int dlugoscTekstu = 0;
                int dlugoscLinijki = 0;
                byte dl = 44;
                while (dlugoscTekstu < s.Length)
                {
                    if (s.Length - dlugoscTekstu > dl)
                        dlugoscLinijki = dl;
                    else
                        dlugoscLinijki = s.Length - dlugoscTekstu;
                    pozycjeAdresu.Add(s.Substring(dlugoscTekstu, dlugoscLinijki));
                    dlugoscTekstu += dlugoscLinijki;
                }
            }

            // The header always carries at least three address lines, padded with empty ones.
            while (pozycjeAdresu.Count < 3)
                pozycjeAdresu.Add(string.Empty);

            // The prefix states the invoice line count and the number of address lines that
            // follow. Next come the invoice number with backslashes turned into '_' and cut to 15
            // characters, then the address lines, NIP (20 characters), date, payment form, an
            // empty field, the operator (16 characters) and "#9999", each ended by ENTER.
            string Rozkaz = DaneParagonu.Linijki.Count.ToString().Trim() + @";" + pozycjeAdresu.Count.ToString() + @";1;2;0;0;0;0;0;0;" + @"$h";
            Rozkaz += StringNieDluzszyNiz(DaneParagonu.NumerFaktury.Replace('\\', '_'), 15) + DaneStale.ENTER.ToString();

            foreach (string pozycja in pozycjeAdresu)
                Rozkaz += pozycja + DaneStale.ENTER.ToString();

            Rozkaz += StringNieDluzszyNiz(DaneParagonu.NIP, 20) + DaneStale.ENTER.ToString();
            Rozkaz += DaneParagonu.DataWystawienia.ToString() + DaneStale.ENTER.ToString();
            Rozkaz += DaneParagonu.FormaPlatnosci.ToString() + DaneStale.ENTER.ToString();
            Rozkaz += string.Empty + DaneStale.ENTER.ToString(); //pusta pozycja
            Rozkaz += StringNieDluzszyNiz(DaneParagonu.Operator, 16) + DaneStale.ENTER.ToString();
            Rozkaz += "#9999" + DaneStale.ENTER.ToString();
            return KomendaPosnet(Rozkaz, true);
        }

        protected override bool WydrukujLinijkeFaktury(int NumerLinijki)
        {
            RozkazDFLinijka Linijka;
            // An index past the end is logged and reported as failure.
            if (DaneParagonu.Linijki.Count > NumerLinijki)
                Linijka = DaneParagonu.Linijki[NumerLinijki];
            else
            {
                ZapiszDoLogu("Brak linijki paragonu o numerze " + NumerLinijki.ToString());
                return false;
            }
            string s = string.Empty;

            // The VAT code from StawkaVAT is put in front of the name, and both together are cut
            // to 38 characters, so the code uses part of that limit.
            string Nazwa = StringNieDluzszyNiz(StawkaVAT(Linijka.StawkaVAT).ToString() + Linijka.NazwaTowaru.Trim(), 38);

            // Printer line numbers are one-based: index 0 is sent as "1$l".
            s = (NumerLinijki + 1).ToString().Trim() + @"$l" + Nazwa + DaneStale.ENTER.ToString();
            s += KonwersjaDecimal(Linijka.Ilosc, 3) + DaneStale.ENTER.ToString();
            // The last part sends VAT code, gross price and value separated by '/', with a
            // trailing '/'.
            s += StawkaVAT(Linijka.StawkaVAT).ToString() + "/" + KonwersjaDecimal(Linijka.CenaBrutto) + "/" + KonwersjaDecimal(Linijka.Wartosc) + @"/";

            if (!KomendaPosnet(s, true))
                return false;

            return true;
        }

        protected override bool WydrukujPodsumowanieFaktury()
        {
            decimal dokument_suma = SumaDokumentu();
            // The summary prints "ZAPLACONO" and sends the document total from SumaDokumentu
            // twice, followed by 0.
            string s = @"1;0;0;0;0;1;1;1;1;$e01" + DaneStale.ENTER.ToString() + @"ZAPLACONO" + DaneStale.ENTER.ToString();

            s += DaneStale.ENTER.ToString() + DaneStale.ENTER.ToString() + KonwersjaDecimal(dokument_suma) + "/" + KonwersjaDecimal(dokument_suma) + "/0/";
            if (!KomendaPosnet(s, true))
                return false;

            return true;
        }

        protected override bool WyslanieStawekVAT()
        {
            // There are seven slots, each preset to 101. A rate with VAT_Nr from 1 to 7 fills slot
            // VAT_Nr-1, other numbers are skipped, exempt rates are sent as 100, and a later rate
            // with the same number overwrites an earlier one. Slots that no rate fills keep 101.
            Decimal[] stawkiVAT = new Decimal[7] { 101, 101, 101, 101, 101, 101, 101 };
            int kod_przypisany_stawce_vat = 0;
            Decimal wartosc_stawki_vat = 0;
            foreach (OpisStawkiVAT stawka_vat in StawkiVAT)
            {
                kod_przypisany_stawce_vat = stawka_vat.VAT_Nr - 1;
                wartosc_stawki_vat = stawka_vat.VAT_Procent;
                if (stawka_vat.VAT_CzyZwolniona)
                    wartosc_stawki_vat = 100;

                if ((kod_przypisany_stawce_vat >= 0) && (kod_przypisany_stawce_vat < stawkiVAT.Length))
                    stawkiVAT[kod_przypisany_stawce_vat] = wartosc_stawki_vat;
            }

            // The command is "7$p" followed by all seven values, each ended by '/'.
            string s = @"7$p";
            for (int i = 0; i < stawkiVAT.Length; i++)
                s += KonwersjaDecimal(stawkiVAT[i]) + "/";

            if (!KomendaPosnet(s, true))
                return false;

            return true;
        }
    }
}

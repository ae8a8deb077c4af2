/*
 * Builds Novitus XML commands for an online fiscal printer on top of the inherited DFNovitusHDeXML
 * machinery. Each method first calls PoczatekDokumentu and gives up if it fails, then creates
 * elements through ObiektXML, appends them to the shared Glowny node and sends them with
 * KomendaNovitus(false). The invoice methods read everything from DaneParagonu and produce, in
 * invoice order, an opening faktura element, one pozycja element per line index and a closing
 * faktura element. The header carries NazwaKlienta2, NazwaKlienta3, street and city, while
 * NazwaKlienta1 travels only with the closing command. Text for the customer display goes through
 * the same build-and-send path.
 */
namespace CommonDeviceCommunication.DrukarkaFiskalna
{
    using CommonDeviceCommunication.DrukarkaFiskalna;
    using global::Narzedzia;
    using System;
    using System.Xml;

    #region NOVITUS
    public class DFNOVITUSONLINEXML : DFNovitusHDeXML
    {
        /// <summary>
        /// Stores the optional callback in the inherited OnFiscalDocumentCopyPrinted; calling
        /// without an argument leaves it null.
        /// </summary>
        public DFNOVITUSONLINEXML(EventHandler<bool> onFiscalDocumentCopyPrinted = null) : base()
        {
            OnFiscalDocumentCopyPrinted = onFiscalDocumentCopyPrinted;    
        }
        #region INTERFACE  DranoRio.IO.IDrukarkaFiskalna
        public override string NazwaDrukarki()
        {
            return "NOVITUS ONLINE XML";
        }
        #endregion
        #region INTERFACE DranoRio.IO.IDrukarkaFiskalna
        /// <summary>
        /// Sends text to the customer display as a sterowanie element with akcja wysw_klienta; if
        /// PoczatekDokumentu fails nothing is sent, and the result of KomendaNovitus is dropped
        /// because the method returns void.
        /// </summary>
        public override void WyslanieDoWyswietlacza(string TekstDoWyslania)
        {
            if (!PoczatekDokumentu())
            {
                return;
            }

            XmlNode XMLPozycja = ObiektXML.CreateElement("sterowanie");
            XMLPozycja.InnerText = string.Empty;
            XmlAttribute XMLAtrybut = ObiektXML.CreateAttribute("akcja");
            XMLAtrybut.Value = "wysw_klienta";
            XMLPozycja.Attributes.Append(XMLAtrybut);
            XMLAtrybut = ObiektXML.CreateAttribute("tekst");
            // Newlines are removed rather than replaced, so text over two lines is joined with no
            // separator, e.g. "Suma\n12.00" becomes "Suma12.00"; double quotes are dropped as
            // well.
            string Tekst = TekstDoWyslania.Replace("\n", "").Replace("\"", "").Trim();

            int II = 0;
            // Empty-bodied loop that strips leading '.' and ':' one at a time; II stays 0, so each
            // pass looks at the new first character, and the II < Length test stops it once the
            // text is empty.
            for (; II < Tekst.Length && ((Tekst[II] == '.' || Tekst[II] == ':') && Tekst.Length > 0); Tekst = Tekst.Substring(1)) ;

            // The same for the end, with II reset to the new last index after each removal.
            // Example: "..:Razem 5.00:." ends as "Razem 5.00", since dots inside the text are
            // kept.
            for (II = Tekst.Length - 1; II >= 0 && ((Tekst[II] == '.' || Tekst[II] == ':') && Tekst.Length > 0); Tekst = Tekst.Substring(0, Tekst.Length - 1), II = Tekst.Length - 1) ;

            XMLAtrybut.Value = Tekst;
            XMLPozycja.Attributes.Append(XMLAtrybut);
            Glowny.AppendChild(XMLPozycja);
            KomendaNovitus(false);
        }

        #endregion DranoRio.IO.IDrukarkaFiskalna
        // tu rozpoczyna się obsługa przygotowania fakury
        protected override bool WydrukujNaglowekFaktury()
        {
            int IloscKopii;

            if (!PoczatekDokumentu())
                return false;


            IloscKopii = DaneParagonu.IloscKopii - 1; // sterownik dodaje jeszcze jeden za dużo
            if (IloscKopii < 0)
                IloscKopii = 0;

            XmlNode XMLPozycja = ObiektXML.CreateElement("faktura");
            XMLPozycja.InnerText = string.Empty;
            XmlAttribute XMLAtrybut = ObiektXML.CreateAttribute("akcja");
            XMLAtrybut.Value = "poczatek";
            XMLPozycja.Attributes.Append(XMLAtrybut);
            XMLAtrybut = ObiektXML.CreateAttribute("numer");
            XMLAtrybut.Value = DaneParagonu.NumerFaktury.Trim();
            XMLPozycja.Attributes.Append(XMLAtrybut);
            XMLAtrybut = ObiektXML.CreateAttribute("nip");
            XMLAtrybut.Value = DaneParagonu.NIP;
            XMLPozycja.Attributes.Append(XMLAtrybut);
            XMLAtrybut = ObiektXML.CreateAttribute("opis");
            XMLAtrybut.Value = "obie";
            XMLPozycja.Attributes.Append(XMLAtrybut);
            XMLAtrybut = ObiektXML.CreateAttribute("nazwa_platnosci");
            // The two payment forms are joined with one space and not trimmed again, so an empty
            // second form leaves a trailing space.
            XMLAtrybut.Value = DaneParagonu.FormaPlatnosci.Trim() + " " + DaneParagonu.DrugaFormaPlatnosci.Trim();
            XMLPozycja.Attributes.Append(XMLAtrybut);
            XMLAtrybut = ObiektXML.CreateAttribute("data_platnosci");
            // Both dates are written day-month-year with dashes and a four-digit year.
            XMLAtrybut.Value = DaneParagonu.Termin.ToString("dd-MM-yyyy");
            XMLPozycja.Attributes.Append(XMLAtrybut);
            XMLAtrybut = ObiektXML.CreateAttribute("odbiorca");
            XMLAtrybut.Value = string.Empty;
            XMLPozycja.Attributes.Append(XMLAtrybut);
            XMLAtrybut = ObiektXML.CreateAttribute("wystawiajacy");
            XMLAtrybut.Value = string.Empty;
            XMLPozycja.Attributes.Append(XMLAtrybut);
            XMLAtrybut = ObiektXML.CreateAttribute("ilosc_kopii");
            // Works on the count already reduced by one and clamped at 0: DaneParagonu.IloscKopii
            // 3 gives 2 and sends "1", IloscKopii 2 sends "0", and IloscKopii 1 or 0 gives 0 and
            // sends the fixed "255".
            XMLAtrybut.Value = IloscKopii == 0 ? "255" : (IloscKopii - 1).ToString() + "";
            XMLPozycja.Attributes.Append(XMLAtrybut);
            XMLAtrybut = ObiektXML.CreateAttribute("marginesy");
            XMLAtrybut.Value = "nie";
            XMLPozycja.Attributes.Append(XMLAtrybut);
            XMLAtrybut = ObiektXML.CreateAttribute("miejsca_na_podpis");
            XMLAtrybut.Value = "tak";
            XMLPozycja.Attributes.Append(XMLAtrybut);
            XMLAtrybut = ObiektXML.CreateAttribute("opcje_nazwy_kupujacego");
            XMLAtrybut.Value = "informacja";
            XMLPozycja.Attributes.Append(XMLAtrybut);
            XMLAtrybut = ObiektXML.CreateAttribute("opcje_nazwy_sprzedajacego");
            XMLAtrybut.Value = "brak";
            XMLPozycja.Attributes.Append(XMLAtrybut);
            XMLAtrybut = ObiektXML.CreateAttribute("zaplacono");
            XMLAtrybut.Value = string.Empty;
            XMLPozycja.Attributes.Append(XMLAtrybut);
            XMLAtrybut = ObiektXML.CreateAttribute("data_sprzedazy");
            XMLAtrybut.Value = DaneParagonu.DataWystawienia.ToString("dd-MM-yyyy");
            XMLPozycja.Attributes.Append(XMLAtrybut);

            // a tu nastepuje podpinanie nagłówków faktury
            XmlNode XMLPozycjaInfo;
            // Each buyer detail that is non-blank after trimming becomes its own klient child, in
            // the order NazwaKlienta2, NazwaKlienta3, Ulica, Miasto; the untrimmed text is sent
            // and blank ones are left out rather than sent empty.
            if (DaneParagonu.NazwaKlienta2.Trim().Length > 0)
            {
                XMLPozycjaInfo = ObiektXML.CreateElement("klient");
                XMLPozycjaInfo.InnerText = DaneParagonu.NazwaKlienta2;
                XMLPozycja.AppendChild(XMLPozycjaInfo);
            }
            
            if (DaneParagonu.NazwaKlienta3.Trim().Length > 0)
            {
                XMLPozycjaInfo = ObiektXML.CreateElement("klient");
                XMLPozycjaInfo.InnerText = DaneParagonu.NazwaKlienta3;
                XMLPozycja.AppendChild(XMLPozycjaInfo);
            }

            if (DaneParagonu.Ulica.Trim().Length > 0)
            {
                XMLPozycjaInfo = ObiektXML.CreateElement("klient");
                XMLPozycjaInfo.InnerText = DaneParagonu.Ulica;
                XMLPozycja.AppendChild(XMLPozycjaInfo);
            }
            
            if (DaneParagonu.Miasto.Trim().Length > 0)
            {
                XMLPozycjaInfo = ObiektXML.CreateElement("klient");
                XMLPozycjaInfo.InnerText = DaneParagonu.Miasto;
                XMLPozycja.AppendChild(XMLPozycjaInfo);
            }
            // Three opcja children with identifiers 1, 2 and 11 are always attached after the
            // klient entries.
            XMLPozycjaInfo = ObiektXML.CreateElement("opcja");
            XMLAtrybut = ObiektXML.CreateAttribute("identyfikator");
            XMLAtrybut.Value = "1";
            XMLPozycjaInfo.Attributes.Append(XMLAtrybut);
            XMLPozycja.AppendChild(XMLPozycjaInfo);

            XMLPozycjaInfo = ObiektXML.CreateElement("opcja");
            XMLAtrybut = ObiektXML.CreateAttribute("identyfikator");
            XMLAtrybut.Value = "2";
            XMLPozycjaInfo.Attributes.Append(XMLAtrybut);
            XMLPozycja.AppendChild(XMLPozycjaInfo);

            XMLPozycjaInfo = ObiektXML.CreateElement("opcja");
            XMLAtrybut = ObiektXML.CreateAttribute("identyfikator");
            XMLAtrybut.Value = "11";
            XMLPozycjaInfo.Attributes.Append(XMLAtrybut);
            XMLPozycja.AppendChild(XMLPozycjaInfo);

            // The header reaches Glowny only once fully built, and the send result becomes the
            // method's result.
            Glowny.AppendChild(XMLPozycja);
            return KomendaNovitus(false);
        }

        //  wydruk wiersza faktury
        protected override bool WydrukujLinijkeFaktury(int NumerLinijki)
        {
            XmlNode XMLPozycja;
            XmlAttribute XMLAtrybut;
            RozkazDFLinijka Linijka;

            // The index is checked before PoczatekDokumentu, so for an index at or above
            // Linijki.Count the gap is only logged, nothing is started and false is returned.
            if (DaneParagonu.Linijki.Count > NumerLinijki)
            {
                Linijka = DaneParagonu.Linijki[NumerLinijki];
            }
            else
            {
                ZapiszDoLogu("Brak linijki paragonu o numerze " + NumerLinijki.ToString());
                return false;
            }

            if (!PoczatekDokumentu())
                return false;

            string LiteraStawki = "A";

            // Rate numbers 1 to 7 map to letters A to G; any other value, 0 included, falls back
            // to A.
            switch (Linijka.StawkaVAT)
            {
                case 1:
                    break;
                case 2:
                    LiteraStawki = "B";
                    break;
                case 3:
                    LiteraStawki = "C";
                    break;
                case 4:
                    LiteraStawki = "D";
                    break;
                case 5:
                    LiteraStawki = "E";
                    break;
                case 6:
                    LiteraStawki = "F";
                    break;
                case 7:
                    LiteraStawki = "G";
                    break;
                default:
                    LiteraStawki = "A";
                    break;
            }

            XMLPozycja = ObiektXML.CreateElement("pozycja");
            XMLPozycja.InnerText = string.Empty;
            XMLAtrybut = ObiektXML.CreateAttribute("nazwa");
            // The rate letter is put in front of the name and counts toward the 38-character cap,
            // e.g. rate 2 and "Chleb" give "BChleb".
            XMLAtrybut.Value = StringNieDluzszyNiz((LiteraStawki + Linijka.NazwaTowaru.Trim()), 38);
            XMLPozycja.Attributes.Append(XMLAtrybut);
            XMLAtrybut = ObiektXML.CreateAttribute("ilosc");
            // Quantity and gross price go through SqlKonw.Dec, the same conversion used for the
            // invoice total; the unit is always szt.
            XMLAtrybut.Value = SqlKonw.Dec(Linijka.Ilosc);
            XMLPozycja.Attributes.Append(XMLAtrybut);
            XMLAtrybut = ObiektXML.CreateAttribute("jednostka");
            XMLAtrybut.Value = "szt";
            XMLPozycja.Attributes.Append(XMLAtrybut);
            XMLAtrybut = ObiektXML.CreateAttribute("stawka");
            XMLAtrybut.Value = LiteraStawki;
            XMLPozycja.Attributes.Append(XMLAtrybut);
            XMLAtrybut = ObiektXML.CreateAttribute("cena");
            XMLAtrybut.Value = SqlKonw.Dec(Linijka.CenaBrutto);
            XMLPozycja.Attributes.Append(XMLAtrybut);
            XMLAtrybut = ObiektXML.CreateAttribute("recepta");
            XMLAtrybut.Value = string.Empty; // „tak” lub „nie”
            XMLPozycja.Attributes.Append(XMLAtrybut);
            XMLAtrybut = ObiektXML.CreateAttribute("oplata");
            XMLAtrybut.Value = string.Empty;
            XMLPozycja.Attributes.Append(XMLAtrybut);
            XMLAtrybut = ObiektXML.CreateAttribute("plu");
            XMLAtrybut.Value = string.Empty;
            XMLPozycja.Attributes.Append(XMLAtrybut);
            XMLAtrybut = ObiektXML.CreateAttribute("opis");
            XMLAtrybut.Value = string.Empty; // opisy i rabaty za wiersz nie będą wydrukowane na fakturach.
            XMLPozycja.Attributes.Append(XMLAtrybut);
            XMLAtrybut = ObiektXML.CreateAttribute("akcja");
            XMLAtrybut.Value = "sprzedaz";
            XMLPozycja.Attributes.Append(XMLAtrybut);
            Glowny.AppendChild(XMLPozycja);

            return KomendaNovitus(false);

        }


        // tutaj sumowanie całej faktury i zamykanie i drukowanie
        protected override bool WydrukujPodsumowanieFaktury()
        {

            XmlNode XMLPozycja;
            XmlAttribute XMLAtrybut;
            decimal KwotaFaktury;

            if (!PoczatekDokumentu())
                return false;
            KwotaFaktury = 0;

            // The total is the sum of Wartosc over every line, not quantity times price; lines
            // worth 10.00 and 5.50 give kwota 15.50, and with no lines it is 0.
            foreach (RozkazDFLinijka Linijka in DaneParagonu.Linijki) KwotaFaktury += Linijka.Wartosc;

            XMLPozycja = ObiektXML.CreateElement("faktura");
            XMLPozycja.InnerText = string.Empty;
            XMLAtrybut = ObiektXML.CreateAttribute("akcja");
            XMLAtrybut.Value = "zamknij";
            XMLPozycja.Attributes.Append(XMLAtrybut);
            XMLAtrybut = ObiektXML.CreateAttribute("nabywca"); // nabywca na fakturze
            // NazwaKlienta1 is the one buyer field the header does not send.
            XMLAtrybut.Value = DaneParagonu.NazwaKlienta1;
            XMLPozycja.Attributes.Append(XMLAtrybut);
            XMLAtrybut = ObiektXML.CreateAttribute("kwota");
            XMLAtrybut.Value = SqlKonw.Dec(KwotaFaktury);
            XMLPozycja.Attributes.Append(XMLAtrybut);
            XMLAtrybut = ObiektXML.CreateAttribute("numer_systemowy");
            XMLAtrybut.Value = DaneParagonu.NumerRachunku;
            XMLPozycja.Attributes.Append(XMLAtrybut);
            XMLAtrybut = ObiektXML.CreateAttribute("numer_kasy");
            // The register number comes from Parametry.SSP_Nr, and the cashier attribute is always
            // sent empty.
            XMLAtrybut.Value = Parametry.SSP_Nr.ToString().Trim(); // numer kasy
            XMLPozycja.Attributes.Append(XMLAtrybut);
            XMLAtrybut = ObiektXML.CreateAttribute("kasjer"); // imię nazwisko kasjera
            XMLAtrybut.Value = "";
            XMLPozycja.Attributes.Append(XMLAtrybut);
            Glowny.AppendChild(XMLPozycja);

            // If the close command fails, the totalizers are not read and false is returned.
            if (!KomendaNovitus(false))
                return false;

            // Totalizers are read only after a successful close; the method then returns true
            // whatever that call does.
            OdczytajTotalizery(true);

            return true;
        }
    }
    #endregion NOVITUS
}

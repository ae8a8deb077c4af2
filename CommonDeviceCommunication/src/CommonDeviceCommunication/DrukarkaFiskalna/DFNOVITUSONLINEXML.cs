namespace CommonDeviceCommunication.DrukarkaFiskalna
{
    using CommonDeviceCommunication.DrukarkaFiskalna;
    using global::Narzedzia;
    using System;
    using System.Xml;

    #region NOVITUS
    public class DFNOVITUSONLINEXML : DFNovitusHDeXML
    {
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
        public override void WyslanieDoWyswietlacza(string TekstDoWyslania)
        {
            if (!PoczatekDokumentu())
            {
                return;
            }

            XmlNode XMLPozycja = ObiektXML.CreateElement("sterowanie");
            XMLPozycja.InnerText = string.Empty;
            XmlAttribute XMLSprzedaz = ObiektXML.CreateAttribute("akcja");
            XMLSprzedaz.Value = "wysw_klienta";
            XMLPozycja.Attributes.Append(XMLSprzedaz);
            XMLSprzedaz = ObiektXML.CreateAttribute("tekst");
            string TMPKDWtekst = TekstDoWyslania.Replace("\n", "").Replace("\"", "").Trim();

            int II = 0;
            for (; II < TMPKDWtekst.Length && ((TMPKDWtekst[II] == '.' || TMPKDWtekst[II] == ':') && TMPKDWtekst.Length > 0); TMPKDWtekst = TMPKDWtekst.Substring(1)) ;

            for (II = TMPKDWtekst.Length - 1; II >= 0 && ((TMPKDWtekst[II] == '.' || TMPKDWtekst[II] == ':') && TMPKDWtekst.Length > 0); TMPKDWtekst = TMPKDWtekst.Substring(0, TMPKDWtekst.Length - 1), II = TMPKDWtekst.Length - 1) ;

            XMLSprzedaz.Value = TMPKDWtekst;
            XMLPozycja.Attributes.Append(XMLSprzedaz);
            Glowny.AppendChild(XMLPozycja);
            KomendaNovitus(false);
        }

        #endregion DranoRio.IO.IDrukarkaFiskalna
        // tu rozpoczyna się obsługa przygotowania fakury
        protected override bool WydrukujNaglowekFaktury()
        {
            int TMPKDWilIloscKopii;

            if (!PoczatekDokumentu())
                return false;


            TMPKDWilIloscKopii = DaneParagonu.IloscKopii - 1; // sterownik dodaje jeszcze jeden za dużo
            if (TMPKDWilIloscKopii < 0)
                TMPKDWilIloscKopii = 0;

            XmlNode XMLPozycja = ObiektXML.CreateElement("faktura");
            XMLPozycja.InnerText = string.Empty;
            XmlAttribute XMLSprzedaz = ObiektXML.CreateAttribute("akcja");
            XMLSprzedaz.Value = "poczatek";
            XMLPozycja.Attributes.Append(XMLSprzedaz);
            XMLSprzedaz = ObiektXML.CreateAttribute("numer");
            XMLSprzedaz.Value = DaneParagonu.NumerFaktury.Trim();
            XMLPozycja.Attributes.Append(XMLSprzedaz);
            XMLSprzedaz = ObiektXML.CreateAttribute("nip");
            XMLSprzedaz.Value = DaneParagonu.NIP;
            XMLPozycja.Attributes.Append(XMLSprzedaz);
            XMLSprzedaz = ObiektXML.CreateAttribute("opis");
            XMLSprzedaz.Value = "obie";
            XMLPozycja.Attributes.Append(XMLSprzedaz);
            XMLSprzedaz = ObiektXML.CreateAttribute("nazwa_platnosci");
            XMLSprzedaz.Value = DaneParagonu.FormaPlatnosci.Trim() + " " + DaneParagonu.DrugaFormaPlatnosci.Trim();
            XMLPozycja.Attributes.Append(XMLSprzedaz);
            XMLSprzedaz = ObiektXML.CreateAttribute("data_platnosci");
            XMLSprzedaz.Value = DaneParagonu.Termin.ToString("dd-MM-yyyy");
            XMLPozycja.Attributes.Append(XMLSprzedaz);
            XMLSprzedaz = ObiektXML.CreateAttribute("odbiorca");
            XMLSprzedaz.Value = string.Empty;
            XMLPozycja.Attributes.Append(XMLSprzedaz);
            XMLSprzedaz = ObiektXML.CreateAttribute("wystawiajacy");
            XMLSprzedaz.Value = string.Empty;
            XMLPozycja.Attributes.Append(XMLSprzedaz);
            XMLSprzedaz = ObiektXML.CreateAttribute("ilosc_kopii");
            XMLSprzedaz.Value = TMPKDWilIloscKopii == 0 ? "255" : (TMPKDWilIloscKopii - 1).ToString() + "";
            XMLPozycja.Attributes.Append(XMLSprzedaz);
            XMLSprzedaz = ObiektXML.CreateAttribute("marginesy");
            XMLSprzedaz.Value = "nie";
            XMLPozycja.Attributes.Append(XMLSprzedaz);
            XMLSprzedaz = ObiektXML.CreateAttribute("miejsca_na_podpis");
            XMLSprzedaz.Value = "tak";
            XMLPozycja.Attributes.Append(XMLSprzedaz);
            XMLSprzedaz = ObiektXML.CreateAttribute("opcje_nazwy_kupujacego");
            XMLSprzedaz.Value = "informacja";
            XMLPozycja.Attributes.Append(XMLSprzedaz);
            XMLSprzedaz = ObiektXML.CreateAttribute("opcje_nazwy_sprzedajacego");
            XMLSprzedaz.Value = "brak";
            XMLPozycja.Attributes.Append(XMLSprzedaz);
            XMLSprzedaz = ObiektXML.CreateAttribute("zaplacono");
            XMLSprzedaz.Value = string.Empty;
            XMLPozycja.Attributes.Append(XMLSprzedaz);
            XMLSprzedaz = ObiektXML.CreateAttribute("data_sprzedazy");
            XMLSprzedaz.Value = DaneParagonu.DataWystawienia.ToString("dd-MM-yyyy");
            XMLPozycja.Attributes.Append(XMLSprzedaz);

            // a tu nastepuje podpinanie nagłówków faktury
            XmlNode XMLPozycjaInfo;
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
            XMLPozycjaInfo = ObiektXML.CreateElement("opcja");
            XMLSprzedaz = ObiektXML.CreateAttribute("identyfikator");
            XMLSprzedaz.Value = "1";
            XMLPozycjaInfo.Attributes.Append(XMLSprzedaz);
            XMLPozycja.AppendChild(XMLPozycjaInfo);

            XMLPozycjaInfo = ObiektXML.CreateElement("opcja");
            XMLSprzedaz = ObiektXML.CreateAttribute("identyfikator");
            XMLSprzedaz.Value = "2";
            XMLPozycjaInfo.Attributes.Append(XMLSprzedaz);
            XMLPozycja.AppendChild(XMLPozycjaInfo);

            XMLPozycjaInfo = ObiektXML.CreateElement("opcja");
            XMLSprzedaz = ObiektXML.CreateAttribute("identyfikator");
            XMLSprzedaz.Value = "11";
            XMLPozycjaInfo.Attributes.Append(XMLSprzedaz);
            XMLPozycja.AppendChild(XMLPozycjaInfo);

            Glowny.AppendChild(XMLPozycja);
            return KomendaNovitus(false);
        }

        //  wydruk wiersza faktury
        protected override bool WydrukujLinijkeFaktury(int NumerLinijki)
        {
            XmlNode XMLPozycja;
            XmlAttribute XMLSprzedaz;
            RozkazDFLinijka Linijka;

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

            string TMPIDstawkaVAT = "A";

            switch (Linijka.StawkaVAT)
            {
                case 1:
                    break;
                case 2:
                    TMPIDstawkaVAT = "B";
                    break;
                case 3:
                    TMPIDstawkaVAT = "C";
                    break;
                case 4:
                    TMPIDstawkaVAT = "D";
                    break;
                case 5:
                    TMPIDstawkaVAT = "E";
                    break;
                case 6:
                    TMPIDstawkaVAT = "F";
                    break;
                case 7:
                    TMPIDstawkaVAT = "G";
                    break;
                default:
                    TMPIDstawkaVAT = "A";
                    break;
            }

            XMLPozycja = ObiektXML.CreateElement("pozycja");
            XMLPozycja.InnerText = string.Empty;
            XMLSprzedaz = ObiektXML.CreateAttribute("nazwa");
            XMLSprzedaz.Value = StringNieDluzszyNiz((TMPIDstawkaVAT + Linijka.NazwaTowaru.Trim()), 38);
            XMLPozycja.Attributes.Append(XMLSprzedaz);
            XMLSprzedaz = ObiektXML.CreateAttribute("ilosc");
            XMLSprzedaz.Value = SqlKonw.Dec(Linijka.Ilosc);
            XMLPozycja.Attributes.Append(XMLSprzedaz);
            XMLSprzedaz = ObiektXML.CreateAttribute("jednostka");
            XMLSprzedaz.Value = "szt";
            XMLPozycja.Attributes.Append(XMLSprzedaz);
            XMLSprzedaz = ObiektXML.CreateAttribute("stawka");
            XMLSprzedaz.Value = TMPIDstawkaVAT;
            XMLPozycja.Attributes.Append(XMLSprzedaz);
            XMLSprzedaz = ObiektXML.CreateAttribute("cena");
            XMLSprzedaz.Value = SqlKonw.Dec(Linijka.CenaBrutto);
            XMLPozycja.Attributes.Append(XMLSprzedaz);
            XMLSprzedaz = ObiektXML.CreateAttribute("recepta");
            XMLSprzedaz.Value = string.Empty; // „tak” lub „nie”
            XMLPozycja.Attributes.Append(XMLSprzedaz);
            XMLSprzedaz = ObiektXML.CreateAttribute("oplata");
            XMLSprzedaz.Value = string.Empty;
            XMLPozycja.Attributes.Append(XMLSprzedaz);
            XMLSprzedaz = ObiektXML.CreateAttribute("plu");
            XMLSprzedaz.Value = string.Empty;
            XMLPozycja.Attributes.Append(XMLSprzedaz);
            XMLSprzedaz = ObiektXML.CreateAttribute("opis");
            XMLSprzedaz.Value = string.Empty; // opisy i rabaty za wiersz nie będą wydrukowane na fakturach.
            XMLPozycja.Attributes.Append(XMLSprzedaz);
            XMLSprzedaz = ObiektXML.CreateAttribute("akcja");
            XMLSprzedaz.Value = "sprzedaz";
            XMLPozycja.Attributes.Append(XMLSprzedaz);
            Glowny.AppendChild(XMLPozycja);

            return KomendaNovitus(false);

        }


        // tutaj sumowanie całej faktury i zamykanie i drukowanie
        protected override bool WydrukujPodsumowanieFaktury()
        {

            XmlNode XMLPozycja;
            XmlAttribute XMLSprzedaz;
            decimal TMPKWDkwotaFaktury;

            if (!PoczatekDokumentu())
                return false;
            TMPKWDkwotaFaktury = 0;

            foreach (RozkazDFLinijka TMPWDlinijka in DaneParagonu.Linijki) TMPKWDkwotaFaktury += TMPWDlinijka.Wartosc;

            XMLPozycja = ObiektXML.CreateElement("faktura");
            XMLPozycja.InnerText = string.Empty;
            XMLSprzedaz = ObiektXML.CreateAttribute("akcja");
            XMLSprzedaz.Value = "zamknij";
            XMLPozycja.Attributes.Append(XMLSprzedaz);
            XMLSprzedaz = ObiektXML.CreateAttribute("nabywca"); // nabywca na fakturze
            XMLSprzedaz.Value = DaneParagonu.NazwaKlienta1;
            XMLPozycja.Attributes.Append(XMLSprzedaz);
            XMLSprzedaz = ObiektXML.CreateAttribute("kwota");
            XMLSprzedaz.Value = SqlKonw.Dec(TMPKWDkwotaFaktury);
            XMLPozycja.Attributes.Append(XMLSprzedaz);
            XMLSprzedaz = ObiektXML.CreateAttribute("numer_systemowy");
            XMLSprzedaz.Value = DaneParagonu.NumerRachunku;
            XMLPozycja.Attributes.Append(XMLSprzedaz);
            XMLSprzedaz = ObiektXML.CreateAttribute("numer_kasy");
            XMLSprzedaz.Value = Parametry.SSP_Nr.ToString().Trim(); // numer kasy
            XMLPozycja.Attributes.Append(XMLSprzedaz);
            XMLSprzedaz = ObiektXML.CreateAttribute("kasjer"); // imię nazwisko kasjera
            XMLSprzedaz.Value = "";
            XMLPozycja.Attributes.Append(XMLSprzedaz);
            Glowny.AppendChild(XMLPozycja);

            if (!KomendaNovitus(false))
                return false;

            OdczytajTotalizery(true);

            return true;
        }
    }
    #endregion NOVITUS
}

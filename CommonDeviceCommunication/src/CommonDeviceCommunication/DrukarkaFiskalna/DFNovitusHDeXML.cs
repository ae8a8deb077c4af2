/*
 * Drives a fiscal printer through an XML protocol. Each operation rebuilds a request document with
 * a "pakiet" root, appends one or more command elements to it and passes it to KomendaNovitus.
 * That method encodes the request in code page 1250, sends it over TCP or a serial port in pieces,
 * and can wait for and parse the XML reply. The fields ObiektXML, Glowny and OdpowiedzXML are
 * overwritten by every call, so commands must run one after another, and OdpowiedzXML is only
 * meaningful right after the command that filled it. A receipt goes as a header, one command per
 * line, then payments and a close, and its success is judged by comparing the printer's totalizers
 * read before and after. UstawKomunikacje picks the transport and then reads device information,
 * version and status.
 */
#pragma warning disable
#nullable disable
using Narzedzia;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace CommonDeviceCommunication.DrukarkaFiskalna
{
    public class DFNovitusHDeXML : DF
    {
        public EventHandler<int> WydrukujPodsumowanieParagonuExecuted;
        /// <summary>
        /// Code page 1250 is used both to turn the request XML into bytes and to decode the reply,
        /// so Polish letters go out and come back with the same byte mapping.
        /// </summary>
        protected readonly Encoding _encoding = Encoding.GetEncoding(1250);
        /// <summary>
        /// Totalizer values reported by the printer, keyed by the "nazwa" attribute of each reply
        /// entry. OdczytajTotalizery and OdczytajInformacje add or overwrite entries but never
        /// remove any. WydrukujPodsumowanieParagonu compares the sum of all values before and after
        /// a receipt.
        /// </summary>
        protected SortedList<string, decimal> Totalizery = new SortedList<string, decimal>();
        /// <summary>
        /// Request being built. PoczatekDokumentu replaces it with a fresh document, so anything
        /// appended before that call is discarded.
        /// </summary>
        protected XmlDocument ObiektXML;
        /// <summary>
        /// Parsed reply of the latest KomendaNovitus call. It is reset to null at the start of
        /// every call and stays null when no reply was requested or none could be parsed.
        /// </summary>
        protected XmlDocument OdpowiedzXML;
        /// <summary>
        /// Root "pakiet" element of ObiektXML; every command element is appended here.
        /// </summary>
        protected XmlNode Glowny;

        override protected bool CzyDopisywacTekstyDoLogu { get { return true; } }

        /// <summary>
        /// Asks for a reprint of one document from the protected memory. The "od" and "do"
        /// attributes both carry Numer, so the range covers exactly that document number. "rodzaj"
        /// selects receipt or invoice from CzyParagon.
        /// </summary>
        public override bool WydrukKopiiDokumentuZPamieciFiskalnej(int Numer, bool CzyParagon, DateTime Od, DateTime Do)
        {
            {
                if (!PoczatekDokumentu()) return false;
                XmlNode Raport = ObiektXML.CreateElement("raport");
                Raport.InnerText = string.Empty;
                var AtrybutTyp = ObiektXML.CreateAttribute("typ");
                AtrybutTyp.Value = "pamiec_chroniona";
                Raport.Attributes.Append(AtrybutTyp);
                var AtrybutOd = ObiektXML.CreateAttribute("od");
                AtrybutOd.Value = Numer.ToString();
                Raport.Attributes.Append(AtrybutOd);
                var AtrybutDo = ObiektXML.CreateAttribute("do");
                AtrybutDo.Value = Numer.ToString();
                Raport.Attributes.Append(AtrybutDo);
                var AtrybutRodzaj = ObiektXML.CreateAttribute("rodzaj");
                AtrybutRodzaj.Value = CzyParagon ? "paragon" : "faktura";
                Raport.Attributes.Append(AtrybutRodzaj);
                var AtrybutNumer = ObiektXML.CreateAttribute("numer_unikatowy");
                AtrybutNumer.Value = string.Empty;
                Raport.Attributes.Append(AtrybutNumer);
                Glowny.AppendChild(Raport);
                // KomendaNovitus(false) does not wait for a reply. True therefore means only that
                // the bytes were sent, not that the printer accepted the command.
                return (KomendaNovitus(false));
            }
        }

        override protected bool CzyOsobnoDrukowacOpakowania { get { return true; } }
        override protected int DomyslnyCzasOczekiwaniaTCP { get { return 200; } }
        override public int IloscLinijekDlaParagonuOnLine { get { return 0; } }

        /// <summary>
        /// True when the version string read by OdczytajInformacje contains "ONLINE" in any letter
        /// case. WydrukujDuzyNumerWnetrze uses it to choose how spaces and '#' are encoded.
        /// </summary>
        public bool CzyOnline
        {
            get
            {
                return WersjaDrukarki.ToUpper().Contains("ONLINE");
            }
        }

        override public int MaksymalnaDlugoscDuzegoNumerka { get { return 9; } }
        override protected bool CzyMozliwaObslugaSamychOpakowan { get { return true; } }
        override protected int MozliwaPrzerwaWTransmisjiTCPMilisekund { get { return 50; } }
        public override int CzasOczekiwaniaNaSkompletowanieOdpowiedziWMs { get { return 100; } }

        /// <summary>
        /// The version text comes from the last successful OdczytajInformacje, so the name can
        /// change after setup.
        /// </summary>
        public override string NazwaDrukarki()
        {
            return "Novitus HDe XML " + WersjaDrukarki;
        }

        /// <summary>
        /// Starts a new request as a fresh XmlDocument with an empty "pakiet" root, stored in
        /// Glowny. Every command builder calls this first, so only one command set is ever pending.
        /// It always returns true, so the "if (!PoczatekDokumentu())" guards never stop a method.
        /// </summary>
        protected bool PoczatekDokumentu()
        {
            ObiektXML = new XmlDocument();
            Glowny = ObiektXML.CreateElement("pakiet");
            Glowny.InnerText = string.Empty;
            ObiektXML.AppendChild(Glowny);
            return true;
        }

        /// <summary>
        /// Prints a QR code as a nonfiscal printout with the nonfiscal header turned off. The code
        /// text is cut to at most 120 characters by StringNieDluzszyNiz before it goes into the
        /// "linia" element.
        /// </summary>
        public override bool WydrukujKODQR(string Kod)
        {
            {
                if (!PoczatekDokumentu()) return false;
                XmlNode s = ObiektXML.CreateElement("wydruk_niefiskalny");
                s.InnerText = string.Empty;
                var Atrybut = ObiektXML.CreateAttribute("naglowek_wydruku_niefiskalnego");
                Atrybut.Value = "nie";
                s.Attributes.Append(Atrybut);
                XmlNode par = null;
                par = ObiektXML.CreateElement("linia");
                Atrybut = ObiektXML.CreateAttribute("typ");
                Atrybut.Value = "qr_kod";
                par.Attributes.Append(Atrybut);
                par.InnerText = StringNieDluzszyNiz(Kod, 120);
                s.AppendChild(par);
                Glowny.AppendChild(s);
                return (KomendaNovitus(false));
            }
        }

        /// <summary>
        /// Builds the card payment confirmation as a list of text lines and prints it as a
        /// nonfiscal printout through WydrukNiefiskalny. Line choice depends on the flags and texts
        /// in DaneParagonu. CzyOryginal marks the printout as original or copy and controls whether
        /// a signature area is printed.
        /// </summary>
        protected override bool WydrukPotwierdzeniaKK(bool CzyOryginal)
        {
            // A refusal that is also a revocation prints nothing and still counts as success.
            if (DaneParagonu.CzyOdmowa && DaneParagonu.CzyUniewaznienie) return true;
            {
                bool CzyDrukWalutowy = false;
                // Currency mode needs a non-empty DCC rate and a non-empty currency other than
                // "PLN". In that mode every label below switches to its English form.
                if (((DaneParagonu.DCC_Kurs?.Length ?? 0) > 0
                        && !string.IsNullOrEmpty(DaneParagonu.DCC_Waluta)
                        && DaneParagonu.DCC_Waluta != "PLN"))
                {
                    CzyDrukWalutowy = true;
                }
                List<string> D = new List<string>();
                // Title precedence: each later match overwrites the earlier one. Revocation wins
                // over refusal and pre-authorization. A refund sets the credit title only when it
                // is not a revocation, so a refund that is also revoked keeps the revocation
                // title.
                var u = CzyDrukWalutowy ? "Transaction confirmation" : "Potwierdzenie transakcji";
                if (DaneParagonu.CzyPreAutoryzacja) u = CzyDrukWalutowy ? "Pre-authorization confirmation" : "Potwierdzenie preautoryzacji";
                if (DaneParagonu.CzyOdmowa) u = CzyDrukWalutowy ? "Confirmation of authorization refusal" : "Potwierdzenie odmowy autoryzacji";
                if (DaneParagonu.CzyUniewaznienie) u = CzyDrukWalutowy ? "Revocation confirmation" : "Potwierdzenie unieważnienia";
                if (DaneParagonu.CzyZwrot && !DaneParagonu.CzyUniewaznienie) u = CzyDrukWalutowy ? "Confirmation of the credit transaction" : "Potwierdzenie transakcji uznania";
                D.Add(u);
                D.Add(string.Format("TID: {0} MID: {1}", DaneParagonu.TID, DaneParagonu.MID));
                D.Add(string.Format(CzyDrukWalutowy ? "Station: {0} Operator: {1}" : "Kasa: {0} Kasjer: {1}", Parametry.SSP_Nr.ToString(), DaneParagonu.OPRID.ToString()));
                D.Add(string.Format(CzyDrukWalutowy ? "Sales document: {0}" : "Nr dowodu sprzedaży: {0}", DaneParagonu.NumerRachunku));
                if ((DaneParagonu.TransactionReferenceNumber?.Length ?? 0) > 0) D.Add(string.Format(CzyDrukWalutowy ? "Tran.Ref.No: {0}" : "Numer referencji: {0}", DaneParagonu.TransactionReferenceNumber));
                if ((DaneParagonu.OTCEntry?.Length ?? 0) > 0) D.Add(string.Format(CzyDrukWalutowy ? "OTC: {0}" : "OTC: {0}", DaneParagonu.OTCEntry));
                if ((DaneParagonu.NumerTransakcjiZTerminala?.Length ?? 0) > 0) D.Add(string.Format(CzyDrukWalutowy ? "Transaction no: {0}" : "Nr transakcji: {0}", DaneParagonu.NumerTransakcjiZTerminala));
                if ((DaneParagonu.NazwaKartyKredytowej?.Length ?? 0) > 0) D.Add(string.Format(CzyDrukWalutowy ? "Card: {0}" : "Karta: {0}", DaneParagonu.NazwaKartyKredytowej));
                if ((DaneParagonu.AID?.Length ?? 0) > 0) D.Add(string.Format("AID: {0}", DaneParagonu.AID));
                if ((DaneParagonu.ATC?.Length ?? 0) > 0) D.Add(string.Format("ATC: {0}", DaneParagonu.ATC));
                // The holder name line always shows the expiry as "XX/XX". A null NazwaKlienta1
                // leaves only the label after the leading space.
                D.Add(string.Format(CzyDrukWalutowy ? "{0} Valid to: XX/XX" : "{0} Ważna do: XX/XX", DaneParagonu.NazwaKlienta1?.Trim()));
                if ((DaneParagonu.TrybOdczytuKarty?.Length ?? 0) > 0) D.Add(string.Format(CzyDrukWalutowy ? "Reading mode :{0}" : "Tryb odczytu :{0}", DaneParagonu.TrybOdczytuKarty?.Trim()));
                // A non-empty reference to a revoked transaction prints the cancellation amount
                // and the reference. A null or empty reference falls to the sale/credit branch,
                // where CzySprzedazNaKarteKredytowa picks the label.
                if (DaneParagonu.UniewaznienieDotyczyTransakcji?.Length > 0)
                {
                    D.Add((CzyDrukWalutowy ? "Cancellation: PLN " : "Unieważnienie : PLN ") + DaneParagonu.KwotaTransakcji);
                    D.Add((CzyDrukWalutowy ? "Refers to :" : "Dotyczy :") + DaneParagonu.UniewaznienieDotyczyTransakcji);
                }
                else
                {
                    if (DaneParagonu.CzySprzedazNaKarteKredytowa) D.Add((CzyDrukWalutowy ? "Sale: PLN :" : "Sprzedaż: PLN :") + DaneParagonu.KwotaTransakcji);
                    else
                        D.Add((CzyDrukWalutowy ? "Crediting : PLN :" : "Uznanie: PLN :") + DaneParagonu.KwotaTransakcji);
                }
                // The authorization line is printed when the authorizing party is set and is not
                // "BRAK", or when a processing mode is set. The two values are printed as
                // party/mode, and either side may be empty.
                if (((DaneParagonu.PodmiotRealizujacyAutoryzacje?.Length ?? 0) > 0 && DaneParagonu.PodmiotRealizujacyAutoryzacje != "BRAK") || ((DaneParagonu.TrybPrzetwarzania?.Length ?? 0) > 0))
                {
                    if (CzyDrukWalutowy)
                        D.Add("Crediting: PLN Auth.: " + DaneParagonu.PodmiotRealizujacyAutoryzacje + "/" + DaneParagonu.TrybPrzetwarzania);
                    else
                        D.Add("Uznanie: PLN AUTOR: " + DaneParagonu.PodmiotRealizujacyAutoryzacje + "/" + DaneParagonu.TrybPrzetwarzania);
                }
                if ((DaneParagonu.Kryptogram?.Length ?? 0) > 0)
                {
                    D.Add("KRYP: " + DaneParagonu.Kryptogram);
                }
                if ((DaneParagonu.KodAutoryzacji?.Length ?? 0) > 0)
                {
                    D.Add(((CzyDrukWalutowy) ? "Auth.Code: " : "Kod autoryzacji: ") + DaneParagonu.KodAutoryzacji);
                }
                // Closing phrases: a refusal prints only the rejection text. Otherwise, for
                // anything but a revocation, the debit or credit request follows, then DCC
                // details, then the cardholder verification lines for plain sales.
                if (DaneParagonu.CzyOdmowa)
                {
                    D.Add((CzyDrukWalutowy) ? "Transaction rejected" : "Transakcja odrzucona");
                }
                else
                {
                    if (!DaneParagonu.CzyUniewaznienie)
                    {
                        if (DaneParagonu.CzySprzedazNaKarteKredytowa)
                            D.Add((CzyDrukWalutowy) ? "Please debit my account" : "Proszę obciążyć moje konto");
                        else
                            D.Add((CzyDrukWalutowy) ? "please credit my account" : "Proszę uznać moje konto");
                        // This repeats the currency-mode test from the top, so the DCC block
                        // appears exactly when the labels are English. The DCC lines themselves
                        // are always English.
                        if ((DaneParagonu.DCC_Kurs?.Length ?? 0) > 0 && !string.IsNullOrEmpty(DaneParagonu.DCC_Waluta) && DaneParagonu.DCC_Waluta != "PLN")
                        {
                            D.Add("DCC exchange rate :" + DaneParagonu.DCC_Kurs);
                            D.Add("DCC currency :" + DaneParagonu.DCC_Waluta);
                            D.Add("Conversion fee :" + DaneParagonu.DCC_Narzut.Trim() + " %");
                            D.Add("Total transaction amount :" + DaneParagonu.DCC_KwotaWaluty);
                        }
                        if (!DaneParagonu.CzyZwrot && !DaneParagonu.CzyUniewaznienie)
                        {
                            // The verification method is matched by substring. "PIN" prints the
                            // PIN confirmation. Otherwise, unless "BRAK" or "CVM" is present, a
                            // blank line, a dotted line and a signature caption are added, but
                            // only on the original and only when no revoked transaction is
                            // referenced.
                            if (DaneParagonu.SposobAutoryzacjiTransakcji.Contains("PIN"))
                                D.Add((CzyDrukWalutowy) ? "PIN CODE MATCHES" : "KOD PIN ZGODNY");
                            else if (!DaneParagonu.SposobAutoryzacjiTransakcji.Contains("BRAK") && !DaneParagonu.SposobAutoryzacjiTransakcji.Contains("CVM"))
                            {
                                if (CzyOryginal && DaneParagonu.UniewaznienieDotyczyTransakcji.Length == 0)
                                {
                                    D.Add(string.Empty);
                                    D.Add(".......................");
                                    D.Add((CzyDrukWalutowy) ? "Cardholder's signature" : "Podpis posiadacza karty");
                                }
                            }
                            // "BEZ CVM" contains both "CVM" and "BEZ", so it prints only
                            // "CONTACTLESS". A method with "CVM" but no "BEZ" prints only the
                            // mobile-device confirmation.
                            if ((DaneParagonu.SposobAutoryzacjiTransakcji.Contains("CVM")) && (!DaneParagonu.SposobAutoryzacjiTransakcji.Contains("BEZ")))
                                D.Add((CzyDrukWalutowy) ? "Confirmed with a mobile device" : "Potwierdzone urządzeniem mobilnym");
                            if (DaneParagonu.SposobAutoryzacjiTransakcji.Contains("BEZ CVM"))
                                D.Add("CONTACTLESS");
                        }
                    }
                }
                // Always printed, whatever branch ran above, so every confirmation ends with its
                // original/copy marker before any DCC clause.
                if (CzyOryginal) D.Add((CzyDrukWalutowy) ? "Original" : "Oryginal"); else D.Add((CzyDrukWalutowy) ? "Copy" : "Kopia");
                // The DCC clause is added only in currency mode and only when the transaction was
                // not refused. KlauzulaPodzielona(30) supplies it as separate lines.
                if (!DaneParagonu.CzyOdmowa & CzyDrukWalutowy)
                {
                    if ((DaneParagonu.DCC_Klauzula?.Length ?? 0) > 0)
                    {
                        foreach (var P in DaneParagonu.KlauzulaPodzielona(30))
                            D.Add(P);
                    }
                }
                return WydrukNiefiskalny(D);
            }
        }

        /// <summary>
        /// Prints a whole receipt: header first, then one command per line, then payments and
        /// close. Any failure in the header or a line cancels the receipt on the printer and
        /// returns false without reaching the summary.
        /// </summary>
        override protected bool WydrukujParagonOnline()
        {
            if (!WydrukujNaglowekParagonu())
            {
                AnulujParagon();
                return false;
            }
            // NL indexes DaneParagonu.Linijki in step with the foreach, so WydrukujLinijkeParagonu
            // sends the same line that was just logged. NZ is passed by reference to each line
            // call.
            int NZ = 1;
            int NL = 0;
            foreach (RozkazDFLinijka L in DaneParagonu.Linijki)
            {
                ZapiszDoLogu("Linijka paragonu " + L.NazwaTowaru + " " + L.Ilosc.ToString() + " " + L.CenaBrutto.ToString() + " " + L.StawkaVAT.ToString());
                if (WydrukujLinijkeParagonu(NL, ref NZ) != EnumWynikLinijki.Poprawnie)
                {
                    // On the first failed line the message is tagged "ERRLN", reported and
                    // cleared, and the receipt is cancelled. An open serial port is then closed
                    // after a 200 ms pause. No later lines are sent.
                    KomunikatBledu = "ERRLN " + KomunikatBledu;
                    WyslijOrazWyczyscKomunikatBledu();
                    AnulujParagon();
                    if (PortRS != null)
                    {
                        try
                        {
                            if (PortRS.IsOpen)
                            {
                                System.Threading.Thread.Sleep(200);
                                PortRS.Close();
                            }
                        }
                        catch (Exception t)
                        {
                            WyslijKomunikatBledu(t.Message);
                        }
                    }
                    return false;
                }
                NL++;
            }
            // The receipt's result is the result of the summary, which includes the totalizer
            // comparison.
            return (WydrukujPodsumowanieParagonu());
        }

        override protected bool CzyPytacOStatusWTrakcieDruku { get { return false; } }

        /// <summary>
        /// Tells whether the bytes collected so far form a complete reply. They are decoded with
        /// code page 1250 and parsed. Any parse exception, such as from a reply still arriving in
        /// pieces, gives false. True is returned only when the first child's name contains "PAKIET"
        /// in any letter case. KomendaNovitus calls this after each read to decide when to stop.
        /// </summary>
        protected bool SprawdzOdpowiedz(byte[] Odowiedz)
        {
            XmlDocument o;
            string vTekst = _encoding.GetString(Odowiedz);
            try
            {
                o = new XmlDocument();
                o.LoadXml(vTekst);
            }
            catch (System.Exception)
            {
                return false;
            }
            if (!o.HasChildNodes) return false;
            if (o.ChildNodes[0].Name.ToUpper().Contains("PAKIET")) return true;
            return false;
        }

        /// <summary>
        /// Sends the current ObiektXML and, when CzyOdpowiedz is true, collects the reply into
        /// OdpowiedzXML. Sending splits the bytes into chunks of at most 2000 bytes. The reply is
        /// read piece by piece until SprawdzOdpowiedz accepts it or the 10 attempts run out. A
        /// serial port opened here is closed again before returning; one that was already open is
        /// left open.
        /// </summary>
        protected bool KomendaNovitus(bool CzyOdpowiedz)
        {
            {
                OdpowiedzXML = null;
                // Without Ethernet mode and without a serial port object there is no transport, so
                // nothing is sent.
                if (!CzyPolaczenieEthernet && PortRS == null) return false;
                // Ten read attempts are shared by empty reads and incomplete replies. Each costs
                // one attempt and a 100 ms pause, so a silent printer is given roughly a second
                // plus the read waits.
                int IloscZapytan = 10;
                int N = 0;
                int NumerLinii = 0;
                int D = 0;
                bool CzyDobraOdpowiedz = false;
                bool CzyZamkniety = false;
                byte[] BajtyWyslania = new byte[0];
                byte[] BajtyOdczytu = new byte[0];
                byte[] BajtyObsugi = new byte[0];
                int MaksymalnaIloscBajtow = 2000;
                if (ObiektXML == null) return false;
                var s = ObiektXML.InnerXml;
                BajtyWyslania = _encoding.GetBytes(s);
                // Chunking example: 4500 bytes go out as 2000, 2000 and 500 bytes. Every chunk
                // after the first is preceded by a 1500 ms pause.
                while (N < BajtyWyslania.Length)
                {
                    if (N > 0) Thread.Sleep(1500);
                    // D is the smaller of the bytes remaining and the 2000-byte limit, so the last
                    // chunk is never padded.
                    D = (BajtyWyslania.Length - N < MaksymalnaIloscBajtow ? BajtyWyslania.Length - N : MaksymalnaIloscBajtow);
                    BajtyObsugi = new byte[D];
                    for (int A = N; A < N + D; A++)
                    {
                        BajtyObsugi[A - N] = BajtyWyslania[A];
                    }
                    if (CzyPolaczenieEthernet)
                    {
                        System.Threading.Thread.Sleep(10);
                        // A failed TCP send disconnects and aborts the whole command. Chunks
                        // already sent are not resent.
                        if (!WyslijKomunikatTCP(BajtyObsugi))
                        {
                            Rozlacz();
                            return false;
                        }
                    }
                    else
                    {
                        // CzyZamkniety records that this call opened the port, so the later close
                        // steps touch only a port this method opened. An open failure is reported
                        // and returns false before anything is sent.
                        if (!PortRS.IsOpen)
                        {
                            CzyZamkniety = true;
                            try { PortRS.Open(); }
                            catch (Exception t)
                            {
                                KomunikatBledu += t.Message;
                                WyslijOrazWyczyscKomunikatBledu();
                                return false;
                            }
                        }
                        System.Threading.Thread.Sleep(50);
                        if (!WyslijRS(BajtyObsugi))
                        {
                            // On a serial send failure the port is closed only if this call opened
                            // it, after a 200 ms pause. Close errors are reported and kept in
                            // KomunikatBledu.
                            if (PortRS.IsOpen && CzyZamkniety)
                            {
                                try
                                {
                                    System.Threading.Thread.Sleep(200);
                                    PortRS.Close();
                                }
                                catch (Exception t)
                                {
                                    WyslijKomunikatBledu(t.Message);
                                    KomunikatBledu = t.Message;
                                }
                            }
                            return false;
                        }
                    }
                    // N advances by the full chunk size. The shorter final chunk pushes N past the
                    // length and ends the loop.
                    N += MaksymalnaIloscBajtow;
                }
                BajtyOdczytu = new byte[0];
                if (CzyPolaczenieEthernet)
                {
                    if (CzyOdpowiedz)
                    {
                        // TCP reply loop: each OdczytajOdpowiedzTCP(80) result is appended to
                        // BajtyOdczytu with SumaTabel and the whole buffer is checked again. For
                        // example, a reply arriving in three pieces uses two attempts and succeeds
                        // on the third read.
                        do
                        {
                            BajtyObsugi = new byte[0];
                            BajtyObsugi = OdczytajOdpowiedzTCP(80);
                            // A lost TCP connection ends reading at once, with no further
                            // attempts.
                            if (CzyBrakKomunikacjiTCP) { IloscZapytan = 0; break; }
                            if (BajtyObsugi.Length < 1)
                            {
                                IloscZapytan--;
                                System.Threading.Thread.Sleep(100);
                                continue;
                            }
                            BajtyOdczytu = SumaTabel(BajtyOdczytu, BajtyObsugi);
                            if (SprawdzOdpowiedz(BajtyOdczytu))
                            {
                                CzyDobraOdpowiedz = true;
                                break;
                            }
                            {
                                IloscZapytan--;
                                System.Threading.Thread.Sleep(100);
                            }
                        } while (!CzyDobraOdpowiedz && IloscZapytan > 0);
                    }
                }
                else
                {
                    if (CzyOdpowiedz)
                    {
                        do
                        {
                            BajtyObsugi = new byte[0];
                            // The serial reply loop follows the same rules as TCP, reading with
                            // OdbierzRS(0), but it has no early exit for a lost connection.
                            BajtyObsugi = OdbierzRS(0);
                            if (BajtyObsugi.Length < 1)
                            {
                                IloscZapytan--;
                                System.Threading.Thread.Sleep(100);
                                continue;
                            }
                            BajtyOdczytu = SumaTabel(BajtyOdczytu, BajtyObsugi);
                            if (SprawdzOdpowiedz(BajtyOdczytu))
                            {
                                CzyDobraOdpowiedz = true;
                                break;
                            }
                            {
                                IloscZapytan--;
                                System.Threading.Thread.Sleep(100);
                            }
                        } while (!CzyDobraOdpowiedz && IloscZapytan > 0);
                    }
                    // The port is closed here whether or not a reply was wanted, but only when
                    // this call opened it.
                    if (PortRS.IsOpen && CzyZamkniety)
                    {
                        try
                        {
                            System.Threading.Thread.Sleep(200);
                            PortRS.Close();
                        }
                        catch (Exception t)
                        {
                            WyslijKomunikatBledu(t.Message);
                            KomunikatBledu = t.Message;
                        }
                    }
                }
                // Without a requested reply, success means the send finished, and OdpowiedzXML
                // stays null.
                if (!CzyOdpowiedz) return true;
                // Nothing received at all gives the "no printer reply" message.
                if (BajtyOdczytu.Length < 1)
                {
                    KomunikatBledu = "Brak odpowiedzi drukarki";
                    return false;
                }
                // The buffer is parsed once more into OdpowiedzXML. If the bytes never formed a
                // valid document within the attempts, parsing fails here and the error text
                // carries the raw decoded reply.
                var O = _encoding.GetString(BajtyOdczytu);
                try
                {
                    OdpowiedzXML = new XmlDocument();
                    OdpowiedzXML.LoadXml(O);
                }
                catch (System.Exception ERR)
                {
                    KomunikatBledu = "Błąd odczytu odpowiedzi XML " + ERR.Message + "\n\r" + O;
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Quick status check: sends "dle_pl", waits for the reply and inspects the attributes of
        /// the first element under the reply root. Any transport or reply failure gives false.
        /// </summary>
        override public bool OdczytajStatusSzybko()
        {
            {
                if (!PoczatekDokumentu()) return false;
                KomunikatBledu = string.Empty;
                XmlNode Element = ObiektXML.CreateElement("dle_pl");
                Element.InnerText = string.Empty;
                Glowny.AppendChild(Element);
                if (!KomendaNovitus(true)) return false;
                if (OdpowiedzXML == null) return false;
                // An empty reply root passes as success. Attributes that are missing or have other
                // names are ignored.
                if (OdpowiedzXML.ChildNodes.Count > 0 && OdpowiedzXML.ChildNodes[0].ChildNodes.Count > 0)
                {
                    foreach (XmlAttribute attribute in OdpowiedzXML.ChildNodes[0].ChildNodes[0].Attributes)
                    {
                        // The first attribute with an unexpected value sets KomunikatBledu, logs
                        // it and returns false. Online must be "tak", while paper-out and
                        // device-error must be "nie".
                        switch (attribute.Name)
                        {
                            case "online":
                                if (attribute.Value != "tak")
                                {
                                    KomunikatBledu = "Drukarka nie jest w trybie on-line";
                                    ZapiszDoLogu("Błąd DLE " + KomunikatBledu);
                                    return false;
                                }
                                break;
                            case "brak_papieru":
                                if (attribute.Value != "nie")
                                {
                                    KomunikatBledu = "Brak papieru";
                                    ZapiszDoLogu("Błąd DLE " + KomunikatBledu);
                                    return false;
                                }
                                break;
                            case "blad_urzadzenia":
                                if (attribute.Value != "nie")
                                {
                                    KomunikatBledu = "Błąd urządzenia";
                                    ZapiszDoLogu("Błąd DLE " + KomunikatBledu);
                                    return false;
                                }
                                break;
                        }
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Chooses the transport from the parameter text and then queries the printer.
        /// NumerZwolnionejStawkiVAT is stored before anything else.
        /// </summary>
        override public void UstawKomunikacje(string Parametry, byte pNumerZwolnionejStawkiVAT)
        {
            {
                NumerZwolnionejStawkiVAT = pNumerZwolnionejStawkiVAT;
                // The text is trimmed and upper-cased, and "COM" anywhere in it selects the serial
                // port. Anything else is treated as a network address.
                Parametry = Parametry.Trim().ToUpper();
                if (!Parametry.Contains("COM"))
                {
                    CzyPolaczenieEthernet = true;
                    PortRS = null;
                    // Any of ',', '|', ';' or ':' separates the host from the port. For example,
                    // "HOST:6002" gives host "HOST" and port 6002. "HOST" alone, or "HOST:abc",
                    // falls back to port 6001.
                    var K = Parametry.Split(',', '|', ';', ':');
                    try
                    {
                        AdresIP = K[0].Trim();
                        if (K.Length > 1)
                        {
                            if (!int.TryParse(K[1].Trim(), out Port)) Port = 6001;
                        }
                        else Port = 6001;
                    }
                    catch (Exception) { }
                }
                else
                {
                    CzyPolaczenieEthernet = false;
                    if (PortRS == null)
                    {
                        // An existing SerialPort object is reused and only reconfigured by
                        // UstawPortRS.
                        PortRS = new SerialPort();
                    }
                    UstawPortRS(Parametry);
                }
                // Information is read before status so WersjaDrukarki, and with it CzyOnline, is
                // filled. Both results are ignored, so setup itself never reports a failure.
                this.OdczytajInformacje();
                this.OdczytajStatusSzybko();
            }
        }

        /// <summary>
        /// Prints each line of X as a nonfiscal line in font 1 without negative, in one request and
        /// without the nonfiscal header. Nothing is awaited after sending.
        /// </summary>
        protected override bool WydrukujDuzyNumerWnetrze(List<string> X, string NR)
        {
            {
                if (!PoczatekDokumentu()) return false;
                XmlNode Wydruk = ObiektXML.CreateElement("wydruk_niefiskalny");
                Wydruk.InnerText = string.Empty;
                var Atrybut = ObiektXML.CreateAttribute("naglowek_wydruku_niefiskalnego");
                Atrybut.Value = "nie";
                Wydruk.Attributes.Append(Atrybut);
                XmlNode Linia = null;
                foreach (var ZZ in X)
                {
                    string Z;
                    // The ESC character and 'Ö' are device codes that the two modes spell
                    // differently. In the online branch '#' must be replaced before spaces,
                    // because the inserted "&#32;" text itself contains '#'. Reversing the order
                    // would turn it into "&Ö32;".
                    if (!CzyOnline)
                    {
                        Z = ZZ.Replace(" ", "\x1B").Replace("#", "Ö");
                    }
                    else
                        Z = ZZ.Replace("#", "Ö").Replace(" ", "&#32;");

                    Linia = ObiektXML.CreateElement("linia");
                    Linia.InnerText = Z;
                    Atrybut = ObiektXML.CreateAttribute("numer_czcionki");
                    Atrybut.Value = "1";
                    Linia.Attributes.Append(Atrybut);
                    Atrybut = ObiektXML.CreateAttribute("negatyw");
                    Atrybut.Value = "nie";
                    Linia.Attributes.Append(Atrybut);
                    Wydruk.AppendChild(Linia);

                }
                Glowny.AppendChild(Wydruk);
                return (KomendaNovitus(false));
            }
        }

        /// <summary>
        /// Shows text on the customer display with one "sterowanie" command carrying attributes
        /// linia_1 to linia_8. The send result is discarded.
        /// </summary>
        override public void WyslanieDoWyswietlacza(string TekstDoWyslania)
        {
            {
                if (!PoczatekDokumentu()) return;
                XmlNode Sterowanie = ObiektXML.CreateElement("sterowanie");
                Sterowanie.InnerText = string.Empty;
                var Atrybut = ObiektXML.CreateAttribute("akcja");
                Atrybut.Value = "wyswietlanie";
                Sterowanie.Attributes.Append(Atrybut);
                // Lines split on LF, blank lines are skipped, and each line is cut into
                // 20-character pieces. For example, a 25-character line gives one 20-character
                // piece and one 5-character piece.
                var Wiersze = TekstDoWyslania.Split('\x000A');
                List<string> Linie = new List<string>();
                int Poczatek = 0;
                int Koniec = 0;
                string Tekst = string.Empty;
                foreach (var H in Wiersze)
                {
                    if (H.Trim().Length == 0) continue;
                    Poczatek = 0;
                    for (; Poczatek < H.Length; Poczatek += 20)
                    {
                        Koniec = Poczatek + 20;
                        if (Koniec > H.Length) Koniec = H.Length;
                        Tekst = H.Substring(Poczatek, Koniec - Poczatek);
                        Linie.Add(Tekst);
                    }
                }
                // Exactly eight line attributes are always sent. Pieces beyond the eighth are
                // dropped, and missing ones are sent as empty strings.
                Poczatek = 1;

                for (; Poczatek < 9; Poczatek++)
                {
                    Atrybut = ObiektXML.CreateAttribute("linia_" + Poczatek.ToString().Trim());

                    if (Linie.Count >= Poczatek)
                        Atrybut.Value = Linie[Poczatek - 1];
                    else
                        Atrybut.Value = string.Empty;
                    Sterowanie.Attributes.Append(Atrybut);
                }
                Glowny.AppendChild(Sterowanie);
                KomendaNovitus(false);
            }
        }

        /// <summary>
        /// Prints an order slip: a title line followed by each product's name taken without
        /// normalization, as one nonfiscal printout.
        /// </summary>
        override public bool WydrukujZamowienie()
        {
            {
                List<string> Tekst = new List<string>();
                Tekst.Add("Zamówienie");
                foreach (RozkazDFLinijka w in DaneParagonu.Linijki)
                {
                    Tekst.Add(w.NazwaTowaruBezNormalizacji.Trim());
                }
                return WydrukNiefiskalny(Tekst);
            }
        }

        /// <summary>
        /// Maps a payment name to the printer's payment type by substring, after trimming and
        /// upper-casing. The checks run in order and each later match overwrites an earlier one.
        /// For example, "KARTA EUR" ends as "waluta_obca", and a name matching nothing stays
        /// "gotowka".
        /// </summary>
        protected string NazwaFpDlaDF(string NazwaZSystemu)
        {
            NazwaZSystemu = NazwaZSystemu.ToUpper().Trim();
            var y = "gotowka";
            if (NazwaZSystemu.Contains("PRZELEW") || NazwaZSystemu.Contains("BLIK") || NazwaZSystemu.Contains("KONTO")) y = "przelew";
            if (NazwaZSystemu.Contains("KART") || NazwaZSystemu.Contains("CARD") || NazwaZSystemu.Contains("VISA") || NazwaZSystemu.Contains("DINN") || NazwaZSystemu.Contains("ELAVON") || NazwaZSystemu.Contains("FIRST")) y = "karta";
            if ((NazwaZSystemu.Contains("EUR") || NazwaZSystemu.Contains("SEK") || NazwaZSystemu.Contains("DKK") || NazwaZSystemu.Contains("NOK") || NazwaZSystemu.Contains("USD") || NazwaZSystemu.Contains("WALUT"))) y = "waluta_obca";
            if (NazwaZSystemu.Contains("BON") || NazwaZSystemu.Contains("TALON")) y = "voucher";
            if (NazwaZSystemu.Contains("VOUCHER")) y = "bon";
            return y;
        }

        /// <summary>
        /// Adds the payments, closes the receipt, then verifies the close by re-reading the
        /// totalizers. It returns true only when their sum grew by exactly the receipt amount. It
        /// relies on Totalizery still holding the values read by WydrukujNaglowekParagonu.
        /// </summary>
        override protected bool WydrukujPodsumowanieParagonu()
        {
            {
                XmlNode Element;
                XmlAttribute Atrybut;
                if (!PoczatekDokumentu()) return false;
                // KwotaParagonu, from SumaDokumentuBezKaucji, is the amount sent in the close and
                // used by the totalizer check. Payment amounts start from SumaDokumentu.
                decimal Rabaty = SumaRabatow();
                decimal KwotaParagonu = SumaDokumentuBezKaucji();
                decimal KwotaPierwszejPlatnosci = SumaDokumentu();
                decimal KwotaDrugiejPlatnosci = 0;
                // With a second payment form, the first amount is read from the trailing digits
                // and dots of FormaPlatnosci, and the second gets the rest of the total. For
                // example, "KARTA 30.00" with a total of 50 gives 30,00 and 20,00. If the trailing
                // text does not parse, the whole total goes to the first payment.
                if (DaneParagonu.DrugaFormaPlatnosci.Length > 0)
                {
                    int N;
                    // The loop walks backwards over trailing digits and dots and stops on the
                    // first other character. Substring(N) therefore starts at that character, and
                    // Trim removes it when it is a space.
                    for (N = DaneParagonu.FormaPlatnosci.Length - 1; N >= 0 && (DaneParagonu.FormaPlatnosci[N] >= '0' && DaneParagonu.FormaPlatnosci[N] <= '9' || DaneParagonu.FormaPlatnosci[N] == '.'); N--) ;
                    // The dot is turned into a comma before TryParse, which uses the current
                    // culture.
                    if (decimal.TryParse(DaneParagonu.FormaPlatnosci.Substring(N).Trim().Replace('.', ','), out KwotaPierwszejPlatnosci))
                    {
                        KwotaDrugiejPlatnosci = SumaDokumentu() - KwotaPierwszejPlatnosci;
                    }
                    else KwotaPierwszejPlatnosci = SumaDokumentu();
                }
                Element = ObiektXML.CreateElement("platnosc");
                Element.InnerText = string.Empty;
                Atrybut = ObiektXML.CreateAttribute("typ");
                Atrybut.Value = NazwaFpDlaDF(DaneParagonu.FormaPlatnosci);
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("akcja");
                Atrybut.Value = "dodaj";
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("wartosc");
                Atrybut.Value = SqlKonw.Dec(KwotaPierwszejPlatnosci);
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("kurs");
                Atrybut.Value = "1";
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("tryb");
                Atrybut.Value = "platnosc";
                Element.Attributes.Append(Atrybut);
                Glowny.AppendChild(Element);
                // The second payment element is sent only when its amount is nonzero. A first
                // amount equal to the whole total therefore yields a single payment.
                if (KwotaDrugiejPlatnosci != 0)
                {
                    XmlNode DrugaPlatnosc = ObiektXML.CreateElement("platnosc");
                    DrugaPlatnosc.InnerText = string.Empty;
                    Atrybut = ObiektXML.CreateAttribute("typ");
                    Atrybut.Value = NazwaFpDlaDF(DaneParagonu.DrugaFormaPlatnosci);
                    DrugaPlatnosc.Attributes.Append(Atrybut);
                    Atrybut = ObiektXML.CreateAttribute("akcja");
                    Atrybut.Value = "dodaj";
                    DrugaPlatnosc.Attributes.Append(Atrybut);
                    Atrybut = ObiektXML.CreateAttribute("wartosc");
                    Atrybut.Value = SqlKonw.Dec(KwotaDrugiejPlatnosci);
                    DrugaPlatnosc.Attributes.Append(Atrybut);
                    Atrybut = ObiektXML.CreateAttribute("kurs");
                    Atrybut.Value = "1";
                    DrugaPlatnosc.Attributes.Append(Atrybut);
                    Atrybut = ObiektXML.CreateAttribute("tryb");
                    Atrybut.Value = "platnosc";
                    DrugaPlatnosc.Attributes.Append(Atrybut);
                    Glowny.AppendChild(DrugaPlatnosc);
                }
                // The payment request's result is not checked. The close below goes out in a new
                // request regardless.
                KomendaNovitus(false);
                if (!PoczatekDokumentu()) return false;
                decimal D1 = 0;
                // D1 starts as the sum of the totalizers stored before this receipt, normally from
                // the header step.
                foreach (decimal TV in Totalizery.Values) D1 += TV;
                XmlNode Paragon = ObiektXML.CreateElement("paragon");
                Atrybut = ObiektXML.CreateAttribute("akcja");
                Paragon.InnerText = string.Empty;
                Atrybut = ObiektXML.CreateAttribute("akcja");
                Atrybut.Value = "zamknij";
                Paragon.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("numer_systemowy");
                Atrybut.Value = DaneParagonu.NumerRachunku;
                Paragon.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("numer_kasy");
                Atrybut.Value = Parametry.SSP_Nr.ToString().Trim();
                Paragon.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("kasjer");
                Atrybut.Value = StringNieDluzszyNiz(DaneParagonu.Operator, 30);
                Paragon.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("kwota");
                Atrybut.Value = SqlKonw.Dec(KwotaParagonu);
                Paragon.Attributes.Append(Atrybut);
                if (DaneParagonu.NIP.Trim().Length > 0)
                {
                    Atrybut = ObiektXML.CreateAttribute("nip");
                    Atrybut.Value = DaneParagonu.NIP.Trim();
                    Paragon.Attributes.Append(Atrybut);
                }
                // Nonfiscal lines with identifier "11" print the payment form texts under the
                // receipt, one per form.
                Element = ObiektXML.CreateElement("linia_niefiskalna");
                Atrybut = ObiektXML.CreateAttribute("typ");
                Atrybut.Value = "linia";
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("identyfikator");
                Atrybut.Value = "11";
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("wartosc");
                Atrybut.Value = DaneParagonu.FormaPlatnosci.Trim();
                Element.Attributes.Append(Atrybut);
                Paragon.AppendChild(Element);
                if (DaneParagonu.DrugaFormaPlatnosci.Length > 0)
                {
                    Element = ObiektXML.CreateElement("linia_niefiskalna");
                    Atrybut = ObiektXML.CreateAttribute("typ");
                    Atrybut.Value = "linia";
                    Element.Attributes.Append(Atrybut);
                    Atrybut = ObiektXML.CreateAttribute("identyfikator");
                    Atrybut.Value = "11";
                    Element.Attributes.Append(Atrybut);
                    Atrybut = ObiektXML.CreateAttribute("wartosc");
                    Atrybut.Value = DaneParagonu.DrugaFormaPlatnosci.Trim();
                    Element.Attributes.Append(Atrybut);
                    Paragon.AppendChild(Element);
                }
                // The discount line, identifier "17", is added only for a positive discount and is
                // formatted with two decimals.
                if (Rabaty > 0)
                {
                    Element = ObiektXML.CreateElement("linia_niefiskalna");
                    Atrybut = ObiektXML.CreateAttribute("typ");
                    Atrybut.Value = "linia";
                    Element.Attributes.Append(Atrybut);
                    Atrybut = ObiektXML.CreateAttribute("identyfikator");
                    Atrybut.Value = "17";
                    Element.Attributes.Append(Atrybut);
                    Atrybut = ObiektXML.CreateAttribute("wartosc");
                    Atrybut.Value = Rabaty.ToString("f2");
                    Element.Attributes.Append(Atrybut);
                    Paragon.AppendChild(Element);
                }
                Glowny.AppendChild(Paragon);
                KomendaNovitus(false);
                System.Threading.Thread.Sleep(100);
                int N1;
                // After a 100 ms pause the totalizers are read up to three times, stopping at the
                // first success. That read also stores the printout number in DaneParagonu.
                for (N1 = 3; N1 > 0 && !OdczytajTotalizery(true); N1--) ;
                // Check example: 1000.00 before, a receipt of 25.50, and 1025.50 after give D1 =
                // -25.50, and D1 + 25.50 = 0, so the method returns true. A failed close or failed
                // reads leave the sums unequal and it returns false.
                foreach (decimal TV in Totalizery.Values) D1 -= TV;
                if (D1 + KwotaParagonu == 0) return true;
                return false;
            }
        }

        /// <summary>
        /// Always succeeds without sending anything. The invoice header is built inside
        /// WydrukujPodsumowanieFaktury.
        /// </summary>
        override protected bool WydrukujNaglowekFaktury()
        {
            return true;
        }

        /// <summary>
        /// Opens an online receipt. The totalizers are read first, and that read must succeed, so
        /// WydrukujPodsumowanieParagonu has a "before" snapshot to compare against.
        /// </summary>
        override protected bool WydrukujNaglowekParagonu()
        {
            if (!OdczytajTotalizery(false)) return false;
            {
                decimal D = 0;
                XmlNode Paragon;
                XmlAttribute Atrybut;
                foreach (decimal TV in Totalizery.Values) D += TV;
                if (!PoczatekDokumentu()) return false;
                Paragon = ObiektXML.CreateElement("paragon");
                Paragon.InnerText = string.Empty;
                Atrybut = ObiektXML.CreateAttribute("akcja");
                Atrybut.Value = "poczatek";
                Paragon.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("tryb");
                Atrybut.Value = "online";
                Paragon.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("apteczny");
                Atrybut.Value = "nie";
                Paragon.Attributes.Append(Atrybut);
                Glowny.AppendChild(Paragon);
                return (KomendaNovitus(false));
            }
        }

        /// <summary>
        /// Always succeeds without sending anything. Invoice lines are sent by
        /// WydrukujPodsumowanieFaktury.
        /// </summary>
        protected override bool WydrukujLinijkeFaktury(int NumerLinijki)
        {
            return true;
        }

        /// <summary>
        /// Sends one receipt line by index: a sale "pozycja" for goods, or a "kaucja" element for
        /// returnable packaging. The result is Poprawnie only when the send succeeds.
        /// </summary>
        override protected EnumWynikLinijki WydrukujLinijkeParagonu(int NumerLinijki, ref int NumerLinijkiParagonu)
        {
            {
                RozkazDFLinijka L;
                // An index past the end of the list is logged and reported as Innyblad without
                // contacting the printer.
                if (DaneParagonu.Linijki.Count > NumerLinijki)
                {
                    L = DaneParagonu.Linijki[NumerLinijki];
                }
                else
                {
                    ZapiszDoLogu("Brak linijki paragonu o numerze " + NumerLinijki.ToString());
                    return EnumWynikLinijki.Innyblad;
                }
                if (!PoczatekDokumentu()) return EnumWynikLinijki.Innyblad;
                XmlNode Element = ObiektXML.CreateElement("pozycja");
                Element.InnerText = string.Empty;
                var Atrybut = ObiektXML.CreateAttribute("akcja");
                var WP = "A";
                if (!L.CzyOpakowanieZwrotne)
                {
                    // VAT numbers 2 to 7 map to letters B to G. Any other number, including 1 and
                    // 0, maps to A.
                    switch (L.StawkaVAT)
                    {
                        default:
                            WP = "A";
                            break;
                        case 2: WP = "B";
                            break;

                        case 3: WP = "C";
                            break;

                        case 4: WP = "D";
                            break;

                        case 5: WP = "E";
                            break;

                        case 6: WP = "F";
                            break;

                        case 7: WP = "G";
                            break;
                    }
                    var OpisRabatu = string.Empty;
                    // A discount description appears only when the base price exceeds the gross
                    // price. It shows the amount for the whole quantity and, for a positive base
                    // price, the percentage. The percentage is the rounded fraction times 100; for
                    // example, base 10 and gross 8 give a fraction of 0.2, shown as 20%.
                    if (L.CenaPodstawowa > L.CenaBrutto)
                    {
                        OpisRabatu = "Rabat " + KwotaWPostaciString(ZaokraglanieLiczb.ZaokraglijKwote(L.Ilosc * (L.CenaPodstawowa - L.CenaBrutto))) + " PLN ";
                        if (L.CenaPodstawowa > 0)
                            OpisRabatu += KwotaWPostaciString(ZaokraglanieLiczb.ZaokraglijKwote(((L.CenaPodstawowa - L.CenaBrutto) / L.CenaPodstawowa)) * 100) + "%";
                    }
                    Atrybut = ObiektXML.CreateAttribute("nazwa");
                    // Unless CzyKontrolaSchodkaPodatkowego is set, the VAT letter is prefixed to
                    // the name before cutting it to 38 characters. For example, rate 2 and "Chleb"
                    // give "BChleb".
                    Atrybut.Value = StringNieDluzszyNiz((Parametry.CzyKontrolaSchodkaPodatkowego ? "" : WP) + L.NazwaTowaru.Trim(), 38);
                    Element.Attributes.Append(Atrybut);
                    Atrybut = ObiektXML.CreateAttribute("ilosc");
                    Atrybut.Value = SqlKonw.Dec(L.Ilosc);
                    Element.Attributes.Append(Atrybut);
                    Atrybut = ObiektXML.CreateAttribute("jednostka");
                    Atrybut.Value = L.JM;
                    Element.Attributes.Append(Atrybut);
                    Atrybut = ObiektXML.CreateAttribute("stawka");
                    Atrybut.Value = WP;
                    Element.Attributes.Append(Atrybut);
                    Atrybut = ObiektXML.CreateAttribute("cena");
                    Atrybut.Value = SqlKonw.Dec(L.CenaBrutto);
                    Element.Attributes.Append(Atrybut);
                    Atrybut = ObiektXML.CreateAttribute("recepta");
                    Atrybut.Value = string.Empty;
                    Element.Attributes.Append(Atrybut);
                    Atrybut = ObiektXML.CreateAttribute("oplata");
                    Atrybut.Value = string.Empty;
                    Element.Attributes.Append(Atrybut);
                    Atrybut = ObiektXML.CreateAttribute("plu");
                    Atrybut.Value = string.Empty;
                    Element.Attributes.Append(Atrybut);
                    Atrybut = ObiektXML.CreateAttribute("opis");
                    Atrybut.Value = OpisRabatu.Trim();
                    Element.Attributes.Append(Atrybut);
                    Atrybut = ObiektXML.CreateAttribute("akcja");
                    Atrybut.Value = "sprzedaz";
                    Element.Attributes.Append(Atrybut);
                    Glowny.AppendChild(Element);
                }
                else
                {
                    // A packaging line becomes a deposit element. A positive quantity means a
                    // deposit taken, and zero or negative means one returned. The quantity is sent
                    // as its absolute value.
                    Element = ObiektXML.CreateElement("kaucja");
                    Element.InnerText = string.Empty;
                    Atrybut = ObiektXML.CreateAttribute("akcja");
                    Atrybut.Value = "sprzedaz";
                    Element.Attributes.Append(Atrybut);
                    Atrybut = ObiektXML.CreateAttribute("cena");
                    Atrybut.Value = SqlKonw.Dec(L.CenaBrutto);
                    Element.Attributes.Append(Atrybut);
                    Atrybut = ObiektXML.CreateAttribute("typ");
                    if (L.Ilosc > 0) Atrybut.Value = "pobrana";
                    else
                        Atrybut.Value = "zwrocona";
                    Element.Attributes.Append(Atrybut);
                    Atrybut = ObiektXML.CreateAttribute("ilosc");
                    Atrybut.Value = SqlKonw.Dec(Math.Abs(L.Ilosc));
                    Element.Attributes.Append(Atrybut);
                    Glowny.AppendChild(Element);
                }
                if (KomendaNovitus(false)) return EnumWynikLinijki.Poprawnie; else return EnumWynikLinijki.Innyblad;
            }
        }

        /// <summary>
        /// Sends the VAT rate table with the current date and time, one "stawka" element per entry
        /// in StawkiVAT. Letters follow the same mapping as receipt lines.
        /// </summary>
        override protected bool WyslanieStawekVAT()
        {
            {
                if (!PoczatekDokumentu()) return false;
                XmlNode Stawki = ObiektXML.CreateElement("stawki_ptu");
                Stawki.InnerText = string.Empty;
                var V = ObiektXML.CreateAttribute("akcja");
                V.Value = "ustaw";
                Stawki.Attributes.Append(V);
                V = ObiektXML.CreateAttribute("numer_kasy");
                V.Value = Parametry.SSP_Nr.ToString().Trim();
                Stawki.Attributes.Append(V);
                V = ObiektXML.CreateAttribute("data");
                V.Value = DateTime.Now.ToString("dd-MM-yyyy HH:mm");
                Stawki.Attributes.Append(V);
                XmlNode Stawka = null;
                int Nr = 0;
                decimal Procent;
                Procent = 0;
                bool CzyZwolniona = false;
                foreach (var O in StawkiVAT)
                {
                    Nr = O.VAT_Nr;
                    Procent = O.VAT_Procent;
                    CzyZwolniona = O.VAT_CzyZwolniona;
                    Stawka = ObiektXML.CreateElement("stawka");
                    Stawka.InnerText = string.Empty;
                    V = ObiektXML.CreateAttribute("nazwa");
                    switch (Nr)
                    {
                        default:
                            V.Value = "A";
                            break;
                        case 2: V.Value = "B";
                            break;
                        case 3: V.Value = "C";
                            break;
                        case 4: V.Value = "D";
                            break;
                        case 5: V.Value = "E";
                            break;
                        case 6: V.Value = "F";
                            break;
                        case 7: V.Value = "G";
                            break;
                    }
                    Stawka.Attributes.Append(V);
                    // An exempt rate is sent as "wolny". Others are sent as whole percentages
                    // formatted with "f0", such as 23 giving "23%", so any fraction is rounded
                    // away.
                    if (CzyZwolniona)
                    {
                        Stawka.InnerText = "wolny";
                    }
                    else
                        Stawka.InnerText = Procent.ToString("f0") + "%";
                    Stawki.AppendChild(Stawka);
                }
                Glowny.AppendChild(Stawki);
                return (KomendaNovitus(false));
            }
        }

        /// <summary>
        /// Daily report for today's date in dd-MM-yyyy form. Only sending is checked.
        /// </summary>
        override public bool RaportDobowy()
        {
            {
                if (!PoczatekDokumentu()) return false;
                XmlNode Raport = ObiektXML.CreateElement("raport");
                Raport.InnerText = string.Empty;
                var Atrybut = ObiektXML.CreateAttribute("typ");
                Atrybut.Value = "dobowy";
                Raport.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("data");
                Atrybut.Value = DateTime.Today.ToString("dd-MM-yyyy");
                Raport.Attributes.Append(Atrybut);
                Glowny.AppendChild(Raport);
                return (KomendaNovitus(false));
            }
        }

        /// <summary>
        /// Cancels the open receipt. The send result is ignored, because callers invoke this on
        /// paths that already fail.
        /// </summary>
        override protected void AnulujParagon()
        {
            {
                if (!PoczatekDokumentu()) return;
                XmlNode Paragon = ObiektXML.CreateElement("paragon");
                Paragon.InnerText = string.Empty;
                var Atrybut = ObiektXML.CreateAttribute("akcja");
                Atrybut.Value = "anuluj";
                Paragon.Attributes.Append(Atrybut);
                Glowny.AppendChild(Paragon);
                KomendaNovitus(false);
            }
        }

        /// <summary>
        /// Sends a whole invoice in one request: an opening element with the buyer lines, one
        /// "pozycja" per line, and a closing element whose amount is the sum of line values.
        /// Afterwards the totalizers are refreshed.
        /// </summary>
        override protected bool WydrukujPodsumowanieFaktury()
        {
            {
                if (!PoczatekDokumentu()) return false;
                XmlNode Element = ObiektXML.CreateElement("faktura");
                Element.InnerText = string.Empty;
                var Atrybut = ObiektXML.CreateAttribute("akcja");
                Atrybut.Value = "poczatek";
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("numer");
                Atrybut.Value = DaneParagonu.NumerFaktury.Trim();
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("nip");
                Atrybut.Value = string.Empty;
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("opis");
                Atrybut.Value = "obie";
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("nazwa_platnosci");
                // Both payment names are joined with a space, so with no second form the text ends
                // in a trailing space.
                Atrybut.Value = DaneParagonu.FormaPlatnosci.Trim() + " " + DaneParagonu.DrugaFormaPlatnosci.Trim();
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("data_platnosci");
                Atrybut.Value = DaneParagonu.Termin.ToString("dd-MM-yyyy");
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("odbiorca");
                Atrybut.Value = string.Empty;
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("wystawiajacy");
                Atrybut.Value = string.Empty;
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("ilosc_kopii");
                Atrybut.Value = "0";
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("marginesy");
                Atrybut.Value = "tak";
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("miejsce_na_podpis");
                Atrybut.Value = "tak";
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("opcje_nazwy_kupujacego");
                Atrybut.Value = "informacja";
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("opcje_nazwy_sprzedajacego");
                Atrybut.Value = "brak";
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("zaplacono");
                Atrybut.Value = "";
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("data_sprzedazy");
                Atrybut.Value = DaneParagonu.DataWystawienia.ToString("dd-MM-yyyy");
                Element.Attributes.Append(Atrybut);
                XmlNode Klient = ObiektXML.CreateElement("klient");
                Klient.InnerText = string.Empty;
                // The first buyer name line is always added. The other name lines, street, city
                // and "NIP ..." lines are added only when non-empty after trimming.
                Klient.InnerText = DaneParagonu.NazwaKlienta1;
                Element.AppendChild(Klient);
                if (DaneParagonu.NazwaKlienta2.Trim().Length > 0)
                {
                    Klient = ObiektXML.CreateElement("klient");
                    Klient.InnerText = DaneParagonu.NazwaKlienta2;
                    Element.AppendChild(Klient);
                }
                if (DaneParagonu.NazwaKlienta3.Trim().Length > 0)
                {
                    Klient = ObiektXML.CreateElement("klient");
                    Klient.InnerText = DaneParagonu.NazwaKlienta3;
                    Element.AppendChild(Klient);
                }
                if (DaneParagonu.Ulica.Trim().Length > 0)
                {
                    Klient = ObiektXML.CreateElement("klient");
                    Klient.InnerText = DaneParagonu.Ulica;
                    Element.AppendChild(Klient);
                }
                if (DaneParagonu.Miasto.Trim().Length > 0)
                {
                    Klient = ObiektXML.CreateElement("klient");
                    Klient.InnerText = DaneParagonu.Miasto;
                    Element.AppendChild(Klient);
                }
                if (DaneParagonu.NIP.Trim().Length > 0)
                {
                    Klient = ObiektXML.CreateElement("klient");
                    Klient.InnerText = "NIP " + DaneParagonu.NIP;
                    Element.AppendChild(Klient);
                }

                Glowny.AppendChild(Element);
                decimal M = 0;
                string RR = "A";
                // Here the VAT letter is always prefixed to the name, unlike on receipts, and the
                // unit is fixed to "szt".
                foreach (RozkazDFLinijka L in DaneParagonu.Linijki)
                {
                    switch (L.StawkaVAT)
                    {
                        default:
                            RR = "A";
                            break;
                        case 2: RR = "B";
                            break;

                        case 3: RR = "C";
                            break;

                        case 4: RR = "D";
                            break;

                        case 5: RR = "E";
                            break;

                        case 6: RR = "F";
                            break;

                        case 7: RR = "G";
                            break;
                    }
                    // M accumulates each line's Wartosc and becomes the "kwota" of the closing
                    // element.
                    M += L.Wartosc;
                    Element = ObiektXML.CreateElement("pozycja");
                    Element.InnerText = string.Empty;
                    Atrybut = ObiektXML.CreateAttribute("nazwa");
                    Atrybut.Value = StringNieDluzszyNiz(RR + L.NazwaTowaru.Trim(), 38);
                    Element.Attributes.Append(Atrybut);
                    Atrybut = ObiektXML.CreateAttribute("ilosc");
                    Atrybut.Value = SqlKonw.Dec(L.Ilosc);
                    Element.Attributes.Append(Atrybut);
                    Atrybut = ObiektXML.CreateAttribute("jednostka");
                    Atrybut.Value = "szt";
                    Element.Attributes.Append(Atrybut);
                    Atrybut = ObiektXML.CreateAttribute("stawka");
                    Atrybut.Value = RR;
                    Element.Attributes.Append(Atrybut);
                    Atrybut = ObiektXML.CreateAttribute("cena");
                    Atrybut.Value = SqlKonw.Dec(L.CenaBrutto);
                    Element.Attributes.Append(Atrybut);
                    Atrybut = ObiektXML.CreateAttribute("recepta");
                    Atrybut.Value = string.Empty;
                    Element.Attributes.Append(Atrybut);
                    Atrybut = ObiektXML.CreateAttribute("oplata");
                    Atrybut.Value = string.Empty;
                    Element.Attributes.Append(Atrybut);
                    Atrybut = ObiektXML.CreateAttribute("plu");
                    Atrybut.Value = string.Empty;
                    Element.Attributes.Append(Atrybut);
                    Atrybut = ObiektXML.CreateAttribute("opis");
                    Atrybut.Value = string.Empty;
                    Element.Attributes.Append(Atrybut);
                    Atrybut = ObiektXML.CreateAttribute("akcja");
                    Atrybut.Value = "sprzedaz";
                    Element.Attributes.Append(Atrybut);
                    Glowny.AppendChild(Element);
                }
                Element = ObiektXML.CreateElement("faktura");
                Element.InnerText = string.Empty;
                Atrybut = ObiektXML.CreateAttribute("akcja");
                Atrybut.Value = "zamknij";
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("kwota");
                Atrybut.Value = SqlKonw.Dec(M);
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("numer_systemowy");
                Atrybut.Value = DaneParagonu.NumerRachunku;
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("numer_kasy");
                Atrybut.Value = Parametry.SSP_Nr.ToString().Trim();
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("kasjer");
                Atrybut.Value = "";
                Element.Attributes.Append(Atrybut);
                Glowny.AppendChild(Element);
                // Only a failed send returns false. The later totalizer refresh result is ignored.
                if (!KomendaNovitus(false)) return false;
                OdczytajTotalizery(false);
                return true;
            }
        }

        /// <summary>
        /// Full periodic report for the given day range and this till number. Dates are sent as
        /// dd-MM-yyyy.
        /// </summary>
        override protected bool RaportOkresowy(DateTime OdDnia, DateTime DoDnia)
        {
            {
                if (!PoczatekDokumentu()) return false;
                XmlNode Raport = ObiektXML.CreateElement("raport");
                Raport.InnerText = string.Empty;
                var Atrybut = ObiektXML.CreateAttribute("typ");
                Atrybut.Value = "okresowy";
                Raport.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("od");
                Atrybut.Value = OdDnia.ToString("dd-MM-yyyy");
                Raport.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("do");
                Atrybut.Value = DoDnia.ToString("dd-MM-yyyy");
                Raport.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("numer_kasy");
                Atrybut.Value = Parametry.SSP_Nr.ToString().Trim();
                Raport.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("rodzaj");
                Atrybut.Value = "pelny";
                Raport.Attributes.Append(Atrybut);
                Glowny.AppendChild(Raport);
                return (KomendaNovitus(false));
            }
        }

        /// <summary>
        /// Opens the cash drawer through a "sterowanie" command.
        /// </summary>
        override public bool OtwarcieSzuflady()
        {
            {
                if (!PoczatekDokumentu()) return false;
                XmlNode Sterowanie = ObiektXML.CreateElement("sterowanie");
                Sterowanie.InnerText = string.Empty;
                var Atrybut = ObiektXML.CreateAttribute("akcja");
                Atrybut.Value = "szuflada";
                Sterowanie.Attributes.Append(Atrybut);
                Glowny.AppendChild(Sterowanie);
                return (KomendaNovitus(false));
            }
        }

        /// <summary>
        /// Prints the end-of-shift report from DaneParagonu.Linijki as nonfiscal text.
        /// </summary>
        override protected bool RaportKoncaZmiany()
        {
            {
                List<string> S = new List<string>();
                S.Add("Raport końca zmiany");
                string NN = "";
                foreach (var L in DaneParagonu.Linijki)
                {
                    // Lines are grouped only while consecutive ones share a name. A name that
                    // appears again later starts a new group with its own separator.
                    if (L.NazwaTowaru != NN)
                    {
                        S.Add("-------------------------");
                        S.Add(L.NazwaTowaru);
                        NN = L.NazwaTowaru;
                    }
                    // An empty PKWiU text prints "Otwarte rachunki" in its place.
                    S.Add(L.PKWiU.Trim().Length == 0 ? "Otwarte rachunki" : L.PKWiU.Trim());
                    // A value line is added when the price or the quantity is positive. The
                    // quantity is rounded with Math.Round's default to-even rule, so 2.5 prints 2
                    // and 3.5 prints 4.
                    if (L.CenaBrutto > 0 || L.Ilosc > 0)

                        S.Add("Wart." + SqlKonw.Dec(L.CenaBrutto).Trim() + " il.r." + ((int)Math.Round(L.Ilosc)).ToString().Trim());
                }
                return WydrukNiefiskalny(S);
            }
        }

        /// <summary>
        /// Shared builder for nonfiscal printouts. Each string becomes one "linia" element, with
        /// the nonfiscal header turned off. Nothing is awaited after sending.
        /// </summary>
        protected bool WydrukNiefiskalny(List<string> Linijki)
        {
            if (!PoczatekDokumentu()) return false;
            var CzySpacje = true;
            XmlNode Wydruk = ObiektXML.CreateElement("wydruk_niefiskalny");
            Wydruk.InnerText = string.Empty;
            var Atrybut = ObiektXML.CreateAttribute("naglowek_wydruku_niefiskalnego");
            Atrybut.Value = "nie";
            Wydruk.Attributes.Append(Atrybut);
            XmlNode node = null;
            foreach (var LK in Linijki)
            {
                string L = LK;
                // Spaces are replaced before Trim, so leading and trailing spaces survive as the
                // replacement text instead of being trimmed away.
                if (CzySpacje) L = L.Replace(" ", "&#32;");
                node = ObiektXML.CreateElement("linia");
                node.InnerText = L.Trim();
                Wydruk.AppendChild(node);
            }
            Glowny.AppendChild(Wydruk);
            return (KomendaNovitus(false));
        }

        /// <summary>
        /// Sets the printer clock to minute precision. Seconds in Czas are not sent.
        /// </summary>
        override protected bool UstawCzas(DateTime Czas)
        {
            if (!PoczatekDokumentu()) return false;
            XmlNode Zegar = ObiektXML.CreateElement("zegar");
            Zegar.InnerText = string.Empty;
            var Atrybut = ObiektXML.CreateAttribute("data");
            Atrybut.Value = Czas.ToString("dd-MM-yyyy HH:mm");
            Zegar.Attributes.Append(Atrybut);
            Glowny.AppendChild(Zegar);
            return (KomendaNovitus(false));
        }

        /// <summary>
        /// Requests device information and updates Totalizery from the reply. When
        /// CzyZapisNumeruParagonu is set, it also stores the last printout number in DaneParagonu.
        /// It returns false only when the exchange itself fails.
        /// </summary>
        protected bool OdczytajTotalizery(bool CzyZapisNumeruParagonu)
        {
            {
                if (!PoczatekDokumentu()) return false;
                XmlNode Element = ObiektXML.CreateElement("informacja");
                Element.InnerText = string.Empty;
                var Atrybut = ObiektXML.CreateAttribute("akcja");
                Atrybut.Value = "urzadzenie";
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("typ");
                Atrybut.Value = "paragon";
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("ostatni_blad");
                Atrybut.Value = "?";
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("zafiskalizowana");
                Atrybut.Value = "?";
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("ostatnia_transakcja");
                Atrybut.Value = "?";
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("ostatnia_transakcja_bledna");
                Atrybut.Value = "?";
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("ilosc_zerowan_pamieci");
                Atrybut.Value = "?";
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("data");
                Atrybut.Value = "?";
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("ilosc_paragonow");
                Atrybut.Value = "?";
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("gotowka");
                Atrybut.Value = "?";
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("numer_unikatowy");
                Atrybut.Value = "?";
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("numer_ostatniego_paragonu");
                Atrybut.Value = "?";
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("numer_ostatniej_faktury");
                Atrybut.Value = "?";
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("numer_ostatniego_wydruku");
                Atrybut.Value = "?";
                Element.Attributes.Append(Atrybut);
                Glowny.AppendChild(Element);
                // After KomendaNovitus(true) succeeds, OdpowiedzXML is always a parsed document,
                // so it can be read without a null check.
                if (!KomendaNovitus(true)) return false;
                if (OdpowiedzXML.ChildNodes.Count > 0 && OdpowiedzXML.ChildNodes[0].ChildNodes.Count > 0)
                {
                    string H = string.Empty;
                    decimal N;
                    N = 0;
                    // Every "informacja" child of the reply root is searched for
                    // "numer_ostatniego_wydruku". A numeric value becomes the fiscal printout
                    // number, and for an invoice also the invoice printout number.
                    if (CzyZapisNumeruParagonu)
                    {
                        foreach (XmlNode w in OdpowiedzXML.ChildNodes[0].ChildNodes)
                        {
                            if (w.Name.ToLower() == "informacja")
                            {
                                foreach (XmlAttribute a in w.Attributes)
                                {
                                    if (a.Name == "numer_ostatniego_wydruku")
                                    {
                                        int K = 0;
                                        if (int.TryParse(a.Value.Trim(), out K))
                                        {
                                            DaneParagonu.NumerWydrukuFiskalnego = K;
                                            if (DaneParagonu.Rozkaz == EnumRodzajOperacji.Faktura)
                                            {
                                                DaneParagonu.NumerWydrukuFaktury = K;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Each child of the first reply element with a "nazwa" attribute and a numeric
                    // text becomes a totalizer entry. Entries with a new name are added and
                    // existing ones are overwritten.
                    foreach (XmlNode n in OdpowiedzXML.ChildNodes[0].ChildNodes[0].ChildNodes)
                    {
                        H = string.Empty;
                        foreach (XmlAttribute AtrybutNazwy in n.Attributes)
                        {
                            if (AtrybutNazwy.Name == "nazwa")
                            {
                                H = AtrybutNazwy.Value;
                            }
                        }
                        // Dots are replaced with DaneStale.KROPKA before parsing. Text that still
                        // fails to parse is skipped and leaves the old value.
                        if (H.Length > 0 && decimal.TryParse(n.InnerText.Replace(".", DaneStale.KROPKA), out N))
                        {
                            if (!Totalizery.ContainsKey(H)) Totalizery.Add(H, N);
                            else Totalizery[H] = N;
                        }
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Runs two requests in turn. The device-information request fills NumerUnikatowy and the
        /// totalizers, and the version request fills WersjaDrukarki. It returns the unique number,
        /// or an empty string when either exchange fails.
        /// </summary>
        override public string OdczytajInformacje()
        {
            {
                if (!PoczatekDokumentu()) return string.Empty;
                XmlNode Element = ObiektXML.CreateElement("informacja");
                Element.InnerText = string.Empty;
                var Atrybut = ObiektXML.CreateAttribute("akcja");
                Atrybut.Value = "urzadzenie";
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("typ");
                Atrybut.Value = "paragon";
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("ostatni_blad");
                Atrybut.Value = "?";
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("zafiskalizowana");
                Atrybut.Value = "?";
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("ostatnia_transakcja");
                Atrybut.Value = "?";
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("ostatnia_transakcja_bledna");
                Atrybut.Value = "?";
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("ilosc_zerowan_pamieci");
                Atrybut.Value = "?";
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("data");
                Atrybut.Value = "?";
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("ilosc_paragonow");
                Atrybut.Value = "?";
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("gotowka");
                Atrybut.Value = "?";
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("numer_unikatowy");
                Atrybut.Value = "?";
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("numer_ostatniego_paragonu");
                Atrybut.Value = "?";
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("numer_ostatniej_faktury");
                Atrybut.Value = "?";
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("numer_ostatniego_wydruku");
                Atrybut.Value = "?";
                Element.Attributes.Append(Atrybut);
                Glowny.AppendChild(Element);
                if (!KomendaNovitus(true)) return string.Empty;
                if (OdpowiedzXML.ChildNodes.Count > 0 && OdpowiedzXML.ChildNodes[0].ChildNodes.Count > 0)
                {
                    // The unique number is taken from the attributes of the first reply element.
                    foreach (XmlAttribute AtrybutNumeru in OdpowiedzXML.ChildNodes[0].ChildNodes[0].Attributes)
                    {
                        if (AtrybutNumeru.Name == "numer_unikatowy")
                        {
                            NumerUnikatowy = AtrybutNumeru.Value;
                        }
                    }
                    var J = string.Empty;
                    decimal N;
                    N = 0;
                    foreach (XmlNode n in OdpowiedzXML.ChildNodes[0].ChildNodes[0].ChildNodes)
                    {
                        J = string.Empty;
                        foreach (XmlAttribute AtrybutNazwy in n.Attributes)
                        {
                            if (AtrybutNazwy.Name == "nazwa")
                            {
                                J = AtrybutNazwy.Value;
                            }
                        }
                        if (J.Length > 0 && decimal.TryParse(n.InnerText.Replace(".", DaneStale.KROPKA), out N))
                        {
                            if (!Totalizery.ContainsKey(J)) Totalizery.Add(J, N);
                            else Totalizery[J] = N;
                        }
                    }
                }
                // A second, separate request is needed for the version, because it rebuilds
                // ObiektXML and overwrites the previous reply.
                if (!PoczatekDokumentu()) return string.Empty;
                Element = ObiektXML.CreateElement("informacja");
                Element.InnerText = string.Empty;
                Atrybut = ObiektXML.CreateAttribute("akcja");
                Atrybut.Value = "wersja";
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("wersja");
                Atrybut.Value = string.Empty;
                Element.Attributes.Append(Atrybut);
                Atrybut = ObiektXML.CreateAttribute("data");
                Atrybut.Value = string.Empty;
                Element.Attributes.Append(Atrybut);
                Glowny.AppendChild(Element);
                if (!KomendaNovitus(true)) return string.Empty;
                if (OdpowiedzXML.ChildNodes.Count > 0 && OdpowiedzXML.ChildNodes[0].ChildNodes.Count > 0)
                {
                    foreach (XmlAttribute attribute in OdpowiedzXML.ChildNodes[0].ChildNodes[0].Attributes)
                    {
                        if (attribute.Name == "wersja")
                        {
                            WersjaDrukarki = attribute.Value;
                        }
                    }
                }
                return NumerUnikatowy;
            }
        }

        /// <summary>
        /// Memory copy is reported as done without any command being sent.
        /// </summary>
        override public bool KopiaPamieci()
        {
            return true;
        }

        /// <summary>
        /// Formats an amount with at most two decimals, using the current culture's separator. For
        /// example, 12.5 gives "12.5". For 0.25 the format has no leading digit, so "0" is
        /// prefixed. Zero formats as an empty string, which also becomes "0". Negatives are
        /// formatted as their absolute value and then prefixed, so -0.5 gives "-0.5".
        /// </summary>
        public static string KwotaWPostaciString(decimal Kwota)
        {
            string Wynik = (Kwota >= 0) ? Kwota.ToString("#.##" + "") : (-Kwota).ToString("#.##" + "");

            if (Kwota < 1 && Kwota > -1)
                Wynik = "0" + Wynik;
            if (Kwota < 0)
                Wynik = "-" + Wynik;

            return Wynik;
        }

        /// <summary>
        /// Nonfiscal documents from outside go through the same builder as internal printouts.
        /// </summary>
        public override bool WydrukujDokumentNiefiskalny(List<string> wejscie)
        {
            return WydrukNiefiskalny(wejscie);
        }
    }
}

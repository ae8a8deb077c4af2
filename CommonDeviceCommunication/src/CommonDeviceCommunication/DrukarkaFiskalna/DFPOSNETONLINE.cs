/*
 * Drives POSNET online fiscal printers through the inherited POSNET protocol: each step builds a
 * fresh RozkazPOSNET in the shared ObiektRozkazuPosnet field, adds named ParametrPOSNET values,
 * sends it with KomendaProtokolPOSNET and, for invoice steps, checks the reply with
 * OdczytajBladPosnet. DFPOSNETONLINE logs in at start-up and prints an invoice header as four
 * consecutive commands that stop at the first failure. DFPOSNETONLINEEthernet switches to a
 * network link and either takes an address and port from its settings string or finds the printer
 * by pinging the local subnet and matching the reply to an scomm command against the settings
 * text.
 */
namespace CommonDeviceCommunication.DrukarkaFiskalna
{
    using System;
    using System.Net.NetworkInformation;
    using System.Net.Sockets;
    using CommonDeviceCommunication.DrukarkaFiskalna;
    using global::Narzedzia;

    #region POSNET_OnLine
    public class DFPOSNETONLINE : DFProtokolPOSNET
    {
        /// <summary>
        /// Stores the optional callback in the inherited OnFiscalDocumentCopyPrinted; calling
        /// without an argument leaves it null.
        /// </summary>
        public DFPOSNETONLINE(EventHandler<bool> onFiscalDocumentCopyPrinted = null) : base()
        {
            OnFiscalDocumentCopyPrinted = onFiscalDocumentCopyPrinted;    
        }

        #region INTERFACE DranoRio.IO.IDrukarkaFiskalna
        public override bool CzyKompensataZaliczek => false;

        public override bool UstawienieStartowe()
        {
            string[] TMPTabOdpowiedzi = Array.Empty<string>();
            // Sends login with a fixed name in parameter na; success depends only on
            // KomendaProtokolPOSNET returning true, as the reply is not passed to
            // OdczytajBladPosnet the way the invoice steps do.
            ObiektRozkazuPosnet = new RozkazPOSNET();
            ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("na", 1, "ZALTARENSystem", 15, 0.0M));
            if (KomendaProtokolPOSNET("login", ObiektRozkazuPosnet, ref TMPTabOdpowiedzi,10))
                return true;
            WyslijKomunikatBledu("Błąd logowania do drukarki");
            return false;
        }

        public override string NazwaDrukarki()
        {
            return "POSNET ONLINE";
        }
        #endregion INTERFACE DranoRio.IO.IDrukarkaFiskalna


        #region Faktura

        // tu rozpoczyna się obsługa przygotowania fakury
        protected override bool WydrukujNaglowekFaktury()
        {
            var TMPIlekopii = DaneParagonu.IloscKopii - 1; // sterownik dodaje jeszcze jeden za dużo
            // Clamped at 0, so IloscKopii 3 sends cc 2 and IloscKopii 0 or 1 sends 0; there is no
            // further subtraction and no special value, unlike the Novitus XML header.
            TMPIlekopii = TMPIlekopii < 0 ? 0 : TMPIlekopii;
            // Each of the four header commands gets a new RozkazPOSNET and an emptied reply array
            // before its call.
            ObiektRozkazuPosnet = new RozkazPOSNET();
            string[] TMPTabOdpowiedzi = Array.Empty<string>();
            ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("mm", 1, "Faktura VAT", 15));
            ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("cc", 2, String.Empty, 0, TMPIlekopii));
            // trfvinit opens the invoice titled Faktura VAT with the copy count in cc; a false
            // return gives the general error, a nonzero code from OdczytajBladPosnet gives an
            // error with that number, and either ends the header with false.
            if (!KomendaProtokolPOSNET("trfvinit", ObiektRozkazuPosnet, ref TMPTabOdpowiedzi,10))
            {
                WyslijKomunikatBledu("Błąd wydruku nagłówka faktury ogólny");
                return false;
            }

            // BladWykonaniaRozkazu holds the code of the last checked command, so after a stop it
            // holds the code that caused it.
            BladWykonaniaRozkazu = OdczytajBladPosnet(TMPTabOdpowiedzi);
            if (BladWykonaniaRozkazu != 0)
            {
                WyslijKomunikatBledu("Błąd wydruku nagłówka faktury numer" + BladWykonaniaRozkazu.ToString().Trim());
                return false;
            }

            ObiektRozkazuPosnet = new RozkazPOSNET();
            TMPTabOdpowiedzi = Array.Empty<string>();
            // The three name parts are trimmed and joined with single spaces, then trimmed as a
            // whole; an empty middle part leaves a double space, e.g. "Firma", "", "Sp. z o.o."
            // give "Firma  Sp. z o.o.".
            ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("na", 1,
                (DaneParagonu.NazwaKlienta1.Trim() + " " + DaneParagonu.NazwaKlienta2.Trim() + " " +
                 DaneParagonu.NazwaKlienta3.Trim()).Trim(), 250));
            ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("ni", 1, DaneParagonu.NIP, 20));
            // Street and city are each cut to 38 characters and joined by DaneStale.LF into two
            // lines.
            ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("ad", 1,
                StringNieDluzszyNiz(DaneParagonu.Ulica, 38) + DaneStale.LF + StringNieDluzszyNiz(DaneParagonu.Miasto,38), 250));
            ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("sc", 2, String.Empty, 0, 1));
            if (!KomendaProtokolPOSNET("trfvbuyer", ObiektRozkazuPosnet, ref TMPTabOdpowiedzi,10))
            {
                WyslijKomunikatBledu("Błąd wydruku nagłówka faktury ogólny");
                return false;
            }

            BladWykonaniaRozkazu = OdczytajBladPosnet(TMPTabOdpowiedzi);
            if (BladWykonaniaRozkazu != 0)
            {
                WyslijKomunikatBledu("Błąd wydruku nagłówka faktury numer" + BladWykonaniaRozkazu.ToString().Trim());
                return false;
            }

            ObiektRozkazuPosnet = new RozkazPOSNET();
            TMPTabOdpowiedzi = Array.Empty<string>();
            // The invoice number is sent untrimmed, while the Novitus XML header trims it.
            ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("nb", 1, DaneParagonu.NumerFaktury, 250));
            ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("sc", 2, string.Empty, 0, 0));
            if (!KomendaProtokolPOSNET("trfvnumber", ObiektRozkazuPosnet, ref TMPTabOdpowiedzi,10))
            {
                WyslijKomunikatBledu("Błąd wydruku nagłówka faktury ogólny");
                return false;
            }

            BladWykonaniaRozkazu = OdczytajBladPosnet(TMPTabOdpowiedzi);
            if (BladWykonaniaRozkazu != 0)
            {
                WyslijKomunikatBledu("Błąd wydruku nagłówka faktury numer" + BladWykonaniaRozkazu.ToString().Trim());
                return false;
            }

            ObiektRozkazuPosnet = new RozkazPOSNET();
            TMPTabOdpowiedzi = Array.Empty<string>();
            // Only FormaPlatnosci is printed after the fixed label; the second payment form is not
            // sent here.
            ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("tx", 1, "Forma płatności: " + DaneParagonu.FormaPlatnosci, 40));
            ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("sc", 2, String.Empty, 0, 1));
            if (!KomendaProtokolPOSNET("trfvfreedata", ObiektRozkazuPosnet, ref TMPTabOdpowiedzi,10))
            {
                WyslijKomunikatBledu("Błąd wydruku nagłówka faktury ogólny");
                return false;
            }

            BladWykonaniaRozkazu = OdczytajBladPosnet(TMPTabOdpowiedzi);
            if (BladWykonaniaRozkazu != 0)
            {
                WyslijKomunikatBledu("Błąd wydruku nagłówka faktury numer" + BladWykonaniaRozkazu.ToString().Trim());
                return false;
            }
            
            // Reached only when all four commands were accepted and each returned code 0.
            return true;
        }

        #endregion Faktura
    }
    #endregion
    #region POSNET ONLINE Etherenet

    /// <summary>
    /// Ethernet variant: invoice and login handling come from DFPOSNETONLINE, the connection is
    /// resolved by UstawKomunikacje, and CzyDopisywacTekstyDoLogu is switched on.
    /// </summary>
    public class DFPOSNETONLINEEthernet : DFPOSNETONLINE
    {
        public DFPOSNETONLINEEthernet(EventHandler<bool> onFiscalDocumentCopyPrinted = null) : base(onFiscalDocumentCopyPrinted)
        {
        }

        protected override bool WydrukujPodsumowanieParagonu()
        {
            return base.WydrukujPodsumowanieParagonu();
        }

        #region INTERFACE DranoRio.IO.IDrukarkaFiskalna

        public override bool CzyKompensataZaliczek => false;
        protected override bool CzyDopisywacTekstyDoLogu => true;



        public override string NazwaDrukarki()
        {
            // A non-empty TypDrukarki takes precedence over the fixed name.
            if (TypDrukarki.Length > 0) return TypDrukarki;

            return "POSNET ONLINE Ethernet";
        }
        #endregion INTERFACE

        public override void UstawKomunikacje(string Parametry, byte pNumerZwolnionejStawkiVAT)
        {
            // Marks the link as Ethernet and clears PortRS before choosing a mode; the exempt VAT
            // rate number is stored in both modes.
            CzyPolaczenieEthernet = true;
            Parametry = Parametry.Trim();
            PortRS = null;
            NumerZwolnionejStawkiVAT = pNumerZwolnionejStawkiVAT;
            var xParametryAutomatyczne = false;
            // Automatic search is chosen when the trimmed settings are longer than three
            // characters and start with an uppercase ASCII letter; the whole string is then the
            // text looked for in the printer's reply. An IP address starts with a digit and takes
            // the explicit path, but a host name such as ABCD.local would be searched for instead.
            if (Parametry.Length > 3 && Parametry[0] >= 'A' && Parametry[0] <= 'Z')
                xParametryAutomatyczne = true;

            if (xParametryAutomatyczne)
            {
                string sAdresLokalny;
                string[] TablicaIPCzesci;
                byte[] TablicaLiczby;
                // Declared outside the loops, so when a mask matches neither rule below the value
                // from the previous address (initially 1) is kept.
                byte IloscSkanowanychOktetow = 1;
                var interfaces = NetworkInterface.GetAllNetworkInterfaces();
                foreach (var currentInterface in interfaces)
                {
                    if ((currentInterface.OperationalStatus == OperationalStatus.Up) &&
                        (currentInterface.Supports(NetworkInterfaceComponent.IPv4)))
                    {
                        UnicastIPAddressInformationCollection addressInfo =
                            currentInterface.GetIPProperties().UnicastAddresses;

                        foreach (UnicastIPAddressInformation t in addressInfo)
                        {
                            if (t.Address.AddressFamily == AddressFamily.InterNetwork)
                            {
                                sAdresLokalny = t.Address.ToString();
                                TablicaIPCzesci = t.IPv4Mask.ToString().Split('.');
                                if (TablicaIPCzesci.Length < 4)
                                    IloscSkanowanychOktetow = 1;
                                else
                                {
                                    if (!TablicaIPCzesci[3].Contains("255"))
                                        IloscSkanowanychOktetow = 1;
                                    if (!TablicaIPCzesci[2].Contains("255"))
                                        IloscSkanowanychOktetow = 2;
                                }

                                TablicaIPCzesci = sAdresLokalny.Split('.');
                                if (TablicaIPCzesci.Length > 3)
                                {
                                    TablicaLiczby = new byte[4];
                                    // Address parts that do not parse as a byte become 0.
                                    if (!byte.TryParse(TablicaIPCzesci[0], out TablicaLiczby[0]))
                                        TablicaLiczby[0] = 0;
                                    if (!byte.TryParse(TablicaIPCzesci[1], out TablicaLiczby[1]))
                                        TablicaLiczby[1] = 0;
                                    if (!byte.TryParse(TablicaIPCzesci[2], out TablicaLiczby[2]))
                                        TablicaLiczby[2] = 0;
                                    if (!byte.TryParse(TablicaIPCzesci[3], out TablicaLiczby[3]))
                                        TablicaLiczby[3] = 0;
                                    // Scanned octets start at 0: with one octet the scan begins at
                                    // a.b.c.0, with two at a.b.0.0.
                                    switch (IloscSkanowanychOktetow)
                                    {
                                        case 1:
                                            TablicaLiczby[3] = 0;
                                            break;
                                        case 2:
                                            TablicaLiczby[3] = 0;
                                            TablicaLiczby[2] = 0;
                                            break;
                                    }

                                    var xKoniecSkanowania = false;
                                    // Every candidate is tried on port 6666, and this value stays
                                    // set if the search finds nothing.
                                    Port = 6666;
                                    using Ping Skaner = new Ping();
                                    // Each probe is a 32-byte ping filled with 1 to 32, sent
                                    // unfragmented with a 30 ms timeout.
                                    PingOptions Opcje = new PingOptions();
                                    Opcje.DontFragment = true;
                                    byte[] DaneDoSprawdzenia = new byte[32];
                                    for (int ii = 0; ii < DaneDoSprawdzenia.Length; ii++)
                                        DaneDoSprawdzenia[ii] = (byte)(ii + 1);
                                    while (!xKoniecSkanowania)
                                    {
                                        AdresIP = TablicaLiczby[0].ToString().Trim() + '.' +
                                                  TablicaLiczby[1].ToString().Trim() + '.' +
                                                  TablicaLiczby[2].ToString().Trim() + '.' +
                                                  TablicaLiczby[3].ToString().Trim();
                                        if (Skaner.Send(AdresIP, 30, DaneDoSprawdzenia, Opcje).Status ==
                                            IPStatus.Success)
                                        {
                                            // Only hosts that answer the ping are connected to
                                            // with PolaczZSerwerem and sent scomm with no
                                            // parameters; the last argument is 0 here, where the
                                            // other commands in this document pass 10.
                                            if (PolaczZSerwerem())
                                            {
                                                ObiektRozkazuPosnet = new RozkazPOSNET();
                                                string[] TablicaOdpowiedzi = Array.Empty<string>();
                                                if (KomendaProtokolPOSNET("scomm", ObiektRozkazuPosnet,
                                                    ref TablicaOdpowiedzi, 0))
                                                {
                                                    // The third reply from the end, minus its first two
                                                    // characters, must contain the settings text; on a
                                                    // match the method returns with AdresIP set and the
                                                    // connection left open, otherwise it disconnects and
                                                    // moves on.
                                                    if (TablicaOdpowiedzi.Length > 2 &&
                                                        TablicaOdpowiedzi[TablicaOdpowiedzi.Length - 3].Substring(2,
                                                            TablicaOdpowiedzi[TablicaOdpowiedzi.Length - 3].Length - 2)
                                                            .Contains(Parametry))
                                                        return;
                                                }

                                                Rozlacz();
                                            }
                                        }

                                        // The last octet runs 0 to 255 inclusive, so one-octet
                                        // mode tries 256 addresses; in two-octet mode it wraps to
                                        // 0, the third octet advances, and the scan ends after
                                        // a.b.255.255.
                                        if (TablicaLiczby[3] < 255)
                                            TablicaLiczby[3]++;
                                        else
                                        {
                                            if (IloscSkanowanychOktetow == 1)
                                                xKoniecSkanowania = true;
                                            else
                                            {
                                                TablicaLiczby[3] = 0;
                                                if (TablicaLiczby[2] < 255)
                                                    TablicaLiczby[2]++;
                                                else
                                                    xKoniecSkanowania = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // No interface yielded a match, so AdresIP is cleared.
                AdresIP = string.Empty;
                return;
            }

            // Explicit mode: the first token is the address and the second, if present, the port,
            // with comma, pipe, semicolon or colon as separators; host:9100 gives port 9100, and a
            // missing or non-numeric port falls back to 6666.
            string[] TMPTablicaParametrow = Parametry.Split(',', '|', ';', ':');
            try
            {
                AdresIP = TMPTablicaParametrow[0].Trim();
                if (TMPTablicaParametrow.Length > 1)
                {
                    if (!int.TryParse(TMPTablicaParametrow[1].Trim(), out Port))
                        Port = 6666;
                }
                else
                    Port = 6666;
            }
            catch (Exception)
            {
            }
        }
    }
    #endregion
}

/*
 * Drives a fiscal printer over the POSNET text protocol, through the serial port PortRS or over
 * TCP. It prints fiscal receipts, invoices, card-payment slips and non-fiscal documents, runs
 * reports, programs VAT rates and queries status. Apart from BladMechanizmuDrukujacego, each
 * printer operation builds a RozkazPOSNET in the shared ObiektRozkazuPosnet field and passes it to
 * KomendaProtokolPOSNET, which frames it with STX, a '#' marker, a CRC and ETX, polls for the
 * reply and splits it into fields; OdczytajBladPosnet extracts any '?' error code and
 * PodajOpisBledu describes it. A receipt runs header, one command per line, payments, trend,
 * footer lines and trftrend, and failures send prncancel through AnulujParagon.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading;

using static Narzedzia.DaneStale;
using static Narzedzia.WalkaZNullami;
using static Narzedzia.SqlKonw;
#pragma warning disable CS8618

namespace CommonDeviceCommunication.DrukarkaFiskalna;

/// <summary>
/// POSNET variant of DF; subclasses can override RozkazStanuDrukarki and OdczytajStatusDrukarki and
/// adjust the protected fields, such as the form number used for non-fiscal printouts.
/// </summary>
public class DFProtokolPOSNET : DF
{
  public DFProtokolPOSNET ()
  {
  }
  /// <summary>
  /// Form number sent as fn to formstart, formline and formend in WydrukujDokumentNiefiskalny;
  /// protected so a subclass can pick a different form.
  /// </summary>
  protected int NumerFormatkiWdydrukuNiefiskalnego = 200;
  /// <summary>
  /// Cache behind RozkazStanuDrukarki; stays empty until the getter builds the frame on first use.
  /// </summary>
  byte[] m_RozkazStanuDrukarki = [];
  /// <summary>
  /// Set by OdczytajInformacje from the prnwidthget reply; left untouched for TRIO, VERO, TEMO and
  /// POSPAY models, whose width is never queried.
  /// </summary>
  protected bool CzySzerokiPapier;
  protected bool CzyMozeDrukowacNIP = true;//Drukarka nie sprawdza NIP
  /// <summary>
  /// Scratch command shared by all methods; each method replaces it with a new RozkazPOSNET before
  /// adding parameters, so parameters from a previous method's command are not carried over.
  /// </summary>
  protected RozkazPOSNET ObiektRozkazuPosnet = new();
  /// <summary>
  /// Set by WydrukujNaglowekNormalnegoParagonu and read by KomendaProtokolPOSNET: true shortens the
  /// pause before each serial send from 50 ms to 5 ms.
  /// </summary>
  private bool CzyWydrukOnline;
  #region Prywatne
  protected override bool CzyDopisywacTekstyDoLogu => true;
  /// <summary>
  /// Raw status frame sent by BladMechanizmuDrukujacego directly, without KomendaProtokolPOSNET, so
  /// no CRC is appended; virtual so a subclass can supply another frame.
  /// </summary>
  public virtual byte[] RozkazStanuDrukarki
  {
    get
    {
      // Built once and cached; every later read returns the same array instance, so callers must
      // not write into it.
      if (m_RozkazStanuDrukarki.Length == 0)
      {
        m_RozkazStanuDrukarki =
        [
          (byte)STX,
                        (byte)'!', (byte)'s', (byte)'p', (byte)'r', (byte)'n', (byte)TAB, //rozkaz
          (byte)'#',//profil odpowiedzi
          (byte)'C', (byte)'E', (byte)'E', (byte)'D',//naglówek
          (byte)ETX
        ];
      }
      return m_RozkazStanuDrukarki;
    }
  }
  /// <summary>
  /// Online receipts are limited to 50 lines; 0 disables them when the global online block is set
  /// or the model string contains POSPAY.
  /// </summary>
  public override int IloscLinijekDlaParagonuOnLine
  {
    get
    {
      if (global::Narzedzia.Parametry.CzyBlokadaParagonowOnline || TypDrukarki.Contains("POSPAY")) return 0;
      return 50;
    }
  }
  /// <summary>
  /// Builds a card-payment slip from DaneParagonu and prints it as a non-fiscal document. The
  /// CzyOryginal argument is discarded: a document copy prints as COPY and anything else as
  /// ORIGINAL. A transaction that is both refused and voided prints nothing and still reports
  /// success. Currency (DCC) mode switches several labels to English and adds the exchange-rate
  /// block and the DCC clause.
  /// </summary>
  protected override bool WydrukPotwierdzeniaKK(bool CzyOryginal)
  {
    _=CzyOryginal;
    if (DaneParagonu.CzyKopiaDokumentu) CzyOryginal=false;
    else
      CzyOryginal=true;
    //Jesli odmowa i uniewaznienie to nie drukujemy potwierdzenia
    if (DaneParagonu.CzyOdmowa && DaneParagonu.CzyUniewaznienie) return true;
    List<string> LinijkiDokumentu = [];
    bool CzyDrukWalutowy = false;
    // DCC mode needs a non-empty rate and a currency that is neither empty nor PLN; a rate with
    // currency EUR turns it on, the same rate with PLN does not.
    if (DaneParagonu.DCC_Kurs != null && DaneParagonu.DCC_Kurs.Length > 0 && !string.IsNullOrEmpty(DaneParagonu.DCC_Waluta) && DaneParagonu.DCC_Waluta != "PLN")
    {
      CzyDrukWalutowy=true;
    }
    // Later checks override earlier ones, so precedence is refund without void (3), then void (4),
    // refusal (5), pre-authorisation (10), else ordinary sale (8). E.g. a refused
    // pre-authorisation ends with 5.
    int I = 8; //Zwykla transakcja
    if (DaneParagonu.CzyPreAutoryzacja) I=10;
    if (DaneParagonu.CzyOdmowa) I=5;
    if (DaneParagonu.CzyUniewaznienie) I=4;
    if (DaneParagonu.CzyZwrot && !DaneParagonu.CzyUniewaznienie) I=3;
    switch (I)
    {
      case 3:
        LinijkiDokumentu.Add("Potwierdzenie transakcji uznania");
        break;
      case 4:
        LinijkiDokumentu.Add("Potwierdzenie unieważnienia");
        break;
      case 5:
        LinijkiDokumentu.Add("Potwierdzenie odmowy autoryzacji");
        break;
      case 8:
        LinijkiDokumentu.Add("Transaction confirmation");
        break;
      case 10:
        LinijkiDokumentu.Add("Transaction confirmation");
        break;
    }
    // Header lines follow; each optional field is added only when it is non-null and non-empty, so
    // absent data leaves no blank line.
    LinijkiDokumentu.Add(string.Format("TID:{0} MID:{1}", DaneParagonu.TID, DaneParagonu.MID));
    LinijkiDokumentu.Add(string.Format("Kasa:{0} Kasjer:{1}", global::Narzedzia.Parametry.SSP_Nr.ToString(), DaneParagonu.OPRID.ToString()));
    LinijkiDokumentu.Add(string.Format("Rach.nr./Bill no:{0}", DaneParagonu.NumerRachunku));
    if (DaneParagonu.TransactionReferenceNumber?.Length > 0)
      LinijkiDokumentu.Add(string.Format("Tran.Ref.No:{0}", DaneParagonu.TransactionReferenceNumber));
    if (DaneParagonu.OTCEntry?.Length > 0)
      LinijkiDokumentu.Add(string.Format("OTC : {0}", DaneParagonu.OTCEntry));
    if (DaneParagonu.NumerTransakcjiZTerminala?.Length > 0)
      LinijkiDokumentu.Add(string.Format("Nr tran./ Tran no :{0}", DaneParagonu.NumerTransakcjiZTerminala));
    if (DaneParagonu.NazwaKartyKredytowej?.Length > 0)
      LinijkiDokumentu.Add(string.Format("Karta/Card : {0}", DaneParagonu.NazwaKartyKredytowej));
    if (DaneParagonu.AID?.Length > 0)
      LinijkiDokumentu.Add(string.Format("AID: {0} ", DaneParagonu.AID));
    if (DaneParagonu.ATC?.Length > 0)
      LinijkiDokumentu.Add(string.Format("ATC: {0} ", DaneParagonu.ATC));
    var NazwaKlienta = DaneParagonu.NazwaKlienta1?.Trim();
    if (CzyDrukWalutowy) LinijkiDokumentu.Add(NazwaKlienta); else LinijkiDokumentu.Add(NazwaKlienta);
    LinijkiDokumentu.Add("Ważna do/Valid to XX/XX");
    if (DaneParagonu.TrybOdczytuKarty?.Length > 0)
      LinijkiDokumentu.Add(string.Format("{0} {1}",
              CzyDrukWalutowy ? "READING MODE:" : "TRYB ODCZYTU: ", DaneParagonu.TrybOdczytuKarty));
    // With a referenced transaction the slip prints the void amount and the reference. Otherwise a
    // card sale that is neither void nor refund prints as SALE, without the amount in DCC mode,
    // and every other case prints as REFUND with the amount.
    if (DaneParagonu.UniewaznienieDotyczyTransakcji?.Length > 0)
    {
      LinijkiDokumentu.Add(string.Format("{0} {1}",
              CzyDrukWalutowy ? "Reversal :" : "Unieważnienie : PLN ", DaneParagonu.KwotaTransakcji));

      LinijkiDokumentu.Add(string.Format("{0} {1}",
              CzyDrukWalutowy ? "refers to:" : "Dotyczy :", DaneParagonu.UniewaznienieDotyczyTransakcji));
    }
    else
    {
      if (DaneParagonu.CzySprzedazNaKarteKredytowa && !DaneParagonu.CzyUniewaznienie && !DaneParagonu.CzyZwrot)
      {
        if (CzyDrukWalutowy)
          LinijkiDokumentu.Add("SALE ");
        else
          LinijkiDokumentu.Add(string.Format("SPRZEDAŻ/SALE :{0}", DaneParagonu.KwotaTransakcji));

      }
      else LinijkiDokumentu.Add(string.Format("UZNANIE/REFUND :{0}", DaneParagonu.KwotaTransakcji));
    }
    // The authorising entity line appears unless the entity is empty or "BRAK", but a non-empty
    // processing mode alone also prints it, possibly with an empty entity before the slash.
    if ((DaneParagonu.PodmiotRealizujacyAutoryzacje?.Length > 0 && DaneParagonu.PodmiotRealizujacyAutoryzacje != "BRAK") || DaneParagonu.TrybPrzetwarzania?.Length > 0)
      LinijkiDokumentu.Add(string.Format("AUTOR:{0} ", DaneParagonu.PodmiotRealizujacyAutoryzacje + "/" + DaneParagonu.TrybPrzetwarzania));
    if (DaneParagonu.Kryptogram?.Length > 0)
      LinijkiDokumentu.Add(string.Format("KRYP:{0} ", DaneParagonu.Kryptogram));
    if (DaneParagonu.KodAutoryzacji?.Length > 0)
      LinijkiDokumentu.Add(string.Format("AUTOR:{0} ", DaneParagonu.KodAutoryzacji));
    // A refusal prints only the rejection line; a void skips the whole block of account
    // instructions, DCC amounts and verification notes.
    if (DaneParagonu.CzyOdmowa)
    {
      LinijkiDokumentu.Add("Trans. odrzucona/Trans. rejected");
    }
    else
    {
      if (!DaneParagonu.CzyUniewaznienie)
      {
        if (CzyDrukWalutowy)
        {
          if (DaneParagonu.CzySprzedazNaKarteKredytowa && !DaneParagonu.CzyZwrot)
            LinijkiDokumentu.Add("Please debit my account");
          else LinijkiDokumentu.Add("Please credit my account");
        }
        else
        {
          if (DaneParagonu.CzySprzedazNaKarteKredytowa && !DaneParagonu.CzyZwrot)
            LinijkiDokumentu.Add("Proszę obciążyć moje konto");
          else LinijkiDokumentu.Add("Proszę uznać moje konto");
        }
        // The DCC block shows the amount in PLN, the rate, the mark-up, the currency and the
        // foreign total, framed by blank lines that WydrukujDokumentNiefiskalny later prints as
        // ".".
        if (CzyDrukWalutowy)
        {
          LinijkiDokumentu.Add(string.Empty);
          LinijkiDokumentu.Add("AMOUNT IN MERCH.CURR.:"+DaneParagonu.KwotaTransakcji+" PLN");
          LinijkiDokumentu.Add("EXCHANGE RATE : 1 PLN = "+DaneParagonu.DCC_Kurs);
          LinijkiDokumentu.Add("MARK-UP OVER ECB :"+DaneParagonu.DCC_Narzut?.Trim());
          LinijkiDokumentu.Add("TRANSACTION CURRENCY :"+DaneParagonu.DCC_Waluta);
          LinijkiDokumentu.Add("TOT.TRANSACTION AMOUNT :"+DaneParagonu.DCC_KwotaWaluty+" "+DaneParagonu.DCC_Waluta);
          LinijkiDokumentu.Add(string.Empty);
        }
        // Verification notes apply only to sales that are neither refunds nor voids and whose
        // authorisation method is known. PIN takes precedence; otherwise a method without BRAK and
        // CVM gets a signature area, and the CVM variants print the mobile-device or contactless
        // note.
        if (!DaneParagonu.CzyZwrot && !DaneParagonu.CzyUniewaznienie && DaneParagonu.SposobAutoryzacjiTransakcji != null)
        {
          if (DaneParagonu.SposobAutoryzacjiTransakcji.Contains("PIN"))
            LinijkiDokumentu.Add("KOD PIN ZGODNY/ PIN VERIFIED");
          else
          {
            if (!DaneParagonu.SposobAutoryzacjiTransakcji.Contains("BRAK") && !DaneParagonu.SposobAutoryzacjiTransakcji.Contains("CVM"))
            {

              if (CzyOryginal)
              {
                // ?.Length==0 is false for null, so the signature area needs the reference field
                // to be present but empty, besides the slip being an original.
                if(DaneParagonu.UniewaznienieDotyczyTransakcji?.Length==0)
                {
                  LinijkiDokumentu.Add(".");
                  LinijkiDokumentu.Add("...................................");
                  LinijkiDokumentu.Add("podpis posiadacza/cardholders sign.");
                }
              }
            }

            // A method containing "CVM" without "BEZ" prints the mobile-device line; "BEZ CVM"
            // skips it and prints the contactless line below instead.
            if (DaneParagonu.SposobAutoryzacjiTransakcji.Contains("CVM") && !DaneParagonu.SposobAutoryzacjiTransakcji.Contains("BEZ"))
            {
              if (CzyDrukWalutowy)
                LinijkiDokumentu.Add("Confirmed with mobile device");
              else
                LinijkiDokumentu.Add("Potwierdzone urządzeniem mobilnym");
            }
            if (DaneParagonu.SposobAutoryzacjiTransakcji.Contains("BEZ CVM"))
              LinijkiDokumentu.Add("BEZSTYKOWO/CONTACTLESS");
          }
        }
      }
    }
    LinijkiDokumentu.Add(string.Empty);
    if (CzyOryginal)
      LinijkiDokumentu.Add("ORYGINAŁ/ORIGINAL");
    else LinijkiDokumentu.Add("KOPIA/COPY");
    // The DCC clause is added only for non-refused currency transactions, split by
    // KlauzulaPodzielona with 34 as the width, one list entry per piece.
    if (!DaneParagonu.CzyOdmowa&CzyDrukWalutowy)
    {
      if (DaneParagonu.DCC_Klauzula?.Length > 0)
      {
        LinijkiDokumentu.Add(string.Empty);
        foreach (var item in DaneParagonu.KlauzulaPodzielona(34))
        {
          LinijkiDokumentu.Add(item);
        }
      }
    }
    // The slip succeeds exactly when the whole non-fiscal printout succeeds, including formstart
    // and formend.
    return WydrukujDokumentNiefiskalny(LinijkiDokumentu);
  }

  /// <summary>
  /// Reprints one document from the electronic copy: ty is 0 when CzyParagon is true and 1
  /// otherwise, fn and tn both equal Numer, and the window runs from midnight of Od to 23:59 of Do
  /// (1439 minutes). Only a transport or echo failure returns false; '?' codes in the reply are not
  /// examined.
  /// </summary>
  public override bool WydrukKopiiDokumentuZPamieciFiskalnej(int Numer,bool CzyParagon, DateTime Od,DateTime Do)
  {
    ObiektRozkazuPosnet=new RozkazPOSNET();
    ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("ty",2,"",0,CzyParagon ? 0m:1m,false));
    ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("fn",2,"",0,Numer,false));
    ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("tn",2,"",0,Numer,false));
    ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("fd",4,"",0,default,false,Od.Date,true));
    ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("td",4,"",0,default,false,Do.Date.AddMinutes(1439),true));
    string[] p_sOdpowiedziDrukarki=[];
    if (!KomendaProtokolPOSNET("ecprndoc",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki))
    {
      WyslijKomunikatBledu("Błąd wydruku kopii paragonu");
      return false;
    }
    return true;
  }
  /// <summary>
  /// Prints a receipt in online mode: header with bm set, every line in list order, a mechanism
  /// status check, then the summary. Any failure along the way cancels the receipt with prncancel
  /// and returns false.
  /// </summary>
  protected override bool WydrukujParagonOnline()
  {
    #region WypiszNagłówek
    if (!WydrukujNaglowekNormalnegoParagonu(true))
    {
      // Cleared so later serial sends go back to the longer 50 ms pause.
      CzyWydrukOnline=false;
      AnulujParagon();
      return false;
    }
    #endregion

    int NumerLinijkiparagonu = 1;
    for (var iLinijkaz=0;iLinijkaz<DaneParagonu.Linijki.Count;iLinijkaz++)
    {
      ZapiszDoLogu("Linijka paragonu "+DaneParagonu.Linijki[iLinijkaz].NazwaTowaru+" "+
               DaneParagonu.Linijki[iLinijkaz].Ilosc.ToString()+" "+DaneParagonu.Linijki[iLinijkaz].CenaBrutto.ToString()+
               " "+DaneParagonu.Linijki[iLinijkaz].StawkaVAT.ToString());
      // NumerLinijkiparagonu is passed by reference, but WydrukujLinijkeParagonu does not change
      // it, so it stays 1 throughout.
      EnumWynikLinijki wynik = WydrukujLinijkeParagonu(iLinijkaz,ref NumerLinijkiparagonu);
      #region Sprawdzanie powodzenia wydruku linijek
      if (wynik != EnumWynikLinijki.Poprawnie)
      {

        // The ERRLN prefix marks a line failure in the message handed to WyslijKomunikatBledu.
        KomunikatBledu="ERRLN "+KomunikatBledu;
        WyslijKomunikatBledu(KomunikatBledu);
        //Anulowanie oczekującego wydruku
        AnulujParagon();
        //Zamknięcie połączenia po błędzie paragonu fiskalnego
        if (PortRS!=null)
        {
          // On this path the serial port is closed whenever it is open, not only when a call here
          // opened it; the next command reopens it through KomendaProtokolPOSNET.
          try
          {
            if (PortRS.IsOpen)
            {
              Thread.Sleep(200);
              PortRS.Close();
            }
          }
          catch (Exception ex2)
          {
            WyslijKomunikatBledu(ex2.Message);
          }
        }
        return false;
      }
      #endregion

    }
    // The printing mechanism must report code 0 before payments and totals are sent; any other
    // code cancels the receipt.
    if (!OdczytajStatusDrukarki()) { AnulujParagon(); return false; }
    //Wyciag totalizerów i podsumowanie
    return WydrukujPodsumowanieParagonu();
  }
  protected override bool CzyMozliwaObslugaSamychOpakowan => true;
  protected override bool CzyPytacOStatusWTrakcieDruku => false;
  string KonwertujToken(int Wartosc)
  {
    string I=Wartosc.ToString().Trim();
    while (I.Length<4)
    {
      I = "0"+I;
    }
    if (I.Length>4)
    {
      I=I[..4];
    }
    return "@"+I+TAB;
  }

  /// <summary>
  /// Sends periodicrepbydates with date-only fd and td; with no execution time given the reply is
  /// polled for two rounds, and only transport or echo failures are reported.
  /// </summary>
  protected override bool RaportOkresowy(DateTime OdDnia,DateTime DoDnia)
  {
    ObiektRozkazuPosnet=new RozkazPOSNET();
    ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("fd",4,"",0,default,false,OdDnia));
    ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("td",4,"",0,default,false,DoDnia));

    string[] p_sOdpowiedziDrukarki=[];
    if (!KomendaProtokolPOSNET("periodicrepbydates",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki))
    {
      WyslijKomunikatBledu("Błąd wydruku raportu okresowego");
      return false;
    }
    return true;
  }

  /// <summary>
  /// Programs all seven VAT slots with one vatset command, led by the current date and time as da.
  /// Rates numbered 1 to 7 go out under va to vg with their percentage, an exempt rate as 100;
  /// other numbers are skipped and a number listed twice adds its mnemonic twice. E.g. rate 1 at 23
  /// and rate 2 exempt give va23, vb100, and vc to vg as 101.
  /// </summary>
  protected override bool WyslanieStawekVAT()
  {
    List<int> WyslaneStawkiVAT = [];
    ObiektRozkazuPosnet=new RozkazPOSNET();
    ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("da",4,"",0,default,false,DateTime.Now,true));
    for (int i = 0; i < StawkiVAT.Count; i++)
    {
      byte numerStawki = StawkiVAT[i].VAT_Nr;
      decimal procent = StawkiVAT[i].VAT_Procent;
      if (StawkiVAT[i].VAT_CzyZwolniona)
        procent=100;
      string Mnemonik = string.Empty;
      switch (numerStawki)
      {
        case 1:
          Mnemonik="va";
          break;
        case 2:
          Mnemonik="vb";
          break;
        case 3:
          Mnemonik="vc";
          break;
        case 4:
          Mnemonik="vd";
          break;
        case 5:
          Mnemonik="ve";
          break;
        case 6:
          Mnemonik="vf";
          break;
        case 7:
          Mnemonik="vg";
          break;
        default:
          Mnemonik=string.Empty;
          break;
      }
      if (Mnemonik.Trim().Length>0)
      {
        WyslaneStawkiVAT.Add(numerStawki);
        ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET(Mnemonik,2,"",0,procent,false,DateTime.Now,true));
      }

    }
    #region Uzupełnienie Stawek VAT brakującymi i wysłanie informacji, że te stawki nie są używane
    // Every slot 1 to 7 not sent above is filled with 101, so the printer always receives all
    // seven mnemonics.
    for (int j = 1; j<8; j++)
    {
      if (!WyslaneStawkiVAT.Contains(j))
      {
        string Mnemonik = string.Empty;
        switch (j)
        {
          case 1:
            Mnemonik="va";
            break;
          case 2:
            Mnemonik="vb";
            break;
          case 3:
            Mnemonik="vc";
            break;
          case 4:
            Mnemonik="vd";
            break;
          case 5:
            Mnemonik="ve";
            break;
          case 6:
            Mnemonik="vf";
            break;
          case 7:
            Mnemonik="vg";
            break;
          default:
            Mnemonik=string.Empty;
            break;
        }
        ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET(Mnemonik,2,"",0,101,false,DateTime.Now,true));
      }
    }
    #endregion
    string[] TrescOdpowiedziDrukarki=[];
    // 50 ms of expected execution gives 2 + 50/80 = 2 polling rounds in KomendaProtokolPOSNET.
    if (!KomendaProtokolPOSNET("vatset",ObiektRozkazuPosnet,ref TrescOdpowiedziDrukarki,50))
    {
      WyslijKomunikatBledu("Błąd wysłania stawek VAT");
      return false;
    }
    int nrbledu = BladWykonaniaRozkazu = OdczytajBladPosnet(TrescOdpowiedziDrukarki);
    if (nrbledu==0) return true;
    else
    {
      // Code 2035 gets its own message; every other non-zero code is reported by number.
      if (nrbledu==2035)
      {
        WyslijKomunikatBledu("Brak raportu dobowego ");
      }
      else
      {
        WyslijKomunikatBledu("Błąd programowania stawek VAT numer "+nrbledu.ToString().Trim());
      }
      return false;
    }
  }

  /// <summary>
  /// Turns one parameter into mnemonic, value and TAB. Type 1 cuts the text to DlugoscTekstu and
  /// passes it through GetBezOgonkow; type 3 sends T or N; type 4 sends yyyy-MM-dd, with ",HH:mm"
  /// appended when CzyDataZCzasem is set. Any other type sends the mnemonic alone.
  /// </summary>
  string KonwertujParametr(ParametrPOSNET Linijka)
  {
    string wynik=Linijka.Mnemonik;
    switch (Linijka.TypDanych)
    {
      case 1://Tekst
        byte[] bajty = global::Narzedzia.Kodowanie.GetBezOgonkow(StringNieDluzszyNiz(Linijka.Tekst,Linijka.DlugoscTekstu));
        wynik+=Encoding.UTF8.GetString(bajty);
        break;
      case 2:// Liczba
        // Whole numbers go out without a fraction, so 12.00 becomes "12"; values with a fraction,
        // such as 1.5, go through KonwersjaDecimal with 3 as its second argument.
        if (decimal.Floor(Linijka.Liczba)==Linijka.Liczba)
          wynik+=Convert.ToInt32(Linijka.Liczba).ToString().Trim();
        else
          wynik+=KonwersjaDecimal(Linijka.Liczba,3);
        break;
      case 3://Wartość logiczna
        wynik+=Linijka.WartoscLogiczna ? "T":"N";
        break;
      case 4://Data lub data z czasem
        if (Linijka.CzyDataZCzasem)
          wynik+= Linijka.Data.ToString("yyyy-MM-dd,HH:mm");
        else
          wynik+= Linijka.Data.ToString("yyyy-MM-dd");
        break;
    }

    return wynik+TAB;
  }
  /// <summary>
  /// Sends one framed command and gathers the reply, over TCP when CzyPolaczenieEthernet is set and
  /// over PortRS otherwise. Returns true only when a reply arrived and its first field echoes the
  /// mnemonic without '!'. A printer error reported with '?' still returns true and must be read
  /// with OdczytajBladPosnet. p_iCzasWykonaniaMilisekund extends the reply wait in 80 ms steps.
  /// </summary>
  protected bool KomendaProtokolPOSNET(string MnemonikRozkazu,RozkazPOSNET ParametryPolecenia,ref string[] TrescOdpowiedziDrukarki,int p_iCzasWykonaniaMilisekund=0)
  {
    // In serial mode a missing PortRS fails at once; in TCP mode the port is never touched.
    if (!CzyPolaczenieEthernet)
      if (PortRS==null) return false;
    bool PortTymczasowyOtwarty = false;
    byte[] p_btBufor = [];
    byte[] p_btBuforOdbior = [];
    // The text is mnemonic, TAB, each encoded parameter, then each token; a trline with na
    // "Bread", vt 0, pr 250 and il 1 becomes "trline", TAB, "naBread", TAB, "vt0", TAB, "pr250",
    // TAB, "il1", TAB.
    string p_sRozkaz = MnemonikRozkazu+TAB;
    foreach (ParametrPOSNET item in ParametryPolecenia.Parametry)
    {
      p_sRozkaz+=KonwertujParametr(item);
    }
    foreach (int item in ParametryPolecenia.Tokeny.ToList())
    {
      p_sRozkaz+=KonwertujToken(item);
    }
    //Stworzenie porzadanej tablicy bajtów z danymi
    byte[] DaneWBajtach = Encoding.ASCII.GetBytes(p_sRozkaz);
    // The CRC covers only the command text, not STX, '#' or ETX; the first four bytes of its
    // result go into the frame.
    byte[] SumaKontrolna = Crc16.ObliczCRC(DaneWBajtach);

    //Składanie tablicy danych do wysłania
    byte[] PaczkaDanych = new byte[7+p_sRozkaz.Length];
    PaczkaDanych[0]=(byte)STX;
    for (int i = 0; i<p_sRozkaz.Length; i++)
    {
      PaczkaDanych[i+1]=DaneWBajtach[i];
    }
    PaczkaDanych[p_sRozkaz.Length+1]= 35; //#
    PaczkaDanych[p_sRozkaz.Length+2]=SumaKontrolna[0];
    PaczkaDanych[p_sRozkaz.Length+3]=SumaKontrolna[1];
    PaczkaDanych[p_sRozkaz.Length+4]=SumaKontrolna[2];
    PaczkaDanych[p_sRozkaz.Length+5]=SumaKontrolna[3];
    PaczkaDanych[p_sRozkaz.Length+6]= (byte)ETX;
    // Reset for every command, so a value left by an earlier command cannot fail this one.
    NumerBleduMechanizmuDrukujacego=0;
    //Petla odczytu odp
    int TimeoutMillis = 80;
    // Polling rounds are 2 plus one per 80 ms of expected execution, by integer division: 0 or 10
    // ms give 2 rounds, 1000 ms gives 14 and 10000 ms gives 127.
    int Timeout = 2 + p_iCzasWykonaniaMilisekund/TimeoutMillis;
    //Wyslanie rozkazu
    bool ETX_obecny = false;
    if (CzyPolaczenieEthernet)
    {
      if (WyslijKomunikatTCP(PaczkaDanych))
      {
        Thread.Sleep(25); //Czekaj na wysłanie rozkazu
        // Each round reads whatever has arrived, appends it and stops once an ETX byte is present;
        // a lost TCP link ends the loop at once by zeroing Timeout.
        do
        {
          ETX_obecny=false;
          Timeout-- ;
          p_btBuforOdbior=OdczytajOdpowiedzTCP(10);
          if (p_btBuforOdbior.Length>0)
            p_btBufor=SumaTabel(p_btBufor,p_btBuforOdbior);

          ETX_obecny=CzyTablicaBajtowZawieraZnak(p_btBufor,(byte)ETX);
          if (!ETX_obecny)
            Thread.Sleep(TimeoutMillis);
          if (CzyBrakKomunikacjiTCP)
            Timeout=0;

        } while (Timeout>0&&!ETX_obecny);
        // Without ETX the mechanism status is queried; on the TCP path that code is recorded, but
        // the partial buffer is still parsed below.
        if (!ETX_obecny)
          NumerBleduMechanizmuDrukujacego=BladMechanizmuDrukujacego();
      }
    }
    else
    {
      // A port opened here is flagged as temporary and closed before returning; a port that was
      // already open stays open for the caller.
      if (!PortRS.IsOpen)
      {
        PortTymczasowyOtwarty=true;

        try
        {
          PortRS.Open();
        }
        catch (Exception p_Wyjatek)
        {
          KomunikatBledu+=p_Wyjatek.Message;
          WyslijKomunikatBledu(KomunikatBledu);
          return false;
        }
      }
      if (CzyWydrukOnline)
      {
        Thread.Sleep(5); //Czekaj na wysłanie rozkazu
      }
      else Thread.Sleep(50); //Czekaj na wysłanie rozkazu
      // A failed send closes a temporary port and returns false without reading anything.
      if (!WyslijRS(PaczkaDanych))
      {
        WyslijKomunikatBledu("Bład wysyłania rozkazu "+KomunikatBledu);
        if (PortRS.IsOpen&PortTymczasowyOtwarty)
          try
          {
            Thread.Sleep(200);
            PortRS.Close();
          }
          catch (Exception p_Wyjatek)
          {
            WyslijKomunikatBledu(p_Wyjatek.Message);
          }
        return false;
      }
      //Odczyt odpowiedzi
      Thread.Sleep(100); //Czekaj na przesłanie danych z drukarki
      p_btBufor = [];
      // Reads in chunks, counts down Timeout every round and leaves on ETX or when the rounds run
      // out; at least one read always happens.
      while (true)
      {
        p_btBuforOdbior=OdbierzRS(8);
        p_btBufor=SumaTabel(p_btBufor,p_btBuforOdbior);
        Timeout-- ;
        ETX_obecny=false;
        ETX_obecny=CzyTablicaBajtowZawieraZnak(p_btBufor,(byte)ETX);
        if (!ETX_obecny)
          Thread.Sleep(TimeoutMillis);
        if (Timeout<=0 || ETX_obecny)
          break;

      }
      if (!ETX_obecny)
        NumerBleduMechanizmuDrukujacego=BladMechanizmuDrukujacego();
      // Fewer than 8 bytes or a non-zero mechanism code counts as no answer; a mechanism code is
      // only set above when ETX never arrived.
      if (p_btBufor.Length<8||NumerBleduMechanizmuDrukujacego>0)
      {
        KomunikatBledu="Brak odpowiedzi drukarki";
        if (PortRS.IsOpen&PortTymczasowyOtwarty)
          try
          {
            Thread.Sleep(200);
            PortRS.Close();
          }
          catch (Exception p_Wyjatek)
          {
            KomunikatBledu+=p_Wyjatek.Message;
          }

        WyslijKomunikatBledu(KomunikatBledu);

        return false;
      }
      //Zamykanie portu
      if (PortRS.IsOpen&PortTymczasowyOtwarty)
        try
        {
          // The same 200 ms pause comes before every Close of the serial port in this class.
          Thread.Sleep(200);
          PortRS.Close();
        }
        catch (Exception p_Wyjatek)
        {
          WyslijKomunikatBledu(p_Wyjatek.Message);
          KomunikatBledu+=p_Wyjatek.Message;
          return false;
        }
    }
    string p_sOdpowiedz = string.Empty;
    // An empty buffer means nothing was received, for example after a failed TCP send, and the
    // call fails. With a leading STX the first and last bytes are dropped, otherwise only the
    // last, which is taken to be ETX.
    if (p_btBufor.Length!=0)
    {
      if (p_btBufor[0]==STX)
      {
        p_sOdpowiedz=Encoding.UTF8.GetString(p_btBufor,1,p_btBufor.Length-2); //z kasowaniem znaku początku oraz końca
      }
      else p_sOdpowiedz=Encoding.UTF8.GetString(p_btBufor,0,p_btBufor.Length-1); //tylko bez znaku końca
    }
    else
      return false;

    // Splitting on both TAB and '#' also turns any text after a '#' into elements; element 0 is
    // the echo, e.g. "sdev" for the command "!sdev".
    TrescOdpowiedziDrukarki=p_sOdpowiedz.Split(new char[] { TAB,'#' });
    if (TrescOdpowiedziDrukarki[0]!=MnemonikRozkazu.Replace("!",string.Empty))
    {
      KomunikatBledu=KomunikatBledu+"Nieprawidłowa odpowiedź drukarki zamiast "+MnemonikRozkazu+" otrzymano "+p_sOdpowiedz;
      WyslijKomunikatBledu(KomunikatBledu);
      return false;
    }
    return true;
  }
  /// <summary>
  /// Reports success without contacting the printer.
  /// </summary>
  public override bool KopiaPamieci() => true;
  /// <summary>
  /// Sends prncancel with a 10 ms wait, which means two polling rounds; a failure is only reported,
  /// so callers carry on with their own error handling.
  /// </summary>
  protected override void AnulujParagon()
  {
    ObiektRozkazuPosnet=new RozkazPOSNET();
    string[] p_sOdpowiedziDrukarki=[];
    if (!KomendaProtokolPOSNET("prncancel",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki,10))
    {
      WyslijKomunikatBledu("Błąd anulowania wydruku");
    }
  }
  #endregion
  #region PROTOKOLIZACJA
  /// <summary>
  /// Returns TypDrukarki when it is non-empty, otherwise a fixed protocol name.
  /// </summary>
  public override string NazwaDrukarki()
  {
    if (TypDrukarki.Length>0)
    {
      return TypDrukarki;
    }
    else
      return "Protokół POSNET (Nowy)";
  }
  /// <summary>
  /// Sends text to the customer display with dsptxt. An LF is inserted after every 19 characters
  /// counted since the last LF, so 22 characters without breaks become 19, LF and 3. The id
  /// parameter carries the text "0" and the text goes in st with 80 as its length argument.
  /// </summary>
  public override void WyslanieDoWyswietlacza(string TekstDoWyslania)
  {
    ObiektRozkazuPosnet=new RozkazPOSNET();
    string zTekstem = string.Empty;
    int DlugoscLinii = 0;
    for (int i = 0; i<TekstDoWyslania.Length; i++)
    {
      zTekstem+=TekstDoWyslania[i];
      if (TekstDoWyslania[i]==LF)
      {
        DlugoscLinii=0;
      }
      else DlugoscLinii++;
      if (DlugoscLinii==19)
      {
        zTekstem+=LF;
        DlugoscLinii=0;
      }
    }
    ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("id",1,"0",1,0,false,DateTime.Now));
    ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("st",1,zTekstem,80,0,false,DateTime.Now));
    string[] p_sOdpowiedziDrukarki=[];
    if (!KomendaProtokolPOSNET("dsptxt",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki,10))
    {
      WyslijKomunikatBledu("Błąd wysyłki tekstu do wyświetlacza");
    }
  }
  /// <summary>
  /// Reads status and identity and returns every scomm reply field trimmed and joined with '/'. It
  /// returns an empty string when the quick status check, the width query or scomm fails.
  /// TypDrukarki and WersjaDrukarki get defaults first, then the sid fields 1 and 2 with their
  /// first two characters dropped when longer than two, e.g. "nmXYZ" gives "XYZ".
  /// </summary>
  public override string OdczytajInformacje()
  {
    //Odczyt parametrów urządzenia
    //Informacje o statusie drukarki
    if (!OdczytajStatusSzybko())
    {
      WyslijKomunikatBledu("Bład odczytu statusu drukarki fiskalnej");
      return string.Empty;
    }
    ZapiszDoLogu("Koniec odczytu statusu");
    ObiektRozkazuPosnet=new RozkazPOSNET();
    string[] p_sOdpowiedziDrukarki=[];
    WersjaDrukarki="1.01";
    TypDrukarki="Posnet protokół POSNET";
    //Sposob 1 - odczyt informacji z drukarki o wersji
    if (KomendaProtokolPOSNET("sid",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki,10))
    {
      if (p_sOdpowiedziDrukarki.Length>1)
      {
        TypDrukarki=p_sOdpowiedziDrukarki[1];
        if (TypDrukarki.Length>2)
        {
          TypDrukarki=TypDrukarki[2..];
        }
      }

      if (p_sOdpowiedziDrukarki.Length>2)
      {
        WersjaDrukarki=p_sOdpowiedziDrukarki[2];
        if (WersjaDrukarki.Length>2)
        {
          WersjaDrukarki=WersjaDrukarki[2..];
        }
      }

    }

    // Paper width is queried only when the model name contains none of TRIO, VERO, TEMO or POSPAY;
    // the default name set above contains none, so a failed sid still leads to the query.
    if (!TypDrukarki.ToUpper().Contains("TRIO")&!TypDrukarki.ToUpper().Contains("VERO")&!TypDrukarki.ToUpper().Contains("TEMO")&!TypDrukarki.ToUpper().Contains("POSPAY"))
    {
      ObiektRozkazuPosnet=new RozkazPOSNET();
      p_sOdpowiedziDrukarki=[];
      if (!KomendaProtokolPOSNET("prnwidthget",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki,10))
      {
        return string.Empty;
      }
      CzySzerokiPapier=false;
      // Field 1 starting with wd0 or wd2 marks wide paper; any other reply, or one with two or
      // fewer fields, leaves narrow paper.
      if (p_sOdpowiedziDrukarki.Length>2)
      {
        string SzerokoscPapieru = p_sOdpowiedziDrukarki[1];
        if (SzerokoscPapieru.Length>2)
          if (SzerokoscPapieru.Substring(0,3) == "wd0" || SzerokoscPapieru.Substring(0,3) == "wd2")
            CzySzerokiPapier = true;
      }
    }
    ObiektRozkazuPosnet=new RozkazPOSNET();
    p_sOdpowiedziDrukarki=[];
    if (!KomendaProtokolPOSNET("scomm",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki,10))
    {
      return "";
    }
    if (p_sOdpowiedziDrukarki.Length>2)
    {
      // NumerUnikatowy is the third field from the end with its first two characters removed.
      NumerUnikatowy=p_sOdpowiedziDrukarki[^3][2..];
    }
    string wynik = string.Empty;
    for (int i = 0; i<p_sOdpowiedziDrukarki.Length; i++)
    {
      wynik+=p_sOdpowiedziDrukarki[i].Trim()+"/";
    }
    return wynik;
  }
  /// <summary>
  /// Prints one invoice line with trline: name with 40 as its length argument, VAT slot one lower
  /// than StawkaVAT, gross price times 100 and quantity. An index past the list is logged and fails
  /// without contacting the printer.
  /// </summary>
  protected override bool WydrukujLinijkeFaktury(int NumerLinijki)
  {
    ObiektRozkazuPosnet=new RozkazPOSNET();
    string[] p_sOdpowiedziDrukarki=[];
    RozkazDFLinijka czytZTablicy;
    if (DaneParagonu.Linijki.Count>NumerLinijki)
    {
      czytZTablicy=DaneParagonu.Linijki[NumerLinijki];

    }
    else
    {
      ZapiszDoLogu("Brak linijki faktury o numerze "+NumerLinijki.ToString());
      return false;
    }

    ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("na",1,czytZTablicy.NazwaTowaru,40,0,false,DateTime.Now));
    ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("vt",2,"",0,czytZTablicy.StawkaVAT-1,false)); //Stawka posnetowa na 1 mniejsza +PTUS
    ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("pr",2,"",0,czytZTablicy.CenaBrutto*100,false));
    ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("il",2,"",0,czytZTablicy.Ilosc,false));
    if (!KomendaProtokolPOSNET("trline",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki,10))
    {
      WyslijKomunikatBledu("Błąd wydruku linijki faktury ogólny");
      return false;
    }
    int nrbledu = BladWykonaniaRozkazu = OdczytajBladPosnet(p_sOdpowiedziDrukarki);
    if (nrbledu==0) return true;
    else
    {
      WyslijKomunikatBledu("Błąd wydruku linijki faktury "+nrbledu.ToString().Trim());
      return false;
    }
  }

  /// <summary>
  /// Sends one receipt line through one of three commands: tradvance for an advance when
  /// CzyKompensataZaliczek is off, trpack for returnable packaging, and trline for everything else.
  /// Returns Poprawnie only when the reply carries no '?' code. An index past the list is logged
  /// and returns Innyblad without contacting the printer.
  /// </summary>
  protected override EnumWynikLinijki WydrukujLinijkeParagonu(int NumerLinijki,ref int NumerLinijkiParagonu)
  {
    ObiektRozkazuPosnet=new RozkazPOSNET();
    string[] p_sOdpowiedziDrukarki=[];
    RozkazDFLinijka czytZTablicy;
    if (DaneParagonu.Linijki.Count>NumerLinijki)
    {
      czytZTablicy=DaneParagonu.Linijki[NumerLinijki];

    }
    else
    {
      ZapiszDoLogu("Brak linijki paragonu o numerze "+NumerLinijki.ToString());

      return EnumWynikLinijki.Innyblad;
    }

    decimal DopiseCenaPodstawowa = czytZTablicy.CenaBrutto;
    // Discount in hundredths: base and gross price are each multiplied by quantity and 100 and
    // rounded before subtracting; base 10.00, gross 9.00 and quantity 2 give 2000 − 1800 = 200.
    decimal SumaRabatu = (global::Narzedzia.ZaokraglanieLiczb.ZaokraglijDoInt(czytZTablicy.CenaPodstawowa*czytZTablicy.Ilosc*100) -
                                 global::Narzedzia.ZaokraglanieLiczb.ZaokraglijDoInt(czytZTablicy.CenaBrutto*czytZTablicy.Ilosc*100));
    if (!CzyKompensataZaliczek && czytZTablicy.CzyZaliczka)
    {//Teraz ImplementujęZaliczkę
      decimal DotychczasowaSuma/*wartość*/= 0;
      //Liczę sumę dotychczasowych wydruków z tą samą stawką VAT
      for (int i = 0; i<NumerLinijki; i++)
      {
        if (DaneParagonu.Linijki[i].StawkaVAT==czytZTablicy.StawkaVAT)//Tylko standardowo
          DotychczasowaSuma+=DaneParagonu.Linijki[i].CenaBrutto*DaneParagonu.Linijki[i].Ilosc;
      }
      //Cena musi być dodatnia
      if (DopiseCenaPodstawowa<0) DopiseCenaPodstawowa=DopiseCenaPodstawowa*(-1);
      ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("vt",2,"",0,czytZTablicy.StawkaVAT-1,false)); //Stawka posnetowa na 1 mniejsza +PTUS
      ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("pr",2,"",0,DopiseCenaPodstawowa*100,false));
      ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("wa",2,"",0,DotychczasowaSuma*100,false));
      if (!KomendaProtokolPOSNET("tradvance",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki,10))
      {
        WyslijKomunikatBledu("Błąd wydruku linijki paragonu zaliczki ogólny");
        return EnumWynikLinijki.Innyblad;
      }

    }
    else
    if (!czytZTablicy.CzyOpakowanieZwrotne)//Drukowanie zwykłej linijki paragonu
    {
      // The discount is used only when it exceeds 1 and a base price exists; then the base price
      // is sent and rd/rw carry the discount. A difference of 0 or 1, or a negative one, resets it
      // and the gross price is sent plainly. With the example above the printer gets pr 1000, il 2
      // and rw 200.
      if (SumaRabatu>1&&czytZTablicy.CenaPodstawowa>0)
      {//Rabat / narzut
        DopiseCenaPodstawowa=czytZTablicy.CenaPodstawowa;
      }
      else
      {
        SumaRabatu=default;
      }
      ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("na",1,czytZTablicy.NazwaTowaru,40,0,false));
      ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("vt",2,"",0,czytZTablicy.StawkaVAT-1,false)); //Stawka posnetowa na 1 mniejsza +PTUS
      ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("pr",2,"",0,DopiseCenaPodstawowa*100,false));
      ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("il",2,"",0,czytZTablicy.Ilosc,false));
      if (SumaRabatu>0)
      {
        ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("rd",3,"",0,default,true));
        ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("rw",2,"",0,SumaRabatu,false));
      }
      if (!KomendaProtokolPOSNET("trline",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki,10))
      {
        WyslijKomunikatBledu("Błąd wydruku linijki paragonu ogólny");
        return EnumWynikLinijki.Innyblad;
      }
    }
    else
    {//Opakowania zwrotne w ilościach niecałkowitych drukowane są jako 1 szt (wymóg POSNET)
      // A quantity with a fraction within three decimals is folded into one unit: 2.5 at 0.50
      // becomes quantity 1 at 1.25, and −2.5 becomes −1 at 1.25, which sets ne below.
      if ((czytZTablicy.Ilosc*1000)%1000!=0)
      {
        czytZTablicy.CenaBrutto=Math.Abs(czytZTablicy.Ilosc)*czytZTablicy.CenaBrutto;
        czytZTablicy.Ilosc=Math.Sign(czytZTablicy.Ilosc);
      }
      ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("pr",2,"",0,czytZTablicy.CenaBrutto*100,false));
      ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("il",2,"",0,Math.Abs(czytZTablicy.Ilosc),false));
      // il is always sent as an absolute value; a negative quantity is signalled only through ne.
      if (czytZTablicy.Ilosc<0)
      {
        ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("ne",3,"",0,default,true));
      }
      else
      {
        ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("ne",3,"",0,default,false));
      }

      if (!KomendaProtokolPOSNET("trpack",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki,10))
      {
        WyslijKomunikatBledu("Błąd wydruku linijki paragonu ogólny");
        return EnumWynikLinijki.Innyblad;
      }
    }
    int nrbledu = BladWykonaniaRozkazu = OdczytajBladPosnet(p_sOdpowiedziDrukarki);
    if (nrbledu==0) return EnumWynikLinijki.Poprawnie;
    else
    {
      WyslijKomunikatBledu("Błąd wydruku linijki paragonu "+nrbledu.ToString().Trim());
      return EnumWynikLinijki.Innyblad;
    }
  }

  /// <summary>
  /// Returns 0 when no field starts with '?'. Once such a field is found the code is parsed from
  /// field 1 minus its first character, so a reply split into "trline" and "?2006" gives 2006; a
  /// parse failure gives 9999. An empty array gives 0.
  /// </summary>
  protected int OdczytajBladPosnet(string[] OdpowiedzPosneta)
  {
    int nrbledu = 0;
    for (int i = 0; i<OdpowiedzPosneta.Length; i++)
    {
      if (OdpowiedzPosneta[i].Length>0)
        if (OdpowiedzPosneta[i][..1]=="?")
        {
          try
          {
            nrbledu=Convert.ToInt32(OdpowiedzPosneta[1][1..OdpowiedzPosneta[1].Length]);

          }
          catch
          {
            nrbledu=9999;
          }
          break;
        }
    }
    return nrbledu;
  }
  /// <summary>
  /// Starts an invoice with trfvinit: number with length argument 15, buyer NIP 20, name and
  /// address 120 as LF-separated lines, issue date and payment form 20. Any '?' code in the reply
  /// fails the header.
  /// </summary>
  protected override bool WydrukujNaglowekFaktury()
  {
    ObiektRozkazuPosnet=new RozkazPOSNET();
    string[] p_sOdpowiedziDrukarki=[];
    ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("nb",1,DaneParagonu.NumerFaktury,15,0,false,DateTime.Now));
    ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("ni",1,DaneParagonu.NIP,20,0,false,DateTime.Now));
    string NazwaKOnkatenowana = string.Empty;
    int IloscLinijekZNazwąKlienta = 0;
    if (DaneParagonu.NazwaKlienta1.Length>0)
      IloscLinijekZNazwąKlienta++;
    if (DaneParagonu.NazwaKlienta2.Length>0)
      IloscLinijekZNazwąKlienta++;
    if (DaneParagonu.Ulica.Length>0)
      IloscLinijekZNazwąKlienta++;
    if (DaneParagonu.Miasto.Length>0)
      IloscLinijekZNazwąKlienta++;
    // With all four parts present the text is squeezed into three lines by joining the shorter
    // pair: if the two name parts together are no longer than street plus city, the names share
    // line one, otherwise street and city share line three. Every line is cut to 38 characters.
    if (IloscLinijekZNazwąKlienta>3)
    {
      if ((DaneParagonu.NazwaKlienta1.Length+DaneParagonu.NazwaKlienta2.Length)<=(DaneParagonu.Ulica.Length+DaneParagonu.Miasto.Length))
      {
        NazwaKOnkatenowana=StringNieDluzszyNiz(DaneParagonu.NazwaKlienta1+" "+DaneParagonu.NazwaKlienta2,38)+LF+
                              StringNieDluzszyNiz(DaneParagonu.Ulica,38)+LF+
                              StringNieDluzszyNiz(DaneParagonu.Miasto,38);
      }
      else
      {
        NazwaKOnkatenowana=StringNieDluzszyNiz(DaneParagonu.NazwaKlienta1,38)+LF+
                              StringNieDluzszyNiz(DaneParagonu.NazwaKlienta2,38)+LF+
                              StringNieDluzszyNiz(DaneParagonu.Ulica+" "+DaneParagonu.Miasto,38);
      }
    }
    else
    {

      NazwaKOnkatenowana=(DaneParagonu.NazwaKlienta1.Length>0 ? ((StringNieDluzszyNiz(DaneParagonu.NazwaKlienta1,38))+
                                                         LF): string.Empty)+
                            (DaneParagonu.NazwaKlienta2.Length>0 ? ((StringNieDluzszyNiz(DaneParagonu.NazwaKlienta2,38))+
                                                         LF): string.Empty)+
                            (DaneParagonu.Ulica.Length>0 ? ((StringNieDluzszyNiz(DaneParagonu.Ulica,38))+
                                                         LF): string.Empty)+
                              (DaneParagonu.Miasto.Length>0 ? ((StringNieDluzszyNiz(DaneParagonu.Miasto,38))+LF):
                              string.Empty);
      // Each present part above ends in LF; with exactly three parts the final LF is removed,
      // while one or two parts keep it.
      if (IloscLinijekZNazwąKlienta==3)
        NazwaKOnkatenowana=NazwaKOnkatenowana[..(NazwaKOnkatenowana.Length-1)];

    }
    ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("na",1,NazwaKOnkatenowana,120,0,false,DateTime.Now));
    ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("pd",4,"",0,default,false,DaneParagonu.DataWystawienia));
    ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("pt",1,DaneParagonu.FormaPlatnosci,20,0,false,DateTime.Now));
    if (!KomendaProtokolPOSNET("trfvinit",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki,10))
    {
      WyslijKomunikatBledu("Błąd wydruku nagłówka faktury ogólny");
      return false;
    }
    int nrbledu = BladWykonaniaRozkazu = OdczytajBladPosnet(p_sOdpowiedziDrukarki);
    if (nrbledu==0) return true;
    else
    {
      WyslijKomunikatBledu("Błąd wydruku nagłówka faktury numer"+nrbledu.ToString().Trim());
      return false;
    }
  }
  /// <summary>
  /// Prints a QR code as a separate form: qrcode loads Kod with el, px and a length argument of
  /// 3160, then formstart, formbarcode2d and formend use form number 9. A failed command aborts
  /// only when NumerBleduMechanizmuDrukujacego is 0, so a recorded mechanism code lets the sequence
  /// continue. Each abort cancels with prncancel and closes a port opened here.
  /// </summary>
  public override bool WydrukujKODQR(string Kod)
  {
    bool PortTymczasowyOtwarty = false;
    if (!CzyPolaczenieEthernet)
    {
      if (PortRS==null) return false;
      if (!PortRS.IsOpen)
      {
        PortTymczasowyOtwarty=true;
        try
        {
          PortRS.Open();
        }
        catch (Exception p_Wyjatek)
        {

          KomunikatBledu+=p_Wyjatek.Message;
          WyslijKomunikatBledu(KomunikatBledu);
          return false;
        }
      }
    }
    int RaportFiskalnyNieistniejacy = 9;
    #region Start drukowania Qrcode
    ObiektRozkazuPosnet=new RozkazPOSNET();
    string[] p_sOdpowiedziDrukarki;
    p_sOdpowiedziDrukarki=[];
    //Wyswietlanie podpowiedzi dla czytnika do odczytu
    ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("el",2,"",0,2,false,DateTime.Now));
    //Rozmiar ściezki i grubość
    ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("px",2,"",0,4,false,DateTime.Now));
    ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("tx",1,Kod,3160,0,false,DateTime.Now));
    if (!KomendaProtokolPOSNET("qrcode",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki,10)&NumerBleduMechanizmuDrukujacego==0)
    {
      WyslijKomunikatBledu("Błąd przygotowania QRCode");
      AnulujParagon();
      if (!CzyPolaczenieEthernet&&PortRS.IsOpen&PortTymczasowyOtwarty)
        try
        {
          Thread.Sleep(200);
          PortRS.Close();
        }
        catch (Exception p_Wyjatek)
        {
          WyslijKomunikatBledu(p_Wyjatek.Message);

          KomunikatBledu+=p_Wyjatek.Message;
          return false;
        }
      return false;
    }
    #endregion
    #region Zaczynamy właściwy wydruk
    ObiektRozkazuPosnet=new RozkazPOSNET();
    ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("fn",2,"",0,RaportFiskalnyNieistniejacy,false,DateTime.Today));
    if (!KomendaProtokolPOSNET("formstart",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki)&NumerBleduMechanizmuDrukujacego==0)
    {
      WyslijKomunikatBledu("Błąd startu wydruk qr code ogólny");
      AnulujParagon();
      if (!CzyPolaczenieEthernet&&PortRS.IsOpen&PortTymczasowyOtwarty)
        try
        {
          Thread.Sleep(200);
          PortRS.Close();
        }
        catch (Exception p_Wyjatek)
        {
          WyslijKomunikatBledu(p_Wyjatek.Message);

          KomunikatBledu+=p_Wyjatek.Message;
          return false;
        }
      return false;
    }
    // An empty reply skips the '?' check, so only a reply with fields can fail this step.
    if (p_sOdpowiedziDrukarki.Length!=0)
    {
      int NumerBleduWykonania = BladWykonaniaRozkazu = OdczytajBladPosnet(p_sOdpowiedziDrukarki);
      if (NumerBleduWykonania!=0)
      {
        AnulujParagon();
        WyslijKomunikatBledu("Błąd startu qrcode numer "+NumerBleduWykonania.ToString().Trim());
        if (!CzyPolaczenieEthernet&&PortRS.IsOpen&PortTymczasowyOtwarty)
        {
          try
          {
            Thread.Sleep(200);
            PortRS.Close();
          }
          catch (Exception p_Wyjatek)
          {
            WyslijKomunikatBledu(p_Wyjatek.Message);

            KomunikatBledu+=p_Wyjatek.Message;
            return false;
          }
        }

        return false;
      }
    }
    ObiektRozkazuPosnet=new RozkazPOSNET();
    p_sOdpowiedziDrukarki=[];
    ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("fn",2,"",0,RaportFiskalnyNieistniejacy,false,DateTime.Today));
    if (!KomendaProtokolPOSNET("formbarcode2d",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki)&NumerBleduMechanizmuDrukujacego==0)
    {
      AnulujParagon();
      WyslijKomunikatBledu("Błąd końca zamówienia ogólny");
      if (!CzyPolaczenieEthernet&&PortRS.IsOpen&PortTymczasowyOtwarty)
        try
        {
          Thread.Sleep(200);
          PortRS.Close();
        }
        catch (Exception p_Wyjatek)
        {
          WyslijKomunikatBledu(p_Wyjatek.Message);

          KomunikatBledu+=p_Wyjatek.Message;
          return false;
        }
      return false;
    }
    if (p_sOdpowiedziDrukarki.Length!=0)
    {
      int NumerBleduWykonania = BladWykonaniaRozkazu = OdczytajBladPosnet(p_sOdpowiedziDrukarki);
      if (NumerBleduWykonania!=0)
      {
        AnulujParagon();
        WyslijKomunikatBledu("Błąd wydruku Qr code "+NumerBleduWykonania.ToString().Trim());
        if (!CzyPolaczenieEthernet&&PortRS.IsOpen&PortTymczasowyOtwarty)
        {
          try
          {
            Thread.Sleep(200);
            PortRS.Close();
          }
          catch (Exception p_Wyjatek)
          {
            WyslijKomunikatBledu(p_Wyjatek.Message);

            KomunikatBledu+=p_Wyjatek.Message;
            return false;
          }
        }

        return false;
      }
    }
    ObiektRozkazuPosnet=new RozkazPOSNET();
    p_sOdpowiedziDrukarki=[];
    ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("fn",2,"",0,RaportFiskalnyNieistniejacy,false,DateTime.Today));
    if (!KomendaProtokolPOSNET("formend",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki)&NumerBleduMechanizmuDrukujacego==0)
    {
      AnulujParagon();
      WyslijKomunikatBledu("Błąd końca zamówienia ogólny");
      if (!CzyPolaczenieEthernet&&PortRS.IsOpen&PortTymczasowyOtwarty)
        try
        {
          Thread.Sleep(200);
          PortRS.Close();
        }
        catch (Exception p_Wyjatek)
        {
          WyslijKomunikatBledu(p_Wyjatek.Message);

          KomunikatBledu+=p_Wyjatek.Message;
          return false;
        }
      return false;
    }
    if (p_sOdpowiedziDrukarki.Length!=0)
    {
      int NumerBleduWykonania = BladWykonaniaRozkazu = OdczytajBladPosnet(p_sOdpowiedziDrukarki);
      if (NumerBleduWykonania!=0)
      {
        AnulujParagon();
        WyslijKomunikatBledu("Błąd końca zamówienia numer "+NumerBleduWykonania.ToString().Trim());
        if (!CzyPolaczenieEthernet&&PortRS.IsOpen&PortTymczasowyOtwarty)
        {
          try
          {
            Thread.Sleep(200);
            PortRS.Close();
          }
          catch (Exception p_Wyjatek)
          {
            WyslijKomunikatBledu(p_Wyjatek.Message);
            KomunikatBledu+=p_Wyjatek.Message;
            return false;
          }
        }

        return false;
      }
    }
    #endregion
    //Zamknięcie niepotrzebnego juz portu
    if (!CzyPolaczenieEthernet&&PortRS.IsOpen&PortTymczasowyOtwarty)
      try
      {
        Thread.Sleep(200);
        PortRS.Close();
      }
      catch (Exception p_Wyjatek)
      {
        WyslijKomunikatBledu(p_Wyjatek.Message);
        KomunikatBledu+=p_Wyjatek.Message;
        return false;
      }
    return true;

  }
  /// <summary>
  /// Opens a normal receipt with trinit, with bm carrying the online flag, which is also stored for
  /// the send timing. When the header is clean, CzyParagonyZOszukanymNipem is false and the trimmed
  /// NIP is longer than 5 characters, the NIP is sent with trnipset. Only a transport or echo
  /// failure of trnipset clears CzyMozeDrukowacNIP; the header still succeeds.
  /// </summary>
  private bool WydrukujNaglowekNormalnegoParagonu(bool CzyOnline)
  {
    CzyWydrukOnline = CzyOnline;
    string[] p_sOdpowiedziDrukarki = [];
    ObiektRozkazuPosnet=new RozkazPOSNET();
    ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("bm",3,"",0,default,CzyOnline,DateTime.Now));
    if (!KomendaProtokolPOSNET("trinit",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki,10))
    {
      WyslijKomunikatBledu("Błąd wydruku nagłówka paragonu ogólny");
      return false;
    }
    int nrbledu= BladWykonaniaRozkazu = OdczytajBladPosnet(p_sOdpowiedziDrukarki);
    if (nrbledu != 0)
    {
      WyslijKomunikatBledu("Błąd wydruku nagłówka paragonu "+nrbledu.ToString().Trim());
      return false;
    }

    if (!global::Narzedzia.Parametry.CzyParagonyZOszukanymNipem)
    {
      string NipSprzedawcy = DaneParagonu.NIP.Trim();
      if (NipSprzedawcy.Length>5)
      {
        ObiektRozkazuPosnet=new();
        p_sOdpowiedziDrukarki=[];
        ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("ni",1,NipSprzedawcy,NipSprzedawcy.Length,0,false,DateTime.Now));
        if (!KomendaProtokolPOSNET("trnipset",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki,10))
        {
          CzyMozeDrukowacNIP=false;
        }
      }
    }

    return true;
  }

  /// <summary>
  /// Receipts that are not packaging-only use the normal header in offline mode. Packaging-only
  /// receipts start with trpackinit and then take the same optional NIP step, leaving
  /// CzyWydrukOnline as it was.
  /// </summary>
  protected override bool WydrukujNaglowekParagonu()
  {
    if(CzyZawieraTylkoOpakowaniaZwrotne==false) return WydrukujNaglowekNormalnegoParagonu(false);
    ObiektRozkazuPosnet =new();
    string[] p_sOdpowiedziDrukarki = [];
    if (!KomendaProtokolPOSNET("trpackinit",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki))
    {
      WyslijKomunikatBledu("Błąd wydruku nagłówka paragonu ogólny");
      return false;
    }
    int bladwyk = BladWykonaniaRozkazu = OdczytajBladPosnet(p_sOdpowiedziDrukarki);
    if (bladwyk != 0)
    {
      WyslijKomunikatBledu("Błąd wydruku nagłówka paragonu "+bladwyk.ToString().Trim());
      return false;
    }

    if (!global::Narzedzia.Parametry.CzyParagonyZOszukanymNipem)
    {
      string NipSprzedawcy = DaneParagonu.NIP.Trim();
      if (NipSprzedawcy.Length>5)
      {
        ObiektRozkazuPosnet=new();
        p_sOdpowiedziDrukarki=[];
        ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("ni",1,NipSprzedawcy,NipSprzedawcy.Length,0,false,DateTime.Now));
        if (!KomendaProtokolPOSNET("trnipset",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki))
        {
          CzyMozeDrukowacNIP=false;
        }
      }
    }

    return true;
  }
  /// <summary>
  /// Closes an invoice with trend, to being the document sum times 100 and fe true; the 1000 ms
  /// wait gives 14 polling rounds. It then reads counters with scnt and stores the hn value as
  /// NumerWydrukuFaktury, e.g. "hn57" gives 57; a failed parse stores 0.
  /// </summary>
  protected override bool WydrukujPodsumowanieFaktury()
  {
    string[] p_sOdpowiedziDrukarki;
    decimal SumaDoZaplaty = SumaDokumentu()*100;
    ObiektRozkazuPosnet=new RozkazPOSNET();
    p_sOdpowiedziDrukarki=[];
    ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("to",2,"",0,SumaDoZaplaty,false,DateTime.Now));
    ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("fe",3,"",0,default,true,DateTime.Now));
    // A failed trend fails the method only when no mechanism code was recorded during that call.
    if (!KomendaProtokolPOSNET("trend",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki,1000)&NumerBleduMechanizmuDrukujacego==0)
    {
      WyslijKomunikatBledu("Błąd wydruku podsumowania faktury ogólny");
      return false;
    }
    if (p_sOdpowiedziDrukarki.Length!=0)
    {
      int numbledu = BladWykonaniaRozkazu = OdczytajBladPosnet(p_sOdpowiedziDrukarki);
      if (numbledu!=0)
      {
        WyslijKomunikatBledu("Błąd wydruku podsumowania faktury numer "+numbledu.ToString().Trim());
        return false;
      }
    }

    ObiektRozkazuPosnet=new RozkazPOSNET();
    if (!KomendaProtokolPOSNET("scnt",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki))
    {
      ZapiszDoLogu("Błąd podsumowania - odczyt totalizerów");
      return false;
    }
    int PoczatkowaLiczaPF = 0;
    foreach (var linijka in p_sOdpowiedziDrukarki)
    {
      if (linijka.Contains("hn")) _ = int.TryParse(linijka.Trim()[2..],out PoczatkowaLiczaPF);
    }
    DaneParagonu.NumerWydrukuFaktury=PoczatkowaLiczaPF;
    return true;
  }
  /// <summary>
  /// Finishes a fiscal receipt: reads counters with stot, sends payments with trpayment, closes
  /// totals with trend, then prints packaging and footer lines with trpackprnend and trftrln and
  /// ends with trftrend. Amounts go out in hundredths. After trend succeeds, footer errors are only
  /// logged and the method returns true.
  /// </summary>
  protected override bool WydrukujPodsumowanieParagonu()
  {
    string[] p_sOdpowiedziDrukarki;
    p_sOdpowiedziDrukarki=[];
    ObiektRozkazuPosnet=new RozkazPOSNET();
    if (!KomendaProtokolPOSNET("stot",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki))
    {
      ZapiszDoLogu("Błąd podsumowania - odczyt totalizerów");
      return false;
    }
    int PoczatkowaLiczaPP = 0;
    int PoczatkowaLiczbaBP = 0;
    foreach (var linijka in p_sOdpowiedziDrukarki)
    {
      if (linijka.Contains("pn")) _ = int.TryParse(linijka.Trim()[2..],out PoczatkowaLiczaPP);
      if (linijka.Contains("cn")) _ = int.TryParse(linijka.Trim()[2..],out PoczatkowaLiczbaBP);
    }
    // The printed receipt number is pn + 1 + cn, so pn 41 and cn 3 give 45. Each matching field is
    // trimmed and loses its first two characters before parsing; a failed parse stores 0.
    DaneParagonu.NumerWydrukuFiskalnego=PoczatkowaLiczaPP+1+PoczatkowaLiczbaBP;

    ObiektRozkazuPosnet=new RozkazPOSNET();
    p_sOdpowiedziDrukarki=[];
    decimal SumaDoZaplaty = SumaDokumentu()*100;
    decimal SumaKauzjiWyplaconej = SumaKaucjiWyplaconych()*100;
    decimal SumaKaucjiWplaconej = SumaKaucjiWplaconych()*100;
    decimal SumaWplaconych = DaneParagonu.KwotaZaplacona*100;
    // Positive when more was paid than is due; paid 5000 against due 4320 gives 680.
    decimal Reszta = SumaWplaconych-SumaDoZaplaty;
    #region Przygotowanie wydruku paragonu sumarycznego w ramach - wyjątków
    bool FlagaDrukujDostawkaKK = false;
    decimal Płatnościkartą = 0;
    // POSPAY receipts with a card form read the card amount from the end of the payment-form
    // texts. The units digit of KtoraFPJestKK selects the first form and a value of 10 or more the
    // second, so 11 uses both.
    if (TypDrukarki.Contains("POSPAY") && DaneParagonu.KtoraFPJestKK>0) //Musi być paragon z kartą!
    {
      //Przetwarzam Linijki płatności - odcinam kwoty na końcu,
      string OdTylu = string.Empty;
      int offset = 0;
      if (DaneParagonu.KtoraFPJestKK%10>0)//Od tyłu
      {
        OdTylu=DaneParagonu.FormaPlatnosci.Trim();
        offset=OdTylu.Length-1;
        // Walks back over trailing digits, dots and commas: "Karta 12.50" yields "12.50", which
        // becomes "12,50" and is parsed with decimal.TryParse under the current culture. Text that
        // does not parse adds nothing.
        while (offset>0 &&
           ((OdTylu[offset]>='0' && OdTylu[offset]<='9') || OdTylu[offset]=='.' || OdTylu[offset]==','))
        {
          offset--;
        }
        OdTylu=OdTylu[(offset+1)..].Trim().Replace('.',',');
        if (decimal.TryParse(OdTylu,out decimal WartoscKwoty1))
          Płatnościkartą+=WartoscKwoty1; //Pierwsza forma kk lub tyle co jest w FP1
      }

      if (DaneParagonu.KtoraFPJestKK>=10)//Od tyłu
      {
        OdTylu=DaneParagonu.DrugaFormaPlatnosci.Trim();
        offset=OdTylu.Length-1;
        while (offset>0 && ((OdTylu[offset]>='0' && OdTylu[offset]<='9') ||OdTylu[offset]=='.' || OdTylu[offset]==','))
        {
          offset--;
        }
        OdTylu=OdTylu[(offset+1)..].Trim().Replace('.',',');
        if (decimal.TryParse(OdTylu,out decimal WartoscKwoty2))
          Płatnościkartą+=WartoscKwoty2; //Suma tylko płatności kart
      }

      // Converted to hundredths, so 12.50 becomes 1250; when no card amount was found nothing is
      // sent in this branch.
      Płatnościkartą*=100;
      if (Płatnościkartą>0)
      {
        ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("ty",2,"",0,2,false,DateTime.Now));
        ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("wa",2,"",0,Płatnościkartą,false,DateTime.Now));
        ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("na",1,"autoryzowana w terminalu",25,0,false,DateTime.Now));
        ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("re",3,"",0,default,false,DateTime.Now));
        if (!KomendaProtokolPOSNET("trpayment",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki,20))
        {
          ZapiszDoLogu("Błąd wydruku wpłaty kartą");
        }
        // A trpayment transport failure is only logged, but a '?' code in the reply ends the
        // summary with false before trend.
        int numbledu = BladWykonaniaRozkazu = OdczytajBladPosnet(p_sOdpowiedziDrukarki);
        if (numbledu!=0)
        {
          ZapiszDoLogu("Błąd wydruku wpłaty kartą "+numbledu.ToString().Trim());
          return false;
        }
        // Any part of the total that the card does not cover, after subtracting deposits taken and
        // adding deposits paid out, is sent as a second payment with ty 0.
        if (SumaDoZaplaty-SumaKaucjiWplaconej+SumaKauzjiWyplaconej-Płatnościkartą>0) //Reszta powyżej płatności kartą
        {
          ObiektRozkazuPosnet=new RozkazPOSNET();
          p_sOdpowiedziDrukarki=[];
          ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("ty",2,"",0,0,false,DateTime.Now));
          ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("wa",2,"",0,SumaDoZaplaty-SumaKaucjiWplaconej+SumaKauzjiWyplaconej-Płatnościkartą,false,DateTime.Now));
          ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("re",3,"",0,default,false,DateTime.Now));
          if (!KomendaProtokolPOSNET("trpayment",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki,20))
          {
            ZapiszDoLogu("Błąd wydruku dodatkowej płatności kartą");
          }
          int numbledu2 = BladWykonaniaRozkazu = OdczytajBladPosnet(p_sOdpowiedziDrukarki);
          if (numbledu2!=0)
          {
            ZapiszDoLogu("Błąd wydruku wpłaty kartą "+numbledu2.ToString().Trim());
            return false;
          }
        }
      }


    }
    else
    if (Reszta>0)//Mimo wszystko mamy jakąś resztę do wpłacenia, wprowadzamy punkt pośredni, że reszta nie może pójść w gotówkę
    {
      // The change case sends two payments: the full amount paid with re false, then the change
      // with re true. Errors in either are only logged.
      ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("ty",2,"",0,0,false,DateTime.Now));
      ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("wa",2,"",0,SumaWplaconych,false,DateTime.Now));
      ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("na",1,DaneParagonu.FormaPlatnosci,25,0,false,DateTime.Now));
      ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("re",3,"",0,default,false,DateTime.Now));

      if (!KomendaProtokolPOSNET("trpayment",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki))
      {
        ZapiszDoLogu("Błąd wydruku wpłaty reszty");
      }
      int numbledu = BladWykonaniaRozkazu = OdczytajBladPosnet(p_sOdpowiedziDrukarki);
      if (numbledu!=0)
      {
        ZapiszDoLogu("Błąd wydruku wpłaty "+numbledu.ToString().Trim());
      }

      ObiektRozkazuPosnet=new RozkazPOSNET();
      p_sOdpowiedziDrukarki=[];
      ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("ty",2,"",0,0,false,DateTime.Now));
      ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("wa",2,"",0,Reszta,false,DateTime.Now));
      ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("na",1,DaneParagonu.FormaPlatnosci,25,0,false,DateTime.Now));
      ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("re",3,"",0,default,true,DateTime.Now));

      if (!KomendaProtokolPOSNET("trpayment",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki))
      {
        ZapiszDoLogu("Błąd wydruku wpłaty reszty");
      }
      int numbledu6 = BladWykonaniaRozkazu = OdczytajBladPosnet(p_sOdpowiedziDrukarki);
      if (numbledu6!=0)
      {
        ZapiszDoLogu("Błąd wydruku wpłaty "+numbledu6.ToString().Trim());
      }
    }
    else //W tym przypadku drukarka nie może wpłacić żadnej reszty, więc zwyczajna wpłata
    {
      // Without change, one payment of the full due amount is sent. ty is 6 unless there is no
      // second form and the first contains "got" and "wka" in any case, so "Gotówka" gives 0.
      string PierwszaFormaPlatnoscii = DaneParagonu.FormaPlatnosci.Trim()+" "+ DaneParagonu.DrugaFormaPlatnosci.Trim();
      byte index = 6;
      if(string.IsNullOrEmpty(DaneParagonu.DrugaFormaPlatnosci.Trim()) && DaneParagonu.FormaPlatnosci.ToLower().Contains("got") && DaneParagonu.FormaPlatnosci.ToLower().Contains("wka"))
        index = 0;
      ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("ty",2,string.Empty,0,index,false,DateTime.Now));
      //0 Gotowka
      ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("wa",2,string.Empty,0,SumaDoZaplaty,false,DateTime.Now));
      if (PierwszaFormaPlatnoscii.Length>25)
      {
        ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("na",1,"Opis poniżej",25,0,false,DateTime.Now));
        FlagaDrukujDostawkaKK=true;
      }
      else
        ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("na",1,PierwszaFormaPlatnoscii,25,0,false,DateTime.Now));
      ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("re",3,"",0,default,false,DateTime.Now));

      if (!KomendaProtokolPOSNET("trpayment",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki))
      {
        ZapiszDoLogu("Błąd wydruku wpłaty");
      }
    }
    #endregion
    #region Podsumowanie paragonu
    ObiektRozkazuPosnet=new RozkazPOSNET();
    p_sOdpowiedziDrukarki=[];
    // to is the due amount minus deposits taken plus deposits paid out; due 4320 with op 100 and
    // om 0 gives 4220.
    ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("to",2,"",0,SumaDoZaplaty-SumaKaucjiWplaconej+SumaKauzjiWyplaconej,false,DateTime.Now));
    ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("op",2,"",0,SumaKaucjiWplaconej,false,DateTime.Now));
    ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("om",2,"",0,SumaKauzjiWyplaconej,false,DateTime.Now));
    ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("fe",3,"",0,default,false,DateTime.Now));
    if (Reszta>0) //Mimo wszystko mamy jakąś resztę do wpłacenia, wprowadzamy punkt pośredni, że reszta nie może pójść w gotówkę
    {//Wpłata i reszta
      ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("fp",2,"",0,SumaWplaconych,false,DateTime.Now));
      ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("re",2,"",0,Reszta,false,DateTime.Now));
    }
    else ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("fp",2,"",0,SumaDoZaplaty,false,DateTime.Now));

    // With a card amount, a further fp equal to the to value is added to the same trend command.
    if (Płatnościkartą>0)
    {
      ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("fp",2,"",0,SumaDoZaplaty-SumaKaucjiWplaconej+SumaKauzjiWyplaconej,false,DateTime.Now));

    }

    // Because the command runs first and resets NumerBleduMechanizmuDrukujacego, a failed trend
    // fails the receipt only when that call recorded no mechanism code.
    if (!KomendaProtokolPOSNET("trend",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki)&NumerBleduMechanizmuDrukujacego==0)
    {
      int numbledu = BladWykonaniaRozkazu = OdczytajBladPosnet(p_sOdpowiedziDrukarki);
      WyslijKomunikatBledu("Błąd wydruku podsumowania paragonu "+numbledu.ToString().Trim());
      return false;
    }
    if (p_sOdpowiedziDrukarki.Length!=0)
    {
      int numbledu = BladWykonaniaRozkazu = OdczytajBladPosnet(p_sOdpowiedziDrukarki);
      if (numbledu!=0)
      {
        WyslijKomunikatBledu("Błąd wydruku podsumowania paragonu "+numbledu.ToString().Trim());
        return false;
      }
    }
    #endregion
    //Wydrukuj opakowania zwrotne, które nie podlegają sprzedaży
    ObiektRozkazuPosnet=new RozkazPOSNET();
    p_sOdpowiedziDrukarki=[];
    // Each returnable-packaging line is reported after the totals with its running position,
    // starting at 1, as the name.
    int NumerPozycji = 0;
    //Szukam tylko pozycji z cechą CzyOpakowanieZwrotne
    foreach (var linijka in DaneParagonu.Linijki.Where(X => X.CzyOpakowanieZwrotne))
    {
      NumerPozycji++;
      ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("na",1,NumerPozycji.ToString(),40,0,false,DateTime.Now));
      ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("pr",2,"",0,linijka.CenaBrutto*100,false));
      ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("il",2,"",0,Math.Abs(linijka.Ilosc),false));
      if (linijka.Ilosc<0)
      {
        ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("ne",3,"",0,default,true));
      }
      else
      {
        ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("ne",3,"",0,default,false));
      }

      if (!KomendaProtokolPOSNET("trpackprnend",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki))
      {
        ZapiszDoLogu("Błąd wydruku informacji o opakowaniach zwrotnych w stopce");
      }
    }

    ObiektRozkazuPosnet=new RozkazPOSNET();
    p_sOdpowiedziDrukarki=[];
    ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("id",2,"",0,0,false,DateTime.Now));
    ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("na",1,DaneParagonu.NumerRachunku,39,
                        default,false,DateTime.Now));
    if (!KomendaProtokolPOSNET("trftrln",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki))
    {
      ZapiszDoLogu("Błąd wydruku informacji o numerze paragonu ogólny");
    }
    int numbledu5 = BladWykonaniaRozkazu = OdczytajBladPosnet(p_sOdpowiedziDrukarki);
    if (numbledu5!=0)
    {
      ZapiszDoLogu("Błąd wydruku informacji o numerze paragonu numer "+numbledu5.ToString().Trim());
    }
    if (FlagaDrukujDostawkaKK)
    {
      ObiektRozkazuPosnet=new RozkazPOSNET();
      p_sOdpowiedziDrukarki=[];
      ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("id",2,"",0,11,false,DateTime.Now));
      ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("na",1,DaneParagonu.FormaPlatnosci,39,
                                        default,false,DateTime.Now));
      if (!KomendaProtokolPOSNET("trftrln",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki))
      {
        ZapiszDoLogu("Błąd wydruku informacji o formie płatności ogólny");
      }
    }
    if (DaneParagonu.NIP.Trim().Length>5)
    {
      if (global::Narzedzia.Parametry.CzyParagonyZOszukanymNipem||!CzyMozeDrukowacNIP)
      {
        ObiektRozkazuPosnet=new RozkazPOSNET();
        p_sOdpowiedziDrukarki=[];
        ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("id",2,"",0,25,false,DateTime.Now));
        ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("na",1,StringNieDluzszyNiz("NIP "+DaneParagonu.NIP,15),39,
                                        default,false,DateTime.Now));
        if (!KomendaProtokolPOSNET("trftrln",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki))
        {
          ZapiszDoLogu("Błąd wydruku informacji o formie płatności ogólny");
        }
      }
    }
    if ((DaneParagonu.DrugaFormaPlatnosci.Trim().Length>0&& DaneParagonu.DrugaFormaPlatnosci.Trim()
      != DaneParagonu.FormaPlatnosci.Trim()) && FlagaDrukujDostawkaKK)
    {
      ObiektRozkazuPosnet =new RozkazPOSNET();
      p_sOdpowiedziDrukarki = [];
      ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("id",2,"",0,33,false,DateTime.Now));
      ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("na",1,DaneParagonu.DrugaFormaPlatnosci,39,
                                        default,false,DateTime.Now));
      if (!KomendaProtokolPOSNET("trftrln",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki))
      {
        ZapiszDoLogu("Błąd wydruku informacji o formie płatności ogólny");
      }
    }
    #region Drukowanie kelnera i numeru rachunku
    // Reads the error from whichever trftrln reply was received last, which can be the bill-number
    // line when no optional footer was sent.
    numbledu5 = BladWykonaniaRozkazu = OdczytajBladPosnet(p_sOdpowiedziDrukarki);
    if (numbledu5!=0)
    {
      ZapiszDoLogu("Błąd wydruku informacji o numerze paragonu numer "+numbledu5.ToString().Trim());
    }

    ObiektRozkazuPosnet=new RozkazPOSNET();
    p_sOdpowiedziDrukarki=[];
    ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("id",2,"",0,9,false,DateTime.Now));
    ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("na",1,DaneParagonu.Operator,39,
                                        default,false,DateTime.Now));
    if (!KomendaProtokolPOSNET("trftrln",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki))
    {
      ZapiszDoLogu("Błąd wydruku informacji o numerze paragonu ogólny");
    }
    numbledu5 = BladWykonaniaRozkazu = OdczytajBladPosnet(p_sOdpowiedziDrukarki);
    if (numbledu5!=0)
    {
      ZapiszDoLogu("Błąd wydruku informacji o numerze paragonu numer "+numbledu5.ToString().Trim());
    }
    #endregion

    ObiektRozkazuPosnet=new RozkazPOSNET();
    p_sOdpowiedziDrukarki=[];

    // trftrend ends the receipt; a '?' code here is only logged and the method still returns true.
    if (!KomendaProtokolPOSNET("trftrend",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki))
    {
      ZapiszDoLogu("Błąd wydruku końca fiskalnego paragonu ogólny");
    }
    if (p_sOdpowiedziDrukarki.Length!=0)
    {
      int numbledu = BladWykonaniaRozkazu = OdczytajBladPosnet(p_sOdpowiedziDrukarki);
      if (numbledu!=0)
      {
        ZapiszDoLogu("Bład zakończenia paragonu "+numbledu.ToString().Trim()+" zigonorowany");
      }
    }
    return true;
  }
  /// <summary>
  /// Asks the printing mechanism for its state with the raw status frame and returns the digit at
  /// byte 8 of the reply as a number (ASCII minus 48, so '3' gives 3). 999 means the frame could
  /// not be sent, 997 a reply under 15 bytes, and 996 a reply whose first six bytes do not match
  /// the expected prefix.
  /// </summary>
  public int BladMechanizmuDrukujacego()
  {
    byte[] Bufor;
    int TimeOut = 5;
    if (CzyPolaczenieEthernet)
    {
      if (WyslijKomunikatTCP(RozkazStanuDrukarki))
      {
        Thread.Sleep(5);
        // On TCP a read of 8 or more bytes ends polling, otherwise up to five 10 ms rounds; on
        // serial the loop stops at 12 bytes. A reply under 15 bytes still yields 997 below.
        while (true)
        {
          Bufor=OdczytajOdpowiedzTCP(16);
          if ((Bufor.Length>=8))
            break;
          TimeOut-- ;
          Thread.Sleep(10);
          if ((Bufor.Length>=15))
            break;
          if (TimeOut<=0)
            break;
        }
      }
      else
        return 999;
    }
    else
    {
      if (!WyslijRS(RozkazStanuDrukarki))
        return 999; //Błąd komunikacji

      Thread.Sleep(10);
      Bufor=[];
      while (Bufor.Length<15&&TimeOut>0)
      {
        Bufor=OdbierzRS(16);
        if (Bufor.Length>=12)
          break;
        TimeOut-- ;
        Thread.Sleep(10);

      }
    }
    if (Bufor.Length<15)
      return 997; //Błąd komunikacji
    if (Bufor[0]==2&&Bufor[1]==115&&Bufor[2]==112&&Bufor[3]==114&&Bufor[4]==110&&Bufor[5]==9)
    {
      return Bufor[8]-48;
    }
    else
    {
      return 996; //Błąd komunikacji
    }
  }
  /// <summary>
  /// Quick readiness check called by OdczytajInformacje; !sdev and !sprn are each retried once
  /// after a failure. It fails when a field starting with ds has no '0', when any field contains
  /// peT, or when a field starting with pr has no '0'; "pr0" passes and "pr3" fails.
  /// </summary>
  public override bool OdczytajStatusSzybko()
  {
    ObiektRozkazuPosnet=new RozkazPOSNET();
    string[] p_sOdpowiedziDrukarki=[];
    if (!KomendaProtokolPOSNET("!sdev",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki,30))
    {
      p_sOdpowiedziDrukarki=[];
      if (!KomendaProtokolPOSNET("!sdev",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki,30))
        return false;
    }
    for (int i = 0; i<p_sOdpowiedziDrukarki.Length; i++)
    {
      if (p_sOdpowiedziDrukarki[i].StartsWith("ds")&&p_sOdpowiedziDrukarki[i].Contains("0")==false)
      {
        return false;
      }
      if (p_sOdpowiedziDrukarki[i].Contains("peT"))
      {
        return false;
      }
    }

    //Zapytaj o stan mechanizmu drukującego
    ObiektRozkazuPosnet=new RozkazPOSNET();
    p_sOdpowiedziDrukarki=[];
    if (!KomendaProtokolPOSNET("!sprn",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki,30))
    {
      p_sOdpowiedziDrukarki=[];
      if (!KomendaProtokolPOSNET("!sprn",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki,30))
      {
        ZapiszDoLogu("Błąd Odczytu statusu mechanizmu drukującego");
        return false;
      }
    }
    string linia = string.Empty;
    for (int i = 0; i<p_sOdpowiedziDrukarki.Length; i++)
    {
      linia= p_sOdpowiedziDrukarki[i].Trim();
      if (linia.StartsWith("pr")&&linia.Contains("0")==false)
      {//Powinno byc 0, mechanizm nienaruszony
        ZapiszDoLogu("Błąd mechanizmu drukującego ->"+linia);
        return false;
      }
    }
    return true;
  }
  /// <summary>
  /// Reads !sprn once and stores the pr value in BladWykonaniaRozkazu: "pr0" succeeds, "pr3" fails
  /// with 3. Without a pr field the code stays 99 and an unparsable value becomes 98; any positive
  /// code is reported and returns false.
  /// </summary>
  public virtual bool OdczytajStatusDrukarki()
  {
    ObiektRozkazuPosnet=new RozkazPOSNET();
    string[] p_sOdpowiedziDrukarki=[];
    //Zapytaj o stan mechanizmu drukującego
    if (!KomendaProtokolPOSNET("!sprn",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki,30))
    {
      return false;
    }
    BladWykonaniaRozkazu=99;
    //Decode from string to int
    for (int i = 0; i<p_sOdpowiedziDrukarki.Length; i++)
    {
      if (p_sOdpowiedziDrukarki[i].Trim().StartsWith("pr"))
      {
        bool success = int.TryParse(p_sOdpowiedziDrukarki[i][2..],out BladWykonaniaRozkazu);
        if (success)
        {
          break;
        }
        else
        {
          BladWykonaniaRozkazu=98;
        }
        break;
      }
    }
    if (BladWykonaniaRozkazu>0)
    {
      WyslijKomunikatBledu("Błąd mechanizmu drukującego "+BladWykonaniaRozkazu.ToString().Trim());
      return false;
    }
    return true;
  }
  /// <summary>
  /// Sends a list of lines as one formline of form 22 at line id NumerLinijki. Blank entries in the
  /// caller's list are overwritten with "0", the entries are joined with LF and trimmed, and s1 is
  /// omitted when the result is empty.
  /// </summary>
  protected bool LinijkaPotwierdzeniaKK(byte NumerLinijki,List<string> TrescLinijki)
  {
    string[] p_sOdpowiedziDrukarki=[];
    string lines = string.Empty;
    #region Zastępuje puste linie
    for (int i = 0; i<TrescLinijki.Count; i++)
    {
      if (TrescLinijki[i].Trim().Length==0)
      {
        TrescLinijki[i]="0";
      }
    }
    #endregion

    #region Konkatenacja wierszy
    if (TrescLinijki.Count>0)
    {
      lines=TrescLinijki[0];
    }

    if (TrescLinijki.Count>0)
    {
      for (int i = 1; i<TrescLinijki.Count; i++)
      {
        lines=lines+LF+TrescLinijki[i];
      }
    }
    #endregion
    ObiektRozkazuPosnet=new RozkazPOSNET();
    lines=lines.Trim();
    if (lines.Length>0)
    {
      ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("s1",1,lines,lines.Length,0,false,DateTime.Today));
    }

    ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("fn",2,"",0,22,false,DateTime.Today));
    ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("fl",2,"",0,NumerLinijki,false,DateTime.Today));
    if (!KomendaProtokolPOSNET("formline",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki))
    {
      WyslijKomunikatBledu("Błąd linijki potwierdzenia KK ogólny");
      return false;
    }
    int NumerBledu = BladWykonaniaRozkazu = OdczytajBladPosnet(p_sOdpowiedziDrukarki);
    if (NumerBledu!=0)
    {
      WyslijKomunikatBledu("Błąd linijki potwierdzenia KK numer "+NumerBledu.ToString().Trim());
      return false;
    }
    return true;
  }
  /// <summary>
  /// Prints a non-fiscal document: formstart with form NumerFormatkiWdydrukuNiefiskalnego and fh
  /// 85, one formline per entry with line id 711, then formend. Any failure cancels with prncancel,
  /// closes a port opened here and returns false. An empty list prints only the start and end of
  /// the form.
  /// </summary>
  public override bool WydrukujDokumentNiefiskalny(List<string> DaneDoWydrukowania)
  {
    bool PortTymczasowyOtwarty = false;
    if (!CzyPolaczenieEthernet)
    {
      if (PortRS==null) return false;
      if (!PortRS.IsOpen)
      {
        PortTymczasowyOtwarty=true;
        try
        {
          PortRS.Open();
        }
        catch (Exception p_Wyjatek)
        {

          KomunikatBledu+=p_Wyjatek.Message;
          WyslijKomunikatBledu(KomunikatBledu);
          return false;
        }
      }
    }
    #region Start drukowania dokumentu
    ObiektRozkazuPosnet=new RozkazPOSNET();
    string[] p_sOdpowiedziDrukarki;
    p_sOdpowiedziDrukarki=[];
    ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("fn",2,string.Empty,0,NumerFormatkiWdydrukuNiefiskalnego,false,DateTime.Today));
    ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("fh",2,string.Empty,0,85,false,DateTime.Today)); // Tytuł dokumentu
    if (!KomendaProtokolPOSNET("formstart",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki))
    {
      WyslijKomunikatBledu("Błąd startu dokumentu niefiskalnego ogólny");
      AnulujParagon();
      if (!CzyPolaczenieEthernet&&PortRS.IsOpen&PortTymczasowyOtwarty)
        try
        {
          Thread.Sleep(200);
          PortRS.Close();
        }
        catch (Exception p_Wyjatek)
        {
          WyslijKomunikatBledu(p_Wyjatek.Message);

          KomunikatBledu+=p_Wyjatek.Message;
          return false;
        }
      return false;
    }
    #endregion



    #region Drukowanie linijki dokumentu
    bool wydrukpoprawny = true;
    foreach (var linijka in DaneDoWydrukowania)
    {
      wydrukpoprawny=true;
      ObiektRozkazuPosnet=new RozkazPOSNET();
      string LinijkaPoprawiona = string.Empty;
      // Characters in ListaZnakowZabronionychDlaDF become spaces. A blank result becomes "." and a
      // leading space is replaced by ".", so no line is sent empty or starting with a space; "
      // Total" becomes ".Total".
      foreach (var znak in linijka)
      {
        if (!ListaZnakowZabronionychDlaDF.Contains(znak))
          LinijkaPoprawiona+=znak;
        else
          LinijkaPoprawiona+=" ";
      }
      if (string.IsNullOrEmpty(LinijkaPoprawiona?.Trim()))
      {
        LinijkaPoprawiona=".";
      }
      if (LinijkaPoprawiona[..1]==" ")
      {
        LinijkaPoprawiona="."+LinijkaPoprawiona[1..];
      }
      ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("s1",1,LinijkaPoprawiona,40,0,false,DateTime.Today));
      ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("fn",2,string.Empty,0,NumerFormatkiWdydrukuNiefiskalnego,false,DateTime.Today));
      ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("fl",2,string.Empty,0,711,false,DateTime.Today));
      if (!KomendaProtokolPOSNET("formline",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki))
      {
        WyslijKomunikatBledu("Błąd linijki dokumentu niefiskalnego ogólny");
        wydrukpoprawny=false;
      }

      // A line fails on either a transport failure or a '?' code; both paths end in the same
      // cancel and close below.
      int nrbledu = BladWykonaniaRozkazu = OdczytajBladPosnet(p_sOdpowiedziDrukarki);
      if (nrbledu!=0)
      {
        WyslijKomunikatBledu("Błąd linijki dokumentu niefiskalnego numer "+nrbledu.ToString().Trim());
        wydrukpoprawny=false;
      }
      if (!wydrukpoprawny)
      {

        AnulujParagon();
        if (!CzyPolaczenieEthernet&&PortRS.IsOpen&PortTymczasowyOtwarty)
          try
          {
            Thread.Sleep(200);
            PortRS.Close();
          }
          catch (Exception p_Wyjatek)
          {
            WyslijKomunikatBledu(p_Wyjatek.Message);
            KomunikatBledu+=p_Wyjatek.Message;
            return false;
          }
        return false;
      }
    }
    #endregion

    #region Zakończenie drukowania dokumentu
    ObiektRozkazuPosnet=new RozkazPOSNET();
    p_sOdpowiedziDrukarki=[];
    ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("fn",2,string.Empty,0,NumerFormatkiWdydrukuNiefiskalnego,false,DateTime.Today));
    if (!KomendaProtokolPOSNET("formend",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki))
    {
      AnulujParagon();
      WyslijKomunikatBledu("Błąd końca dokumentu niefiskalnego ogólny");
      if (!CzyPolaczenieEthernet&&PortRS.IsOpen&PortTymczasowyOtwarty)
        try
        {
          Thread.Sleep(200);
          PortRS.Close();
        }
        catch (Exception p_Wyjatek)
        {
          WyslijKomunikatBledu(p_Wyjatek.Message);

          KomunikatBledu+=p_Wyjatek.Message;
          return false;
        }
      return false;
    }
    int nrbledu6 = BladWykonaniaRozkazu = OdczytajBladPosnet(p_sOdpowiedziDrukarki);
    if (nrbledu6!=0)
    {
      AnulujParagon();
      WyslijKomunikatBledu("Błąd końca dokumentu niefiskalnego numer "+nrbledu6.ToString().Trim());
      if (!CzyPolaczenieEthernet&&PortRS.IsOpen&PortTymczasowyOtwarty)
        try
        {
          Thread.Sleep(200);
          PortRS.Close();
        }
        catch (Exception p_Wyjatek)
        {
          WyslijKomunikatBledu(p_Wyjatek.Message);

          KomunikatBledu+=p_Wyjatek.Message;
          return false;
        }
      return false;
    }
    #endregion
    //Zamknięcie niepotrzebnego juz portu
    if (!CzyPolaczenieEthernet&&PortRS.IsOpen&PortTymczasowyOtwarty)
      try
      {
        Thread.Sleep(200);
        PortRS.Close();
      }
      catch (Exception p_Wyjatek)
      {
        WyslijKomunikatBledu(p_Wyjatek.Message);
        KomunikatBledu+=p_Wyjatek.Message;
        return false;
      }
    return true;

  }

  /// <summary>
  /// Prints an order as a non-fiscal document with one entry per item, using the unnormalised
  /// names; the local flag is false, so the title, waiter, description and end lines are left out.
  /// </summary>
  public override bool WydrukujZamowienie()
  {
    bool WydrukujNaglowek = false;
    List<string> p_sZawartoscWydruku = [];
    if (WydrukujNaglowek)
    {
      p_sZawartoscWydruku.Add("Zamówienie - bon kuchenny");
      p_sZawartoscWydruku.Add("Kelner :"+DaneParagonu.Operator.Trim());
      p_sZawartoscWydruku.Add("Opis :"+DaneParagonu.Opis.Trim());
    }

    foreach (var linijkaParagonu in DaneParagonu.Linijki)
    {
      p_sZawartoscWydruku.Add(linijkaParagonu.NazwaTowaruBezNormalizacji);
    }
    if (WydrukujNaglowek)
      p_sZawartoscWydruku.Add("KONIEC ZAMÓWIENIA");
    return WydrukujDokumentNiefiskalny(p_sZawartoscWydruku);
  }

  /// <summary>
  /// Builds an end-of-shift report from DaneParagonu.Linijki used as report rows: NazwaTowaru holds
  /// the operator, PKWiU the row text ("Otwarte rachunki" when blank), CenaBrutto a value and Ilosc
  /// a count. A separator and operator line appear whenever the operator differs from the previous
  /// row, so rows must be grouped by operator to avoid repeated headings.
  /// </summary>
  protected override bool RaportKoncaZmiany()
  {

    List<string> p_sZawartoscWydruku = [];
    p_sZawartoscWydruku.Add("RAPORT KOŃCOWY");
    p_sZawartoscWydruku.Add("Data :"+DateTime.Now.ToString());
    string OperatorPoprzedni = string.Empty;
    foreach (var linijkaParagonu in DaneParagonu.Linijki)
    {
      if (linijkaParagonu.NazwaTowaru!=OperatorPoprzedni)
      {
        p_sZawartoscWydruku.Add("-------------------------");
        p_sZawartoscWydruku.Add("Operator :"+linijkaParagonu.NazwaTowaru);
        OperatorPoprzedni=linijkaParagonu.NazwaTowaru;
      }
      if (linijkaParagonu.PKWiU.Trim().Length==0)
        p_sZawartoscWydruku.Add("Otwarte rachunki");
      else
        p_sZawartoscWydruku.Add(linijkaParagonu.PKWiU.Trim());

      // The value line appears when value or count is positive; the count uses Math.Round's
      // default rounding to even, so 2.5 prints as 2.
      if (linijkaParagonu.CenaBrutto>0||linijkaParagonu.Ilosc>0)
        p_sZawartoscWydruku.Add("Wart."+Dec(linijkaParagonu.CenaBrutto).Trim()+" il.r."
                +((int)(Math.Round(linijkaParagonu.Ilosc,0))).ToString().Trim());
    }
    return WydrukujDokumentNiefiskalny(p_sZawartoscWydruku);
  }
  /// <summary>
  /// Creates PortRS if missing, stores the exempt VAT slot and applies the parameters through
  /// UstawPortRS. On success it switches the port to XOn/XOff, waits 250 ms and reads printer
  /// information, filling TypDrukarki, WersjaDrukarki, CzySzerokiPapier and NumerUnikatowy. If
  /// UstawPortRS fails, nothing is read.
  /// </summary>
  public override void UstawKomunikacje(string Parametry,byte pNumerZwolnionejStawkiVAT)
  {
    PortRS??= new();
    NumerZwolnionejStawkiVAT=pNumerZwolnionejStawkiVAT;
    if (UstawPortRS(Parametry))
    {
      if (PortRS!=null)
      {
        PortRS.Handshake=Handshake.XOnXOff;
        Thread.Sleep(250);
      }
      ZapiszDoLogu("Start odczytywania parametrów drukarki");
      _ = OdczytajInformacje();
      ZapiszDoLogu("Koniec odczytywania parametrów drukarki");
    }
  }
  #endregion

  /// <summary>
  /// Opens the cash drawer with opendrwr and fails on a transport failure or any '?' code.
  /// </summary>
  public override bool OtwarcieSzuflady()
  {
    ObiektRozkazuPosnet=new RozkazPOSNET();
    string[] p_sOdpowiedziDrukarki=[];
    p_sOdpowiedziDrukarki=[];
    if (!KomendaProtokolPOSNET("opendrwr",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki))
    {
      WyslijKomunikatBledu("Błąd otwarcia szuflady ogólny");
      return false;
    }
    int nrbledu = BladWykonaniaRozkazu = OdczytajBladPosnet(p_sOdpowiedziDrukarki);
    if (nrbledu!=0)
    {
      WyslijKomunikatBledu("Błąd otwarcia szuflady numer "+nrbledu.ToString().Trim());
      return false;
    }
    return true;
  }

  /// <summary>
  /// Runs the daily report for today's date with a 10000 ms wait, which gives 127 polling rounds.
  /// Code 382, described by PodajOpisBledu as an attempt at a zero report, is accepted as success;
  /// any other non-zero code fails.
  /// </summary>
  public override bool RaportDobowy()
  {
    ObiektRozkazuPosnet=new RozkazPOSNET();
    string[] p_sOdpowiedziDrukarki=[];
    p_sOdpowiedziDrukarki=[];
    ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("da",4,"",0,default,false,DateTime.Today));
    if (!KomendaProtokolPOSNET("dailyrep",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki,10000))
    {
      WyslijKomunikatBledu("Błąd wydruku raportu dobowego ogólny");
      return false;
    }
    int nrbledu = BladWykonaniaRozkazu = OdczytajBladPosnet(p_sOdpowiedziDrukarki);
    if (nrbledu!=0)
    {
      int SprawdzenieRaportowZeraJestWlaczone = 382;
      if (SprawdzenieRaportowZeraJestWlaczone<=0) SprawdzenieRaportowZeraJestWlaczone=382;
      if (nrbledu != SprawdzenieRaportowZeraJestWlaczone)
      {
        WyslijKomunikatBledu("Błąd wydruku raportu dobowego numer "+nrbledu.ToString().Trim());
        return false;
      }
    }
    return true;
  }

  /// <summary>
  /// Looks the item up in the printer's database with dbchkplu. When the reply has more than four
  /// fields and the third character of field 2 is not N, the stored rate is read from field 1, with
  /// a comma turned into the first character of KROPKA and values of 100 or more treated as 0. A
  /// higher requested rate is prefixed to the name, which is cut to 38 characters.
  /// </summary>
  protected override string SprawdzBazeTowarowa(string Nazwa,byte Stawka)
  {//Sprawdza bazę czy produkt jest zdefiniowany
    ObiektRozkazuPosnet=new RozkazPOSNET();
    ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("vt",2,"",0,Stawka,false,DateTime.Today));
    ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("na",1,Nazwa,40,0,false,DateTime.Today));
    string[] p_sOdpowiedziDrukarki=[];
    if (!KomendaProtokolPOSNET("dbchkplu",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki,25))
    {
      // A failed lookup returns an empty string rather than the name, so callers can tell the two
      // cases apart.
      return string.Empty;
    }
    if (p_sOdpowiedziDrukarki.Length>4&& p_sOdpowiedziDrukarki[2].Substring(2,1)!="N") //Znaleziono towar
    {
      decimal StawkaWBazie = global::Narzedzia.WalkaZNullami.Decimal2Decimal(p_sOdpowiedziDrukarki[1][2..].Replace(',',KROPKA[0]));

      if (StawkaWBazie >= 100) StawkaWBazie=0;

      if (WartoscStawki(Stawka) > StawkaWBazie)
      {
        Nazwa = Decimal2StringKrotko(WartoscStawki(Stawka))+Nazwa;
        if (Nazwa.Length > 38) Nazwa=Nazwa[..38];
      }
    }
    return Nazwa;
  }

  /// <summary>
  /// Sets the printer clock with rtcset, date and time included; the result comes from
  /// KomendaProtokolPOSNET alone, and the reply is not passed to OdczytajBladPosnet.
  /// </summary>
  protected override bool UstawCzas(DateTime Czas)
  {
    ObiektRozkazuPosnet=new RozkazPOSNET();
    ObiektRozkazuPosnet.Parametry.Add(new ParametrPOSNET("da",4,"",0,default,false,Czas,true));
    string[] p_sOdpowiedziDrukarki=[];
    return KomendaProtokolPOSNET("rtcset",ObiektRozkazuPosnet,ref p_sOdpowiedziDrukarki);
  }

  /// <summary>
  /// Maps a printer error code to its Polish description; codes not listed, including 0, give an
  /// empty string, and 50 to 56 share one text.
  /// </summary>
  protected override string PodajOpisBledu(int p_iKodBledu)
  {
    string p_sOpisBledu = string.Empty;
    switch (p_iKodBledu)
    {
      case 10:
        p_sOpisBledu="błąd nietypowy - rezygnacja, przerwanie funkcji";
        break;
      case 50:
        p_sOpisBledu="Błąd wykonywania operacji przez kasę.";
        break;
      case 51:
        p_sOpisBledu="Błąd wykonywania operacji przez kasę.";
        break;
      case 52:
        p_sOpisBledu="Błąd wykonywania operacji przez kasę.";
        break;
      case 53:
        p_sOpisBledu="Błąd wykonywania operacji przez kasę.";
        break;
      case 54:
        p_sOpisBledu="Błąd wykonywania operacji przez kasę.";
        break;
      case 55:
        p_sOpisBledu="Błąd wykonywania operacji przez kasę.";
        break;
      case 56:
        p_sOpisBledu="Błąd wykonywania operacji przez kasę.";
        break;
      case 323:
        p_sOpisBledu="Funkcja zablokowana w konfiguracji";
        break;
      case 360:
        p_sOpisBledu="znaleziono zworę serwisową";
        break;
      case 361:
        p_sOpisBledu="nie znaleziono zwory";
        break;
      case 362:
        p_sOpisBledu="błąd weryfikacji danych klucza";
        break;
      case 363:
        p_sOpisBledu="upłynął czas na odpowiedź od klucza";
        break;
      case 382:
        p_sOpisBledu="próba wykonania raportu zerowego";
        break;
      case 383:
        p_sOpisBledu="Brak raportu dobowego.";
        break;
      case 384:
        p_sOpisBledu="Brak rekordu w pamięci.";
        break;
      case 400:
        p_sOpisBledu="błędna wartość";
        break;
      case 404:
        p_sOpisBledu="Wprowadzono nieprawidłowy błąd kontrolny";
        break;
      case 460:
        p_sOpisBledu="błąd zegara w trybie fiskalnym";
        break;
      case 461:
        p_sOpisBledu="błąd zegara w trybie niefiskalnym";
        break;
      case 480:
        p_sOpisBledu="drukarka już autoryzowana, bezterminowo";
        break;
      case 481:
        p_sOpisBledu="nie rozpoczęto jeszcze autoryzacji";
        break;
      case 482:
        p_sOpisBledu="kod już wprowadzony";
        break;
      case 483:
        p_sOpisBledu="próba wprowadzenia błędnych wartości";
        break;
      case 484:
        p_sOpisBledu="minął czas pracy kasy, sprzedaż zablokowana";
        break;
      case 485:
        p_sOpisBledu="błędny kod autoryzacji";
        break;
      case 486:
        p_sOpisBledu="Blokada autoryzacji. Wprowadź kod z klawiatury.";
        break;
      case 487:
        p_sOpisBledu="Użyto już maksymalnej liczby kodów";
        break;
      case 500:
        p_sOpisBledu="przepełnienie statystyki minimalnej";
        break;
      case 501:
        p_sOpisBledu="przepełnienie statystyki maksymalnej";
        break;
      case 502:
        p_sOpisBledu="Przepełnienie stanu kasy";
        break;
      case 503:
        p_sOpisBledu="Wartość stanu kasy po wypłacie staje się ujemna (przyjmuje się stan zerowy kasy)";
        break;
      case 700:
        p_sOpisBledu="błędny adres IP";
        break;
      case 701:
        p_sOpisBledu="błąd numeru tonu";
        break;
      case 702:
        p_sOpisBledu="błąd długości impulsu szuflady";
        break;
      case 703:
        p_sOpisBledu="błąd stawki VAT";
        break;
      case 704:
        p_sOpisBledu="błąd czasu wylogowania";
        break;
      case 705:
        p_sOpisBledu="błąd czasu uśpienia";
        break;
      case 706:
        p_sOpisBledu="błąd czasu wyłączenia";
        break;
      case 713:
        p_sOpisBledu="Błędne parametry konfiguracji";
        break;
      case 714:
        p_sOpisBledu="błędna wartość kontrastu wyświetlacza";
        break;
      case 715:
        p_sOpisBledu="błędna wartość podświetlenia wyświetlacza";
        break;
      case 716:
        p_sOpisBledu="błędna wartość czasu zaniku podświetlenia";
        break;
      case 717:
        p_sOpisBledu="za długa linia nagłówka albo stopki";
        break;
      case 718:
        p_sOpisBledu="błędna konfiguracja komunikacji";
        break;
      case 719:
        p_sOpisBledu="błędna konfiguracja protokołu kom.";
        break;
      case 720:
        p_sOpisBledu="błędny identyfikator portu";
        break;
      case 721:
        p_sOpisBledu="błędny numer tekstu reklamowego";
        break;
      case 722:
        p_sOpisBledu="podany czas wychodzi poza wymagany zakres";
        break;
      case 723:
        p_sOpisBledu="podana data/czas niepoprawne";
        break;
      case 724:
        p_sOpisBledu="inna godzina w różnicach czasowych 0<=>23";
        break;
      case 726:
        p_sOpisBledu="błędna zawartość tekstu w linii wyświetlacza";
        break;
      case 727:
        p_sOpisBledu="błędna wartość dla przewijania na wyświetlaczu";
        break;
      case 728:
        p_sOpisBledu="błędna konfiguracja portu";
        break;
      case 729:
        p_sOpisBledu="błędna konfiguracja monitora transakcji";
        break;
      case 738:
        p_sOpisBledu="Nieprawidłowa konfiguracja Ethernetu";
        break;
      case 739:
        p_sOpisBledu="Nieprawidłowy typ wyświetlacza";
        break;
      case 740:
        p_sOpisBledu="Dla tego typu wyświetlacza nie można ustawić czasu zaniku podświetlenia";
        break;
      case 820:
        p_sOpisBledu="negatywny wynik testu";
        break;
      case 821:
        p_sOpisBledu="Brak testowanej opcji w konfiguracji";
        break;
      case 857:
        p_sOpisBledu="brak pamięci na inicjalizację bazy drukarkowej";
        break;
      case 1000:
        p_sOpisBledu="błąd fatalny modułu fiskalnego.";
        break;
      case 1001:
        p_sOpisBledu="wypięta pamięć fiskalna";
        break;
      case 1002:
        p_sOpisBledu="błąd zapisu";
        break;
      case 1003:
        p_sOpisBledu="błąd nie ujęty w specyfikacji bios";
        break;
      case 1004:
        p_sOpisBledu="błędne sumy kontrolne";
        break;
      case 1005:
        p_sOpisBledu="błąd w pierwszym bloku kontrolnym";
        break;
      case 1006:
        p_sOpisBledu="błąd w drugim bloku kontrolnym";
        break;
      case 1007:
        p_sOpisBledu="błędny id rekordu";
        break;
      case 1008:
        p_sOpisBledu="błąd inicjalizacji adresu startowego";
        break;
      case 1009:
        p_sOpisBledu="adres startowy zainicjalizowany";
        break;
      case 1010:
        p_sOpisBledu="numer unikatowy już zapisany";
        break;
      case 1011:
        p_sOpisBledu="brak numeru w trybie fiskalnym";
        break;
      case 1012:
        p_sOpisBledu="błąd zapisu numeru unikatowego";
        break;
      case 1013:
        p_sOpisBledu="przepełnienie numerów unikatowych";
        break;
      case 1014:
        p_sOpisBledu="błędny język w numerze unikatowym";
        break;
      case 1015:
        p_sOpisBledu="więcej niż jeden NIP";
        break;
      case 1016:
        p_sOpisBledu="drukarka w trybie do odczytu bez rekordu fiskalizacji";
        break;
      case 1017:
        p_sOpisBledu="przekroczono liczbę zerowań RAM";
        break;
      case 1018:
        p_sOpisBledu="przekroczono liczbę raportów dobowych";
        break;
      case 1019:
        p_sOpisBledu="błąd weryfikacji numeru unikatowego";
        break;
      case 1020:
        p_sOpisBledu="błąd weryfikacji statystyk z RD.";
        break;
      case 1021:
        p_sOpisBledu="błąd odczytu danych z NVR do weryfikacji FM";
        break;
      case 1022:
        p_sOpisBledu="błąd zapisu danych z NVR do weryfikacji FM";
        break;
      case 1023:
        p_sOpisBledu="pamięć fiskalna jest mała 1Mb zamiast 2Mb";
        break;
      case 1024:
        p_sOpisBledu="nie zainicjalizowany obszar danych w pamięci fiskalnej";
        break;
      case 1025:
        p_sOpisBledu="błędny format numeru unikatowego";
        break;
      case 1026:
        p_sOpisBledu="za dużo błędnych bloków w FM";
        break;
      case 1027:
        p_sOpisBledu="błąd oznaczenia błędnego bloku";
        break;
      case 1028:
        p_sOpisBledu="rekord w pamięci fiskalnej nie istnieje - obszar pusty";
        break;
      case 1029:
        p_sOpisBledu="rekord w pamięci fiskalnej z datą późniejszą od poprzedniego";
        break;
      case 1030:
        p_sOpisBledu="błąd odczytu skrótu raportu dobowego.";
        break;
      case 1031:
        p_sOpisBledu="błąd zapisu skrótu raportu dobowego.";
        break;
      case 1032:
        p_sOpisBledu="błąd odczytu informacji o weryfikacji skrótu raportu dobowego.";
        break;
      case 1033:
        p_sOpisBledu="błąd zapisu informacji o weryfikacji skrótu raportu dobowego.";
        break;
      case 1034:
        p_sOpisBledu="błąd odczytu etykiety nośnika.";
        break;
      case 1035:
        p_sOpisBledu="błąd zapisu etykiety nośnika.";
        break;
      case 1036:
        p_sOpisBledu="niezgodność danych kopii elektronicznej.";
        break;
      case 1037:
        p_sOpisBledu="błędne dane w obszarze bitów faktur, brak ciągłości, zaplątany gdzieś bit lub podobne";
        break;
      case 1038:
        p_sOpisBledu="błąd w obszarze faktur. Obszar nie jest pusty.";
        break;
      case 1039:
        p_sOpisBledu="brak miejsca na nowe faktury";
        break;
      case 1040:
        p_sOpisBledu="Suma faktur z raportów dobowych jest większa od licznika faktur.";
        break;
      case 1950:
        p_sOpisBledu="przekroczony zakres totalizerów paragonu.";
        break;
      case 1951:
        p_sOpisBledu="wpłata formą płatności przekracza max. wpłatę.";
        break;
      case 1952:
        p_sOpisBledu="suma form płatności przekracza max. wpłatę.";
        break;
      case 1953:
        p_sOpisBledu="formy płatności pokrywają już do zapłaty.";
        break;
      case 1954:
        p_sOpisBledu="wpłata reszty przekracza max. wpłatę.";
        break;
      case 1955:
        p_sOpisBledu="suma form płatności przekracza max. wpłatę.";
        break;
      case 1956:
        p_sOpisBledu="przekroczony zakres total.";
        break;
      case 1957:
        p_sOpisBledu="przekroczony maksymalny zakres paragonu.";
        break;
      case 1958:
        p_sOpisBledu="przekroczony zakres wartości opakowań.";
        break;
      case 1959:
        p_sOpisBledu="przekroczony zakres wartości opakowań przy stornowaniu.";
        break;
      case 1961:
        p_sOpisBledu="wpłata reszty zbyt duża";
        break;
      case 1962:
        p_sOpisBledu="wpłata formą płatności wartości 0";
        break;
      case 1980:
        p_sOpisBledu="przekroczony zakres kwoty bazowej rabatu/narzutu";
        break;
      case 1981:
        p_sOpisBledu="przekroczony zakres kwoty po rabacie / narzucie";
        break;
      case 1982:
        p_sOpisBledu="błąd obliczania rabatu/narzutu";
        break;
      case 1983:
        p_sOpisBledu="wartość bazowa ujemna lub równa 0";
        break;
      case 1984:
        p_sOpisBledu="wartość rabatu/narzutu zerowa";
        break;
      case 1985:
        p_sOpisBledu="wartość po rabacie ujemna lub równa 0";
        break;
      case 1990:
        p_sOpisBledu="Niedozwolone stornowanie towaru. Błędny stan transakcji.";
        break;
      case 1991:
        p_sOpisBledu="Niedozwolony rabat/narzut. Błędny stan transakcji.";
        break;
      case 2000:
        p_sOpisBledu="błąd pola VAT.";
        break;
      case 2002:
        p_sOpisBledu="brak nagłówka";
        break;
      case 2003:
        p_sOpisBledu="zaprogramowany nagłówek";
        break;
      case 2004:
        p_sOpisBledu="brak aktywnych stawek VAT.";
        break;
      case 2005:
        p_sOpisBledu="brak trybu transakcji.";
        break;
      case 2006:
        p_sOpisBledu="błąd pola cena ( cena <= 0 )";
        break;
      case 2007:
        p_sOpisBledu="błąd pola ilość ( ilość <= 0 )";
        break;
      case 2008:
        p_sOpisBledu="błąd kwoty total";
        break;
      case 2009:
        p_sOpisBledu="błąd kwoty total, równa zero";
        break;
      case 2010:
        p_sOpisBledu="przekroczony zakres totalizerów dobowych.";
        break;
      case 2021:
        p_sOpisBledu="próba ponownego ustawienia zegara.";
        break;
      case 2022:
        p_sOpisBledu="zbyt duża różnica dat";
        break;
      case 2023:
        p_sOpisBledu="różnica większa niż godzina w trybie użytkownika w trybie fiskalnym.";
        break;
      case 2024:
        p_sOpisBledu="zły format daty (np. 13 miesiąc )";
        break;
      case 2025:
        p_sOpisBledu="data wcześniejsza od ostatniego zapisu do modułu";
        break;
      case 2026:
        p_sOpisBledu="błąd zegara.";
        break;
      case 2027:
        p_sOpisBledu="przekroczono maksymalną liczbę zmian stawek VAT";
        break;
      case 2028:
        p_sOpisBledu="próba zdefiniowana identycznych stawek VAT";
        break;
      case 2029:
        p_sOpisBledu="błędne wartości stawek VAT";
        break;
      case 2030:
        p_sOpisBledu="próba zdefiniowania stawek VAT wszystkich nieaktywnych";
        break;
      case 2031:
        p_sOpisBledu="błąd pola NIP.";
        break;
      case 2032:
        p_sOpisBledu="błąd numeru unikatowego pamięci fiskalnej.";
        break;
      case 2033:
        p_sOpisBledu="urządzenie w trybie fiskalnym.";
        break;
      case 2034:
        p_sOpisBledu="urządzenie w trybie niefiskalnym.";
        break;
      case 2035:
        p_sOpisBledu="niezerowe totalizery.";
        break;
      case 2036:
        p_sOpisBledu="urządzenie w stanie tylko do odczytu.";
        break;
      case 2037:
        p_sOpisBledu="urządzenie nie jest w stanie tylko do odczytu.";
        break;
      case 2038:
        p_sOpisBledu="urządzenie w trybie transakcji.";
        break;
      case 2039:
        p_sOpisBledu="zerowe totalizery.";
        break;
      case 2040:
        p_sOpisBledu="Błąd obliczeń walut, przepełnienie przy mnożeniu lub dzieleniu.";
        break;
      case 2041:
        p_sOpisBledu="próba zakończenia pozytywnego paragonu z wartością 0";
        break;
      case 2042:
        p_sOpisBledu="błędy format daty początkowej";
        break;
      case 2043:
        p_sOpisBledu="błędy format daty końcowej";
        break;
      case 2044:
        p_sOpisBledu="próba wykonania raportu miesięcznego w danym miesiącu";
        break;
      case 2045:
        p_sOpisBledu="data początkowa późniejsza od bieżącej daty";
        break;
      case 2046:
        p_sOpisBledu="data końcowa wcześniejsza od daty fiskalizacji";
        break;
      case 2047:
        p_sOpisBledu="numer początkowy lub końcowy równy zero";
        break;
      case 2048:
        p_sOpisBledu="numer początkowy większy od numeru końcowego";
        break;
      case 2049:
        p_sOpisBledu="numer raportu zbyt duży";
        break;
      case 2050:
        p_sOpisBledu="data początkowa późniejsza od daty końcowej";
        break;
      case 2051:
        p_sOpisBledu="brak pamięci w buforze tekstów.";
        break;
      case 2052:
        p_sOpisBledu="brak pamięci w buforze transakcji";
        break;
      case 2054:
        p_sOpisBledu="Formy płatności nie pokrywają kwoty do zapłaty lub reszty.";
        break;
      case 2055:
        p_sOpisBledu="błędna linia";
        break;
      case 2057:
        p_sOpisBledu="przekroczony rozmiar lub przekroczona liczba znaków formatujących";
        break;
      case 2058:
        p_sOpisBledu="błędna liczba linii.";
        break;
      case 2060:
        p_sOpisBledu="błędny stan transakcji";
        break;
      case 2062:
        p_sOpisBledu="jest wydrukowana część jakiegoś dokumentu";
        break;
      case 2063:
        p_sOpisBledu="błąd parametru";
        break;
      case 2064:
        p_sOpisBledu="brak rozpoczęcia wydruku lub transakcji.";
        break;
      case 2067:
        p_sOpisBledu="błąd ustawień konfiguracyjnych wydruków / drukarki";
        break;
      case 2070:
        p_sOpisBledu="Data przeglądu wcześniejsza od systemowej";
        break;
      case 2101:
        p_sOpisBledu="Zapełnienie bazy";
        break;
      case 2102:
        p_sOpisBledu="Stawka nieaktywna";
        break;
      case 2103:
        p_sOpisBledu="Nieprawidłowa stawka VAT";
        break;
      case 2104:
        p_sOpisBledu="Błąd nazwy";
        break;
      case 2105:
        p_sOpisBledu="Błąd przypisania stawki";
        break;
      case 2106:
        p_sOpisBledu="Zablokowany";
        break;
      case 2107:
        p_sOpisBledu="Nie znaleziono w bazie drukarkowej";
        break;
      case 2108:
        p_sOpisBledu="baza nie jest zapełniona";
        break;
      case 2501:
        p_sOpisBledu="Błędny identyfikator raportu";
        break;
      case 2502:
        p_sOpisBledu="Błędny identyfikator linii raportu";
        break;
      case 2503:
        p_sOpisBledu="Błędny identyfikator nagłówka raportu";
        break;
      case 2504:
        p_sOpisBledu="Zbyt mało parametrów raportu";
        break;
      case 2505:
        p_sOpisBledu="Raport nie rozpoczęty";
        break;
      case 2506:
        p_sOpisBledu="Raport rozpoczęty";
        break;
      case 2507:
        p_sOpisBledu="Błędny identyfikator komendy";
        break;
      case 2521:
        p_sOpisBledu="Raport już rozpoczęty";
        break;
      case 2522:
        p_sOpisBledu="Raport nie rozpoczęty";
        break;
      case 2523:
        p_sOpisBledu="Błędna stawka VAT";
        break;
      case 2532:
        p_sOpisBledu="Błędna liczba kopii faktur";
        break;
      case 2533:
        p_sOpisBledu="Pusty numer faktury";
        break;
      case 2600:
        p_sOpisBledu="Błędny typ rabatu/narzutu";
        break;
      case 2601:
        p_sOpisBledu="wartość rabatu/narzutu spoza zakresu";
        break;
      case 2701:
        p_sOpisBledu="Błąd identyfikatora stawki podatkowej.";
        break;
      case 2702:
        p_sOpisBledu="Błędny identyfikator dodatkowej stopki.";
        break;
      case 2703:
        p_sOpisBledu="Przekroczona liczba dodatkowych stopek.";
        break;
      case 2704:
        p_sOpisBledu="Zbyt słaby akumulator.";
        break;
      case 2705:
        p_sOpisBledu="Błędny identyfikator typu formy płatności.";
        break;
      case 2710:
        p_sOpisBledu="Usługa o podanym identyfikatorze nie jest uruchomiona.";
        break;
      case 2801:
        p_sOpisBledu="Błąd weryfikacji wartości rabatu/narzutu";
        break;
      case 2802:
        p_sOpisBledu="Błąd weryfikacji wartości linii sprzedaży";
        break;
      case 2803:
        p_sOpisBledu="Błąd weryfikacji wartości opakowania";
        break;
      case 2804:
        p_sOpisBledu="Błąd weryfikacji wartości formy płatności";
        break;
      case 2805:
        p_sOpisBledu="Błąd weryfikacji wartości fiskalnej";
        break;
      case 2806:
        p_sOpisBledu="Błąd weryfikacji wartości opakowań dodatnich";
        break;
      case 2807:
        p_sOpisBledu="Błąd weryfikacji wartości opakowań ujemnych";
        break;
      case 2808:
        p_sOpisBledu="Błąd weryfikacji wartości wpłaconych form płatności";
        break;
      case 2809:
        p_sOpisBledu="Błąd weryfikacji wartości reszt";
        break;
      case 2851:
        p_sOpisBledu="Błąd stornowania, błędna ilość";
        break;
      case 2852:
        p_sOpisBledu="Błąd stornowania, błędna wartość";
        break;
      case 2900:
        p_sOpisBledu="Stan kopii elektronicznej nie pozwala na wydrukowanie tego dokumentu.";
        break;
      case 2903:
        p_sOpisBledu="Pamięć podręczna kopii elektronicznej zawiera zbyt dużą ilość danych.";
        break;
      case 2911:
        p_sOpisBledu="Brak pliku na nośniku.";
        break;
      case 2913:
        p_sOpisBledu="Nieprawidłowy wynik testu.";
        break;
      case 3051:
        p_sOpisBledu="Nie można zmienić 2 raz waluty ewidencyjnej po RD.";
        break;
      case 3052:
        p_sOpisBledu="Próba ustawienia już ustawionej waluty.";
        break;
      case 3053:
        p_sOpisBledu="Błędna nazwa waluty.";
        break;
      case 3054:
        p_sOpisBledu="Automatyczna zmiana waluty.";
        break;
      case 3055:
        p_sOpisBledu="Błędna wartość przelicznika kursu.";
        break;
    }
    return p_sOpisBledu;
  }



}

/*
 * Holds the program's settings as private static fields behind public static properties, so all
 * code in the process reads and writes one shared copy of each value. Field initializers supply
 * the defaults. Most setters store whatever they are given with no checks, but a few clamp, trim
 * or remap input. Several getters fall back to another field when theirs is zero or empty, and a
 * set of read-only properties derive yes/no answers from other settings. Nothing here loads or
 * saves values, so callers must assign the properties before readers depend on them; until then
 * readers see the initializer defaults.
 */
using System;
using System.Collections.Generic;

namespace Narzedzia
{
    /// <summary>
    /// Every member is static, so the class has no instances and its field initializers run once,
    /// before first use; that is where all the defaults below come from. Unless a property below
    /// says otherwise, its setter accepts any value of its type, so range and consistency checks
    /// belong to the caller.
    /// </summary>
    public static class Parametry
    {
        /// <summary>
        /// Backs CzyKontrolaDFFull, the last property in the class, and starts false.
        /// </summary>
        private static bool m_CzyKontrolaDFFull = false;
        /// <summary>
        /// First of five fields behind the PAR_...Dowozu properties at the end of the class. The
        /// string fields among them start as String.Empty rather than null, so Length or Trim on
        /// their values does not throw before any setter runs.
        /// </summary>
        private static Int32 m_PAR_IDKlientaDowozu = 0;
        /// <summary>
        /// A byte, so any value assigned through PAR_RodzajSystemuDowozu must lie between 0 and
        /// 255.
        /// </summary>
        private static byte m_PAR_RodzajSystemuDowozu = 0;
        private static string m_PAR_ParametrySystemuDowozu = String.Empty;
        private static string m_PAR_KluczSerweraDowozu = String.Empty;
        private static string m_PAR_AdresSerweraDowozu = String.Empty;
        /// <summary>
        /// Byte-sized identifier behind PAR_FPLIDLoyaltyPlant, limited to 0..255 by its type.
        /// </summary>
        private static byte m_PAR_FPLIDLoyaltyPlant = 0;
        /// <summary>
        /// One of the few flags here that starts true, so features keyed on it are on until a
        /// caller turns them off.
        /// </summary>
        private static bool m_CzyEnterNaKawiszachTowarow = true;
        private static bool m_NotOpakowaniaMinus = false;
        private static bool m_CzyUproszczonyOpisStolikaNaGrafiku = false;
        private static bool m_CzyZablokowacArtykulyZablokowaneWWZ = false;
        /// <summary>
        /// Created once by the type initializer. The property at the end of the class exposes this
        /// same instance without a setter, so callers can add or remove entries but cannot replace
        /// the list.
        /// </summary>
        private static List<Int32> m_ListaZablokowanychPolKontrahentow = new List<int>();
        private static bool m_CzyMamInneObiekty = false;
        private static bool m_CzyWpisywacIloscTowarowWazonychZKLawiatury = false;
        private static bool m_CzyWpisywacIlosc1GdyMamyZaokraglenie = false;
        private static bool m_CzyUkrywanieBlokujeBarcody = false;
        /// <summary>
        /// Holds a yes/no answer as text rather than as a bool. Only the CzyMamyMomentCzytaniaKarty
        /// setter writes it, storing "1" or String.Empty, and the getter treats any non-empty
        /// content as true.
        /// </summary>
        private static string m_CzyMamyMomentCzytaniaKarty = String.Empty;
        /// <summary>
        /// Starts at 3. IloscBlednychLogowan stores any Int32, so zero or negative counts are kept
        /// as given.
        /// </summary>
        private static int m_IloscBlednychLogowan = 3;
        private static bool m_czyMamyOpisyStorn = false;
        private static Int64 sesjaZALTARENCentrum = 0;
        /// <summary>
        /// Backs RodzajSystemuParkingowego and, like most selector fields here, starts at 0.
        /// </summary>
        private static Int32 m_RodzajSystemuParkingowego = 0;
        private static string m_ParametrySystemuParkingowego = String.Empty;

        /// <summary>
        /// Starts at a large negative number instead of zero. PULIDBezLogowania returns it
        /// unchanged, so code that checks this value against 0 will not see the default as zero.
        /// </summary>
        private static Int32 m_PULIDBezLogowania = -99999;
        private static string m_PAR_PolaczenieBoneter = String.Empty;
        /// <summary>
        /// Starts at 999 and is returned unchanged by MaksymalnaIloscGosciDoRachunku.
        /// </summary>
        private static Int32 m_MaksymalnaIloscGosciDoRachunku = 999;
        /// <summary>
        /// Int32 selector behind PAR_TypKoduQR, starting at 0.
        /// </summary>
        private static Int32 m_PAR_TypKoduQR = 0;
        private static byte m_CzyPelnyLogSQL = 255;
        /// <summary>
        /// Starts at -1 rather than 0, and the property keeps negatives, so comparisons against it
        /// must allow for the negative default.
        /// </summary>
        private static Int32 m_PAR_SygnalizacjaBrakuObslugiStolikaMinut = -1;

        /// <summary>
        /// These four strings start empty and are returned exactly as stored by their properties
        /// below; nothing here checks that they are filled in together.
        /// </summary>
        private static String m_PAR_LoyaltyPlantServer = String.Empty;
        private static String m_PAR_LoyaltyPlantWersja = String.Empty;
        private static String m_PAR_LoyaltyPlantAPIKEY = String.Empty;
        private static String m_PAR_LoyaltyPlantEstablishmentID = String.Empty;
        private static bool m_CzyRysujemyKrzeslaNaDiagramieSali = false;
        /// <summary>
        /// Flag behind CzySchowalemEkranLogowania; it starts false and changes only when a caller
        /// assigns it.
        /// </summary>
        private static bool m_bCzySchowalemEkranLogowania = false;
        /// <summary>
        /// Flag behind CzyLogowanieAkcja; nothing in this class resets it after it is set.
        /// </summary>
        private static bool m_bCzyLogowanieAkcja = false;

        /// <summary>
        /// Public field rather than a property, so callers assign it directly and no accessor can
        /// later add a check without changing every call site.
        /// </summary>
        public static bool CzyMozliwaEdycjaKwotyNaFakturze = false;
        /// <summary>
        /// Also a public field, starting false.
        /// </summary>
        public static bool CzyBlokadaParagonowOnline = false;
        
        /// <summary>
        /// Text parameters for the ticket system selected by m_PAR_ZewnetrznySystemBiletow; this
        /// class neither parses nor checks them.
        /// </summary>
        private static string m_PAR_ZewnetrznySystemBiletowParametry = string.Empty;
        private static Int32 m_PAR_ZewnetrznySystemBiletow = 0;
        private static bool m_CzyObslugujemyPowiazaniaGosciWHotelu = false;
        private static bool m_CzyMamyTrasyDostaw = false;
        private static bool m_CzyMamyAutoryzacjeTORVADOR = false;
        private static bool m_CzyDrukujemyNumerekDoRachunku = false;
        /// <summary>
        /// Key string behind PAR_KluczYandex, starting empty.
        /// </summary>
        private static string m_PAR_KluczYandex = string.Empty;
        private static Int32 m_PAR_RodzajPrzywolywaczaKelnerow = 0;
        private static Int32 m_PAR_RodzajPrzywolywaczaKlientow = 0;
        private static string m_PAR_PolaczeniePrzywolywaczaKelnerow = string.Empty;
        private static string m_PAR_PolaczeniePrzywolywaczaKlientow = string.Empty;
        private static bool m_PAR_CzySzczegoloweZapisyOperacjiNaKontrahentach = false;
        /// <summary>
        /// Backs UID and starts as String.Empty, not null.
        /// </summary>
        private static string m_UID = string.Empty;
        /// <summary>
        /// The two Typ bytes here and the two Parametry strings below come in pairs, one for
        /// reservations and one for transactions; each member of a pair has its own property.
        /// </summary>
        private static byte m_PAR_ZewnetrznySystemMonitorujacyRezerwacjeTyp = 0;
        private static byte m_PAR_ZewnetrznySystemMonitorujacyTransakcjeTyp = 0;
        private static string m_PAR_ZewnetrznySystemMonitorujacyRezerwacjeParametry = string.Empty;
        private static string m_PAR_ZewnetrznySystemMonitorujacyTransakcjeParametry = string.Empty;
        private static bool m_PAR_CzyPytacORabatPrzyWydrukuRachunkuWstepnego = false;
        /// <summary>
        /// Byte selector behind RodzajCzytnikaDokumentow, range 0..255.
        /// </summary>
        private static byte m_RodzajCzytnikaDokumentow = 0;
        private static bool m_CzyParagonyZOszukanymNipem = false;
        /// <summary>
        /// Key string behind FacebookAPIKey, starting empty.
        /// </summary>
        private static string m_FacebookAPIKey = String.Empty;
        private static bool m_CzyDuzaBazaKlientow = false;
        /// <summary>
        /// Starts at 0, yet the RodzajWysylkiNaPokoj setter never stores 0, so this default can
        /// only be read before the first assignment.
        /// </summary>
        private static byte m_RodzajWysylkiNaPokoj = 0;
        private static bool m_CzyUzywamWyjatkowArtykulowWRezerwacjach = false;
        private static bool m_PAR_CzyMozliwaRezerwacjaNakladajacaSieNaZakonczona = false;
        private static string m_Kamera = String.Empty;
        /// <summary>
        /// Public and mutable: callers can both replace the reference and change its contents.
        /// List&lt;T&gt; has no locking of its own, so concurrent writers must coordinate
        /// themselves.
        /// </summary>
        public static List<String> NipyWymagajaceDodatkowejKontroli = new List<string>();
        /// <summary>
        /// First of nine report-name strings behind the PAR_RADNazwa... properties; all start
        /// empty.
        /// </summary>
        private static string m_PAR_RADNazwaBilety = string.Empty;
        private static string m_PAR_RADNazwaBony = string.Empty;
        private static string m_PAR_RADNazwaFaktura = string.Empty;
        private static string m_PAR_RADNazwaFakturaUproszczona = string.Empty;
        private static string m_PAR_RADNazwaRachunek = string.Empty;
        private static string m_PAR_RADNazwaRachunekKopia = string.Empty;
        private static string m_PAR_RADNazwaRachunekWstepny = string.Empty;
        private static string m_PAR_RADNazwaRachunekWynos = string.Empty;
        private static string m_PAR_RADNazwaRachunekWynosKopia = string.Empty;
        private static bool m_PAR_CzyObslugaStatusowStolikow = false;
        /// <summary>
        /// Int16, so the minute count behind PAR_IloscMinutPrzedRezerwacjaStolika is limited to
        /// -32768..32767.
        /// </summary>
        private static Int16 m_PAR_IloscMinutPrzedRezerwacjaStolika = 0;
        private static bool m_PAR_CzyKontrolaIlosciZwracanychPOS = false;
        private static String m_PAR_KodUrzeduSkarbowego = String.Empty;
        /// <summary>
        /// The three PAR_Cecha... fields start at 0 and are returned unchanged by their properties.
        /// </summary>
        private static Int32 m_PAR_CechaOpisujacaPunktDostawy = 0;
        private static Int32 m_PAR_CechaOpisujacaNaszNumerUDostawcy = 0;
        private static Int32 m_PAR_CechaOpisujacaKodOdbiorcy = 0;
        private static String m_PAR_KluczGoogleMaps = String.Empty;
        private static Int32 m_PAR_OBRIDLogo = 0;
        private static Int32 m_PAR_RodzajCzytnikaLiniiPapilarnych = 0;
        private static String m_PAR_FirmaILN = String.Empty;
        private static bool m_PAR_CzyZamowieniaSurowcowNaBazieCentralnej = false;
        private static Int32 m_PAR_RodzajSystemuBankowego = 0;
        private static String m_PAR_KatalogPlikowZBanku = String.Empty;
        private static Boolean m_PAR_CzyZatwierdzanieZamowien = false;
        /// <summary>
        /// The two order amounts start at 0m. Nothing enforces that the small amount stays below
        /// the large one.
        /// </summary>
        private static decimal m_PAR_KwotaZamowieniaMala = new decimal(0);
        private static decimal m_PAR_KwotaZamowieniaDuza = new decimal(0);
        private static String m_PAR_KatalogPlikowZamowien = String.Empty;
        private static Boolean m_PAR_CzyKontrolaBezpieczenstwaHasla = false;
        private static Int32 m_PAR_RodzajSystemuSMS = 0;
        private static String m_PAR_SMSAPITelefonZwrotny = String.Empty;
        private static String m_PAR_SMSAPIHaslo = String.Empty;
        private static String m_PAR_SMSAPINazwaKlienta = String.Empty;
        private static Boolean m_CzyOsobneParagonyNaKazdaStawkeVAT = false;
        /// <summary>
        /// The two bonowanie grid limits start at 6. As bytes they can never exceed 255.
        /// </summary>
        private static Byte m_PAR_MaxIloscKolumnBonowania = 6;
        private static Byte m_PAR_MaxIloscWierszyBonowania = 6;
        private static Boolean m_CzyMamyZapytaniaOfertowe = false;
        private static Boolean m_CzyPokazywacKlawiszPonownegoWydrukuKK = false;
        private static Boolean m_PAR_CzyBlokowacDokumentyKasoweBezZmiany = false;
        private static String m_PAR_FirmaMailDoFirmy = String.Empty;
        private static String m_PAR_FirmaTelefon = String.Empty;
        private static String m_PAR_DodatkoweKontoBankowe = String.Empty;
        /// <summary>
        /// Int32 identifier behind PAR_KOGIDZywieniaIndywidualnego, starting at 0.
        /// </summary>
        private static Int32 m_PAR_KOGIDZywieniaIndywidualnego = 0;
        private static Boolean m_PAR_CzyIgnorowacZwrotyWRozchodzie = false;
        private static String m_PAR_ParametryKomunikacjiZOgrzewaniem = String.Empty;
        /// <summary>
        /// Byte selector for PAR_TypOgrzewaniaHotelowego, used with the connection text in the
        /// field above it.
        /// </summary>
        private static byte m_PAR_TypOgrzewaniaHotelowego = 0;
        private static Int32 m_PAR_CzasNagrzaniaPokojuMinut = 0;
        private static Boolean m_PAR_CzyKalkulacjaRozbioruWJednakowychCenach = false;
        /// <summary>
        /// Byte-typed setting whose property drops the "by" prefix from its name.
        /// </summary>
        private static byte m_byPAR_RodzajFakturSprzedazy = 0;
        private static Boolean m_PAR_CzyDostawyTylkoWCenachUzgodnionych = false;
        /// <summary>
        /// Int16 identifier, so values above 32767 cannot be stored.
        /// </summary>
        private static Int16 m_PAR_DOGIDSplatyKredytu = 0;
        private static Boolean m_PAR_CzyZablokowacObliczanieSumRachunkowNaLiscie = false;
        /// <summary>
        /// The byte settings from here to m_PAR_ZamykanieRachunkowDodanychDoGoscia have their own
        /// defaults of 1, 3, 1, 0, 0 and 1; each is returned unchanged by its property.
        /// </summary>
        private static Byte m_PAR_DomeldowanieDoIlosciOsob = 1;
        private static Byte m_PAR_DomyslnaIloscOsobWPokoju = 3;
        private static Byte m_PAR_WysylkaPotwRez = 1;
        private static Byte m_PAR_OdswiezaniePokoi = 0;
        private static Int16 m_PAR_StolikiSSGDlaHotelu = 0;
        private static Byte m_PAR_ZamykanieRachunkowDodanychDoGoscia = 1;
        /// <summary>
        /// Field name and property name are spelled differently (HousKeepingu vs HouseKeepingu);
        /// search for both when tracing uses.
        /// </summary>
        private static Boolean m_PAR_AutomatyczneGenerowanieZadanHousKeepingu = false;
        private static Boolean m_PAR_CzySprzatnieciePokojuPodlegaSkontrolowaniu = false;
        /// <summary>
        /// Despite the Czy prefix this is a byte starting at 1, not a bool, so values other than 0
        /// and 1 fit.
        /// </summary>
        private static Byte m_PAR_CzyWysylacSMSoNowejUsterce = 1;
        /// <summary>
        /// These two flags start true, unlike most booleans in the class.
        /// </summary>
        private static Boolean m_PAR_AutomatyczneOdswiezanieDiagramuRezerwacji = true;
        private static Boolean m_PAR_NiewycenioneMiejscaWCeniePierwszego = true;
        private static Boolean m_PAR_CzyKontrolaWyzywieniaZaPomocaKart = false;
        private static Boolean m_PAR_CzyWymagacTypuPobytu = false;
        private static Boolean m_PAR_CzyWymagacZrodlaRezerwacji = false;
        private static Boolean m_PAR_CzyWymagacKanaluRezerwacji = false;
        private static Boolean m_PAR_CzyWymagacSegmentuRezerwacji = false;
        private static Boolean m_PAR_TraktujAwarieJakoWolnePokoje = false;
        /// <summary>
        /// String behind PAR_NazwaWartosciPobytuZgodnaZCenaRezerwacji, starting empty.
        /// </summary>
        private static String m_PAR_NazwaWartosciPobytuZgodnaZCenaRezerwacji = String.Empty;
        private static Int32 m_PAR_KOCIDZaszczepiony = 0;
        private static Boolean m_CzyMamyModulImportu = false;
        private static Int32 m_KONIDZamowienProdukcji = 0;
        private static Boolean m_PAR_CzyZamiennikiUniwersalneDotyczaAsygnat = false;
        /// <summary>
        /// The two time-reserve fields are Int16 and start at 0; nothing relates the Koniec value
        /// to the Poczatek value.
        /// </summary>
        private static Int16 m_PAR_RezerwaCzasowaProgramowaniaZamkaKoniec = 0;
        private static Int16 m_PAR_RezerwaCzasowaProgramowaniaZamkaPoczatek = 0;
        private static Int32 m_PAR_KONIDIncydentalnego = 0;
        /// <summary>
        /// Initialised with "" where neighbours use String.Empty; the two are the same value.
        /// </summary>
        private static String m_PAR_PKD = "";
        /// <summary>
        /// Byte count of copies, starting at 1.
        /// </summary>
        private static byte m_byPAR_IloscEgzemplarzyWydrukowMagazynowych = 1;
        private static Boolean m_PAR_CzyZmianyZalogi = false;
        private static Boolean m_PAR_CzyRezerwacjeHostelowe = false;
        private static Boolean m_CzyMaProcesyProdukcyjne = false;
        /// <summary>
        /// Backs CzyScalanieRachunkowPOSWHotelu, whose name does not match this field's.
        /// </summary>
        private static Boolean m_CzyMamyAutomatyczneScalanie = false;
        /// <summary>
        /// Byte selector starting at 1.
        /// </summary>
        private static byte m_PAR_CoPokazywacNaDiagramieRezerwacji = 1;
        private static bool m_PAR_CzySzczegoloweIlosciLudziWJP = false;

        //WEEKEND
        private static bool m_PAR_CzyPoniedzialekWeekend = false;
        /// <summary>
        /// The seven weekend flags are independent; only Sobota and Niedziela start true, and no
        /// member of this class combines them or checks how many are set.
        /// </summary>
        private static bool m_PAR_CzyWtorekWeekend = false;
        private static bool m_PAR_CzySrodaWeekend = false;
        private static bool m_PAR_CzyCzwartekWeekend = false;
        private static bool m_PAR_CzyPiatekWeekend = false;
        private static bool m_PAR_CzySobotaWeekend = true;
        private static bool m_PAR_CzyNiedzielaWeekend = true;

        /// <summary>
        /// Byte starting at 2, returned unchanged by PAR_DokladnoscPrezentacjiKalkulacji.
        /// </summary>
        private static byte m_PAR_DokladnoscPrezentacjiKalkulacji = 2;
        private static bool m_PAR_CzyParagonWgKolejnosci = false;
        private static bool m_PAR_CzyVATZaleznyOdKasy = false;
        private static bool m_PAR_CzyGospodarkaMagazynowaWWalucie = false;
        private static bool m_bPAR_CzyBlokowacPrzeliczanieRabatow = false;
        /// <summary>
        /// The two KP selectors are bytes starting at 0.
        /// </summary>
        private static byte m_byPAR_KPDoFaktur = 0;
        private static byte m_byPAR_KPDoRachunkow = 0;
        /// <summary>
        /// Read directly by CzyPokazywacOplateKlimatyczna as well as through
        /// PAR_CzyUkrytaOplataKlimatyczna.
        /// </summary>
        private static bool m_PAR_CzyUkrytaOplataKlimatyczna = false;
        private static bool m_PAR_CzyRozszerzonaListaTowarow = false;
        /// <summary>
        /// Starts empty; the PAR_TekstReklamowyNaDF getter replaces an empty value with fixed text
        /// the first time it is read.
        /// </summary>
        private static String m_strPAR_TekstReklamowyNaDF = string.Empty;
        private static Int32 m_PAR_RADIDRaportFakturyUproszczonej = 0;
        private static Boolean m_PAR_CzyNieUnikalnyKodKreskowy = false;
        /// <summary>
        /// The three feature names start as "" and their setters trim input, so a name that is only
        /// whitespace ends up empty and the matching CzyObslugujemyCeche... flag reads false.
        /// </summary>
        private static String m_PAR_NazwaCechyR = "";
        private static String m_PAR_NazwaCechyP = "";
        private static String m_PAR_NazwaCechyK = "";
        private static bool m_PAR_CzyMozliweWpisanieNumeruKartyZReki = false;
        /// <summary>
        /// Starts true, so the question is asked until a caller turns it off.
        /// </summary>
        private static bool m_PAR_CzyPytacODaneKontrahenta = true;
        /// <summary>
        /// Six strings behind the PAR_Payback... properties; only the first two feed
        /// CzyMamyPayback.
        /// </summary>
        private static String m_PAR_PaybackKodFirmy = string.Empty;
        private static String m_PAR_PaybackKodStanowiska = string.Empty;
        private static String m_PAR_PaybackKodWysylki = string.Empty;
        private static String m_PAR_PaybackAdresFTP = string.Empty;
        private static String m_PAR_PaybackUzytkownikFTP = string.Empty;
        private static String m_PAR_PaybackHasloFTP = string.Empty;
        /// <summary>
        /// Starts at 30 and is returned unchanged.
        /// </summary>
        private static Int32 m_PAR_DlugoscOkresuLaczeniaRezerwacjiDni = 30;
        private static Boolean m_CzyWolnoWystawiacZeroweFakturyVATSprzedazy = false;
        private static Int32 m_PAR_NrDFRachunkuDoFaktury = 0;
        private static Boolean m_PAR_CzyDopisywacKontaKontrahentom = false;
        private static String m_PAR_DodatekDoIDkontrahentaPrzyWysylcedoFK = "";
        /// <summary>
        /// Despite the Czy prefix this is a byte, so more than two states fit.
        /// </summary>
        private static byte m_PAR_CzyOgraniczenieSprzedazyDoKATPrzypisanych = 0;
        private static string m_MailDoKierownikaRecepcji = "";
        private static bool m_CzyZatwierdzanieZMPAutomatyczne = false;
        /// <summary>
        /// The three PytanieOPowod... fields are Int32 selectors starting at 0.
        /// </summary>
        private static Int32 m_iPAR_PytanieOPowodZwrotu = 0;
        private static Int32 m_iPAR_PytanieOPowodStorna = 0;
        private static Int32 m_iPAR_PytanieOPowodStornaCalosci = 0;
        private static Boolean m_CzyZamowieniaProdukcjiWedlugJP = false;
        private static Boolean m_bPAR_CzyKontrolaStanuPrzyBonowaniu = false;
        private static Boolean m_PAR_CzyBlokowacWydrukMakrOtwartyOkres = false;
        private static Boolean m_PAR_CzyBlokowacPZZCenaZero = false;
        private static bool m_PAR_CzyArtykulyWgLokalu = false;
        private static string m_PAR_TytulMailaPotwierdzajacegoRezerwacje = string.Empty;

        /// <summary>
        /// Byte-typed setting with a Czy prefix, starting at 0.
        /// </summary>
        private static byte m_PAR_CzyPytacOParagonPoWystawieniuFaktury = 0;
        private static Boolean m_PAR_CzyStornowacWszystkieCzesciPizzy = false;
        private static Boolean m_PAR_CzyStornowacDobonowaneAutomatycznie = false;
        private static Boolean m_PAR_CzyMozliwaWielostanowiskowaEdycjaRezerwacji = false;

        /// <summary>
        /// The two PonL identifiers below start at 0; one is a byte and one an Int32.
        /// </summary>
        private static Byte m_byPAR_PonLFPLIDPlatnosciOnline = 0;
        private static Int32 m_iPAR_SSPIDPonL = 0;

        private static Int32 m_iPAR_IloscDniDoObliczaniaObrotu = 0;
        private static Int32 m_iPAR_IloscMiesiecyDoObliczaniaObrotu = 0;
        private static Boolean m_bPAR_MailSerwerDisableSSL = false;
        private static Boolean m_bPAR_CzyLaczycRachunkiPoBarCode = false;
        private static Int32 m_iPAR_IleMinutOpoznieniaUkrywaRachunek = 0;
        private static Boolean m_bPAR_CzyMeldowanieDoPracyWLokalu = false;
        private static Boolean m_bPAR_CzyKDSDwustanowy = false;
        /// <summary>
        /// Starts at 60, as does the wait-time field below, and the buffer-size field starts at
        /// 100; none has a lower bound.
        /// </summary>
        private static Int32 m_iPAR_InterwalOdczytuCentrali = 60;
        private static Int32 m_iPAR_CzasOczekiwaniaNaOdpowiedzCentrali = 60;
        private static Int32 m_iPAR_WielkoscBuforaCentrali = 100;
        private static Boolean m_bPAR_CzyIgnorowacBrakKierunkuRozchodu = false;
        private static Boolean m_bPAR_CzyResztaNaParagonie = false;
        private static Int32 m_PAR_ARTIDZaliczkiHotelowej = 0;
        private static Boolean m_bPAR_CzyKierowcaWybieraTylkoKodem = false;
        private static bool m_bPAR_CzyPizzaDzielonaWCenieNajdrozszej = false;
        private static bool m_CzyZapisDziennikaRozchodu = false;
        /// <summary>
        /// Backs SSPIDSejfu, starting at 0.
        /// </summary>
        private static int m_SSPIDSejfu = 0;
        private static bool m_CzyHotelWieloobiektowy = false;
        private static bool m_CzySaSystemyRezerwacjiInternetowej = false;
        private static bool m_CzyMamySerwisCentral = false;
        
        private static Boolean m_bPAR_CzyWydrukOlapBezKolorow = false;
        private static byte m_byPAR_TypSystemuPrzywolawczego = 0;
        private static string m_strPAR_PolaczenieSystemuPrzywolawczego = string.Empty;

        /// <summary>
        /// Starts at 1 where most selectors start at 0.
        /// </summary>
        private static byte m_byPAR_TypNaglowkaEkranuRachunku = 1;
        /// <summary>
        /// Starts at 4; as a byte it cannot exceed 255.
        /// </summary>
        private static byte m_byPAR_MaksymalnyPodzialPizzy = 4;
        private static Int32 m_LOKIDSkladaniaZamowienProdukcji = 0;
        private static bool m_CzyZamowieniaProdukcjiNaBazieCentralnej = false;
        /// <summary>
        /// Backs ARTIDOplataKlimatyczna. While it stays at 0 or below,
        /// CzyPokazywacOplateKlimatyczna reads false.
        /// </summary>
        private static Int32 m_ARTIDOplataKlimatyczna = 0;
        private static Int32 m_OdJakiegoDniaNaliczamyOplateKlimatyczna = 0;
        private static bool m_CzyOplataKlimatycznaOdDobyHotelowej = false;
        /// <summary>
        /// The two transfer selectors start at 1.
        /// </summary>
        private static byte m_SposobPobieraniaTransferow = 1;
        private static byte m_SposobWysylaniaTransferow = 1;
        private static bool m_bPAR_CzyKontrolowacPoprawnoscNIP = false;
        /// <summary>
        /// Backs DomyslnaGrupaZywieniowa, whose name does not echo this field's.
        /// </summary>
        private static Int32 m_iPAR_ZGZIDDomyslna = 0;
        /// <summary>
        /// Starts true.
        /// </summary>
        private static bool m_bCzyZawartosciNaKlawiszach = true;
        private static bool m_CzyKontrolaSchodkaPodatkowego = false;
        private static bool m_bPAR_CzyKoniecznaGrupaDokumentow = false;
        /// <summary>
        /// Byte identifier starting at 0.
        /// </summary>
        private static byte m_TORIDDomyslnyDlaHotelu = 0;
        private static bool m_bPAR_CzyZamowieniaOpoznioneGenerowacNatychmiast = false;

        /// <summary>
        /// The four address strings start as "" and are returned unchanged.
        /// </summary>
        private static String m_PAR_FirmaPoczta = "";
        private static String m_PAR_FirmaGmina = "";
        private static String m_PAR_FirmaPowiat = "";
        private static String m_PAR_FirmaWojewodztwo = "";

        /// <summary>
        /// Twelve independent flags, all starting false. CzyObiektCaloroczny reads true only when
        /// every one is set, so it reads false until all twelve are assigned.
        /// </summary>
        private static Boolean m_CzyPracujeWStyczniu = false;
        private static Boolean m_CzyPracujeWLutym = false;
        private static Boolean m_CzyPracujeWMarcu = false;
        private static Boolean m_CzyPracujeWKwietniu = false;
        private static Boolean m_CzyPracujeWMaju = false;
        private static Boolean m_CzyPracujeWCzerwcu = false;
        private static Boolean m_CzyPracujeWLipcu = false;
        private static Boolean m_CzyPracujeWSierpniu = false;
        private static Boolean m_CzyPracujeWeWrzesniu = false;
        private static Boolean m_CzyPracujeWPazdzierniku = false;
        private static Boolean m_CzyPracujeWListopadzie = false;
        private static Boolean m_CzyPracujeWGrudniu = false;

        /// <summary>
        /// The four counts are bytes, so each is limited to 0..255.
        /// </summary>
        private static byte m_PAR_iloscRestauracji = 0;
        private static byte m_PAR_IloscBarow = 0;
        private static byte m_PAR_IloscStolowek = 0;
        private static byte m_PAR_IloscPunktowGastronomicznych = 0;

        /// <summary>
        /// Int32 identifiers starting at 0.
        /// </summary>
        private static Int32 m_PAR_ROBID = 0;
        private static Int32 m_PAR_KOHID = 0;

        private static bool m_PAR_CzyObiektSwiadczyUslugiHotelowe = false;

        /// <summary>
        /// Two strings returned unchanged by KategoriaObiektu and RodzajObiektu.
        /// </summary>
        private static string m_KategoriaObiektu = "";
        private static string m_RodzajObiektu = "";

        /// <summary>
        /// Backs PAR_CzyOtwarcieSzufladyPrzyOtwarciuZmiany; the property adds a PAR_ prefix that
        /// this field lacks.
        /// </summary>
        private static bool m_CzyOtwarcieSzufladyPrzyOtwarciuZmiany = false;
        private static int m_iPAR_KOGIDDlaDelivery = 0;

        /// <summary>
        /// Lower and upper ends of a prefix range, starting at 21 and 29. Nothing here checks that
        /// the lower end stays at or below the upper end.
        /// </summary>
        private static short m_shoPAR_PrefiksWazonegoKoduKreskowegoOd = 21;
        private static short m_shoPAR_PrefiksWazonegoKoduKreskowegoDo = 29;

        /// <summary>
        /// The two "zdefiniowano" flags start false and change only through their setters.
        /// </summary>
        private static bool m_czyZdefiniowanoZasobySPA = false;
        private static bool m_czyZdefiniowanoZasobyHotelowe = false;
        private static byte m_PAR_SAUIDZewnetrznySystemHotelowyDlaSPA = 0;
        private static int m_PAR_KONIDWzorKontrahentaZewnetrznegoHotelu = 0;
        private static bool m_bPAR_CzyBilansowacDokumentKOPrzyZapisie = false;
        /// <summary>
        /// Byte selector starting at 1.
        /// </summary>
        private static byte m_byPAR_SposobDzialaniaPrzyBrakuSalda = 1;
        private static bool m_bPAR_CzyIgnorowacWymuszenieTZR = false;
        private static bool m_bPAR_CzyOpisyDoKuchniDlaSkladnikowZestawow = false;
        /// <summary>
        /// Byte selector starting at 1.
        /// </summary>
        private static byte m_byPAR_PorzadekSkladnikowZestawuPoBonowaniu = 1;
        /// <summary>
        /// Byte identifier starting at 0, paired by name with the flag below.
        /// </summary>
        private static byte m_FPLIDDomyslnaDlaRachunkowZerowychWHotelu = 0;
        private static Boolean m_CzyNaliczacRachunkiZeroweWHotelu = false;
        private static bool m_bCzyUzywamyZdefiniowanychOpakowan = false;

        /// <summary>
        /// Int32 identifier behind PAR_ARTIDArtykulKorekty.
        /// </summary>
        private static Int32 m_iPAR_ARTIDArtykulKorekty = 0;
        private static bool m_bPAR_CzyUkrywacCenyKatalogoweWPOS = false;
        private static bool m_bPAR_CzyPOSPytaOStanCentrale = false;
        /// <summary>
        /// The four connection strings start empty. _CzyPolaczenieZCentrala stays false until all
        /// four are non-empty.
        /// </summary>
        private static string m_strPAR_PolaczenieZCentralaSerwer = string.Empty;
        private static string m_strPAR_PolaczenieZCentralaBaza = string.Empty;
        private static string m_strPAR_PolaczenieZCentralaLogin = string.Empty;
        private static string m_strPAR_PolaczenieZCentralaHaslo = string.Empty;
        /// <summary>
        /// Starts at 1, the same floor the PAR_InterwalOdbieraniaParagonow setter applies, so the
        /// field never holds less than 1.
        /// </summary>
        private static Int32 m_iPAR_InterwalOdbieraniaParagonow = 1;
        /// <summary>
        /// Three category identifiers starting at 0, each with its own property.
        /// </summary>
        private static Int32 m_iPAR_KATIDKoncesjiAlkoholuNiskie = 0;
        private static Int32 m_iPAR_KATIDKoncesjiAlkoholuSrednie = 0;
        private static Int32 m_iPAR_KATIDKoncesjiAlkoholuWysokie = 0;

        private static string m_strPAR_DomyslnyAdresDlaSprzedazyBezAdresu = String.Empty;
        private static bool m_bPAR_CzyPrzeniescKaseNaNowaZmiane = false;
        /// <summary>
        /// Byte count starting at 0.
        /// </summary>
        private static byte m_DomyslnaIloscDniOpoznieniaECR = 0;
        /// <summary>
        /// Start and end values for the hotel day, both 0 until assigned; nothing relates one to
        /// the other.
        /// </summary>
        private static int m_iPoczatekDobyHotelowej = 0;
        private static int m_iKoniecDobyHotelowej = 0;
        /// <summary>
        /// Defaults to a fixed Windows directory path, which is used until a caller assigns another
        /// value.
        /// </summary>
        private static string m_KatalogProgramuSerwisowegoZamkow = @"C:\Program Files\MF system\MF system";
        /// <summary>
        /// Byte starting at 3.
        /// </summary>
        private static byte m_byPAR_DomyslnyInterwalRezerwacjiStolikow = 3;
        private static bool m_CzyKolorowacDostawy = false;
        /// <summary>
        /// Byte starting at 1.
        /// </summary>
        private static byte m_byPAR_ZamkniecieZmianyBezRozliczenia = 1;
        private static byte m_byPAR_FPLIDResztyZBonow = 0;
        /// <summary>
        /// Int32 starting at 1.
        /// </summary>
        private static int m_iPAR_RodzajListyBonowania = 1;
        private static bool m_bPAR_CzyKolorowacKolejnoscPodawania = false;
        /// <summary>
        /// Three of the four bill-button display flags start true; only the opening-date flag
        /// starts false.
        /// </summary>
        private static bool m_bPAR_CzyDataObslugiNaPrzyciskuRachunku = true;
        private static bool m_bPAR_CzyDataOtwarciaNaPrzyciskuRachunku = false;
        private static bool m_bPAR_CzyOperatorNaPrzyciskuRachunku = true;
        private static bool m_bPAR_CzyNrRachunkuNaPrzyciskuRachunku = true;
        private static bool m_bPAR_CzyUkrywacSkladnikiZestawuPoBonowaniu = false;
        private static bool m_bPAR_CzyUruchamiacPierwszyPrzyciskBonowania = false;
        private static bool m_bPAR_CzyZerowacGarmazerkePrzyZamknieciuZmiany = false;
        /// <summary>
        /// Selector behind PAR_RodzajEksportuKart, starting at 0.
        /// </summary>
        private static int m_intPAR_RodzajEksportuKart = 0;
        /// <summary>
        /// Backs CzasWylogowaniaZeSprzedazy, whose name drops the PAR_ prefix.
        /// </summary>
        private static int m_intPAR_CzasWylogowaniaZeSprzedazy = 0;
        /// <summary>
        /// Starts true.
        /// </summary>
        private static bool m_bCzyFiltrowacPrzyciskiWgCen = true;
        private static bool m_bCzyUkrywacCenyZerowe = false;
        /// <summary>
        /// Despite the Czy prefix this is a byte, starting at 0.
        /// </summary>
        private static byte m_byCzyFiltrowacPrzyciskiWgGarmazerki = 0;
        /// <summary>
        /// Starts true.
        /// </summary>
        private static bool m_bCzyPokazywacStanGarmazerki = true;
        private static String m_strPAR_DrukarkaEtykiet = String.Empty;
        private static String m_strPAR_PortProgramatoraZamkow = String.Empty;
        private static Int32 m_iPAR_BadanieUnikalnosciNIP = 0;
        private static bool m_bPAR_CzyDrukowacPotwierdzenieWydaniaZaLimitZKarty = false;
        private static Int32 m_iPAR_ARTIDRejestrujacyGratis = 0;
        private static String m_strPAR_AdresatSMS = String.Empty;
        private static Int32 m_iPAR_UKSIDPreferowany = 0;
        /// <summary>
        /// Starts at 2, unlike most Int32 identifiers here, which start at 0.
        /// </summary>
        private static Int32 m_iKATIDDlaWplatyZISAK = 2;
        /// <summary>
        /// Starts at 1. The property accepts 0 and negatives as well.
        /// </summary>
        private static Int32 m_iIlePunktowKosztujeGrosz = 1;
        /// <summary>
        /// Starts at 460; its getter has no fallback, unlike the two screen settings below.
        /// </summary>
        private static int m_iDrugiEkranSzerokoscTabeli = 460;
        /// <summary>
        /// Starts at 20. If it is later set to 0, the DrugiEkranIloscWierszy getter still returns
        /// 20.
        /// </summary>
        private static int m_iDrugiEkranIloscWierszy = 20;
        /// <summary>
        /// Starts at 17. If it is later set to 0, the DrugiEkranWielkoscCzcionki getter still
        /// returns 17.
        /// </summary>
        private static int m_iDrugiEkranWielkoscCzcionki = 17;
        private static Int32 m_iGrupaKontrahentowDoOtwarciaRachunku = 0;
        /// <summary>
        /// Byte selector starting at 1.
        /// </summary>
        private static byte m_byRodzajEkranuKontrahentowPOS = 1;
        private static Int32 m_iGrupaKontrahentowISAK = 0;
        /// <summary>
        /// The two copy report IDs start at 0. While they stay 0, their getters return the matching
        /// original report ID instead.
        /// </summary>
        private static Int32 m_iRADIDRaportRachunkuKopii = 0;
        private static Int32 m_iRADIDRaportRachunkuWynosKopii = 0;
        /// <summary>
        /// The txt-print IDs here start at 0. The two Kopii fields fall back to their originals
        /// while they are 0, and a zero in m_iPLKIDTxtWydrukRachunku makes
        /// CzyPodlaczoneDrukarkiNiefiskalne disregard the text printer.
        /// </summary>
        private static Int32 m_iPLKIDTxtWydrukRachunku = 0;
        private static Int32 m_iPLKIDTxtWydrukRachunkuKopii = 0;
        private static Int32 m_iPLKIDTxtWydrukRachunkuWynos = 0;
        private static Int32 m_iPLKIDTxtWydrukRachunkuWynosKopii = 0;
        private static Int32 m_iPLKIDTxtWydrukRachunkuWstepnego = 0;
        /// <summary>
        /// When true, the DrukarkaRachunkowTXT getter returns "DF" instead of the stored printer
        /// name.
        /// </summary>
        private static bool m_bCzyWydrukiRachunkuNaDF = false;
        private static bool m_bCzyWymuszajZamkniecieZmiany = false;
        /// <summary>
        /// Starts at 5.
        /// </summary>
        private static Int32 m_iIloscWidocznychZamknietychRachunkow = 5;
        private static bool m_bCzyUkrycDaneOsoboweWDelivery = false;
        /// <summary>
        /// Int32 hour value starting at 0; there is no 0..23 check.
        /// </summary>
        private static Int32 m_iGodzinaZadaniaZamknieciaZmiany = 0;
        private static bool m_bCzyWyborRodzajuCenNaWZ = false;
        private static int m_CENIDPlanowanie = 0;
        private static byte m_byPAR_ZATID = 0;
        private static string m_strPAR_KodAutoryzacjiZamkow = String.Empty;
        private static byte m_byPAR_IloscDniPlanowaniaWPOSOd = 0;
        private static byte m_byPAR_IloscDniPlanowaniaWPOSDo = 0;
        /// <summary>
        /// Starts true.
        /// </summary>
        private static bool m_bPAR_CzyWybranaFPNaEkranieZamknieciaRachunku = true;
        private static byte m_FDEID = 0;
        private static bool m_CzySerwisCentral = false;
        private static bool m_CzySaWagiProgramowalne = false;
        private static bool m_CzyAutomatycznyRozchodDokumentowSprzedazy = false;
        private static bool m_bPAR_CzyAutomatycznyRozchodPoZamknieciuZmiany = false;
        private static bool m_CzyZablokowacWydrukRabatowNaDF = false;
        private static bool m_CzySaDaneMakrRaportow = false;
        private static bool m_CzySaDaneDoRaportuManagera = false;
        private static bool m_CzyAutomatycznePytanieONumerGoscia = false;
        private static bool m_CzyOsobneRachunkiZwrotow = false;
        /// <summary>
        /// Starts true.
        /// </summary>
        private static bool m_CzyDekady = true;
        private static string m_KatalogTransferuDokumentow = string.Empty;
        /// <summary>
        /// The two hour bytes start at 0 and are not limited to 0..23.
        /// </summary>
        private static byte m_GodzinaStartowa = 0;
        private static byte m_GodzinaKoncowa = 0;
        private static string m_INTKomunikacja = string.Empty;
        private static int m_INTID = 0;
        private static int m_RCEID = 0;
        private static int m_ROCIDPrzyjeciaZProdukcji = 0;
        /// <summary>
        /// Starts at 30. The getter reports 1 in place of any zero or negative value stored here.
        /// </summary>
        private static short m_NajmniejszaJednostkaGrafikaCzasu = 30;
        private static bool m_CzyObslugaBramek = false;
        private static bool m_CzyObslugaSPA = false;
        private static bool m_CzyRaportKoncaZmianyNaDF = false;
        private static string m_DodatkowyParametrFK = "";
        private static int m_RCKNumer = 0;
        private static bool m_CzySzybkiWydrukParagonow = false;
        private static Int32 m_TSFID = 0;
        private static String m_KomunikacjaZFK = String.Empty;
        /// <summary>
        /// Byte starting at 3.
        /// </summary>
        private static byte m_IloscSegmentowFK = 3;
        private static bool m_CzyFakturyNaDrukarceFiskalnej = false;
        /// <summary>
        /// The two short driver IDs feed CzyPodlaczoneDrukarkiFiskalne, which checks whether either
        /// is above 0.
        /// </summary>
        private static short m_sDFTID1 = 0;
        private static short m_sDFTID2 = 0;
        private static String m_sDF1Polaczenie = String.Empty;
        private static String m_sDF2Polaczenie = String.Empty;
        /// <summary>
        /// Identifiers and labels of the current station, location and groups follow; all start at
        /// 0 or "".
        /// </summary>
        private static int m_iSTAID = 0;
        private static int m_iSSPID = 0;
        private static short m_sSSGID = 0;
        private static int m_iLOKID = 0;
        private static short m_sLGRID = 0;
        private static int m_iLOK_Nr = 0;
        private static string m_strLOK_Skrot = "";
        private static string m_strLOK_Nazwa = "";
        private static int m_iSSG_Nr = 0;
        private static string m_strSSG_Skrot = "";
        private static string m_strSSG_Nazwa = "";
        private static int m_iSSP_Nr = 0;
        private static string m_strSSP_Skrot = "";
        private static string m_strSSP_Nazwa = "";
        private static int m_iSTA_Nr = 0;
        private static string m_strSTA_Skrot = "";
        private static string m_strSTA_Nazwa = "";
        /// <summary>
        /// Byte identifier starting at 0.
        /// </summary>
        private static Byte m_byFPL_IDDlaWyplatZKartKlientow = 0;
        private static String m_strDomyslnaNazwaUslugiNaFV = String.Empty;
        private static String m_strDomyslnaNazwa2UslugiNaFV = String.Empty;
        /// <summary>
        /// Company data strings follow; all start empty and are returned exactly as stored.
        /// </summary>
        private static String m_strFirmaNazwa1 = String.Empty;
        private static String m_strFirmaNazwa2 = String.Empty;
        private static String m_strFirmaNIP = String.Empty;
        private static String m_strFirmaEuroNIP = String.Empty;
        private static String m_strFirmaREGON = String.Empty;
        private static String m_strFirmaKodPocztowy = String.Empty;
        private static String m_strFirmaMiejscowosc = String.Empty;
        private static String m_strFirmaAdres = String.Empty;
        private static String m_strFirmaBank = String.Empty;
        private static String m_strFirmaKontoBankowe = String.Empty;
        private static String m_strFirmaKontoBankoweVAT = String.Empty;
        private static String m_strFirmaOpisDoFaktury = String.Empty;
        /// <summary>
        /// Int32 starting at 0, returned unchanged by PAR_CzasOczekiwaniaNaOdpowiedzDF.
        /// </summary>
        private static Int32 m_PAR_CzasOczekiwaniaNaOdpowiedzDF = 0;
        /// <summary>
        /// Starts at 1000 and is returned unchanged by CzasCzytaniaKarty.
        /// </summary>
        private static Int32 m_iCzasCzytaniaKarty = 1000;
        /// <summary>
        /// 24 hours × 60 minutes = 1440, the default used until a caller assigns another value.
        /// </summary>
        private static Int32 m_iObslugaStolikaMaksymalnaIloscMinut = 1440; // 1 Doba
        /// <summary>
        /// Byte selector starting at 3.
        /// </summary>
        private static byte m_byZamkniecieZmianyZOtwartymiRachunkami = 3;
        private static byte m_byNapiwkuNAPID = 0;
        private static Int32 m_iNapiwkuARTID = 0;
        private static Int32 m_iNapiwkuFRBID = 0;
        /// <summary>
        /// Backs CzyStartSprzedazyNaGrafiku and starts false.
        /// </summary>
        private static bool m_bCzyStartSprzedazyNaGrafiku = false;
        private static Boolean m_bCzySumowacRabaty = false;
        /// <summary>
        /// The invoice and receipt copy counts both start at 1.
        /// </summary>
        private static byte m_byIloscEgzemplarzyWydrukowRachunku = 1;
        private static byte m_byIloscEgzemplarzyWydrukowFaktury = 1;
        private static String m_strDrukarkaRachunkow = String.Empty;
        /// <summary>
        /// Raw printer name. The DrukarkaRachunkowTXT property may return "DF" in place of it, but
        /// CzyPodlaczoneDrukarkiNiefiskalne reads this field directly.
        /// </summary>
        private static String m_strDrukarkaRachunkowTXT = String.Empty;
        private static String m_strDrukarkaFaktur = String.Empty;
        private static String m_strMiejsceWystawianiaFaktur = String.Empty;
        /// <summary>
        /// The four FERID settings start at 0, -1, -1 and 8. The Pre and Post getters replace a
        /// stored -1 with 0.
        /// </summary>
        private static int m_iFukcjaStartowaRachunkuFERID = 0;
        private static int m_iFunkcjaStartowaRachunkuFERIDPre = -1;
        private static int m_iFunkcjaStartowaRachunkuFERIDPost = -1;
        private static int m_iFukcjaBonowaniaWPrawymDolnymRoguFERID = 8;
        private static String m_strNazwaSkorkiProgramu = String.Empty;
        private static Boolean m_bCzyRachunekGraficzny = false;
        /// <summary>
        /// Starts at 1.
        /// </summary>
        private static int m_iKGRIDWplatNaKarty = 1;
        /// <summary>
        /// Also the fallback returned by RADIDRaportRachunkuKopii, and part of the check in
        /// CzyPodlaczoneDrukarkiNiefiskalne.
        /// </summary>
        private static Int32 m_iRADIDRaportRachunku = 0;
        /// <summary>
        /// Also the fallback returned by RADIDRaportRachunkuWynosKopii.
        /// </summary>
        private static Int32 m_iRADIDRaportRachunkuWynos = 0;
        private static Int32 m_iRADIDRaportRachunkuWstepnego = 0;
        private static Int32 m_iRADIDRaportFaktury = 0;
        private static Int32 m_iRodzajNazwyNaFakturze = 0;
        private static bool m_czyZwrotJedynieDoDostarczyciela = false;
        private static bool m_bCzyPodgladFakturPOS = false;
        private static bool m_bPAR_CzyWysylkaEmailFakturPOS = false;
        /// <summary>
        /// Byte identifier paired with the URL string below.
        /// </summary>
        private static byte m_bySMTID = 0;
        private static String m_strURLDlaSMT = String.Empty;
        private static byte m_byTORIDSzybkiejSprzedazy = 0;
        private static bool m_bCzyJednaReceptura = false;
        private static bool m_bCzyJedenZestaw = false;
        /// <summary>
        /// Connection data for ISAK follows: instance, station, login, password, server and port,
        /// plus a second set with the AW suffix; all start empty or 0.
        /// </summary>
        private static string m_strISAKInstancja = String.Empty;
        private static Int32 m_iISAKIDStanowiska = 0;
        private static string m_strISAKLogin = String.Empty;
        private static string m_strISAKHaslo = String.Empty;
        private static string m_strISAKADRESSerwera = String.Empty;
        private static Int32 m_iISAKPort = 0;
        private static string m_strISAKInstancjaAW = String.Empty;
        private static string m_strISAKADRESSerweraAW = String.Empty;
        private static Int32 m_iISAKPortAW = 0;
        private static Int32 m_iSystemZewnetrznyID = 0;
        private static String m_strSystemZewnetrznyKomunikacja = String.Empty;
        private static int m_iSWP_ID = 0;
        /// <summary>
        /// Card-reader selector starting at 0, used with the connection string below.
        /// </summary>
        private static int m_RodzajCzytnikaKart = 0;
        private static string m_PolaczenieCzytnikaKart = String.Empty;
        private static string m_PolaczenieCzytnikaKodowKreskowych = String.Empty;
        /// <summary>
        /// The PAR_MailDoSerwisu getter returns a fixed fallback address while this holds fewer
        /// than 5 characters, which includes the empty default.
        /// </summary>
        private static string m_PAR_MailDoSerwisu = String.Empty;
        private static string m_DomyslnyKatalogArchiwizacjiDanych = String.Empty;
        /// <summary>
        /// Price identifier plus two Int16 hour bounds; nothing here relates Od to Do.
        /// </summary>
        private static Int32 m_iCENIDHappyHours = 0;
        private static short m_shoHappyHoursOdGodziny = 0;
        private static short m_shoHappyHoursDoGodziny = 0;
        private static bool m_bCzyCenyNaKlawiszach = false;
        private static bool m_bCzyZdejmowanieZeStanuPartiami = false;
        private static bool m_bCzyPrzyjmowanieParagonow = false;
        private static bool m_PAR_CzyDrukowacNaParagonieNazwiskoKelnera = false;
        private static bool m_bCzyDrukowacNaParagonieNrTransakcji = false;
        private static String m_strDrukarkaBiletow = string.Empty;
        private static Int32 m_iRADIDBilety = 0;
        private static Int32 m_iRADIDBony = 0;
        /// <summary>
        /// Starts at 1.
        /// </summary>
        private static Int32 m_iIloscDozwolonychRachunkowWstepnych = 1;
        private static String m_strPAR_DrukarkaKPKW = String.Empty;
        private static String m_strPAR_DrukarkaRaportow = String.Empty;
        private static String m_strPAR_DrukarkaRaportowPOS = String.Empty;
        private static String m_strPAR_DrukarkaRaportuFinansowego = String.Empty;
        private static bool m_bPAR_CzyAutomatycznieWylogowywac = false;
        private static bool m_bPAR_CzyPodpowiedziPol = false;
        /// <summary>
        /// Starts at 30.
        /// </summary>
        private static Int32 m_intPAR_IloscDniWsteczPrzyAnalizieZamowien = 30;
        private static Boolean m_bPAR_CzyPytanieOIloscGosci = false;
        private static byte m_byPAR_CTTID = 0;
        private static String m_strPAR_AdresCentraliTelefonicznej = "";
        private static String m_strPAR_NrTelefonuOdbierajacego = "";
        private static String m_strPAR_HasloDoCentraliTelefonicznej = "";
        /// <summary>
        /// Byte starting at 2.
        /// </summary>
        private static Byte m_bySposobObslugiISAK = 2;
        private static Boolean m_bPAR_CzyFunkcjeBonowaniaPoziomo = false;
        private static Int32 m_iPAR_InterwalOdbioruWiadomosci = 0;
        private static Boolean m_bPAR_CzyKlawiszeWplatNaKPKW = false;
        /// <summary>
        /// Byte starting at 1.
        /// </summary>
        private static Byte m_byPAR_DodatkowyEkranKwotyRachunku = 1;
        private static Boolean m_bPAR_CzyRozchodNatychmiast = false;
        /// <summary>
        /// Read by CzySzwecja, which reads true only while this holds 1; the default 0 makes it
        /// false.
        /// </summary>
        private static Int32 m_iPAR_JezykKlawiaturyEkranowej = 0;
        private static Int32 m_iPAR_WKTID = 0;
        private static String m_strPAR_WKTPolaczenie = String.Empty;
        /// <summary>
        /// Backs SortowanieArtykulow, whose name does not echo this field's.
        /// </summary>
        private static Int32 m_iPAR_SRTID = 0;
        /// <summary>
        /// Byte with a Czy prefix and a "b" Hungarian prefix, starting at 0.
        /// </summary>
        private static Byte m_bPAR_CzyJedenRachunekNaStolik = 0;
        private static Byte m_NumerDrukarkiFiskalnejWymuszanejNaTymStanowisku = 0;
        private static byte m_byPAR_RodzajWymuszeniaStawkiVAT = 0;
        private static Int32 m_iPAR_KATIDGarmazerki = 0;
        private static String m_strPAR_TekstReklamowy1 = String.Empty;
        private static String m_strPAR_TekstReklamowy2 = String.Empty;
        private static Boolean m_bPAR_CzyZamkniecieZmianyWylogowuje = false;
        private static byte m_byPAR_CzyKPNaKoniecZmiany = 0;
        private static String m_strPAR_MailAdres = String.Empty;
        private static String m_strPAR_MailUzytkownik = String.Empty;
        private static String m_strPAR_MailHaslo = String.Empty;
        private static String m_strPAR_MailSerwerSMTP = String.Empty;
        /// <summary>
        /// Short, so any port above 32767 cannot be stored.
        /// </summary>
        private static short m_sPAR_MailSerwerPortSMTP = 0;
        private static bool m_bPAR_ZamowieniaPoWejsciuWTotal = false;
        private static String m_strPAR_PolaczenieModemu = "";
        private static Byte m_byPAR_MPKID = 0;
        /// <summary>
        /// Starts at 600.
        /// </summary>
        private static Int32 m_iPAR_InterwalProbKomunikacjiZMonitoringiem = 600;
        private static Int32 m_iPAR_IloscProbKomunikacjiZMonitoringiem = 0;
        private static Int32 m_iPAR_ARTIDFiskalizacjiWplatySalda = 0;
        private static String m_strPAR_PonLIdentyfikator = "";
        private static String m_strPAR_PonLAdres = "";
        private static String m_strPAR_PonLAuthPasswd = String.Empty;
        private static String m_strPAR_PonLAuthPrivKey = String.Empty;
        /// <summary>
        /// The three PonL timings start at 5, 30 and 30.
        /// </summary>
        private static Int32 m_iPAR_PonLCzasSnuWatkuSekund = 5;
        private static Int32 m_iPAR_PonLDomyslnyCzasDostawyMinut = 30;
        private static Int32 m_intPAR_PonLMaksymalnyCzasOczekiwaniaZamowieniaMinut = 30;
        private static Boolean m_bPAR_PonLCzyUruchamiacAutomatycznie = false;
        /// <summary>
        /// The three telephone and dirty-room selectors start at 3.
        /// </summary>
        private static byte m_byPAR_OdblokowanieTelefonuPrzyMeldowaniu = 3;
        private static byte m_byPAR_MeldowanieWBrudnymPokoju = 3;
        private static byte m_byPAR_ZablokowanieTelefonuPrzyWymeldowaniu = 3;
        private static String m_PAR_MaskaOpisuFakturyZRezerwacji = string.Empty;
        /// <summary>
        /// Byte starting at 1.
        /// </summary>
        private static byte m_PAR_ZmianaDatyMeldunkuPrzyWymeldowywaniu = 1;
        private static bool m_bPAR_CzyBezposredniaObslugaCzytnikaEAN = false;
        private static bool m_bPAR_CzyDodawacKartePoOdczycieNowej = false;
        private static Int32 m_iPAR_KONIDWzorzecDlaNowychKlientow = 0;
        private static Int32 m_iPAR_DzielnikWartosciDlaPunktow = 0;
        private static byte m_byPAR_IloscEgzemplarzyWydrukowKB = 1;
        private static bool m_bCzyPodlaczoneLicznikiAlkoholiDoStanowiska = false;
        private static bool m_bCzyPodlaczoneLicznikiAlkoholi = false;
        /// <summary>
        /// Starts at 1.
        /// </summary>
        private static int m_iSposobBonowaniaArtykulow = 1;

        /// <summary>
        /// Starts true.
        /// </summary>
        private static bool m_bCzyGrafikiNaPrzyciskach = true;
        private static string m_PAR_RADNazwaRachunekZaliczkowyHotel = String.Empty;
        /// <summary>
        /// Backs IDOperatora.
        /// </summary>
        private static Int32 m_IDOperatora = 0;
        /// <summary>
        /// Public mutable list like NipyWymagajaceDodatkowejKontroli: callers can add to it or
        /// replace it outright.
        /// </summary>
        public static List<Int32> StanowiskaBonownikowPowiazane = new List<int>();
        /// <summary>
        /// Decimal starting at 0m.
        /// </summary>
        private static decimal m_decPAR_MaksymalnaWartoscPozycjiBonowania = new decimal(0);
        private static Byte m_PAR_SzafkiBasenoweTyp = 0;
        private static String m_PAR_SzafkiBasenoweParametry = String.Empty;
        private static String m_PAR_BramkiBasenoweParametry = String.Empty;
        /// <summary>
        /// The three client strings start empty. CzyObslugaUberEats reads true only once all three
        /// are non-empty.
        /// </summary>
        private static string _PAR_UberEatsClientId = string.Empty;
        private static string _PAR_UberEatsClientSecret = string.Empty;
        private static string _PAR_UberEatsStoreId = string.Empty;

        /// <summary>
        /// The two link strings start empty and have plain pass-through properties.
        /// </summary>
        private static string m_PAR_EspagoLinkGUID = string.Empty;
        private static string m_PAR_EspagoLinkApiHaslo = string.Empty;

        /// <summary>
        /// Wraps the string field as a bool: the setter stores "1" for true and String.Empty for
        /// false, and the getter reports true whenever the string has any characters. Because only
        /// this setter writes the field, reading after assigning true returns true and reading
        /// after assigning false returns false.
        /// </summary>
        public static bool CzyMamyMomentCzytaniaKarty
        {
            get
            {
                lock (m_CzyMamyMomentCzytaniaKarty)
                {
                    return m_CzyMamyMomentCzytaniaKarty.Length > 0 ? true : false;
                }
            }
            set
            {
                lock (m_CzyMamyMomentCzytaniaKarty)
                {
                    m_CzyMamyMomentCzytaniaKarty = value ? "1" : String.Empty;
                }
            }
        }
        /// <summary>
        /// Passes any Int32 through, including 0 or negatives; no minimum or maximum is enforced
        /// here.
        /// </summary>
        public static Int32 MaksymalnaIloscGosciDoRachunku
        {
            get
            {
                return m_MaksymalnaIloscGosciDoRachunku;
            }
            set
            {
                m_MaksymalnaIloscGosciDoRachunku = value;
            }
        }
        /// <summary>
        /// Selector starting at 0; this class does not say which values are valid, so the code that
        /// reads it must handle unknown ones.
        /// </summary>
        public static int PAR_TypKoduQR
        {
            get
            {
                return m_PAR_TypKoduQR;
            }
            set
            {
                m_PAR_TypKoduQR = value;
            }
        }
        /// <summary>
        /// Returns the -1 default until assigned, and a negative assignment is kept as given.
        /// </summary>
        public static Int32 PAR_SygnalizacjaBrakuObslugiStolikaMinut
        {
            get
            {
                return m_PAR_SygnalizacjaBrakuObslugiStolikaMinut;
            }
            set
            {
                m_PAR_SygnalizacjaBrakuObslugiStolikaMinut = value;
            }
        }

        /// <summary>
        /// First of four strings that are returned exactly as stored; reading any of them before
        /// assignment yields String.Empty, not null.
        /// </summary>
        public static String PAR_LoyaltyPlantServer
        {
            get
            {
                return m_PAR_LoyaltyPlantServer;
            }
            set
            {
                m_PAR_LoyaltyPlantServer = value;
            }
        }
        /// <summary>
        /// Stored and returned without trimming or format checks.
        /// </summary>
        public static String PAR_LoyaltyPlantWersja
        {
            get
            {
                return m_PAR_LoyaltyPlantWersja;
            }
            set
            {
                m_PAR_LoyaltyPlantWersja = value;
            }
        }

        /// <summary>
        /// Stored and returned without trimming.
        /// </summary>
        public static String PAR_LoyaltyPlantAPIKEY
        {
            get
            {
                return m_PAR_LoyaltyPlantAPIKEY;
            }
            set
            {
                m_PAR_LoyaltyPlantAPIKEY = value;
            }
        }

        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String PAR_LoyaltyPlantEstablishmentID
        {
            get
            {
                return m_PAR_LoyaltyPlantEstablishmentID;
            }
            set
            {
                m_PAR_LoyaltyPlantEstablishmentID = value;
            }
        }

        /// <summary>
        /// Changes only when a caller assigns it, so its value is whatever the most recent caller
        /// left.
        /// </summary>
        public static bool CzySchowalemEkranLogowania
        {
            get
            {
                return m_bCzySchowalemEkranLogowania;
            }
            set
            {
                m_bCzySchowalemEkranLogowania = value;
            }
        }

        /// <summary>
        /// Starts false and keeps its last assigned value.
        /// </summary>
        public static bool CzyLogowanieAkcja
        {
            get
            {
                return m_bCzyLogowanieAkcja;
            }
            set
            {
                m_bCzyLogowanieAkcja = value;
            }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static bool CzyObslugujemyPowiazaniaGosciWHotelu
        {
            get
            {
                return m_CzyObslugujemyPowiazaniaGosciWHotelu;
            }
            set
            {
                m_CzyObslugujemyPowiazaniaGosciWHotelu = value;
            }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static bool CzyMamyTrasyDostaw
        {
            get
            {
                return m_CzyMamyTrasyDostaw;
            }
            set
            {
                m_CzyMamyTrasyDostaw = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static bool CzyMamyAutoryzacjeTORVADOR
        {
            get
            {
                return m_CzyMamyAutoryzacjeTORVADOR;
            }
            set
            {
                m_CzyMamyAutoryzacjeTORVADOR = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static bool CzyDrukujemyNumerekDoRachunku
        {
            get
            {
                return m_CzyDrukujemyNumerekDoRachunku;
            }
            set
            {
                m_CzyDrukujemyNumerekDoRachunku = value;
            }
        }

        /// <summary>
        /// First of nine report-name properties. Each stores the string without trimming, so spaces
        /// set by a caller come back on read.
        /// </summary>
        public static String PAR_RADNazwaBilety
        {
            get
            {
                return m_PAR_RADNazwaBilety;
            }
            set
            {
                m_PAR_RADNazwaBilety = value;
            }
        }
        /// <summary>
        /// Same pattern as PAR_RADNazwaBilety.
        /// </summary>
        public static String PAR_RADNazwaBony
        {
            get
            {
                return m_PAR_RADNazwaBony;
            }
            set
            {
                m_PAR_RADNazwaBony = value;
            }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String PAR_RADNazwaFaktura
        {
            get
            {
                return m_PAR_RADNazwaFaktura;
            }
            set
            {
                m_PAR_RADNazwaFaktura = value;
            }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String PAR_RADNazwaFakturaUproszczona
        {
            get
            {
                return m_PAR_RADNazwaFakturaUproszczona;
            }
            set
            {
                m_PAR_RADNazwaFakturaUproszczona = value;
            }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String PAR_RADNazwaRachunek
        {
            get
            {
                return m_PAR_RADNazwaRachunek;
            }
            set
            {
                m_PAR_RADNazwaRachunek = value;
            }
        }
        /// <summary>
        /// Unlike RADIDRaportRachunkuKopii, this name setting has no fallback to the original; an
        /// empty value is returned as empty.
        /// </summary>
        public static String PAR_RADNazwaRachunekKopia
        {
            get
            {
                return m_PAR_RADNazwaRachunekKopia;
            }
            set
            {
                m_PAR_RADNazwaRachunekKopia = value;
            }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String PAR_RADNazwaRachunekWstepny
        {
            get
            {
                return m_PAR_RADNazwaRachunekWstepny;
            }
            set
            {
                m_PAR_RADNazwaRachunekWstepny = value;
            }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String PAR_RADNazwaRachunekWynos
        {
            get
            {
                return m_PAR_RADNazwaRachunekWynos;
            }
            set
            {
                m_PAR_RADNazwaRachunekWynos = value;
            }
        }
        /// <summary>
        /// No fallback to PAR_RADNazwaRachunekWynos when empty.
        /// </summary>
        public static String PAR_RADNazwaRachunekWynosKopia
        {
            get
            {
                return m_PAR_RADNazwaRachunekWynosKopia;
            }
            set
            {
                m_PAR_RADNazwaRachunekWynosKopia = value;
            }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static bool PAR_CzyObslugaStatusowStolikow
        {
            get
            {
                return m_PAR_CzyObslugaStatusowStolikow;
            }
            set
            {
                m_PAR_CzyObslugaStatusowStolikow = value;
            }
        }

        /// <summary>
        /// Int16 minutes. A value above 32767 cannot be stored, and an unchecked cast from a larger
        /// type wraps, for example (short)40000 gives -25536.
        /// </summary>
        public static Int16 PAR_IloscMinutPrzedRezerwacjaStolika
        {
            get
            {
                return m_PAR_IloscMinutPrzedRezerwacjaStolika;
            }
            set
            {
                m_PAR_IloscMinutPrzedRezerwacjaStolika = value;
            }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean PAR_CzyKontrolaIlosciZwracanychPOS
        {
            get
            {
                return m_PAR_CzyKontrolaIlosciZwracanychPOS;
            }
            set
            {
                m_PAR_CzyKontrolaIlosciZwracanychPOS = value;
            }
        }

        /// <summary>
        /// Stored without validating length or format.
        /// </summary>
        public static String PAR_KodUrzeduSkarbowego
        {
            get
            {
                return m_PAR_KodUrzeduSkarbowego;
            }
            set
            {
                m_PAR_KodUrzeduSkarbowego = value;
            }
        }
        /// <summary>
        /// Int32 identifier starting at 0.
        /// </summary>
        public static Int32 PAR_CechaOpisujacaPunktDostawy
        {
            get
            {
                return m_PAR_CechaOpisujacaPunktDostawy;
            }
            set
            {
                m_PAR_CechaOpisujacaPunktDostawy = value;
            }
        }
        /// <summary>
        /// Int32 identifier starting at 0.
        /// </summary>
        public static Int32 PAR_CechaOpisujacaNaszNumerUDostawcy
        {
            get
            {
                return m_PAR_CechaOpisujacaNaszNumerUDostawcy;
            }
            set
            {
                m_PAR_CechaOpisujacaNaszNumerUDostawcy = value;
            }
        }
        /// <summary>
        /// Int32 identifier starting at 0.
        /// </summary>
        public static Int32 PAR_CechaOpisujacaKodOdbiorcy
        {
            get
            {
                return m_PAR_CechaOpisujacaKodOdbiorcy;
            }
            set
            {
                m_PAR_CechaOpisujacaKodOdbiorcy = value;
            }
        }
        /// <summary>
        /// Key string returned exactly as stored.
        /// </summary>
        public static String PAR_KluczGoogleMaps
        {
            get
            {
                return m_PAR_KluczGoogleMaps;
            }
            set
            {
                m_PAR_KluczGoogleMaps = value;
            }
        }
        /// <summary>
        /// Int32 identifier starting at 0.
        /// </summary>
        public static Int32 PAR_OBRIDLogo
        {
            get
            {
                return m_PAR_OBRIDLogo;
            }
            set
            {
                m_PAR_OBRIDLogo = value;
            }
        }
        /// <summary>
        /// Selector starting at 0.
        /// </summary>
        public static Int32 PAR_RodzajCzytnikaLiniiPapilarnych
        {
            get
            {
                return m_PAR_RodzajCzytnikaLiniiPapilarnych;
            }
            set
            {
                m_PAR_RodzajCzytnikaLiniiPapilarnych = value;
            }
        }
        /// <summary>
        /// Stored without format checks.
        /// </summary>
        public static String PAR_FirmaILN
        {
            get
            {
                return m_PAR_FirmaILN;
            }
            set
            {
                m_PAR_FirmaILN = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean PAR_CzyZamowieniaSurowcowNaBazieCentralnej
        {
            get
            {
                return m_PAR_CzyZamowieniaSurowcowNaBazieCentralnej;
            }
            set
            {
                m_PAR_CzyZamowieniaSurowcowNaBazieCentralnej = value;
            }
        }
        /// <summary>
        /// Selector starting at 0, used alongside PAR_KatalogPlikowZBanku.
        /// </summary>
        public static Int32 PAR_RodzajSystemuBankowego
        {
            get
            {
                return m_PAR_RodzajSystemuBankowego;
            }
            set
            {
                m_PAR_RodzajSystemuBankowego = value;
            }
        }
        /// <summary>
        /// Stored as given; the setter does not check that the path exists or is well formed.
        /// </summary>
        public static String PAR_KatalogPlikowZBanku
        {
            get
            {
                return m_PAR_KatalogPlikowZBanku;
            }
            set
            {
                m_PAR_KatalogPlikowZBanku = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean PAR_CzyZatwierdzanieZamowien
        {
            get
            {
                return m_PAR_CzyZatwierdzanieZamowien;
            }
            set
            {
                m_PAR_CzyZatwierdzanieZamowien = value;
            }
        }
        /// <summary>
        /// Starts at 0m. Nothing ties it to PAR_KwotaZamowieniaDuza, so a caller could store 500
        /// here and 200 there.
        /// </summary>
        public static decimal PAR_KwotaZamowieniaMala
        {
            get
            {
                return m_PAR_KwotaZamowieniaMala;
            }
            set
            {
                m_PAR_KwotaZamowieniaMala = value;
            }
        }
        /// <summary>
        /// Starts at 0m, with no ordering check against PAR_KwotaZamowieniaMala.
        /// </summary>
        public static decimal PAR_KwotaZamowieniaDuza
        {
            get
            {
                return m_PAR_KwotaZamowieniaDuza;
            }
            set
            {
                m_PAR_KwotaZamowieniaDuza = value;
            }
        }
        /// <summary>
        /// Directory path stored without checks.
        /// </summary>
        public static String PAR_KatalogPlikowZamowien
        {
            get
            {
                return m_PAR_KatalogPlikowZamowien;
            }
            set
            {
                m_PAR_KatalogPlikowZamowien = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean PAR_CzyKontrolaBezpieczenstwaHasla
        {
            get
            {
                return m_PAR_CzyKontrolaBezpieczenstwaHasla;
            }
            set
            {
                m_PAR_CzyKontrolaBezpieczenstwaHasla = value;
            }
        }

        // SMS API
        public static Int32 PAR_RodzajSystemuSMS
        {
            // Selector starting at 0; the three SMS API strings below go with it.
            get
            {
                return m_PAR_RodzajSystemuSMS;
            }
            set
            {
                m_PAR_RodzajSystemuSMS = value;
            }
        }
        /// <summary>
        /// Unlike its neighbours, the getter trims on every read while the setter stores the raw
        /// value, so " 123 " reads back as "123". Assigning null makes the next read throw
        /// NullReferenceException.
        /// </summary>
        public static String PAR_SMSAPITelefonZwrotny
        {
            get
            {
                return m_PAR_SMSAPITelefonZwrotny.Trim();
            }
            set
            {
                m_PAR_SMSAPITelefonZwrotny = value;
            }
        }
        /// <summary>
        /// Returned exactly as stored, with no trimming.
        /// </summary>
        public static String PAR_SMSAPIHaslo
        {
            get
            {
                return m_PAR_SMSAPIHaslo;
            }
            set
            {
                m_PAR_SMSAPIHaslo = value;
            }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String PAR_SMSAPINazwaKlienta
        {
            get
            {
                return m_PAR_SMSAPINazwaKlienta;
            }
            set
            {
                m_PAR_SMSAPINazwaKlienta = value;
            }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzyOsobneParagonyNaKazdaStawkeVAT
        {
            get
            {
                return m_CzyOsobneParagonyNaKazdaStawkeVAT;
            }
            set
            {
                m_CzyOsobneParagonyNaKazdaStawkeVAT = value;
            }
        }
        /// <summary>
        /// Starts at 6 and can never exceed 255 because it is a byte. The setter also accepts 0.
        /// </summary>
        public static byte PAR_MaxIloscKolumnBonowania
        {
            get
            {
                return m_PAR_MaxIloscKolumnBonowania;
            }
            set
            {
                m_PAR_MaxIloscKolumnBonowania = value;
            }
        }
        /// <summary>
        /// Same limits as PAR_MaxIloscKolumnBonowania: starts at 6, byte range, 0 accepted.
        /// </summary>
        public static byte PAR_MaxIloscWierszyBonowania
        {
            get
            {
                return m_PAR_MaxIloscWierszyBonowania;
            }
            set
            {
                m_PAR_MaxIloscWierszyBonowania = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzyMamyZapytaniaOfertowe
        {
            get
            {
                return m_CzyMamyZapytaniaOfertowe;
            }
            set
            {
                m_CzyMamyZapytaniaOfertowe = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzyPokazywacKlawiszPonownegoWydrukuKK
        {
            get
            {
                return m_CzyPokazywacKlawiszPonownegoWydrukuKK;
            }
            set
            {
                m_CzyPokazywacKlawiszPonownegoWydrukuKK = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean PAR_CzyBlokowacDokumentyKasoweBezZmiany
        {
            get
            {
                return m_PAR_CzyBlokowacDokumentyKasoweBezZmiany;
            }
            set
            {
                m_PAR_CzyBlokowacDokumentyKasoweBezZmiany = value;
            }
        }
        /// <summary>
        /// Stored without format checks.
        /// </summary>
        public static String PAR_FirmaMailDoFirmy
        {
            get
            {
                return m_PAR_FirmaMailDoFirmy;
            }
            set
            {
                m_PAR_FirmaMailDoFirmy = value;
            }
        }
        /// <summary>
        /// Stored without format checks.
        /// </summary>
        public static String PAR_FirmaTelefon
        {
            get
            {
                return m_PAR_FirmaTelefon;
            }
            set
            {
                m_PAR_FirmaTelefon = value;
            }
        }
        /// <summary>
        /// Stored without format checks.
        /// </summary>
        public static String PAR_DodatkoweKontoBankowe
        {
            get
            {
                return m_PAR_DodatkoweKontoBankowe;
            }
            set
            {
                m_PAR_DodatkoweKontoBankowe = value;
            }
        }

        /// <summary>
        /// Int32 identifier starting at 0.
        /// </summary>
        public static Int32 PAR_KOGIDZywieniaIndywidualnego
        {
            get
            {
                return m_PAR_KOGIDZywieniaIndywidualnego;
            }
            set
            {
                m_PAR_KOGIDZywieniaIndywidualnego = value;
            }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean PAR_CzyIgnorowacZwrotyWRozchodzie
        {
            get
            {
                return m_PAR_CzyIgnorowacZwrotyWRozchodzie;
            }
            set
            {
                m_PAR_CzyIgnorowacZwrotyWRozchodzie = value;
            }
        }

        /// <summary>
        /// Connection text stored as given; parsing it is up to its readers.
        /// </summary>
        public static String PAR_ParametryKomunikacjiZOgrzewaniem
        {
            get
            {
                return m_PAR_ParametryKomunikacjiZOgrzewaniem;
            }
            set
            {
                m_PAR_ParametryKomunikacjiZOgrzewaniem = value;
            }
        }
        /// <summary>
        /// Byte selector starting at 0.
        /// </summary>
        public static byte PAR_TypOgrzewaniaHotelowego
        {
            get
            {
                return m_PAR_TypOgrzewaniaHotelowego;
            }
            set
            {
                m_PAR_TypOgrzewaniaHotelowego = value;
            }
        }
        /// <summary>
        /// Minutes as Int32 starting at 0, with no lower bound.
        /// </summary>
        public static Int32 PAR_CzasNagrzaniaPokojuMinut
        {
            get
            {
                return m_PAR_CzasNagrzaniaPokojuMinut;
            }
            set
            {
                m_PAR_CzasNagrzaniaPokojuMinut = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean PAR_CzyKalkulacjaRozbioruWJednakowychCenach
        {
            get
            {
                return m_PAR_CzyKalkulacjaRozbioruWJednakowychCenach;
            }
            set
            {
                m_PAR_CzyKalkulacjaRozbioruWJednakowychCenach = value;
            }
        }

        /// <summary>
        /// Exposes m_byPAR_RodzajFakturSprzedazy under a name without the "by" prefix.
        /// </summary>
        public static byte PAR_RodzajFakturSprzedazy
        {
            get
            {
                return m_byPAR_RodzajFakturSprzedazy;
            }
            set
            {
                m_byPAR_RodzajFakturSprzedazy = value;
            }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean PAR_CzyDostawyTylkoWCenachUzgodnionych
        {
            get
            {
                return m_PAR_CzyDostawyTylkoWCenachUzgodnionych;
            }
            set
            {
                m_PAR_CzyDostawyTylkoWCenachUzgodnionych = value;
            }
        }

        /// <summary>
        /// Int16 identifier, so values above 32767 do not fit.
        /// </summary>
        public static Int16 PAR_DOGIDSplatyKredytu
        {
            get
            {
                return m_PAR_DOGIDSplatyKredytu;
            }
            set
            {
                m_PAR_DOGIDSplatyKredytu = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean PAR_CzyZablokowacObliczanieSumRachunkowNaLiscie
        {
            get
            {
                return m_PAR_CzyZablokowacObliczanieSumRachunkowNaLiscie;
            }
            set
            {
                m_PAR_CzyZablokowacObliczanieSumRachunkowNaLiscie = value;
            }
        }

        /// <summary>
        /// Byte starting at 1.
        /// </summary>
        public static byte PAR_DomeldowanieDoIlosciOsob
        {
            get
            {
                return m_PAR_DomeldowanieDoIlosciOsob;
            }
            set
            {
                m_PAR_DomeldowanieDoIlosciOsob = value;
            }
        }
        /// <summary>
        /// Byte starting at 3.
        /// </summary>
        public static byte PAR_DomyslnaIloscOsobWPokoju
        {
            get
            {
                return m_PAR_DomyslnaIloscOsobWPokoju;
            }
            set
            {
                m_PAR_DomyslnaIloscOsobWPokoju = value;
            }
        }
        /// <summary>
        /// Byte starting at 1.
        /// </summary>
        public static byte PAR_WysylkaPotwRez
        {
            get
            {
                return m_PAR_WysylkaPotwRez;
            }
            set
            {
                m_PAR_WysylkaPotwRez = value;
            }
        }
        /// <summary>
        /// Byte starting at 0.
        /// </summary>
        public static byte PAR_OdswiezaniePokoi
        {
            get
            {
                return m_PAR_OdswiezaniePokoi;
            }
            set
            {
                m_PAR_OdswiezaniePokoi = value;
            }
        }

        /// <summary>
        /// Int16 identifier starting at 0.
        /// </summary>
        public static Int16 PAR_StolikiSSGDlaHotelu
        {
            get
            {
                return m_PAR_StolikiSSGDlaHotelu;
            }
            set
            {
                m_PAR_StolikiSSGDlaHotelu = value;
            }
        }
        /// <summary>
        /// Byte starting at 1.
        /// </summary>
        public static byte PAR_ZamykanieRachunkowDodanychDoGoscia
        {
            get
            {
                return m_PAR_ZamykanieRachunkowDodanychDoGoscia;
            }
            set
            {
                m_PAR_ZamykanieRachunkowDodanychDoGoscia = value;
            }
        }

        /// <summary>
        /// Backed by m_PAR_AutomatyczneGenerowanieZadanHousKeepingu, which is spelled without the
        /// second "e".
        /// </summary>
        public static Boolean PAR_AutomatyczneGenerowanieZadanHouseKeepingu
        {
            get
            {
                return m_PAR_AutomatyczneGenerowanieZadanHousKeepingu;
            }
            set
            {
                m_PAR_AutomatyczneGenerowanieZadanHousKeepingu = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean PAR_CzySprzatnieciePokojuPodlegaSkontrolowaniu
        {
            get
            {
                return m_PAR_CzySprzatnieciePokojuPodlegaSkontrolowaniu;
            }
            set
            {
                m_PAR_CzySprzatnieciePokojuPodlegaSkontrolowaniu = value;
            }
        }
        /// <summary>
        /// Byte despite the Czy prefix, starting at 1, so callers may store values other than 0 and
        /// 1.
        /// </summary>
        public static byte PAR_CzyWysylacSMSoNowejUsterce
        {
            get
            {
                return m_PAR_CzyWysylacSMSoNowejUsterce;
            }
            set
            {
                m_PAR_CzyWysylacSMSoNowejUsterce = value;
            }
        }
        /// <summary>
        /// Starts true.
        /// </summary>
        public static Boolean PAR_AutomatyczneOdswiezanieDiagramuRezerwacji
        {
            get
            {
                return m_PAR_AutomatyczneOdswiezanieDiagramuRezerwacji;
            }
            set
            {
                m_PAR_AutomatyczneOdswiezanieDiagramuRezerwacji = value;
            }
        }

        /// <summary>
        /// Starts true.
        /// </summary>
        public static Boolean PAR_NiewycenioneMiejscaWCeniePierwszego
        {
            get
            {
                return m_PAR_NiewycenioneMiejscaWCeniePierwszego;
            }
            set
            {
                m_PAR_NiewycenioneMiejscaWCeniePierwszego = value;
            }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean PAR_CzyKontrolaWyzywieniaZaPomocaKart
        {
            get
            {
                return m_PAR_CzyKontrolaWyzywieniaZaPomocaKart;
            }
            set
            {
                m_PAR_CzyKontrolaWyzywieniaZaPomocaKart = value;
            }
        }

        /// <summary>
        /// First of four independent "wymagac" flags, all starting false; setting one does not
        /// affect the others.
        /// </summary>
        public static Boolean PAR_CzyWymagacTypuPobytu
        {
            get
            {
                return m_PAR_CzyWymagacTypuPobytu;
            }
            set
            {
                m_PAR_CzyWymagacTypuPobytu = value;
            }
        }

        /// <summary>
        /// Independent of the other three "wymagac" flags.
        /// </summary>
        public static Boolean PAR_CzyWymagacZrodlaRezerwacji
        {
            get
            {
                return m_PAR_CzyWymagacZrodlaRezerwacji;
            }
            set
            {
                m_PAR_CzyWymagacZrodlaRezerwacji = value;
            }
        }
        /// <summary>
        /// Independent of the other three "wymagac" flags.
        /// </summary>
        public static Boolean PAR_CzyWymagacKanaluRezerwacji
        {
            get
            {
                return m_PAR_CzyWymagacKanaluRezerwacji;
            }
            set
            {
                m_PAR_CzyWymagacKanaluRezerwacji = value;
            }
        }

        /// <summary>
        /// Independent of the other three "wymagac" flags.
        /// </summary>
        public static Boolean PAR_CzyWymagacSegmentuRezerwacji
        {
            get
            {
                return m_PAR_CzyWymagacSegmentuRezerwacji;
            }
            set
            {
                m_PAR_CzyWymagacSegmentuRezerwacji = value;
            }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean PAR_TraktujAwarieJakoWolnePokoje
        {
            get
            {
                return m_PAR_TraktujAwarieJakoWolnePokoje;
            }
            set
            {
                m_PAR_TraktujAwarieJakoWolnePokoje = value;
            }
        }

        /// <summary>
        /// String returned exactly as stored.
        /// </summary>
        public static String PAR_NazwaWartosciPobytuZgodnaZCenaRezerwacji
        {
            get
            {
                return m_PAR_NazwaWartosciPobytuZgodnaZCenaRezerwacji;
            }
            set
            {
                m_PAR_NazwaWartosciPobytuZgodnaZCenaRezerwacji = value;
            }
        }

        /// <summary>
        /// Int32 identifier starting at 0.
        /// </summary>
        public static Int32 PAR_KOCIDZaszczepiony
        {
            get
            {
                return m_PAR_KOCIDZaszczepiony;
            }
            set
            {
                m_PAR_KOCIDZaszczepiony = value;
            }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzyMamyModulImportu
        {
            get
            {
                return m_CzyMamyModulImportu;
            }
            set
            {
                m_CzyMamyModulImportu = value;
            }
        }
        /// <summary>
        /// Int32 identifier starting at 0.
        /// </summary>
        public static Int32 KONIDZamowienProdukcji
        {
            get
            {
                return m_KONIDZamowienProdukcji;
            }
            set
            {
                m_KONIDZamowienProdukcji = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean PAR_CzyZamiennikiUniwersalneDotyczaAsygnat
        {
            get
            {
                return m_PAR_CzyZamiennikiUniwersalneDotyczaAsygnat;
            }
            set
            {
                m_PAR_CzyZamiennikiUniwersalneDotyczaAsygnat = value;
            }
        }

        /// <summary>
        /// Int16 time reserve starting at 0; its Poczatek counterpart is stored separately.
        /// </summary>
        public static Int16 PAR_RezerwaCzasowaProgramowaniaZamkaKoniec
        {
            get
            {
                return m_PAR_RezerwaCzasowaProgramowaniaZamkaKoniec;
            }
            set
            {
                m_PAR_RezerwaCzasowaProgramowaniaZamkaKoniec = value;
            }
        }
        /// <summary>
        /// Int16 starting at 0, stored independently of the Koniec value.
        /// </summary>
        public static Int16 PAR_RezerwaCzasowaProgramowaniaZamkaPoczatek
        {
            get
            {
                return m_PAR_RezerwaCzasowaProgramowaniaZamkaPoczatek;
            }
            set
            {
                m_PAR_RezerwaCzasowaProgramowaniaZamkaPoczatek = value;
            }
        }

        /// <summary>
        /// Int32 identifier starting at 0.
        /// </summary>
        public static Int32 PAR_KONIDIncydentalnego
        {
            get
            {
                return m_PAR_KONIDIncydentalnego;
            }
            set
            {
                m_PAR_KONIDIncydentalnego = value;
            }
        }

        /// <summary>
        /// Starts as "" and is returned untrimmed.
        /// </summary>
        public static String PAR_PKD
        {
            get
            {
                return m_PAR_PKD;
            }
            set
            {
                m_PAR_PKD = value;
            }
        }
        /// <summary>
        /// Byte copy count starting at 1; the setter also accepts 0.
        /// </summary>
        public static byte PAR_IloscEgzemplarzyWydrukowMagazynowych
        {
            get
            {
                return m_byPAR_IloscEgzemplarzyWydrukowMagazynowych;
            }
            set
            {
                m_byPAR_IloscEgzemplarzyWydrukowMagazynowych = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean PAR_CzyZmianyZalogi
        {
            get
            {
                return m_PAR_CzyZmianyZalogi;
            }
            set
            {
                m_PAR_CzyZmianyZalogi = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean PAR_CzyRezerwacjeHostelowe
        {
            get
            {
                return m_PAR_CzyRezerwacjeHostelowe;
            }
            set
            {
                m_PAR_CzyRezerwacjeHostelowe = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzyMaProcesyProdukcyjne
        {
            get
            {
                return m_CzyMaProcesyProdukcyjne;
            }
            set
            {
                m_CzyMaProcesyProdukcyjne = value;
            }
        }
        /// <summary>
        /// Backed by m_CzyMamyAutomatyczneScalanie, so search for that field as well when tracing
        /// writes.
        /// </summary>
        public static bool CzyScalanieRachunkowPOSWHotelu
        {
            get
            {
                return m_CzyMamyAutomatyczneScalanie;
            }
            set
            {
                m_CzyMamyAutomatyczneScalanie = value;
            }
        }
        /// <summary>
        /// Byte selector starting at 1.
        /// </summary>
        public static byte PAR_CoPokazywacNaDiagramieRezerwacji
        {
            get
            {
                return m_PAR_CoPokazywacNaDiagramieRezerwacji;
            }
            set
            {
                m_PAR_CoPokazywacNaDiagramieRezerwacji = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static bool PAR_CzySzczegoloweIlosciLudziWJP
        {
            get
            {
                return m_PAR_CzySzczegoloweIlosciLudziWJP;
            }
            set
            {
                m_PAR_CzySzczegoloweIlosciLudziWJP = value;
            }
        }

        // WEEKEND
        public static bool PAR_CzyPoniedzialekWeekend
        {
            // Starts false, like Wtorek through Piatek; only Sobota and Niedziela start true.
            get
            {
                return m_PAR_CzyPoniedzialekWeekend;
            }
            set
            {
                m_PAR_CzyPoniedzialekWeekend = value;
            }
        }

        /// <summary>
        /// Independent weekend flag, starting false.
        /// </summary>
        public static bool PAR_CzyWtorekWeekend
        {
            get
            {
                return m_PAR_CzyWtorekWeekend;
            }
            set
            {
                m_PAR_CzyWtorekWeekend = value;
            }
        }

        /// <summary>
        /// Independent weekend flag, starting false.
        /// </summary>
        public static bool PAR_CzySrodaWeekend
        {
            get
            {
                return m_PAR_CzySrodaWeekend;
            }
            set
            {
                m_PAR_CzySrodaWeekend = value;
            }
        }

        /// <summary>
        /// Independent weekend flag, starting false.
        /// </summary>
        public static bool PAR_CzyCzwartekWeekend
        {
            get
            {
                return m_PAR_CzyCzwartekWeekend;
            }
            set
            {
                m_PAR_CzyCzwartekWeekend = value;
            }
        }

        /// <summary>
        /// Independent weekend flag, starting false.
        /// </summary>
        public static bool PAR_CzyPiatekWeekend
        {
            get
            {
                return m_PAR_CzyPiatekWeekend;
            }
            set
            {
                m_PAR_CzyPiatekWeekend = value;
            }
        }

        /// <summary>
        /// Starts true.
        /// </summary>
        public static bool PAR_CzySobotaWeekend
        {
            get
            {
                return m_PAR_CzySobotaWeekend;
            }
            set
            {
                m_PAR_CzySobotaWeekend = value;
            }
        }

        /// <summary>
        /// Starts true.
        /// </summary>
        public static bool PAR_CzyNiedzielaWeekend
        {
            get
            {
                return m_PAR_CzyNiedzielaWeekend;
            }
            set
            {
                m_PAR_CzyNiedzielaWeekend = value;
            }
        }

        /// <summary>
        /// Byte starting at 2; the setter has no upper limit below 255.
        /// </summary>
        public static byte PAR_DokladnoscPrezentacjiKalkulacji
        {
            get
            {
                return m_PAR_DokladnoscPrezentacjiKalkulacji;
            }
            set
            {
                m_PAR_DokladnoscPrezentacjiKalkulacji = value;
            }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static bool PAR_CzyParagonWgKolejnosci
        {
            get
            {
                return m_PAR_CzyParagonWgKolejnosci;
            }
            set
            {
                m_PAR_CzyParagonWgKolejnosci = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean PAR_CzyVATZaleznyOdKasy
        {
            get
            {
                return m_PAR_CzyVATZaleznyOdKasy;
            }
            set
            {
                m_PAR_CzyVATZaleznyOdKasy = value;
            }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean PAR_CzyGospodarkaMagazynowaWWalucie
        {
            get
            {
                return m_PAR_CzyGospodarkaMagazynowaWWalucie;
            }
            set
            {
                m_PAR_CzyGospodarkaMagazynowaWWalucie = value;
            }
        }
        /// <summary>
        /// Exposes the field with the "b" prefix under a name without it.
        /// </summary>
        public static Boolean PAR_CzyBlokowacPrzeliczanieRabatow
        {
            get
            {
                return m_bPAR_CzyBlokowacPrzeliczanieRabatow;
            }
            set
            {
                m_bPAR_CzyBlokowacPrzeliczanieRabatow = value;
            }
        }
        /// <summary>
        /// Byte selector starting at 0.
        /// </summary>
        public static byte PAR_KPDoFaktur
        {
            get
            {
                return m_byPAR_KPDoFaktur;
            }
            set
            {
                m_byPAR_KPDoFaktur = value;
            }
        }
        /// <summary>
        /// Byte selector starting at 0.
        /// </summary>
        public static byte PAR_KPDoRachunkow
        {
            get
            {
                return m_byPAR_KPDoRachunkow;
            }
            set
            {
                m_byPAR_KPDoRachunkow = value;
            }
        }
        /// <summary>
        /// Derived flag with no setter: true only when ARTIDOplataKlimatyczna is above 0 and the
        /// hidden flag is false. For example, ID 0 gives false whatever the flag; ID 15 with the
        /// flag false gives true; ID 15 with the flag true gives false.
        /// </summary>
        public static Boolean CzyPokazywacOplateKlimatyczna
        {
            get
            {
                if (ARTIDOplataKlimatyczna > 0 && m_PAR_CzyUkrytaOplataKlimatyczna == false)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// Turning this on makes CzyPokazywacOplateKlimatyczna false even when an ARTID is
        /// configured.
        /// </summary>
        public static bool PAR_CzyUkrytaOplataKlimatyczna
        {
            get
            {
                return m_PAR_CzyUkrytaOplataKlimatyczna;
            }
            set
            {
                m_PAR_CzyUkrytaOplataKlimatyczna = value;
            }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean PAR_CzyRozszerzonaListaTowarow
        {
            get
            {
                return m_PAR_CzyRozszerzonaListaTowarow;
            }
            set
            {
                m_PAR_CzyRozszerzonaListaTowarow = value;
            }
        }
        /// <summary>
        /// When the stored text is empty, the getter writes a fixed default banner into the field
        /// before returning it, so the field is no longer empty after that read. Assigning an empty
        /// string brings the default back on the next read. Assigning null makes the next read
        /// throw, because the getter checks Length.
        /// </summary>
        public static String PAR_TekstReklamowyNaDF
        {
            get
            {
                if (m_strPAR_TekstReklamowyNaDF.Length == 0)
                {
                    m_strPAR_TekstReklamowyNaDF = "ZALTAREN System";
                }
                return m_strPAR_TekstReklamowyNaDF;
            }
            set
            {
                m_strPAR_TekstReklamowyNaDF = value;
            }
        }
        /// <summary>
        /// Int32 report identifier starting at 0, with no fallback.
        /// </summary>
        public static Int32 PAR_RADIDRaportFakturyUproszczonej
        {
            get
            {
                return m_PAR_RADIDRaportFakturyUproszczonej;
            }
            set
            {
                m_PAR_RADIDRaportFakturyUproszczonej = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean PAR_CzyNieUnikalnyKodKreskowy
        {
            get
            {
                return m_PAR_CzyNieUnikalnyKodKreskowy;
            }
            set
            {
                m_PAR_CzyNieUnikalnyKodKreskowy = value;
            }
        }
        /// <summary>
        /// Derived flag: true when PAR_NazwaCechyR has at least one character. That setter trims,
        /// so a name of spaces is stored as "" and this reads false.
        /// </summary>
        public static Boolean CzyObslugujemyCecheR
        {
            get
            {
                if (PAR_NazwaCechyR.Length > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// Same rule as CzyObslugujemyCecheR, applied to PAR_NazwaCechyP.
        /// </summary>
        public static Boolean CzyObslugujemyCecheP
        {
            get
            {
                if (PAR_NazwaCechyP.Length > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// Same rule as CzyObslugujemyCecheR, applied to PAR_NazwaCechyK.
        /// </summary>
        public static Boolean CzyObslugujemyCecheK
        {
            get
            {
                if (PAR_NazwaCechyK.Length > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// The setter trims before storing, so "  X " is stored as "X". Assigning null throws
        /// NullReferenceException from Trim before the field changes.
        /// </summary>
        public static String PAR_NazwaCechyR
        {
            get
            {
                return m_PAR_NazwaCechyR;
            }
            set
            {
                m_PAR_NazwaCechyR = value.Trim();
            }
        }
        /// <summary>
        /// Trims on set like PAR_NazwaCechyR; null throws.
        /// </summary>
        public static String PAR_NazwaCechyP
        {
            get
            {
                return m_PAR_NazwaCechyP;
            }
            set
            {
                m_PAR_NazwaCechyP = value.Trim();
            }
        }
        /// <summary>
        /// Trims on set like PAR_NazwaCechyR; null throws.
        /// </summary>
        public static String PAR_NazwaCechyK
        {
            get
            {
                return m_PAR_NazwaCechyK;
            }
            set
            {
                m_PAR_NazwaCechyK = value.Trim();
            }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static bool PAR_CzyMozliweWpisanieNumeruKartyZReki
        {
            get
            {
                return m_PAR_CzyMozliweWpisanieNumeruKartyZReki;
            }
            set
            {
                m_PAR_CzyMozliweWpisanieNumeruKartyZReki = value;
            }
        }

        /// <summary>
        /// Starts true.
        /// </summary>
        public static Boolean PAR_CzyPytacODaneKontrahenta
        {
            get
            {
                return m_PAR_CzyPytacODaneKontrahenta;
            }
            set
            {
                m_PAR_CzyPytacODaneKontrahenta = value;
            }
        }

        /// <summary>
        /// Derived flag: true only when both the company-code and station-code strings have a
        /// character that is not whitespace. The getter trims when it checks, while the setters
        /// store raw text, so "  " with "X" gives false and "A" with "X" gives true. A null in
        /// either field makes this getter throw.
        /// </summary>
        public static Boolean CzyMamyPayback
        {
            get
            {
                if (m_PAR_PaybackKodFirmy.Trim().Length > 0 && m_PAR_PaybackKodStanowiska.Trim().Length > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// Stored untrimmed; CzyMamyPayback trims only for its own check.
        /// </summary>
        public static String PAR_PaybackKodFirmy
        {
            get
            {
                return m_PAR_PaybackKodFirmy;
            }
            set
            {
                m_PAR_PaybackKodFirmy = value;
            }
        }
        /// <summary>
        /// Stored untrimmed; CzyMamyPayback trims only for its own check.
        /// </summary>
        public static String PAR_PaybackKodStanowiska
        {
            get
            {
                return m_PAR_PaybackKodStanowiska;
            }
            set
            {
                m_PAR_PaybackKodStanowiska = value;
            }
        }
        /// <summary>
        /// Not part of the CzyMamyPayback check.
        /// </summary>
        public static String PAR_PaybackKodWysylki
        {
            get
            {
                return m_PAR_PaybackKodWysylki;
            }
            set
            {
                m_PAR_PaybackKodWysylki = value;
            }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String PAR_PaybackAdresFTP
        {
            get
            {
                return m_PAR_PaybackAdresFTP;
            }
            set
            {
                m_PAR_PaybackAdresFTP = value;
            }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String PAR_PaybackUzytkownikFTP
        {
            get
            {
                return m_PAR_PaybackUzytkownikFTP;
            }
            set
            {
                m_PAR_PaybackUzytkownikFTP = value;
            }
        }
        /// <summary>
        /// Returned as plain text, exactly as stored.
        /// </summary>
        public static String PAR_PaybackHasloFTP
        {
            get
            {
                return m_PAR_PaybackHasloFTP;
            }
            set
            {
                m_PAR_PaybackHasloFTP = value;
            }
        }
        /// <summary>
        /// Starts at 30, with no lower bound.
        /// </summary>
        public static Int32 PAR_DlugoscOkresuLaczeniaRezerwacjiDni
        {
            get
            {
                return m_PAR_DlugoscOkresuLaczeniaRezerwacjiDni;
            }
            set
            {
                m_PAR_DlugoscOkresuLaczeniaRezerwacjiDni = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzyWolnoWystawiacZeroweFakturyVATSprzedazy
        {
            get
            {
                return m_CzyWolnoWystawiacZeroweFakturyVATSprzedazy;
            }
            set
            {
                m_CzyWolnoWystawiacZeroweFakturyVATSprzedazy = value;
            }
        }
        /// <summary>
        /// Int32 starting at 0.
        /// </summary>
        public static Int32 PAR_NrDFRachunkuDoFaktury
        {
            get
            {
                return m_PAR_NrDFRachunkuDoFaktury;
            }
            set
            {
                m_PAR_NrDFRachunkuDoFaktury = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean PAR_CzyDopisywacKontaKontrahentom
        {
            get
            {
                return m_PAR_CzyDopisywacKontaKontrahentom;
            }
            set
            {
                m_PAR_CzyDopisywacKontaKontrahentom = value;
            }
        }
        /// <summary>
        /// Starts as "" and is returned unchanged.
        /// </summary>
        public static String PAR_DodatekDoIDkontrahentaPrzyWysylcedoFK
        {
            get
            {
                return m_PAR_DodatekDoIDkontrahentaPrzyWysylcedoFK;
            }
            set
            {
                m_PAR_DodatekDoIDkontrahentaPrzyWysylcedoFK = value;
            }
        }
        /// <summary>
        /// Byte with a Czy prefix, starting at 0.
        /// </summary>
        public static byte PAR_CzyOgraniczenieSprzedazyDoKATPrzypisanych
        {
            get
            {
                return m_PAR_CzyOgraniczenieSprzedazyDoKATPrzypisanych;
            }
            set
            {
                m_PAR_CzyOgraniczenieSprzedazyDoKATPrzypisanych = value;
            }
        }
        /// <summary>
        /// Stored without format checks.
        /// </summary>
        public static String MailDoKierownikaRecepcji
        {
            get
            {
                return m_MailDoKierownikaRecepcji;
            }
            set
            {
                m_MailDoKierownikaRecepcji = value;
            }
        }

        /// <summary>
        /// First of three independent Int32 selectors starting at 0.
        /// </summary>
        public static Int32 PAR_PytanieOPowodZwrotu
        {
            get
            {
                return m_iPAR_PytanieOPowodZwrotu;
            }
            set
            {
                m_iPAR_PytanieOPowodZwrotu = value;
            }
        }
        /// <summary>
        /// Independent of PAR_PytanieOPowodZwrotu.
        /// </summary>
        public static Int32 PAR_PytanieOPowodStorna
        {
            get
            {
                return m_iPAR_PytanieOPowodStorna;
            }
            set
            {
                m_iPAR_PytanieOPowodStorna = value;
            }
        }
        /// <summary>
        /// Independent of the two selectors above it.
        /// </summary>
        public static Int32 PAR_PytanieOPowodStornaCalosci
        {
            get
            {
                return m_iPAR_PytanieOPowodStornaCalosci;
            }
            set
            {
                m_iPAR_PytanieOPowodStornaCalosci = value;
            }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static bool CzyZatwierdzanieZMPAutomatyczne
        {
            get
            {
                return m_CzyZatwierdzanieZMPAutomatyczne;
            }
            set
            {
                m_CzyZatwierdzanieZMPAutomatyczne = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static bool CzyZamowieniaProdukcjiWedlugJP
        {
            get
            {
                return m_CzyZamowieniaProdukcjiWedlugJP;
            }
            set
            {
                m_CzyZamowieniaProdukcjiWedlugJP = value;
            }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean PAR_CzyKontrolaStanuPrzyBonowaniu
        {
            get
            {
                return m_bPAR_CzyKontrolaStanuPrzyBonowaniu;
            }
            set
            {
                m_bPAR_CzyKontrolaStanuPrzyBonowaniu = value;
            }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean PAR_CzyBlokowacWydrukMakrOtwartyOkres
        {
            get
            {
                return m_PAR_CzyBlokowacWydrukMakrOtwartyOkres;
            }
            set
            {
                m_PAR_CzyBlokowacWydrukMakrOtwartyOkres = value;
            }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static bool PAR_CzyBlokowacPZZCenaZero
        {
            get
            {
                return m_PAR_CzyBlokowacPZZCenaZero;
            }
            set
            {
                m_PAR_CzyBlokowacPZZCenaZero = value;
            }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static bool PAR_CzyArtykulyWgLokalu
        {
            get
            {
                return m_PAR_CzyArtykulyWgLokalu;
            }
            set
            {
                m_PAR_CzyArtykulyWgLokalu = value;
            }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static string PAR_TytulMailaPotwierdzajacegoRezerwacje
        {
            get
            {
                return m_PAR_TytulMailaPotwierdzajacegoRezerwacje;
            }
            set
            {
                m_PAR_TytulMailaPotwierdzajacegoRezerwacje = value;
            }
        }

        /// <summary>
        /// Byte with a Czy prefix, starting at 0.
        /// </summary>
        public static byte PAR_CzyPytacOParagonPoWystawieniuFaktury
        {
            get
            {
                return m_PAR_CzyPytacOParagonPoWystawieniuFaktury;
            }
            set
            {
                m_PAR_CzyPytacOParagonPoWystawieniuFaktury = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean PAR_CzyStornowacWszystkieCzesciPizzy
        {
            get
            {
                return m_PAR_CzyStornowacWszystkieCzesciPizzy;
            }
            set
            {
                m_PAR_CzyStornowacWszystkieCzesciPizzy = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean PAR_CzyStornowacDobonowaneAutomatycznie
        {
            get
            {
                return m_PAR_CzyStornowacDobonowaneAutomatycznie;
            }
            set
            {
                m_PAR_CzyStornowacDobonowaneAutomatycznie = value;
            }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean PAR_CzyMozliwaWielostanowiskowaEdycjaRezerwacji
        {
            get
            {
                return m_PAR_CzyMozliwaWielostanowiskowaEdycjaRezerwacji;
            }
            set
            {
                m_PAR_CzyMozliwaWielostanowiskowaEdycjaRezerwacji = value;
            }
        }

        /// <summary>
        /// Byte identifier starting at 0.
        /// </summary>
        public static Byte PAR_PonLFPLIDPlatnosciOnline
        {
            get
            {
                return m_byPAR_PonLFPLIDPlatnosciOnline;
            }
            set
            {
                m_byPAR_PonLFPLIDPlatnosciOnline = value;
            }
        }

        /// <summary>
        /// Int32 identifier starting at 0.
        /// </summary>
        public static Int32 PAR_SSPIDPonL
        {
            get
            {
                return m_iPAR_SSPIDPonL;
            }
            set
            {
                m_iPAR_SSPIDPonL = value;
            }
        }

        /// <summary>
        /// Starts at 0 and is stored separately from the month count below.
        /// </summary>
        public static Int32 PAR_IloscDniDoObliczaniaObrotu
        {
            get
            {
                return m_iPAR_IloscDniDoObliczaniaObrotu;
            }
            set
            {
                m_iPAR_IloscDniDoObliczaniaObrotu = value;
            }
        }

        /// <summary>
        /// Starts at 0, independent of the day count.
        /// </summary>
        public static Int32 PAR_IloscMiesiecyDoObliczaniaObrotu
        {
            get
            {
                return m_iPAR_IloscMiesiecyDoObliczaniaObrotu;
            }
            set
            {
                m_iPAR_IloscMiesiecyDoObliczaniaObrotu = value;
            }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean PAR_MailSerwerDisableSSL
        {
            get
            {
                return m_bPAR_MailSerwerDisableSSL;
            }
            set
            {
                m_bPAR_MailSerwerDisableSSL = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean PAR_CzyLaczycRachunkiPoBarCode
        {
            get
            {
                return m_bPAR_CzyLaczycRachunkiPoBarCode;
            }
            set
            {
                m_bPAR_CzyLaczycRachunkiPoBarCode = value;
            }
        }
        /// <summary>
        /// Starts at 0; negatives are kept.
        /// </summary>
        public static Int32 PAR_IleMinutOpoznieniaUkrywaRachunek
        {
            get
            {
                return m_iPAR_IleMinutOpoznieniaUkrywaRachunek;
            }
            set
            {
                m_iPAR_IleMinutOpoznieniaUkrywaRachunek = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean PAR_CzyMeldowanieDoPracyWLokalu
        {
            get
            {
                return m_bPAR_CzyMeldowanieDoPracyWLokalu;
            }
            set
            {
                m_bPAR_CzyMeldowanieDoPracyWLokalu = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean PAR_CzyKDSDwustanowy
        {
            get
            {
                return m_bPAR_CzyKDSDwustanowy;
            }
            set
            {
                m_bPAR_CzyKDSDwustanowy = value;
            }
        }
        /// <summary>
        /// Starts at 60; unlike PAR_InterwalOdbieraniaParagonow, there is no lower clamp.
        /// </summary>
        public static Int32 PAR_InterwalOdczytuCentrali
        {
            get
            {
                return m_iPAR_InterwalOdczytuCentrali;
            }
            set
            {
                m_iPAR_InterwalOdczytuCentrali = value;
            }
        }
        /// <summary>
        /// Starts at 60, no clamp.
        /// </summary>
        public static Int32 PAR_CzasOczekiwaniaNaOdpowiedzCentrali
        {
            get
            {
                return m_iPAR_CzasOczekiwaniaNaOdpowiedzCentrali;
            }
            set
            {
                m_iPAR_CzasOczekiwaniaNaOdpowiedzCentrali = value;
            }
        }
        /// <summary>
        /// Starts at 100, no clamp.
        /// </summary>
        public static Int32 PAR_WielkoscBuforaCentrali
        {
            get
            {
                return m_iPAR_WielkoscBuforaCentrali;
            }
            set
            {
                m_iPAR_WielkoscBuforaCentrali = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static bool PAR_CzyIgnorowacBrakKierunkuRozchodu
        {
            get
            {
                return m_bPAR_CzyIgnorowacBrakKierunkuRozchodu;
            }
            set
            {
                m_bPAR_CzyIgnorowacBrakKierunkuRozchodu = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static bool PAR_CzyResztaNaParagonie
        {
            get
            {
                return m_bPAR_CzyResztaNaParagonie;
            }
            set
            {
                m_bPAR_CzyResztaNaParagonie = value;
            }
        }
        /// <summary>
        /// Int32 identifier starting at 0.
        /// </summary>
        public static Int32 PAR_ARTIDZaliczkiHotelowej
        {
            get
            {
                return m_PAR_ARTIDZaliczkiHotelowej;
            }
            set
            {
                m_PAR_ARTIDZaliczkiHotelowej = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static bool PAR_CzyKierowcaWybieraTylkoKodem
        {
            get
            {
                return m_bPAR_CzyKierowcaWybieraTylkoKodem;
            }
            set
            {
                m_bPAR_CzyKierowcaWybieraTylkoKodem = value;
            }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static bool PAR_CzyPizzaDzielonaWCenieNajdrozszej
        {
            get
            {
                return m_bPAR_CzyPizzaDzielonaWCenieNajdrozszej;
            }
            set
            {
                m_bPAR_CzyPizzaDzielonaWCenieNajdrozszej = value;
            }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static bool CzyZapisDziennikaRozchodu
        {
            get
            {
                return m_CzyZapisDziennikaRozchodu;
            }
            set
            {
                m_CzyZapisDziennikaRozchodu = value;
            }
        }

        /// <summary>
        /// Int identifier starting at 0.
        /// </summary>
        public static int SSPIDSejfu
        {
            get
            {
                return m_SSPIDSejfu;
            }
            set
            {
                m_SSPIDSejfu = value;
            }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static bool CzyHotelWieloobiektowy
        {
            get
            {
                return m_CzyHotelWieloobiektowy;
            }
            set
            {
                m_CzyHotelWieloobiektowy = value;
            }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static bool CzySaSystemyRezerwacjiInternetowej
        {
            get
            {
                return m_CzySaSystemyRezerwacjiInternetowej;
            }
            set
            {
                m_CzySaSystemyRezerwacjiInternetowej = value;
            }
        }

        /// <summary>
        /// Stored in its own field, separate from CzySerwisCentral further down; setting one leaves
        /// the other unchanged.
        /// </summary>
        public static bool CzyMamySerwisCentral
        {
            get
            {
                return m_CzyMamySerwisCentral;
            }
            set
            {
                m_CzyMamySerwisCentral = value;
            }
        }


        /// <summary>
        /// Derived flag: true only while JezykKlawiaturyEkranowej equals 1. The default 0, and
        /// every other value, gives false.
        /// </summary>
        public static bool CzySzwecja
        {
            get
            {
                if (JezykKlawiaturyEkranowej == 1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean PAR_CzyWydrukOlapBezKolorow
        {
            get
            {
                return m_bPAR_CzyWydrukOlapBezKolorow;
            }
            set
            {
                m_bPAR_CzyWydrukOlapBezKolorow = value;
            }
        }
        /// <summary>
        /// Byte selector starting at 0, paired with the connection string below.
        /// </summary>
        public static byte PAR_TypSystemuPrzywolawczego
        {
            get
            {
                return m_byPAR_TypSystemuPrzywolawczego;
            }
            set
            {
                m_byPAR_TypSystemuPrzywolawczego = value;
            }
        }

        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String PAR_PolaczenieSystemuPrzywolawczego
        {
            get
            {
                return m_strPAR_PolaczenieSystemuPrzywolawczego;
            }
            set
            {
                m_strPAR_PolaczenieSystemuPrzywolawczego = value;
            }
        }

        /// <summary>
        /// Byte starting at 1.
        /// </summary>
        public static byte PAR_TypNaglowkaEkranuRachunku
        {
            get
            {
                return m_byPAR_TypNaglowkaEkranuRachunku;
            }
            set
            {
                m_byPAR_TypNaglowkaEkranuRachunku = value;
            }
        }
        /// <summary>
        /// Starts at 4; the byte type caps it at 255 and the setter accepts 0.
        /// </summary>
        public static byte PAR_MaksymalnyPodzialPizzy
        {
            get
            {
                return m_byPAR_MaksymalnyPodzialPizzy;
            }
            set
            {
                m_byPAR_MaksymalnyPodzialPizzy = value;
            }
        }

        /// <summary>
        /// Int32 identifier starting at 0.
        /// </summary>
        public static Int32 LOKIDSkladaniaZamowienProdukcji
        {
            get
            {
                return m_LOKIDSkladaniaZamowienProdukcji;
            }
            set
            {
                m_LOKIDSkladaniaZamowienProdukcji = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzyZamowieniaProdukcjiNaBazieCentralnej
        {
            get
            {
                return m_CzyZamowieniaProdukcjiNaBazieCentralnej;
            }
            set
            {
                m_CzyZamowieniaProdukcjiNaBazieCentralnej = value;
            }
        }
        /// <summary>
        /// Read by CzyPokazywacOplateKlimatyczna, which treats any value of 0 or below as not
        /// configured.
        /// </summary>
        public static Int32 ARTIDOplataKlimatyczna
        {
            get
            {
                return m_ARTIDOplataKlimatyczna;
            }
            set
            {
                m_ARTIDOplataKlimatyczna = value;
            }
        }
        /// <summary>
        /// Int32 starting at 0, no range check.
        /// </summary>
        public static Int32 OdJakiegoDniaNaliczamyOplateKlimatyczna
        {
            get
            {
                return m_OdJakiegoDniaNaliczamyOplateKlimatyczna;
            }
            set
            {
                m_OdJakiegoDniaNaliczamyOplateKlimatyczna = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzyOplataKlimatycznaOdDobyHotelowej
        {
            get
            {
                return m_CzyOplataKlimatycznaOdDobyHotelowej;
            }
            set
            {
                m_CzyOplataKlimatycznaOdDobyHotelowej = value;
            }
        }
        /// <summary>
        /// Byte starting at 1.
        /// </summary>
        public static byte SposobPobieraniaTransferow
        {
            get
            {
                return m_SposobPobieraniaTransferow;
            }
            set
            {
                m_SposobPobieraniaTransferow = value;
            }
        }

        /// <summary>
        /// Byte starting at 1.
        /// </summary>
        public static byte SposobWysylaniaTransferow
        {
            get
            {
                return m_SposobWysylaniaTransferow;
            }
            set
            {
                m_SposobWysylaniaTransferow = value;
            }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static bool PAR_CzyKontrolowacPoprawnoscNIP
        {
            get { return m_bPAR_CzyKontrolowacPoprawnoscNIP; }
            set { m_bPAR_CzyKontrolowacPoprawnoscNIP = value; }
        }

        /// <summary>
        /// Backed by m_iPAR_ZGZIDDomyslna.
        /// </summary>
        public static Int32 DomyslnaGrupaZywieniowa
        {
            get { return m_iPAR_ZGZIDDomyslna; }
            set { m_iPAR_ZGZIDDomyslna = value; }
        }

        /// <summary>
        /// Starts true.
        /// </summary>
        public static bool CzyZawartosciNaKlawiszach
        {
            get
            {
                return m_bCzyZawartosciNaKlawiszach;
            }
            set
            {
                m_bCzyZawartosciNaKlawiszach = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzyKontrolaSchodkaPodatkowego
        {
            get
            {
                return m_CzyKontrolaSchodkaPodatkowego;
            }
            set
            {
                m_CzyKontrolaSchodkaPodatkowego = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static bool PAR_CzyKoniecznaGrupaDokumentow
        {
            get
            {
                return m_bPAR_CzyKoniecznaGrupaDokumentow;
            }
            set
            {
                m_bPAR_CzyKoniecznaGrupaDokumentow = value;
            }
        }
        /// <summary>
        /// Byte identifier starting at 0.
        /// </summary>
        public static byte TORIDDomyslnyDlaHotelu
        {
            get
            {
                return m_TORIDDomyslnyDlaHotelu;
            }
            set
            {
                m_TORIDDomyslnyDlaHotelu = value;
            }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static bool PAR_CzyZamowieniaOpoznioneGenerowacNatychmiast
        {
            get { return m_bPAR_CzyZamowieniaOpoznioneGenerowacNatychmiast; }
            set { m_bPAR_CzyZamowieniaOpoznioneGenerowacNatychmiast = value; }
        }

        /// <summary>
        /// The four address strings from here on start as "" and are returned untrimmed.
        /// </summary>
        public static string PAR_FirmaPoczta
        {
            get { return m_PAR_FirmaPoczta; }
            set { m_PAR_FirmaPoczta = value; }
        }

        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static string PAR_FirmaGmina
        {
            get { return m_PAR_FirmaGmina; }
            set { m_PAR_FirmaGmina = value; }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static string PAR_FirmaPowiat
        {
            get { return m_PAR_FirmaPowiat; }
            set { m_PAR_FirmaPowiat = value; }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static string PAR_FirmaWojewodztwo
        {
            get { return m_PAR_FirmaWojewodztwo; }
            set { m_PAR_FirmaWojewodztwo = value; }
        }

        /// <summary>
        /// One of twelve flags that CzyObiektCaloroczny combines; all start false.
        /// </summary>
        public static bool CzyPracujeWStyczniu
        {
            get { return m_CzyPracujeWStyczniu; }
            set { m_CzyPracujeWStyczniu = value; }
        }

        /// <summary>
        /// Combined by CzyObiektCaloroczny.
        /// </summary>
        public static bool CzyPracujeWLutym
        {
            get { return m_CzyPracujeWLutym; }
            set { m_CzyPracujeWLutym = value; }
        }

        /// <summary>
        /// Combined by CzyObiektCaloroczny.
        /// </summary>
        public static bool CzyPracujeWMarcu
        {
            get { return m_CzyPracujeWMarcu; }
            set { m_CzyPracujeWMarcu = value; }
        }

        /// <summary>
        /// Combined by CzyObiektCaloroczny.
        /// </summary>
        public static bool CzyPracujeWKwietniu
        {
            get { return m_CzyPracujeWKwietniu; }
            set { m_CzyPracujeWKwietniu = value; }
        }

        /// <summary>
        /// Combined by CzyObiektCaloroczny.
        /// </summary>
        public static bool CzyPracujeWMaju
        {
            get { return m_CzyPracujeWMaju; }
            set { m_CzyPracujeWMaju = value; }
        }

        /// <summary>
        /// Combined by CzyObiektCaloroczny.
        /// </summary>
        public static bool CzyPracujeWCzerwcu
        {
            get { return m_CzyPracujeWCzerwcu; }
            set { m_CzyPracujeWCzerwcu = value; }
        }

        /// <summary>
        /// Combined by CzyObiektCaloroczny.
        /// </summary>
        public static bool CzyPracujeWLipcu
        {
            get { return m_CzyPracujeWLipcu; }
            set { m_CzyPracujeWLipcu = value; }
        }

        /// <summary>
        /// Combined by CzyObiektCaloroczny.
        /// </summary>
        public static bool CzyPracujeWSierpniu
        {
            get { return m_CzyPracujeWSierpniu; }
            set { m_CzyPracujeWSierpniu = value; }
        }

        /// <summary>
        /// Combined by CzyObiektCaloroczny.
        /// </summary>
        public static bool CzyPracujeWeWrzesniu
        {
            get { return m_CzyPracujeWeWrzesniu; }
            set { m_CzyPracujeWeWrzesniu = value; }
        }

        /// <summary>
        /// Combined by CzyObiektCaloroczny.
        /// </summary>
        public static bool CzyPracujeWPazdzierniku
        {
            get { return m_CzyPracujeWPazdzierniku; }
            set { m_CzyPracujeWPazdzierniku = value; }
        }

        /// <summary>
        /// Combined by CzyObiektCaloroczny.
        /// </summary>
        public static bool CzyPracujeWListopadzie
        {
            get { return m_CzyPracujeWListopadzie; }
            set { m_CzyPracujeWListopadzie = value; }
        }

        /// <summary>
        /// Combined by CzyObiektCaloroczny.
        /// </summary>
        public static bool CzyPracujeWGrudniu
        {
            get { return m_CzyPracujeWGrudniu; }
            set { m_CzyPracujeWGrudniu = value; }
        }

        /// <summary>
        /// Derived flag: the logical AND of all twelve CzyPracujeW... properties. With the defaults
        /// (all false) it reads false; with eleven set and one unset it is still false; only all
        /// twelve set give true.
        /// </summary>
        public static bool CzyObiektCaloroczny
        {
            get
            {
                return CzyPracujeWGrudniu && CzyPracujeWListopadzie && CzyPracujeWPazdzierniku && CzyPracujeWeWrzesniu && CzyPracujeWSierpniu && CzyPracujeWLipcu && CzyPracujeWCzerwcu && CzyPracujeWMaju && CzyPracujeWKwietniu && CzyPracujeWMarcu && CzyPracujeWLutym && CzyPracujeWStyczniu;
            }
        }

        /// <summary>
        /// Byte count; the lower-case "ilosc" in its name differs from its neighbours.
        /// </summary>
        public static byte PAR_iloscRestauracji
        {
            get { return m_PAR_iloscRestauracji; }
            set { m_PAR_iloscRestauracji = value; }
        }

        /// <summary>
        /// Byte count, 0..255.
        /// </summary>
        public static byte PAR_IloscBarow
        {
            get { return m_PAR_IloscBarow; }
            set { m_PAR_IloscBarow = value; }
        }

        /// <summary>
        /// Byte count, 0..255.
        /// </summary>
        public static byte PAR_IloscStolowek
        {
            get { return m_PAR_IloscStolowek; }
            set { m_PAR_IloscStolowek = value; }
        }

        /// <summary>
        /// Byte count, 0..255.
        /// </summary>
        public static byte PAR_IloscPunktowGastronomicznych
        {
            get { return m_PAR_IloscPunktowGastronomicznych; }
            set { m_PAR_IloscPunktowGastronomicznych = value; }
        }
        /// <summary>
        /// Int32 identifier starting at 0.
        /// </summary>
        public static Int32 PAR_ROBID
        {
            get { return m_PAR_ROBID; }
            set { m_PAR_ROBID = value; }
        }
        /// <summary>
        /// Int32 identifier starting at 0.
        /// </summary>
        public static Int32 PAR_KOHID
        {
            get { return m_PAR_KOHID; }
            set { m_PAR_KOHID = value; }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static bool PAR_CzyObiektSwiadczyUslugiHotelowe
        {
            get { return m_PAR_CzyObiektSwiadczyUslugiHotelowe; }
            set { m_PAR_CzyObiektSwiadczyUslugiHotelowe = value; }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String KategoriaObiektu
        {
            get { return m_KategoriaObiektu; }
            set { m_KategoriaObiektu = value; }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String RodzajObiektu
        {
            get { return m_RodzajObiektu; }
            set { m_RodzajObiektu = value; }
        }

        /// <summary>
        /// Backed by m_CzyOtwarcieSzufladyPrzyOtwarciuZmiany, which has no PAR_ prefix.
        /// </summary>
        public static bool PAR_CzyOtwarcieSzufladyPrzyOtwarciuZmiany
        {
            get { return m_CzyOtwarcieSzufladyPrzyOtwarciuZmiany; }
            set { m_CzyOtwarcieSzufladyPrzyOtwarciuZmiany = value; }
        }
        /// <summary>
        /// Backed by m_iPAR_KOGIDDlaDelivery, starting at 0.
        /// </summary>
        public static Int32 PAR_KOGIDDlaDelivery
        {
            get { return m_iPAR_KOGIDDlaDelivery; }
            set { m_iPAR_KOGIDDlaDelivery = value; }
        }

        /// <summary>
        /// Lower end of the prefix range, starting at 21; the setter does not compare it with
        /// PAR_PrefiksWazonegoKoduKreskowegoDo.
        /// </summary>
        public static Int16 PAR_PrefiksWazonegoKoduKreskowegoOd
        {
            get { return m_shoPAR_PrefiksWazonegoKoduKreskowegoOd; }
            set { m_shoPAR_PrefiksWazonegoKoduKreskowegoOd = value; }
        }

        /// <summary>
        /// Upper end, starting at 29, stored independently of the lower end.
        /// </summary>
        public static Int16 PAR_PrefiksWazonegoKoduKreskowegoDo
        {
            get { return m_shoPAR_PrefiksWazonegoKoduKreskowegoDo; }
            set { m_shoPAR_PrefiksWazonegoKoduKreskowegoDo = value; }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static bool CzyZdefiniowanoZasobySPA
        {
            get { return m_czyZdefiniowanoZasobySPA; }
            set { m_czyZdefiniowanoZasobySPA = value; }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static bool CzyZdefiniowanoZasobyHotelowe
        {
            get { return m_czyZdefiniowanoZasobyHotelowe; }
            set { m_czyZdefiniowanoZasobyHotelowe = value; }
        }

        /// <summary>
        /// Byte identifier starting at 0.
        /// </summary>
        public static byte PAR_SAUIDZewnetrznySystemHotelowyDlaSPA
        {
            get { return m_PAR_SAUIDZewnetrznySystemHotelowyDlaSPA; }
            set { m_PAR_SAUIDZewnetrznySystemHotelowyDlaSPA = value; }
        }

        /// <summary>
        /// Int32 identifier starting at 0.
        /// </summary>
        public static Int32 PAR_KONIDWzorKontrahentaZewnetrznegoHotelu
        {
            get { return m_PAR_KONIDWzorKontrahentaZewnetrznegoHotelu; }
            set { m_PAR_KONIDWzorKontrahentaZewnetrznegoHotelu = value; }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static bool PAR_CzyBilansowacDokumentKOPrzyZapisie
        {
            get
            {
                return m_bPAR_CzyBilansowacDokumentKOPrzyZapisie;
            }
            set
            {
                m_bPAR_CzyBilansowacDokumentKOPrzyZapisie = value;
            }
        }
        /// <summary>
        /// Byte selector starting at 1.
        /// </summary>
        public static byte PAR_SposobDzialaniaPrzyBrakuSalda
        {
            get
            {
                return m_byPAR_SposobDzialaniaPrzyBrakuSalda;
            }
            set
            {
                m_byPAR_SposobDzialaniaPrzyBrakuSalda = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static bool PAR_CzyIgnorowacWymuszenieTZR
        {
            get
            {
                return m_bPAR_CzyIgnorowacWymuszenieTZR;
            }
            set
            {
                m_bPAR_CzyIgnorowacWymuszenieTZR = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static bool PAR_CzyOpisyDoKuchniDlaSkladnikowZestawow
        {
            get
            {
                return m_bPAR_CzyOpisyDoKuchniDlaSkladnikowZestawow;
            }
            set
            {
                m_bPAR_CzyOpisyDoKuchniDlaSkladnikowZestawow = value;
            }
        }
        /// <summary>
        /// Byte selector starting at 1.
        /// </summary>
        public static byte PAR_PorzadekSkladnikowZestawuPoBonowaniu
        {
            get
            {
                return m_byPAR_PorzadekSkladnikowZestawuPoBonowaniu;
            }
            set
            {
                m_byPAR_PorzadekSkladnikowZestawuPoBonowaniu = value;
            }
        }

        /// <summary>
        /// Byte identifier starting at 0, paired with CzyNaliczacRachunkiZeroweWHotelu.
        /// </summary>
        public static byte FPLIDDomyslnaDlaRachunkowZerowychWHotelu
        {
            get
            {
                return m_FPLIDDomyslnaDlaRachunkowZerowychWHotelu;
            }
            set
            {
                m_FPLIDDomyslnaDlaRachunkowZerowychWHotelu = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzyNaliczacRachunkiZeroweWHotelu
        {
            get
            {
                return m_CzyNaliczacRachunkiZeroweWHotelu;
            }
            set
            {
                m_CzyNaliczacRachunkiZeroweWHotelu = value;
            }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static bool CzyUzywamyZdefiniowanychOpakowan
        {
            get { return m_bCzyUzywamyZdefiniowanychOpakowan; }
            set { m_bCzyUzywamyZdefiniowanychOpakowan = value; }
        }

        /// <summary>
        /// Int32 identifier starting at 0.
        /// </summary>
        public static Int32 PAR_ARTIDArtykulKorekty
        {
            get { return m_iPAR_ARTIDArtykulKorekty; }
            set { m_iPAR_ARTIDArtykulKorekty = value; }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static bool PAR_CzyUkrywacCenyKatalogoweWPOS
        {
            get
            {
                return m_bPAR_CzyUkrywacCenyKatalogoweWPOS;
            }
            set
            {
                m_bPAR_CzyUkrywacCenyKatalogoweWPOS = value;
            }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static bool PAR_CzyPOSPytaOStanCentrale
        {
            get
            {
                return m_bPAR_CzyPOSPytaOStanCentrale;
            }
            set
            {
                m_bPAR_CzyPOSPytaOStanCentrale = value;
            }
        }

        /// <summary>
        /// Derived flag: true only when the server, database, login and password strings all have
        /// Length above 0. It does not trim, so a value of one space counts as filled, and a null
        /// in any of them makes this getter throw.
        /// </summary>
        public static Boolean _CzyPolaczenieZCentrala
        {
            get
            {
                if (PAR_PolaczenieZCentralaSerwer.Length > 0 && PAR_PolaczenieZCentralaBaza.Length > 0 && PAR_PolaczenieZCentralaLogin.Length > 0 && PAR_PolaczenieZCentralaHaslo.Length > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// One of the four strings that _CzyPolaczenieZCentrala requires.
        /// </summary>
        public static string PAR_PolaczenieZCentralaSerwer
        {
            get
            {
                return m_strPAR_PolaczenieZCentralaSerwer;
            }
            set
            {
                m_strPAR_PolaczenieZCentralaSerwer = value;
            }
        }

        /// <summary>
        /// Required by _CzyPolaczenieZCentrala.
        /// </summary>
        public static string PAR_PolaczenieZCentralaBaza
        {
            get
            {
                return m_strPAR_PolaczenieZCentralaBaza;
            }
            set
            {
                m_strPAR_PolaczenieZCentralaBaza = value;
            }
        }

        /// <summary>
        /// Required by _CzyPolaczenieZCentrala.
        /// </summary>
        public static string PAR_PolaczenieZCentralaLogin
        {
            get
            {
                return m_strPAR_PolaczenieZCentralaLogin;
            }
            set
            {
                m_strPAR_PolaczenieZCentralaLogin = value;
            }
        }
        /// <summary>
        /// Required by _CzyPolaczenieZCentrala; returned as plain text.
        /// </summary>
        public static string PAR_PolaczenieZCentralaHaslo
        {
            get
            {
                return m_strPAR_PolaczenieZCentralaHaslo;
            }
            set
            {
                m_strPAR_PolaczenieZCentralaHaslo = value;
            }
        }

        /// <summary>
        /// The setter raises any value of 0 or below to 1, so the interval is always at least 1.
        /// For example, 0 is stored as 1, -10 as 1, and 15 as 15.
        /// </summary>
        public static Int32 PAR_InterwalOdbieraniaParagonow
        {
            get
            {
                return m_iPAR_InterwalOdbieraniaParagonow;
            }
            set
            {
                if (value <= 0)
                {
                    m_iPAR_InterwalOdbieraniaParagonow = 1;
                }
                else
                {
                    m_iPAR_InterwalOdbieraniaParagonow = value;
                }
            }
        }

        /// <summary>
        /// First of three category identifiers starting at 0, each stored independently.
        /// </summary>
        public static Int32 PAR_KATIDKoncesjiAlkoholuNiskie
        {
            get { return m_iPAR_KATIDKoncesjiAlkoholuNiskie; }
            set { m_iPAR_KATIDKoncesjiAlkoholuNiskie = value; }
        }
        /// <summary>
        /// Independent of the other two category identifiers.
        /// </summary>
        public static Int32 PAR_KATIDKoncesjiAlkoholuSrednie
        {
            get { return m_iPAR_KATIDKoncesjiAlkoholuSrednie; }
            set { m_iPAR_KATIDKoncesjiAlkoholuSrednie = value; }
        }
        /// <summary>
        /// Independent of the other two category identifiers.
        /// </summary>
        public static Int32 PAR_KATIDKoncesjiAlkoholuWysokie
        {
            get { return m_iPAR_KATIDKoncesjiAlkoholuWysokie; }
            set { m_iPAR_KATIDKoncesjiAlkoholuWysokie = value; }
        }

        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String PAR_DomyslnyAdresDlaSprzedazyBezAdresu
        {
            get
            {
                return m_strPAR_DomyslnyAdresDlaSprzedazyBezAdresu;
            }
            set
            {
                m_strPAR_DomyslnyAdresDlaSprzedazyBezAdresu = value;
            }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean PAR_CzyPrzeniescKaseNaNowaZmiane
        {
            get
            {
                return m_bPAR_CzyPrzeniescKaseNaNowaZmiane;
            }
            set
            {
                m_bPAR_CzyPrzeniescKaseNaNowaZmiane = value;
            }
        }

        /// <summary>
        /// Byte starting at 0.
        /// </summary>
        public static byte DomyslnaIloscDniOpoznieniaECR
        {
            get
            {
                return m_DomyslnaIloscDniOpoznieniaECR;
            }
            set
            {
                m_DomyslnaIloscDniOpoznieniaECR = value;
            }
        }

        /// <summary>
        /// Int32 starting at 0, stored independently of PAR_KoniecDobyHotelowej; there is no
        /// ordering or hour-range check.
        /// </summary>
        public static Int32 PAR_PoczatekDobyHotelowej
        {
            get { return m_iPoczatekDobyHotelowej; }
            set { m_iPoczatekDobyHotelowej = value; }
        }

        /// <summary>
        /// Independent of PAR_PoczatekDobyHotelowej.
        /// </summary>
        public static Int32 PAR_KoniecDobyHotelowej
        {
            get { return m_iKoniecDobyHotelowej; }
            set { m_iKoniecDobyHotelowej = value; }
        }

        /// <summary>
        /// Returns the fixed default directory until assigned; the setter does not check that the
        /// path exists.
        /// </summary>
        public static String PAR_KatalogProgramuSerwisowegoZamkow
        {
            get
            {
                return m_KatalogProgramuSerwisowegoZamkow;
            }
            set
            {
                m_KatalogProgramuSerwisowegoZamkow = value;
            }
        }

        /// <summary>
        /// Byte starting at 3.
        /// </summary>
        public static byte PAR_DomyslnyInterwalRezerwacjiStolikow
        {
            get
            {
                return m_byPAR_DomyslnyInterwalRezerwacjiStolikow;
            }
            set { m_byPAR_DomyslnyInterwalRezerwacjiStolikow = value; }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static bool CzyKolorowacDostawy
        {
            get
            {
                return m_CzyKolorowacDostawy;
            }
            set
            {
                m_CzyKolorowacDostawy = value;
            }
        }
        /// <summary>
        /// Byte starting at 1.
        /// </summary>
        public static byte PAR_ZamkniecieZmianyBezRozliczenia
        {
            get
            {
                return m_byPAR_ZamkniecieZmianyBezRozliczenia;
            }
            set
            {
                m_byPAR_ZamkniecieZmianyBezRozliczenia = value;
            }
        }
        /// <summary>
        /// Byte identifier starting at 0.
        /// </summary>
        public static byte PAR_FPLIDResztyZBonow
        {
            get
            {
                return m_byPAR_FPLIDResztyZBonow;
            }
            set
            {
                m_byPAR_FPLIDResztyZBonow = value;
            }
        }
        /// <summary>
        /// Int32 starting at 1.
        /// </summary>
        public static Int32 PAR_RodzajListyBonowania
        {
            get { return m_iPAR_RodzajListyBonowania; }
            set { m_iPAR_RodzajListyBonowania = value; }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static bool PAR_CzyKolorowacKolejnoscPodawania
        {
            get { return m_bPAR_CzyKolorowacKolejnoscPodawania; }
            set { m_bPAR_CzyKolorowacKolejnoscPodawania = value; }
        }
        /// <summary>
        /// Starts true.
        /// </summary>
        public static bool PAR_CzyDataObslugiNaPrzyciskuRachunku
        {
            get { return m_bPAR_CzyDataObslugiNaPrzyciskuRachunku; }
            set { m_bPAR_CzyDataObslugiNaPrzyciskuRachunku = value; }
        }
        /// <summary>
        /// Starts false, unlike the other bill-button flags around it.
        /// </summary>
        public static bool PAR_CzyDataOtwarciaNaPrzyciskuRachunku
        {
            get
            {
                return m_bPAR_CzyDataOtwarciaNaPrzyciskuRachunku;
            }
            set
            {
                m_bPAR_CzyDataOtwarciaNaPrzyciskuRachunku = value;
            }
        }
        /// <summary>
        /// Starts true.
        /// </summary>
        public static bool PAR_CzyOperatorNaPrzyciskuRachunku
        {
            get { return m_bPAR_CzyOperatorNaPrzyciskuRachunku; }
            set { m_bPAR_CzyOperatorNaPrzyciskuRachunku = value; }
        }
        /// <summary>
        /// Starts true.
        /// </summary>
        public static bool PAR_CzyNrRachunkuNaPrzyciskuRachunku
        {
            get { return m_bPAR_CzyNrRachunkuNaPrzyciskuRachunku; }
            set { m_bPAR_CzyNrRachunkuNaPrzyciskuRachunku = value; }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static bool PAR_CzyUkrywacSkladnikiZestawuPoBonowaniu
        {
            get
            {
                return m_bPAR_CzyUkrywacSkladnikiZestawuPoBonowaniu;
            }
            set
            {
                m_bPAR_CzyUkrywacSkladnikiZestawuPoBonowaniu = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static bool PAR_CzyUruchamiacPierwszyPrzyciskBonowania
        {
            get
            {
                return m_bPAR_CzyUruchamiacPierwszyPrzyciskBonowania;
            }
            set { m_bPAR_CzyUruchamiacPierwszyPrzyciskBonowania = value; }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static bool PAR_CzyZerowacGarmazerkePrzyZamknieciuZmiany
        {
            get
            {
                return m_bPAR_CzyZerowacGarmazerkePrzyZamknieciuZmiany;
            }
            set
            {
                m_bPAR_CzyZerowacGarmazerkePrzyZamknieciuZmiany = value;
            }
        }

        /// <summary>
        /// Int selector starting at 0.
        /// </summary>
        public static int PAR_RodzajEksportuKart
        {
            get { return m_intPAR_RodzajEksportuKart; }
            set { m_intPAR_RodzajEksportuKart = value; }
        }


        /// <summary>
        /// Backed by m_intPAR_CzasWylogowaniaZeSprzedazy; starts at 0, and negatives are kept.
        /// </summary>
        public static int CzasWylogowaniaZeSprzedazy
        {
            get { return m_intPAR_CzasWylogowaniaZeSprzedazy; }
            set { m_intPAR_CzasWylogowaniaZeSprzedazy = value; }
        }
        /// <summary>
        /// Starts true.
        /// </summary>
        public static bool CzyFiltrowacPrzyciskiWgCen
        {
            get { return m_bCzyFiltrowacPrzyciskiWgCen; }
            set { m_bCzyFiltrowacPrzyciskiWgCen = value; }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static bool CzyUkrywacCenyZerowe
        {
            get { return m_bCzyUkrywacCenyZerowe; }
            set { m_bCzyUkrywacCenyZerowe = value; }
        }
        /// <summary>
        /// Byte despite the Czy prefix, so values other than 0 and 1 fit.
        /// </summary>
        public static byte CzyFiltrowacPrzyciskiWgGarmazerki
        {
            get { return m_byCzyFiltrowacPrzyciskiWgGarmazerki; }
            set { m_byCzyFiltrowacPrzyciskiWgGarmazerki = value; }
        }
        /// <summary>
        /// Starts true.
        /// </summary>
        public static bool CzyPokazywacStanGarmazerki
        {
            get { return m_bCzyPokazywacStanGarmazerki; }
            set { m_bCzyPokazywacStanGarmazerki = value; }
        }

        /// <summary>
        /// Backed by m_strPAR_DrukarkaEtykiet; the property drops the PAR_ prefix.
        /// </summary>
        public static String DrukarkaEtykiet
        {
            get
            {
                return m_strPAR_DrukarkaEtykiet;
            }
            set
            {
                m_strPAR_DrukarkaEtykiet = value;
            }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String PAR_PortProgramatoraZamkow
        {
            get
            {
                return m_strPAR_PortProgramatoraZamkow;
            }
            set { m_strPAR_PortProgramatoraZamkow = value; }
        }
        /// <summary>
        /// Int32 selector starting at 0.
        /// </summary>
        public static Int32 PAR_BadanieUnikalnosciNIP
        {
            get
            {
                return m_iPAR_BadanieUnikalnosciNIP;
            }
            set
            {
                m_iPAR_BadanieUnikalnosciNIP = value;
            }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean PAR_CzyDrukowacPotwierdzenieWydaniaZaLimitZKarty
        {
            get
            {
                return m_bPAR_CzyDrukowacPotwierdzenieWydaniaZaLimitZKarty;
            }
            set { m_bPAR_CzyDrukowacPotwierdzenieWydaniaZaLimitZKarty = value; }
        }
        /// <summary>
        /// Int32 identifier starting at 0.
        /// </summary>
        public static Int32 PAR_ARTIDRejestrujacyGratis
        {
            get
            {
                return m_iPAR_ARTIDRejestrujacyGratis;
            }
            set
            {
                m_iPAR_ARTIDRejestrujacyGratis = value;
            }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String PAR_AdresatSMS
        {
            get
            {
                return m_strPAR_AdresatSMS;
            }
            set
            {
                m_strPAR_AdresatSMS = value;
            }
        }
        /// <summary>
        /// Int32 identifier starting at 0.
        /// </summary>
        public static Int32 PAR_UKSIDPreferowany
        {
            get
            {
                return m_iPAR_UKSIDPreferowany;
            }
            set
            {
                m_iPAR_UKSIDPreferowany = value;
            }
        }
        /// <summary>
        /// Starts at 2.
        /// </summary>
        public static Int32 KATIDDlaWplatyZISAK
        {
            get
            {
                return m_iKATIDDlaWplatyZISAK;
            }
            set
            {
                m_iKATIDDlaWplatyZISAK = value;
            }
        }

        /// <summary>
        /// Starts at 1; the setter also accepts 0 and negatives.
        /// </summary>
        public static Int32 IlePunktowKosztujeGrosz
        {
            get
            {
                return m_iIlePunktowKosztujeGrosz;
            }
            set
            {
                m_iIlePunktowKosztujeGrosz = value;
            }
        }
        /// <summary>
        /// Starts at 460; unlike its two neighbours, the getter has no fallback for 0.
        /// </summary>
        public static int DrugiEkranSzerokoscTabeli
        {
            get
            {
                return m_iDrugiEkranSzerokoscTabeli;
            }
            set
            {
                m_iDrugiEkranSzerokoscTabeli = value;
            }
        }

        /// <summary>
        /// Returns 20 whenever the stored value is 0, so assigning 0 gives the same result as the
        /// default; negatives pass through unchanged.
        /// </summary>
        public static int DrugiEkranIloscWierszy
        {
            get
            {
                if (m_iDrugiEkranIloscWierszy == 0)
                {
                    return 20;
                }
                return m_iDrugiEkranIloscWierszy;
            }
            set
            {
                m_iDrugiEkranIloscWierszy = value;
            }
        }

        /// <summary>
        /// Returns 17 whenever the stored value is 0; other values, negatives included, are
        /// returned as stored.
        /// </summary>
        public static int DrugiEkranWielkoscCzcionki
        {
            get
            {
                if (m_iDrugiEkranWielkoscCzcionki == 0)
                {
                    return 17;
                }
                return m_iDrugiEkranWielkoscCzcionki;
            }
            set
            {
                m_iDrugiEkranWielkoscCzcionki = value;
            }
        }
        /// <summary>
        /// Int32 starting at 0.
        /// </summary>
        public static Int32 GrupaKontrahentowDoOtwarciaRachunku
        {
            get
            {
                return m_iGrupaKontrahentowDoOtwarciaRachunku;
            }
            set
            {
                m_iGrupaKontrahentowDoOtwarciaRachunku = value;
            }
        }
        /// <summary>
        /// Byte selector starting at 1.
        /// </summary>
        public static byte RodzajEkranuKontrahentowPOS
        {
            get
            {
                return m_byRodzajEkranuKontrahentowPOS;
            }
            set
            {
                m_byRodzajEkranuKontrahentowPOS = value;
            }
        }
        /// <summary>
        /// Int32 starting at 0.
        /// </summary>
        public static Int32 GrupaKontrahentowISAK
        {
            get
            {
                return m_iGrupaKontrahentowISAK;
            }
            set
            {
                m_iGrupaKontrahentowISAK = value;
            }
        }
        /// <summary>
        /// Returns its own value when that is not 0, otherwise RADIDRaportRachunku. For example,
        /// copy 0 with original 12 gives 12, and copy 5 gives 5. Assigning 0 restores the fallback,
        /// and negative values are returned as stored.
        /// </summary>
        public static Int32 RADIDRaportRachunkuKopii
        {
            get
            {
                if (m_iRADIDRaportRachunkuKopii != 0)
                {
                    return m_iRADIDRaportRachunkuKopii;
                }
                else
                {
                    return m_iRADIDRaportRachunku;
                }
            }
            set
            {
                m_iRADIDRaportRachunkuKopii = value;
            }
        }
        /// <summary>
        /// Same fallback rule as RADIDRaportRachunkuKopii, but falling back to
        /// RADIDRaportRachunkuWynos.
        /// </summary>
        public static Int32 RADIDRaportRachunkuWynosKopii
        {
            get
            {
                if (m_iRADIDRaportRachunkuWynosKopii != 0)
                {
                    return m_iRADIDRaportRachunkuWynosKopii;
                }
                else
                {
                    return m_iRADIDRaportRachunkuWynos;
                }
            }
            set
            {
                m_iRADIDRaportRachunkuWynosKopii = value;
            }
        }
        /// <summary>
        /// Also the fallback for PLKIDTxtWydrukRachunkuKopii, and CzyPodlaczoneDrukarkiNiefiskalne
        /// checks it.
        /// </summary>
        public static Int32 PLKIDTxtWydrukRachunku
        {
            get
            {
                return m_iPLKIDTxtWydrukRachunku;
            }
            set
            {
                m_iPLKIDTxtWydrukRachunku = value;
            }
        }
        /// <summary>
        /// Returns its own value when that is not 0, otherwise PLKIDTxtWydrukRachunku; for example,
        /// 0 with an original of 7 gives 7.
        /// </summary>
        public static Int32 PLKIDTxtWydrukRachunkuKopii
        {
            get
            {
                if (m_iPLKIDTxtWydrukRachunkuKopii != 0)
                {
                    return m_iPLKIDTxtWydrukRachunkuKopii;
                }
                else
                {
                    return m_iPLKIDTxtWydrukRachunku;
                }
            }
            set
            {
                m_iPLKIDTxtWydrukRachunkuKopii = value;
            }
        }
        /// <summary>
        /// Also the fallback for PLKIDTxtWydrukRachunkuWynosKopii.
        /// </summary>
        public static Int32 PLKIDTxtWydrukRachunkuWynos
        {
            get
            {
                return m_iPLKIDTxtWydrukRachunkuWynos;
            }
            set
            {
                m_iPLKIDTxtWydrukRachunkuWynos = value;
            }
        }
        /// <summary>
        /// Returns its own value when that is not 0, otherwise PLKIDTxtWydrukRachunkuWynos.
        /// </summary>
        public static Int32 PLKIDTxtWydrukRachunkuWynosKopii
        {
            get
            {
                if (m_iPLKIDTxtWydrukRachunkuWynosKopii != 0)
                {
                    return m_iPLKIDTxtWydrukRachunkuWynosKopii;
                }
                else
                {
                    return m_iPLKIDTxtWydrukRachunkuWynos;
                }
            }
            set
            {
                m_iPLKIDTxtWydrukRachunkuWynosKopii = value;
            }
        }
        /// <summary>
        /// Int32 starting at 0, with no fallback.
        /// </summary>
        public static Int32 PLKIDTxtWydrukRachunkuWstepnego
        {
            get
            {
                return m_iPLKIDTxtWydrukRachunkuWstepnego;
            }
            set
            {
                m_iPLKIDTxtWydrukRachunkuWstepnego = value;
            }
        }
        /// <summary>
        /// While true, DrukarkaRachunkowTXT returns "DF" in place of the stored printer name.
        /// </summary>
        public static Boolean CzyWydrukiRachunkuNaDF
        {
            get
            {
                return m_bCzyWydrukiRachunkuNaDF;
            }
            set
            {
                m_bCzyWydrukiRachunkuNaDF = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzyWymuszajZamkniecieZmiany
        {
            get
            {
                return m_bCzyWymuszajZamkniecieZmiany;
            }
            set
            {
                m_bCzyWymuszajZamkniecieZmiany = value;
            }
        }
        /// <summary>
        /// Starts at 5; negatives are kept.
        /// </summary>
        public static Int32 IloscWidocznychZamknietychRachunkow
        {
            get
            {
                return m_iIloscWidocznychZamknietychRachunkow;
            }
            set
            {
                m_iIloscWidocznychZamknietychRachunkow = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzyUkrycDaneOsoboweWDelivery
        {
            get
            {
                return m_bCzyUkrycDaneOsoboweWDelivery;
            }
            set
            {
                m_bCzyUkrycDaneOsoboweWDelivery = value;
            }
        }
        /// <summary>
        /// Int32 starting at 0; the setter does not restrict it to 0..23.
        /// </summary>
        public static Int32 GodzinaZadaniaZamknieciaZmiany
        {
            get
            {
                return m_iGodzinaZadaniaZamknieciaZmiany;
            }
            set
            {
                m_iGodzinaZadaniaZamknieciaZmiany = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzyWyborRodzajuCenNaWZ
        {
            get
            {
                return m_bCzyWyborRodzajuCenNaWZ;
            }
            set
            {
                m_bCzyWyborRodzajuCenNaWZ = value;
            }
        }
        /// <summary>
        /// Int identifier starting at 0.
        /// </summary>
        public static int CENIDPlanowanie
        {
            get
            {
                return m_CENIDPlanowanie;
            }
            set
            {
                m_CENIDPlanowanie = value;
            }
        }
        /// <summary>
        /// Backed by m_byPAR_ZATID.
        /// </summary>
        public static byte ZATID
        {
            get
            {
                return m_byPAR_ZATID;
            }
            set
            {
                m_byPAR_ZATID = value;
            }
        }
        /// <summary>
        /// Returned as plain text, exactly as stored.
        /// </summary>
        public static String KodAutoryzacjiZamkow
        {
            get
            {
                return m_strPAR_KodAutoryzacjiZamkow;
            }
            set
            {
                m_strPAR_KodAutoryzacjiZamkow = value;
            }
        }
        /// <summary>
        /// Byte starting at 0, stored independently of IloscDniPlanowaniaWPOSDo.
        /// </summary>
        public static byte IloscDniPlanowaniaWPOSOd
        {
            get
            {
                return m_byPAR_IloscDniPlanowaniaWPOSOd;
            }
            set
            {
                m_byPAR_IloscDniPlanowaniaWPOSOd = value;
            }
        }
        /// <summary>
        /// Byte starting at 0, independent of the Od value.
        /// </summary>
        public static byte IloscDniPlanowaniaWPOSDo
        {
            get
            {
                return m_byPAR_IloscDniPlanowaniaWPOSDo;
            }
            set
            {
                m_byPAR_IloscDniPlanowaniaWPOSDo = value;
            }
        }
        /// <summary>
        /// Starts true.
        /// </summary>
        public static Boolean CzyWybranaFPNaEkranieZamknieciaRachunku
        {
            get
            {
                return m_bPAR_CzyWybranaFPNaEkranieZamknieciaRachunku;
            }
            set
            {
                m_bPAR_CzyWybranaFPNaEkranieZamknieciaRachunku = value;
            }
        }
        /// <summary>
        /// Byte identifier starting at 0.
        /// </summary>
        public static byte FDEID
        {
            get
            {
                return m_FDEID;
            }
            set
            {
                m_FDEID = value;
            }
        }
        /// <summary>
        /// Stored in its own field, not in the one behind CzyMamySerwisCentral.
        /// </summary>
        public static Boolean CzySerwisCentral
        {
            get
            {
                return m_CzySerwisCentral;
            }
            set
            {
                m_CzySerwisCentral = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzySaWagiProgramowalne
        {
            get
            {
                return m_CzySaWagiProgramowalne;
            }
            set
            {
                m_CzySaWagiProgramowalne = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzyAutomatycznyRozchodDokumentowSprzedazy
        {
            get
            {
                return m_CzyAutomatycznyRozchodDokumentowSprzedazy;
            }
            set
            {
                m_CzyAutomatycznyRozchodDokumentowSprzedazy = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean PAR_CzyAutomatycznyRozchodPoZamknieciuZmiany
        {
            get { return m_bPAR_CzyAutomatycznyRozchodPoZamknieciuZmiany; }
            set { m_bPAR_CzyAutomatycznyRozchodPoZamknieciuZmiany = value; }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzyZablokowacWydrukRabatowNaDF
        {
            get { return m_CzyZablokowacWydrukRabatowNaDF; }
            set { m_CzyZablokowacWydrukRabatowNaDF = value; }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzySaDaneMakrRaportow
        {
            get { return m_CzySaDaneMakrRaportow; }
            set { m_CzySaDaneMakrRaportow = value; }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzySaDaneDoRaportuManagera
        {
            get { return m_CzySaDaneDoRaportuManagera; }
            set { m_CzySaDaneDoRaportuManagera = value; }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzyAutomatycznePytanieONumerGoscia
        {
            get { return m_CzyAutomatycznePytanieONumerGoscia; }
            set { m_CzyAutomatycznePytanieONumerGoscia = value; }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzyOsobneRachunkiZwrotow
        {
            get { return m_CzyOsobneRachunkiZwrotow; }
            set { m_CzyOsobneRachunkiZwrotow = value; }
        }
        /// <summary>
        /// Starts true.
        /// </summary>
        public static Boolean CzyDekady
        {
            get { return m_CzyDekady; }
            set { m_CzyDekady = value; }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String KatalogTransferuDokumentow
        {
            get { return m_KatalogTransferuDokumentow; }
            set { m_KatalogTransferuDokumentow = value; }
        }
        /// <summary>
        /// Byte hour starting at 0; values above 23 are not rejected.
        /// </summary>
        public static byte GodzinaStartowa
        {
            get { return m_GodzinaStartowa; }
            set { m_GodzinaStartowa = value; }
        }
        /// <summary>
        /// Byte hour, no ordering check against GodzinaStartowa.
        /// </summary>
        public static byte GodzinaKoncowa
        {
            get { return m_GodzinaKoncowa; }
            set { m_GodzinaKoncowa = value; }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String INTKomunikacja
        {
            get { return m_INTKomunikacja; }
            set { m_INTKomunikacja = value; }
        }
        /// <summary>
        /// Int32 identifier starting at 0.
        /// </summary>
        public static Int32 INTID
        {
            get { return m_INTID; }
            set { m_INTID = value; }
        }
        /// <summary>
        /// Int32 identifier starting at 0.
        /// </summary>
        public static Int32 RCEID
        {
            get { return m_RCEID; }
            set { m_RCEID = value; }
        }
        /// <summary>
        /// Int32 identifier starting at 0.
        /// </summary>
        public static Int32 ROCIDPrzyjeciaZProdukcji
        {
            get { return m_ROCIDPrzyjeciaZProdukcji; }
            set { m_ROCIDPrzyjeciaZProdukcji = value; }
        }
        /// <summary>
        /// The getter returns 1 in place of any value of 0 or below; the field keeps what was
        /// assigned. For example, assigning -5 reads back as 1, and the default 30 reads back as
        /// 30.
        /// </summary>
        public static short NajmniejszaJednostkaGrafikaCzasu
        {
            get
            {
                if (m_NajmniejszaJednostkaGrafikaCzasu <= 0)
                {
                    return 1;
                }
                else
                {
                    return m_NajmniejszaJednostkaGrafikaCzasu;
                }
            }
            set
            {
                m_NajmniejszaJednostkaGrafikaCzasu = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzyObslugaBramek
        {
            get
            {
                return m_CzyObslugaBramek;
            }
            set
            {
                m_CzyObslugaBramek = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzyObslugaSPA
        {
            get
            {
                return m_CzyObslugaSPA;
            }
            set
            {
                m_CzyObslugaSPA = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzyRaportKoncaZmianyNaDF
        {
            get
            {
                return m_CzyRaportKoncaZmianyNaDF;
            }
            set
            {
                m_CzyRaportKoncaZmianyNaDF = value;
            }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String DodatkowyParametrFK
        {
            get { return m_DodatkowyParametrFK; }
            set { m_DodatkowyParametrFK = value; }
        }
        /// <summary>
        /// Int32 starting at 0.
        /// </summary>
        public static Int32 RCKNumer
        {
            get { return m_RCKNumer; }
            set { m_RCKNumer = value; }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzySzybkiWydrukParagonow
        {
            get { return m_CzySzybkiWydrukParagonow; }
            set
            {
                m_CzySzybkiWydrukParagonow = value;
            }
        }
        /// <summary>
        /// Int32 identifier starting at 0.
        /// </summary>
        public static Int32 TSFID
        {
            get { return m_TSFID; }
            set { m_TSFID = value; }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String KomunikacjaZFK
        {
            get { return m_KomunikacjaZFK; }
            set { m_KomunikacjaZFK = value; }
        }
        /// <summary>
        /// Byte starting at 3.
        /// </summary>
        public static byte IloscSegmentowFK
        {
            get
            {
                return m_IloscSegmentowFK;
            }
            set
            {
                m_IloscSegmentowFK = value;
            }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzyFakturyNaDrukarceFiskalnej
        {
            get { return m_CzyFakturyNaDrukarceFiskalnej; }
            set { m_CzyFakturyNaDrukarceFiskalnej = value; }
        }
        /// <summary>
        /// Short driver ID; any value above 0 here makes CzyPodlaczoneDrukarkiFiskalne true.
        /// </summary>
        public static short DFTID1
        {
            get { return m_sDFTID1; }
            set { m_sDFTID1 = value; }
        }
        /// <summary>
        /// Checked together with DFTID1 by CzyPodlaczoneDrukarkiFiskalne.
        /// </summary>
        public static short DFTID2
        {
            get { return m_sDFTID2; }
            set { m_sDFTID2 = value; }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String DF1Polaczenie
        {
            get { return m_sDF1Polaczenie; }
            set { m_sDF1Polaczenie = value; }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String DF2Polaczenie
        {
            get { return m_sDF2Polaczenie; }
            set { m_sDF2Polaczenie = value; }
        }
        /// <summary>
        /// Int32 identifier of the current station, starting at 0.
        /// </summary>
        public static Int32 STAID
        {
            get { return m_iSTAID; }
            set { m_iSTAID = value; }
        }
        /// <summary>
        /// Int32 identifier starting at 0.
        /// </summary>
        public static Int32 SSPID
        {
            get { return m_iSSPID; }
            set { m_iSSPID = value; }
        }
        /// <summary>
        /// Short identifier, so values above 32767 do not fit.
        /// </summary>
        public static short SSGID
        {
            get { return m_sSSGID; }
            set { m_sSSGID = value; }
        }
        /// <summary>
        /// Int32 identifier starting at 0.
        /// </summary>
        public static Int32 LOKID
        {
            get { return m_iLOKID; }
            set { m_iLOKID = value; }
        }
        /// <summary>
        /// Short identifier starting at 0.
        /// </summary>
        public static short LGRID
        {
            get { return m_sLGRID; }
            set { m_sLGRID = value; }
        }
        /// <summary>
        /// Number, short name and full name for the location are separate settings, not derived
        /// from LOKID.
        /// </summary>
        public static Int32 LOK_Nr
        {
            get { return m_iLOK_Nr; }
            set { m_iLOK_Nr = value; }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String LOK_Skrot
        {
            get { return m_strLOK_Skrot; }
            set { m_strLOK_Skrot = value; }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String LOK_Nazwa
        {
            get { return m_strLOK_Nazwa; }
            set { m_strLOK_Nazwa = value; }
        }
        /// <summary>
        /// Stored independently of SSGID.
        /// </summary>
        public static Int32 SSG_Nr
        {
            get { return m_iSSG_Nr; }
            set { m_iSSG_Nr = value; }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String SSG_Skrot
        {
            get { return m_strSSG_Skrot; }
            set { m_strSSG_Skrot = value; }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String SSG_Nazwa
        {
            get { return m_strSSG_Nazwa; }
            set { m_strSSG_Nazwa = value; }
        }
        /// <summary>
        /// Stored independently of SSPID.
        /// </summary>
        public static Int32 SSP_Nr
        {
            get { return m_iSSP_Nr; }
            set { m_iSSP_Nr = value; }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String SSP_Skrot
        {
            get { return m_strSSP_Skrot; }
            set { m_strSSP_Skrot = value; }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String SSP_Nazwa
        {
            get { return m_strSSP_Nazwa; }
            set { m_strSSP_Nazwa = value; }
        }
        /// <summary>
        /// Stored independently of STAID.
        /// </summary>
        public static Int32 STA_Nr
        {
            get { return m_iSTA_Nr; }
            set { m_iSTA_Nr = value; }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String STA_Skrot
        {
            get { return m_strSTA_Skrot; }
            set { m_strSTA_Skrot = value; }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String STA_Nazwa
        {
            get { return m_strSTA_Nazwa; }
            set { m_strSTA_Nazwa = value; }
        }

        /// <summary>
        /// Byte identifier starting at 0.
        /// </summary>
        public static Byte FPL_IDDlaWyplatZKartKlientow
        {
            get
            {
                return m_byFPL_IDDlaWyplatZKartKlientow;
            }
            set { m_byFPL_IDDlaWyplatZKartKlientow = value; }
        }

        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String DomyslnaNazwaUslugiNaFV
        {
            get
            {
                return m_strDomyslnaNazwaUslugiNaFV;
            }
            set
            {
                m_strDomyslnaNazwaUslugiNaFV = value;
            }
        }
        /// <summary>
        /// Stored separately from DomyslnaNazwaUslugiNaFV.
        /// </summary>
        public static String DomyslnaNazwa2UslugiNaFV
        {
            get
            {
                return m_strDomyslnaNazwa2UslugiNaFV;
            }
            set
            {
                m_strDomyslnaNazwa2UslugiNaFV = value;
            }
        }

        /// <summary>
        /// Company data properties from here to FirmaOpisDoFaktury return their strings untrimmed
        /// and unvalidated.
        /// </summary>
        public static String FirmaNazwa1
        {
            get { return m_strFirmaNazwa1; }
            set { m_strFirmaNazwa1 = value; }
        }

        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String FirmaNazwa2
        {
            get { return m_strFirmaNazwa2; }
            set { m_strFirmaNazwa2 = value; }
        }


        /// <summary>
        /// Stored without checks; the separate PAR_CzyKontrolowacPoprawnoscNIP flag is not
        /// consulted here.
        /// </summary>
        public static String FirmaNIP
        {
            get { return m_strFirmaNIP; }
            set { m_strFirmaNIP = value; }
        }

        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String FirmaEuroNIP
        {
            get { return m_strFirmaEuroNIP; }
            set { m_strFirmaEuroNIP = value; }
        }

        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String FirmaREGON
        {
            get { return m_strFirmaREGON; }
            set { m_strFirmaREGON = value; }
        }

        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String FirmaKodPocztowy
        {
            get { return m_strFirmaKodPocztowy; }
            set { m_strFirmaKodPocztowy = value; }
        }

        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String FirmaMiejscowosc
        {
            get { return m_strFirmaMiejscowosc; }
            set { m_strFirmaMiejscowosc = value; }
        }

        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String FirmaAdres
        {
            get { return m_strFirmaAdres; }
            set { m_strFirmaAdres = value; }
        }

        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String FirmaBank
        {
            get { return m_strFirmaBank; }
            set { m_strFirmaBank = value; }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String FirmaKontoBankowe
        {
            get { return m_strFirmaKontoBankowe; }
            set { m_strFirmaKontoBankowe = value; }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String FirmaKontoBankoweVAT
        {
            get { return m_strFirmaKontoBankoweVAT; }
            set { m_strFirmaKontoBankoweVAT = value; }
        }

        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String FirmaOpisDoFaktury
        {
            get { return m_strFirmaOpisDoFaktury; }
            set { m_strFirmaOpisDoFaktury = value; }
        }

        /// <summary>
        /// Starts at 1000; no lower bound.
        /// </summary>
        public static int CzasCzytaniaKarty
        {
            get { return m_iCzasCzytaniaKarty; }
            set { m_iCzasCzytaniaKarty = value; }
        }
        /// <summary>
        /// Starts at 1440; no upper or lower bound.
        /// </summary>
        public static int ObslugaStolikaMaksymalnaIloscMinut
        {
            get { return m_iObslugaStolikaMaksymalnaIloscMinut; }
            set { m_iObslugaStolikaMaksymalnaIloscMinut = value; }
        }

        /// <summary>
        /// Byte selector starting at 3.
        /// </summary>
        public static byte ZamkniecieZmianyZOtwartymiRachunkami
        {
            get
            {
                return m_byZamkniecieZmianyZOtwartymiRachunkami;
            }
            set
            {
                m_byZamkniecieZmianyZOtwartymiRachunkami = value;
            }
        }
        /// <summary>
        /// Byte identifier starting at 0.
        /// </summary>
        public static byte NapiwkuNAPID
        {
            get
            {
                return m_byNapiwkuNAPID;
            }
            set
            {
                m_byNapiwkuNAPID = value;
            }
        }
        /// <summary>
        /// Int32 identifier starting at 0.
        /// </summary>
        public static Int32 NapiwkuARTID
        {
            get
            {
                return m_iNapiwkuARTID;
            }
            set
            {
                m_iNapiwkuARTID = value;
            }
        }
        /// <summary>
        /// Int32 identifier starting at 0.
        /// </summary>
        public static Int32 NapiwkuFRBID
        {
            get
            {
                return m_iNapiwkuFRBID;
            }
            set
            {
                m_iNapiwkuFRBID = value;
            }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static bool CzyStartSprzedazyNaGrafiku
        {
            get
            {
                return m_bCzyStartSprzedazyNaGrafiku;
            }
            set
            {
                m_bCzyStartSprzedazyNaGrafiku = value;
            }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzySumowacRabaty
        {
            get { return m_bCzySumowacRabaty; }
            set { m_bCzySumowacRabaty = value; }
        }
        /// <summary>
        /// Byte copy count starting at 1; 0 is accepted.
        /// </summary>
        public static byte IloscEgzemplarzyWydrukowRachunku
        {
            get
            {
                return m_byIloscEgzemplarzyWydrukowRachunku;
            }
            set
            {
                m_byIloscEgzemplarzyWydrukowRachunku = value;
            }
        }
        /// <summary>
        /// Byte copy count starting at 1; 0 is accepted.
        /// </summary>
        public static byte IloscEgzemplarzyWydrukowFaktury
        {
            get
            {
                return m_byIloscEgzemplarzyWydrukowFaktury;
            }
            set
            {
                m_byIloscEgzemplarzyWydrukowFaktury = value;
            }
        }
        /// <summary>
        /// Checked with RADIDRaportRachunku by CzyPodlaczoneDrukarkiNiefiskalne.
        /// </summary>
        public static String DrukarkaRachunkow
        {
            get
            {
                return m_strDrukarkaRachunkow;
            }
            set
            {
                m_strDrukarkaRachunkow = value;
            }
        }
        /// <summary>
        /// Returns "DF" while CzyWydrukiRachunkuNaDF is true, whatever name is stored. The stored
        /// name is kept and reappears once the flag is turned off. The setter writes the field even
        /// while the flag is on.
        /// </summary>
        public static String DrukarkaRachunkowTXT
        {
            get
            {
                if (m_bCzyWydrukiRachunkuNaDF)
                {
                    return "DF";
                }
                else
                {
                    return m_strDrukarkaRachunkowTXT;
                }
            }
            set
            {
                m_strDrukarkaRachunkowTXT = value;
            }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String DrukarkaFaktur
        {
            get
            {
                return m_strDrukarkaFaktur;
            }
            set
            {
                m_strDrukarkaFaktur = value;
            }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String MiejsceWystawianiaFaktur
        {
            get
            {
                return m_strMiejsceWystawianiaFaktur;
            }
            set
            {
                m_strMiejsceWystawianiaFaktur = value;
            }
        }

        /// <summary>
        /// The property name keeps the field's "Fukcja" spelling.
        /// </summary>
        public static Int32 FukcjaStartowaRachunkuFERID
        {
            get
            {
                return m_iFukcjaStartowaRachunkuFERID;
            }
            set
            {
                m_iFukcjaStartowaRachunkuFERID = value;
            }
        }

        /// <summary>
        /// The field starts at -1, and the first read replaces that with 0 and writes the 0 back,
        /// so the getter never returns -1. Assigning -1 again is accepted, and the next read turns
        /// it back into 0. Other negatives pass through unchanged.
        /// </summary>
        public static Int32 FunkcjaStartowaRachunkuFERIDPre
        {
            get
            {
                if (m_iFunkcjaStartowaRachunkuFERIDPre == -1)
                {
                    m_iFunkcjaStartowaRachunkuFERIDPre = 0;
                }
                return m_iFunkcjaStartowaRachunkuFERIDPre;
            }
            set
            {

                m_iFunkcjaStartowaRachunkuFERIDPre = value;
            }
        }

        /// <summary>
        /// Same -1-to-0 rewrite on read as FunkcjaStartowaRachunkuFERIDPre.
        /// </summary>
        public static Int32 FunkcjaStartowaRachunkuFERIDPost
        {
            get
            {
                if (m_iFunkcjaStartowaRachunkuFERIDPost == -1)
                {
                    m_iFunkcjaStartowaRachunkuFERIDPost = 0;
                }
                return m_iFunkcjaStartowaRachunkuFERIDPost;
            }
            set
            {

                m_iFunkcjaStartowaRachunkuFERIDPost = value;
            }
        }

        /// <summary>
        /// Starts at 8 and keeps the "Fukcja" spelling of its field.
        /// </summary>
        public static Int32 FukcjaBonowaniaWPrawymDolnymRoguFERID
        {
            get
            {
                return m_iFukcjaBonowaniaWPrawymDolnymRoguFERID;
            }
            set
            {
                m_iFukcjaBonowaniaWPrawymDolnymRoguFERID = value;
            }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String NazwaSkorkiProgramu
        {
            get
            {
                return m_strNazwaSkorkiProgramu;
            }
            set
            {
                m_strNazwaSkorkiProgramu = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzyRachunekGraficzny
        {
            get
            {
                return m_bCzyRachunekGraficzny;
            }
            set
            {
                m_bCzyRachunekGraficzny = value;
            }
        }
        /// <summary>
        /// Int starting at 1.
        /// </summary>
        public static int KGRIDWplatNaKarty
        {
            get
            {
                return m_iKGRIDWplatNaKarty;
            }
            set
            {
                m_iKGRIDWplatNaKarty = value;
            }
        }
        /// <summary>
        /// Also the fallback for RADIDRaportRachunkuKopii, and CzyPodlaczoneDrukarkiNiefiskalne
        /// checks it.
        /// </summary>
        public static Int32 RADIDRaportRachunku
        {
            get
            {
                return m_iRADIDRaportRachunku;
            }
            set
            {
                m_iRADIDRaportRachunku = value;
            }
        }
        /// <summary>
        /// Also the fallback for RADIDRaportRachunkuWynosKopii.
        /// </summary>
        public static Int32 RADIDRaportRachunkuWynos
        {
            get { return m_iRADIDRaportRachunkuWynos; }
            set { m_iRADIDRaportRachunkuWynos = value; }
        }
        /// <summary>
        /// Int32 starting at 0, with no fallback.
        /// </summary>
        public static Int32 RADIDRaportRachunkuWstepnego
        {
            get
            {
                return m_iRADIDRaportRachunkuWstepnego;
            }
            set
            {
                m_iRADIDRaportRachunkuWstepnego = value;
            }
        }
        /// <summary>
        /// Int32 starting at 0.
        /// </summary>
        public static Int32 RADIDRaportFaktury
        {
            get
            {
                return m_iRADIDRaportFaktury;
            }
            set
            {
                m_iRADIDRaportFaktury = value;
            }
        }
        /// <summary>
        /// Int32 selector starting at 0.
        /// </summary>
        public static Int32 RodzajNazwyNaFakturze
        {
            get
            {
                return m_iRodzajNazwyNaFakturze;
            }
            set
            {
                m_iRodzajNazwyNaFakturze = value;
            }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static bool CzyZwrotJedynieDoDostarczyciela
        {
            get
            {
                return m_czyZwrotJedynieDoDostarczyciela;
            }
            set
            {
                m_czyZwrotJedynieDoDostarczyciela = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzyPodgladFakturPOS
        {
            get { return m_bCzyPodgladFakturPOS; }
            set { m_bCzyPodgladFakturPOS = value; }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean PAR_CzyWysylkaEmailFakturPOS
        {
            get { return m_bPAR_CzyWysylkaEmailFakturPOS; }
            set { m_bPAR_CzyWysylkaEmailFakturPOS = value; }
        }
        /// <summary>
        /// Byte identifier paired with URLDlaSMT.
        /// </summary>
        public static byte SMTID
        {
            get { return m_bySMTID; }
            set { m_bySMTID = value; }
        }
        /// <summary>
        /// Stored without checking its format.
        /// </summary>
        public static String URLDlaSMT
        {
            get { return m_strURLDlaSMT; }
            set { m_strURLDlaSMT = value; }
        }
        /// <summary>
        /// Byte identifier starting at 0.
        /// </summary>
        public static byte TORIDSzybkiejSprzedazy
        {
            get { return m_byTORIDSzybkiejSprzedazy; }
            set { m_byTORIDSzybkiejSprzedazy = value; }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzyJednaReceptura
        {
            get { return m_bCzyJednaReceptura; }
            set { m_bCzyJednaReceptura = value; }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzyJedenZestaw
        {
            get { return m_bCzyJedenZestaw; }
            set { m_bCzyJedenZestaw = value; }
        }
        /// <summary>
        /// ISAK connection settings from here are stored independently; nothing checks that they
        /// are filled in together.
        /// </summary>
        public static String ISAKInstancja
        {
            get { return m_strISAKInstancja; }
            set { m_strISAKInstancja = value; }
        }
        /// <summary>
        /// Int32 starting at 0.
        /// </summary>
        public static Int32 ISAKIDStanowiska
        {
            get { return m_iISAKIDStanowiska; }
            set { m_iISAKIDStanowiska = value; }
        }

        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String ISAKLogin
        {
            get { return m_strISAKLogin; }
            set { m_strISAKLogin = value; }
        }
        /// <summary>
        /// Returned as plain text, exactly as stored.
        /// </summary>
        public static String ISAKHaslo
        {
            get { return m_strISAKHaslo; }
            set { m_strISAKHaslo = value; }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String ISAKADRESSerwera
        {
            get { return m_strISAKADRESSerwera; }
            set { m_strISAKADRESSerwera = value; }
        }
        /// <summary>
        /// Int32 port, so unlike MailSerwerPortSMTP it can hold any port number.
        /// </summary>
        public static Int32 ISAKPort
        {
            get { return m_iISAKPort; }
            set { m_iISAKPort = value; }
        }
        /// <summary>
        /// The AW instance, server and port form a second set, separate from the one above.
        /// </summary>
        public static String ISAKInstancjaAW
        {
            get { return m_strISAKInstancjaAW; }
            set { m_strISAKInstancjaAW = value; }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String ISAKADRESSerweraAW
        {
            get { return m_strISAKADRESSerweraAW; }
            set { m_strISAKADRESSerweraAW = value; }
        }
        /// <summary>
        /// Int32 starting at 0.
        /// </summary>
        public static Int32 ISAKPortAW
        {
            get { return m_iISAKPortAW; }
            set { m_iISAKPortAW = value; }
        }
        /// <summary>
        /// Int32 identifier starting at 0.
        /// </summary>
        public static Int32 SystemZewnetrznyID
        {
            get { return m_iSystemZewnetrznyID; }
            set { m_iSystemZewnetrznyID = value; }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String SystemZewnetrznyKomunikacja
        {
            get { return m_strSystemZewnetrznyKomunikacja; }
            set { m_strSystemZewnetrznyKomunikacja = value; }
        }
        /// <summary>
        /// Int identifier starting at 0.
        /// </summary>
        public static Int32 SWP_ID
        {
            get { return m_iSWP_ID; }
            set { m_iSWP_ID = value; }
        }
        /// <summary>
        /// Int32 selector starting at 0.
        /// </summary>
        public static Int32 RodzajCzytnikaKart
        {
            get { return m_RodzajCzytnikaKart; }
            set { m_RodzajCzytnikaKart = value; }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String PolaczenieCzytnikaKart
        {
            get { return m_PolaczenieCzytnikaKart; }
            set { m_PolaczenieCzytnikaKart = value; }
        }

        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String PolaczenieCzytnikaKodowKreskowych
        {
            get { return m_PolaczenieCzytnikaKodowKreskowych; }
            set { m_PolaczenieCzytnikaKodowKreskowych = value; }
        }

        /// <summary>
        /// While the stored text has fewer than 5 characters, the getter returns a fixed fallback
        /// address instead and leaves the field unchanged. For example, 3 characters give the
        /// fallback and 5 give the stored value. A null assignment makes the next read throw,
        /// because the getter checks Length.
        /// </summary>
        public static String PAR_MailDoSerwisu
        {
            get
            {
                if (m_PAR_MailDoSerwisu.Length < 5)
                {
                    return "serwis@serwis.example";
                }
                return m_PAR_MailDoSerwisu;
            }
            set { m_PAR_MailDoSerwisu = value; }
        }

        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String DomyslnyKatalogArchiwizacjiDanych
        {
            get { return m_DomyslnyKatalogArchiwizacjiDanych; }
            set { m_DomyslnyKatalogArchiwizacjiDanych = value; }
        }
        /// <summary>
        /// Int32 identifier starting at 0.
        /// </summary>
        public static Int32 CENIDHappyHours
        {
            get
            {
                return m_iCENIDHappyHours;
            }
            set
            {
                m_iCENIDHappyHours = value;
            }
        }
        /// <summary>
        /// Int16 starting at 0, stored without comparing it with HappyHoursDoGodziny; a pair such
        /// as 22 and 2 is kept as given.
        /// </summary>
        public static Int16 HappyHoursOdGodziny
        {
            get
            {
                return m_shoHappyHoursOdGodziny;
            }
            set
            {
                m_shoHappyHoursOdGodziny = value;
            }
        }
        /// <summary>
        /// Int16, independent of HappyHoursOdGodziny.
        /// </summary>
        public static Int16 HappyHoursDoGodziny
        {
            get
            {
                return m_shoHappyHoursDoGodziny;
            }
            set
            {
                m_shoHappyHoursDoGodziny = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzyCenyNaKlawiszach
        {
            get { return m_bCzyCenyNaKlawiszach; }
            set { m_bCzyCenyNaKlawiszach = value; }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzyZdejmowanieZeStanuPartiami
        {
            get { return m_bCzyZdejmowanieZeStanuPartiami; }
            set { m_bCzyZdejmowanieZeStanuPartiami = value; }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzyPrzyjmowanieParagonow
        {
            get { return m_bCzyPrzyjmowanieParagonow; }
            set { m_bCzyPrzyjmowanieParagonow = value; }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzyDrukowacNaParagonieNrTransakcji
        {
            get { return m_bCzyDrukowacNaParagonieNrTransakcji; }
            set { m_bCzyDrukowacNaParagonieNrTransakcji = value; }
        }

        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String DrukarkaBiletow
        {
            get { return m_strDrukarkaBiletow; }
            set { m_strDrukarkaBiletow = value; }
        }
        /// <summary>
        /// Int32 identifier starting at 0.
        /// </summary>
        public static Int32 RADIDBilety
        {
            get { return m_iRADIDBilety; }
            set { m_iRADIDBilety = value; }
        }
        /// <summary>
        /// Int32 identifier starting at 0.
        /// </summary>
        public static Int32 RADIDBony
        {
            get { return m_iRADIDBony; }
            set { m_iRADIDBony = value; }
        }
        /// <summary>
        /// Starts at 1; 0 and negatives are accepted.
        /// </summary>
        public static Int32 IloscDozwolonychRachunkowWstepnych
        {
            get
            {
                return m_iIloscDozwolonychRachunkowWstepnych;
            }
            set
            {
                m_iIloscDozwolonychRachunkowWstepnych = value;
            }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String DrukarkaKPKW
        {
            get
            {
                return m_strPAR_DrukarkaKPKW;
            }
            set
            {
                m_strPAR_DrukarkaKPKW = value;
            }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String DrukarkaRaportow
        {
            get
            {
                return m_strPAR_DrukarkaRaportow;
            }
            set { m_strPAR_DrukarkaRaportow = value; }
        }
        /// <summary>
        /// Stored separately from DrukarkaRaportow.
        /// </summary>
        public static String DrukarkaRaportowPOS
        {
            get { return m_strPAR_DrukarkaRaportowPOS; }
            set { m_strPAR_DrukarkaRaportowPOS = value; }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String DrukarkaRaportuFinansowego
        {
            get
            {
                return m_strPAR_DrukarkaRaportuFinansowego;
            }
            set
            {
                m_strPAR_DrukarkaRaportuFinansowego = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzyAutomatycznieWylogowywac
        {
            get
            {
                return m_bPAR_CzyAutomatycznieWylogowywac;
            }
            set
            {
                m_bPAR_CzyAutomatycznieWylogowywac = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzyPodpowiedziPol
        {
            get { return m_bPAR_CzyPodpowiedziPol; }
            set { m_bPAR_CzyPodpowiedziPol = value; }
        }
        /// <summary>
        /// Starts at 30.
        /// </summary>
        public static Int32 IloscDniWsteczPrzyAnalizieZamowien
        {
            get { return m_intPAR_IloscDniWsteczPrzyAnalizieZamowien; }
            set { m_intPAR_IloscDniWsteczPrzyAnalizieZamowien = value; }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzyPytanieOIloscGosci
        {
            get
            {
                return m_bPAR_CzyPytanieOIloscGosci;
            }
            set
            {
                m_bPAR_CzyPytanieOIloscGosci = value;
            }
        }
        /// <summary>
        /// Byte selector starting at 0.
        /// </summary>
        public static byte CTTID
        {
            get
            {
                return m_byPAR_CTTID;
            }
            set
            {
                m_byPAR_CTTID = value;
            }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String AdresCentraliTelefonicznej
        {
            get
            {
                return m_strPAR_AdresCentraliTelefonicznej;
            }
            set
            {
                m_strPAR_AdresCentraliTelefonicznej = value;
            }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String NrTelefonuOdbierajacego
        {
            get
            {
                return m_strPAR_NrTelefonuOdbierajacego;
            }
            set
            {
                m_strPAR_NrTelefonuOdbierajacego = value;
            }
        }

        /// <summary>
        /// Returned as plain text, exactly as stored.
        /// </summary>
        public static String HasloDoCentraliTelefonicznej
        {
            get
            {
                return m_strPAR_HasloDoCentraliTelefonicznej;
            }
            set
            {
                m_strPAR_HasloDoCentraliTelefonicznej = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzyFunkcjeBonowaniaPoziomo
        {
            get { return m_bPAR_CzyFunkcjeBonowaniaPoziomo; }
            set { m_bPAR_CzyFunkcjeBonowaniaPoziomo = value; }
        }
        /// <summary>
        /// Starts at 0; no lower bound.
        /// </summary>
        public static Int32 InterwalOdbioruWiadomosci
        {
            get
            {
                return m_iPAR_InterwalOdbioruWiadomosci;
            }
            set
            {
                m_iPAR_InterwalOdbioruWiadomosci = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzyKlawiszeWplatNaKPKW
        {
            get
            {
                return m_bPAR_CzyKlawiszeWplatNaKPKW;
            }
            set
            {
                m_bPAR_CzyKlawiszeWplatNaKPKW = value;
            }
        }
        /// <summary>
        /// Byte starting at 1.
        /// </summary>
        public static Byte DodatkowyEkranKwotyRachunku
        {
            get { return m_byPAR_DodatkowyEkranKwotyRachunku; }
            set { m_byPAR_DodatkowyEkranKwotyRachunku = value; }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzyRozchodNatychmiast
        {
            get { return m_bPAR_CzyRozchodNatychmiast; }
            set { m_bPAR_CzyRozchodNatychmiast = value; }
        }
        /// <summary>
        /// CzySzwecja reads true only while this equals 1.
        /// </summary>
        public static Int32 JezykKlawiaturyEkranowej
        {
            get
            {
                return m_iPAR_JezykKlawiaturyEkranowej;
            }
            set
            {
                m_iPAR_JezykKlawiaturyEkranowej = value;
            }
        }
        /// <summary>
        /// Int32 identifier starting at 0, paired with WKTPolaczenie.
        /// </summary>
        public static Int32 WKTID
        {
            get { return m_iPAR_WKTID; }
            set { m_iPAR_WKTID = value; }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String WKTPolaczenie
        {
            get { return m_strPAR_WKTPolaczenie; }
            set { m_strPAR_WKTPolaczenie = value; }
        }
        /// <summary>
        /// Backed by m_iPAR_SRTID, starting at 0.
        /// </summary>
        public static Int32 SortowanieArtykulow
        {
            get { return m_iPAR_SRTID; }
            set { m_iPAR_SRTID = value; }
        }
        /// <summary>
        /// Byte despite the Czy prefix, so values other than 0 and 1 fit.
        /// </summary>
        public static Byte CzyJedenRachunekNaStolik
        {
            get { return m_bPAR_CzyJedenRachunekNaStolik; }
            set { m_bPAR_CzyJedenRachunekNaStolik = value; }
        }

        /// <summary>
        /// Byte starting at 0.
        /// </summary>
        public static Byte NumerDrukarkiFiskalnejWymuszanejNaTymStanowisku
        {
            get
            {
                return m_NumerDrukarkiFiskalnejWymuszanejNaTymStanowisku;
            }
            set
            {
                m_NumerDrukarkiFiskalnejWymuszanejNaTymStanowisku = value;
            }
        }

        /// <summary>
        /// Byte selector starting at 0.
        /// </summary>
        public static byte RodzajWymuszeniaStawkiVAT
        {
            get { return m_byPAR_RodzajWymuszeniaStawkiVAT; }
            set
            {
                m_byPAR_RodzajWymuszeniaStawkiVAT = value;
            }
        }
        /// <summary>
        /// Int32 identifier starting at 0.
        /// </summary>
        public static Int32 KATIDGarmazerki
        {
            get { return m_iPAR_KATIDGarmazerki; }
            set { m_iPAR_KATIDGarmazerki = value; }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String TekstReklamowy1
        {
            get { return m_strPAR_TekstReklamowy1; }
            set { m_strPAR_TekstReklamowy1 = value; }
        }
        /// <summary>
        /// Stored separately from TekstReklamowy1 and from PAR_TekstReklamowyNaDF, and it has no
        /// fallback text.
        /// </summary>
        public static String TekstReklamowy2
        {
            get { return m_strPAR_TekstReklamowy2; }
            set { m_strPAR_TekstReklamowy2 = value; }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzyZamkniecieZmianyWylogowuje
        {
            get { return m_bPAR_CzyZamkniecieZmianyWylogowuje; }
            set { m_bPAR_CzyZamkniecieZmianyWylogowuje = value; }
        }
        /// <summary>
        /// Byte with a Czy prefix, starting at 0.
        /// </summary>
        public static byte CzyKPNaKoniecZmiany
        {
            get { return m_byPAR_CzyKPNaKoniecZmiany; }
            set { m_byPAR_CzyKPNaKoniecZmiany = value; }
        }
        /// <summary>
        /// Mail settings from here to MailSerwerPortSMTP are stored independently; nothing checks
        /// that they are complete.
        /// </summary>
        public static String MailAdres
        {
            get { return m_strPAR_MailAdres; }
            set { m_strPAR_MailAdres = value; }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String MailUzytkownik
        {
            get { return m_strPAR_MailUzytkownik; }
            set { m_strPAR_MailUzytkownik = value; }
        }
        /// <summary>
        /// Returned as plain text, exactly as stored.
        /// </summary>
        public static String MailHaslo
        {
            get { return m_strPAR_MailHaslo; }
            set { m_strPAR_MailHaslo = value; }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String MailSerwerSMTP
        {
            get { return m_strPAR_MailSerwerSMTP; }
            set { m_strPAR_MailSerwerSMTP = value; }
        }
        /// <summary>
        /// Short, so ports from 32768 to 65535 cannot be stored; for example 50000 does not fit.
        /// </summary>
        public static short MailSerwerPortSMTP
        {
            get { return m_sPAR_MailSerwerPortSMTP; }
            set { m_sPAR_MailSerwerPortSMTP = value; }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean ZamowieniaPoWejsciuWTotal
        {
            get
            {
                return m_bPAR_ZamowieniaPoWejsciuWTotal;
            }
            set
            {
                m_bPAR_ZamowieniaPoWejsciuWTotal = value;
            }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String PolaczenieModemu
        {
            get
            {
                return m_strPAR_PolaczenieModemu;
            }
            set
            {
                m_strPAR_PolaczenieModemu = value;
            }
        }
        /// <summary>
        /// Byte identifier starting at 0.
        /// </summary>
        public static byte MPKID
        {
            get
            {
                return m_byPAR_MPKID;
            }
            set
            {
                m_byPAR_MPKID = value;
            }
        }
        /// <summary>
        /// Starts at 600; no lower bound.
        /// </summary>
        public static Int32 InterwalProbKomunikacjiZMonitoringiem
        {
            get
            {
                return m_iPAR_InterwalProbKomunikacjiZMonitoringiem;
            }
            set
            {
                m_iPAR_InterwalProbKomunikacjiZMonitoringiem = value;
            }
        }
        /// <summary>
        /// Starts at 0.
        /// </summary>
        public static Int32 IloscProbKomunikacjiZMonitoringiem
        {
            get
            {
                return m_iPAR_IloscProbKomunikacjiZMonitoringiem;
            }
            set
            {
                m_iPAR_IloscProbKomunikacjiZMonitoringiem = value;
            }
        }

        /// <summary>
        /// Int32 identifier starting at 0.
        /// </summary>
        public static Int32 ARTIDFiskalizacjiWplatySalda
        {
            get
            {
                return m_iPAR_ARTIDFiskalizacjiWplatySalda;
            }
            set
            {
                m_iPAR_ARTIDFiskalizacjiWplatySalda = value;
            }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String PonLIdentyfikator
        {
            get
            {
                return m_strPAR_PonLIdentyfikator;
            }
            set
            {
                m_strPAR_PonLIdentyfikator = value;
            }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String PonLAdres
        {
            get
            {
                return m_strPAR_PonLAdres;
            }
            set
            {
                m_strPAR_PonLAdres = value;
            }
        }
        /// <summary>
        /// Returned as plain text, exactly as stored.
        /// </summary>
        public static String PAR_PonLAuthPasswd
        {
            get
            {
                return m_strPAR_PonLAuthPasswd;
            }
            set { m_strPAR_PonLAuthPasswd = value; }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String PAR_PonLAuthPrivKey
        {
            get
            {
                return m_strPAR_PonLAuthPrivKey;
            }
            set { m_strPAR_PonLAuthPrivKey = value; }
        }
        /// <summary>
        /// Starts at 5; 0 and negatives are accepted.
        /// </summary>
        public static Int32 PAR_PonLCzasSnuWatkuSekund
        {
            get
            {
                return m_iPAR_PonLCzasSnuWatkuSekund;
            }
            set
            {
                m_iPAR_PonLCzasSnuWatkuSekund = value;
            }
        }
        /// <summary>
        /// Starts at 30.
        /// </summary>
        public static Int32 PAR_PonLDomyslnyCzasDostawyMinut
        {
            get
            {
                return m_iPAR_PonLDomyslnyCzasDostawyMinut;
            }
            set
            {
                m_iPAR_PonLDomyslnyCzasDostawyMinut = value;
            }
        }
        /// <summary>
        /// Starts at 30, stored independently of PAR_PonLDomyslnyCzasDostawyMinut.
        /// </summary>
        public static Int32 PonLMaksymalnyCzasOczekiwaniaZamowieniaMinut
        {
            get
            {
                return m_intPAR_PonLMaksymalnyCzasOczekiwaniaZamowieniaMinut;
            }
            set { m_intPAR_PonLMaksymalnyCzasOczekiwaniaZamowieniaMinut = value; }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean PonLCzyUruchamiacAutomatycznie
        {
            get
            {
                return m_bPAR_PonLCzyUruchamiacAutomatycznie;
            }
            set
            {
                m_bPAR_PonLCzyUruchamiacAutomatycznie = value;
            }
        }
        /// <summary>
        /// Byte starting at 3.
        /// </summary>
        public static byte PAR_OdblokowanieTelefonuPrzyMeldowaniu
        {
            get
            {
                return m_byPAR_OdblokowanieTelefonuPrzyMeldowaniu;
            }
            set
            {
                m_byPAR_OdblokowanieTelefonuPrzyMeldowaniu = value;
            }
        }
        /// <summary>
        /// Byte starting at 3.
        /// </summary>
        public static byte PAR_ZablokowanieTelefonuPrzyWymeldowaniu
        {
            get
            {
                return m_byPAR_ZablokowanieTelefonuPrzyWymeldowaniu;
            }
            set
            {
                m_byPAR_ZablokowanieTelefonuPrzyWymeldowaniu = value;
            }
        }
        /// <summary>
        /// Byte starting at 3.
        /// </summary>
        public static byte PAR_MeldowanieWBrudnymPokoju
        {
            get
            {
                return m_byPAR_MeldowanieWBrudnymPokoju;
            }
            set
            {
                m_byPAR_MeldowanieWBrudnymPokoju = value;
            }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String PAR_MaskaOpisuFakturyZRezerwacji
        {
            get
            {
                return m_PAR_MaskaOpisuFakturyZRezerwacji;
            }
            set
            {
                m_PAR_MaskaOpisuFakturyZRezerwacji = value;
            }
        }
        /// <summary>
        /// Byte starting at 1.
        /// </summary>
        public static byte PAR_ZmianaDatyMeldunkuPrzyWymeldowywaniu
        {
            get
            {
                return m_PAR_ZmianaDatyMeldunkuPrzyWymeldowywaniu;
            }
            set
            {
                m_PAR_ZmianaDatyMeldunkuPrzyWymeldowywaniu = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzyBezposredniaObslugaCzytnikaEAN
        {
            get
            {
                return m_bPAR_CzyBezposredniaObslugaCzytnikaEAN;
            }
            set
            {
                m_bPAR_CzyBezposredniaObslugaCzytnikaEAN = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzyDodawacKartePoOdczycieNowej
        {
            get
            {
                return m_bPAR_CzyDodawacKartePoOdczycieNowej;
            }
            set
            {
                m_bPAR_CzyDodawacKartePoOdczycieNowej = value;
            }
        }
        /// <summary>
        /// Int32 identifier starting at 0.
        /// </summary>
        public static Int32 KONIDWzorzecDlaNowychKlientow
        {
            get
            {
                return m_iPAR_KONIDWzorzecDlaNowychKlientow;
            }
            set
            {
                m_iPAR_KONIDWzorzecDlaNowychKlientow = value;
            }
        }
        /// <summary>
        /// Starts at 0, and the setter accepts 0, so any code that divides by this value must check
        /// it first.
        /// </summary>
        public static Int32 DzielnikWartosciDlaPunktow
        {
            get
            {
                return m_iPAR_DzielnikWartosciDlaPunktow;
            }
            set
            {
                m_iPAR_DzielnikWartosciDlaPunktow = value;
            }
        }
        /// <summary>
        /// Byte copy count starting at 1.
        /// </summary>
        public static byte IloscEgzemplarzyWydrukowKB
        {
            get
            {
                return m_byPAR_IloscEgzemplarzyWydrukowKB;
            }
            set
            {
                m_byPAR_IloscEgzemplarzyWydrukowKB = value;
            }
        }
        /// <summary>
        /// Stored separately from CzyPodlaczoneLicznikiAlkoholi; setting one leaves the other
        /// unchanged.
        /// </summary>
        public static bool CzyPodlaczoneLicznikiAlkoholiDoStanowiska
        {
            get
            {
                return m_bCzyPodlaczoneLicznikiAlkoholiDoStanowiska;
            }
            set
            {
                m_bCzyPodlaczoneLicznikiAlkoholiDoStanowiska = value;
            }
        }
        /// <summary>
        /// Independent of CzyPodlaczoneLicznikiAlkoholiDoStanowiska.
        /// </summary>
        public static bool CzyPodlaczoneLicznikiAlkoholi
        {
            get
            {
                return m_bCzyPodlaczoneLicznikiAlkoholi;
            }
            set
            {
                m_bCzyPodlaczoneLicznikiAlkoholi = value;
            }
        }
        /// <summary>
        /// Derived flag with no setter: true when either short driver ID is above 0. For example, 0
        /// and 3 give true, while 0 and 0, or negatives in both, give false.
        /// </summary>
        public static bool CzyPodlaczoneDrukarkiFiskalne
        {
            get
            {
                return m_sDFTID1 > 0 || m_sDFTID2 > 0;
            }
        }
        /// <summary>
        /// Derived flag: false only when neither printer pair is complete, that is, when the bill
        /// printer name is empty or its report ID is 0, and also the text printer field is empty or
        /// its txt ID is 0. It reads the raw text printer field, so the "DF" substitution does not
        /// count. For example, name "P" with report 0 and text "" gives false; adding text "T" with
        /// ID 7 gives true.
        /// </summary>
        public static bool CzyPodlaczoneDrukarkiNiefiskalne
        {
            get
            {
                if ((m_strDrukarkaRachunkow.Length == 0 || m_iRADIDRaportRachunku == 0)
                    && (m_strDrukarkaRachunkowTXT.Length == 0 || m_iPLKIDTxtWydrukRachunku == 0))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Int32 starting at 1.
        /// </summary>
        public static Int32 SposobBonowaniaArtykulow
        {
            get
            {
                return m_iSposobBonowaniaArtykulow;
            }
            set
            {
                m_iSposobBonowaniaArtykulow = value;
            }
        }

        /// <summary>
        /// Constant with no setter. Rounding with AwayFromZero sends midpoints outward:
        /// Math.Round(2.345m, 2, MidpointRounding.AwayFromZero) gives 2.35, where ToEven would give
        /// 2.34.
        /// </summary>
        public static MidpointRounding RodzajZaokraglania
        {
            get
            {
                return MidpointRounding.AwayFromZero;
            }
        }

        /// <summary>
        /// Constant 3 with no setter. Used with RodzajZaokraglania, Math.Round(1.2345m, 3,
        /// AwayFromZero) gives 1.235.
        /// </summary>
        public static int IloscMiejscPoPrzecinku_IloscZawartosc
        {
            get { return 3; }
        }

        /// <summary>
        /// Starts true.
        /// </summary>
        public static bool CzyGrafikiNaPrzyciskach
        {
            get { return m_bCzyGrafikiNaPrzyciskach; }
            set { m_bCzyGrafikiNaPrzyciskach = value; }
        }

        /// <summary>
        /// Int32 starting at 0.
        /// </summary>
        public static Int32 IDOperatora
        {
            get { return m_IDOperatora; }
            set { m_IDOperatora = value; }
        }

        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String Kamera
        {
            get { return m_Kamera; }
            set { m_Kamera = value; }
        }
        /// <summary>
        /// The setter stores 1 whenever it is given 0, so after any assignment the field is never
        /// 0. The field starts at 0, so 0 can still be read before the first set.
        /// </summary>
        public static byte RodzajWysylkiNaPokoj
        {
            get
            {
                return m_RodzajWysylkiNaPokoj;
            }
            set
            {
                m_RodzajWysylkiNaPokoj = value;
                if (m_RodzajWysylkiNaPokoj == 0)
                {
                    m_RodzajWysylkiNaPokoj = 1;
                }
            }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzyUzywamWyjatkowArtykulowWRezerwacjach
        {
            get { return m_CzyUzywamWyjatkowArtykulowWRezerwacjach; }
            set { m_CzyUzywamWyjatkowArtykulowWRezerwacjach = value; }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean PAR_CzyMozliwaRezerwacjaNakladajacaSieNaZakonczona
        {
            get { return m_PAR_CzyMozliwaRezerwacjaNakladajacaSieNaZakonczona; }
            set { m_PAR_CzyMozliwaRezerwacjaNakladajacaSieNaZakonczona = value; }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static bool CzyDuzaBazaKlientow
        {
            get
            {
                return m_CzyDuzaBazaKlientow;
            }
            set
            {
                m_CzyDuzaBazaKlientow = value;
            }
        }

        /// <summary>
        /// Key string returned exactly as stored.
        /// </summary>
        public static string FacebookAPIKey
        {
            get
            {
                return m_FacebookAPIKey;
            }
            set
            {
                m_FacebookAPIKey = value;
            }
        }

        /// <summary>
        /// Byte selector starting at 0.
        /// </summary>
        public static byte RodzajCzytnikaDokumentow
        {
            get
            {
                return m_RodzajCzytnikaDokumentow;
            }
            set
            {
                m_RodzajCzytnikaDokumentow = value;
            }
        }

        /// <summary>
        /// Int selector starting at 0, paired with the parameter string below.
        /// </summary>
        public static int PAR_ZewnetrznySystemBiletow
        {
            get
            {
                return m_PAR_ZewnetrznySystemBiletow;
            }
            set
            {
                m_PAR_ZewnetrznySystemBiletow = value;
            }
        }

        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static string PAR_ZewnetrznySystemBiletowParametry
        {
            get
            {
                return m_PAR_ZewnetrznySystemBiletowParametry;
            }
            set
            {
                m_PAR_ZewnetrznySystemBiletowParametry = value;
            }
        }

        public static Int64 SesjaZALTARENCentrum
        {
            get
            {
                return sesjaZALTARENCentrum;
            }
            set
            {
                sesjaZALTARENCentrum = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static bool PAR_CzyPytacORabatPrzyWydrukuRachunkuWstepnego
        {
            get
            {
                return m_PAR_CzyPytacORabatPrzyWydrukuRachunkuWstepnego;
            }
            set
            {
                m_PAR_CzyPytacORabatPrzyWydrukuRachunkuWstepnego = value;
            }
        }

        /// <summary>
        /// Byte selector for the reservations side, starting at 0.
        /// </summary>
        public static byte PAR_ZewnetrznySystemMonitorujacyRezerwacjeTyp
        {
            get
            {
                return m_PAR_ZewnetrznySystemMonitorujacyRezerwacjeTyp;
            }
            set
            {
                m_PAR_ZewnetrznySystemMonitorujacyRezerwacjeTyp = value;
            }
        }

        /// <summary>
        /// Byte selector for the transactions side, independent of the reservations selector.
        /// </summary>
        public static byte PAR_ZewnetrznySystemMonitorujacyTransakcjeTyp
        {
            get
            {
                return m_PAR_ZewnetrznySystemMonitorujacyTransakcjeTyp;
            }
            set
            {
                m_PAR_ZewnetrznySystemMonitorujacyTransakcjeTyp = value;
            }
        }

        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String PAR_ZewnetrznySystemMonitorujacyTransakcjeParametry
        {
            get
            {
                return m_PAR_ZewnetrznySystemMonitorujacyTransakcjeParametry;
            }
            set
            {
                m_PAR_ZewnetrznySystemMonitorujacyTransakcjeParametry = value;
            }
        }

        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String PAR_ZewnetrznySystemMonitorujacyRezerwacjeParametry
        {
            get
            {
                return m_PAR_ZewnetrznySystemMonitorujacyRezerwacjeParametry;
            }
            set
            {
                m_PAR_ZewnetrznySystemMonitorujacyRezerwacjeParametry = value;
            }
        }

        /// <summary>
        /// Decimal starting at 0m; negatives are accepted.
        /// </summary>
        public static decimal PAR_MaksymalnaWartoscPozycjiBonowania
        {
            get { return m_decPAR_MaksymalnaWartoscPozycjiBonowania; }
            set { m_decPAR_MaksymalnaWartoscPozycjiBonowania = value; }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static bool CzyParagonyZOszukanymNipem
        {
            get
            {
                return m_CzyParagonyZOszukanymNipem;
            }
            set
            {
                m_CzyParagonyZOszukanymNipem = value;
            }
        }
        /// <summary>
        /// Int32 selector starting at 0, paired with PAR_PolaczeniePrzywolywaczaKelnerow.
        /// </summary>
        public static Int32 PAR_RodzajPrzywolywaczaKelnerow
        {
            get
            {
                return m_PAR_RodzajPrzywolywaczaKelnerow;
            }
            set
            {
                m_PAR_RodzajPrzywolywaczaKelnerow = value;
            }
        }
        /// <summary>
        /// Int32 selector starting at 0, paired with PAR_PolaczeniePrzywolywaczaKlientow.
        /// </summary>
        public static Int32 PAR_RodzajPrzywolywaczaKlientow
        {
            get
            {
                return m_PAR_RodzajPrzywolywaczaKlientow;
            }
            set
            {
                m_PAR_RodzajPrzywolywaczaKlientow = value;
            }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static string PAR_PolaczeniePrzywolywaczaKelnerow
        {
            get
            {
                return m_PAR_PolaczeniePrzywolywaczaKelnerow;
            }
            set
            {
                m_PAR_PolaczeniePrzywolywaczaKelnerow = value;
            }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static string PAR_PolaczeniePrzywolywaczaKlientow
        {
            get
            {
                return m_PAR_PolaczeniePrzywolywaczaKlientow;
            }
            set
            {
                m_PAR_PolaczeniePrzywolywaczaKlientow = value;
            }
        }

        /// <summary>
        /// Key string returned exactly as stored.
        /// </summary>
        public static string PAR_KluczYandex
        {
            get { return m_PAR_KluczYandex; }
            set { m_PAR_KluczYandex = value; }
        }
        /// <summary>
        /// Byte selector starting at 0.
        /// </summary>
        public static byte PAR_SzafkiBasenoweTyp
        {
            get { return m_PAR_SzafkiBasenoweTyp; }
            set { m_PAR_SzafkiBasenoweTyp = value; }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String PAR_SzafkiBasenoweParametry
        {
            get { return m_PAR_SzafkiBasenoweParametry; }
            set { m_PAR_SzafkiBasenoweParametry = value; }
        }
        /// <summary>
        /// Stored separately from PAR_SzafkiBasenoweParametry.
        /// </summary>
        public static String PAR_BramkiBasenoweParametry
        {
            get { return m_PAR_BramkiBasenoweParametry; }
            set { m_PAR_BramkiBasenoweParametry = value; }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean PAR_CzySzczegoloweZapisyOperacjiNaKontrahentach
        {
            get
            {
                return m_PAR_CzySzczegoloweZapisyOperacjiNaKontrahentach;
            }
            set
            {
                m_PAR_CzySzczegoloweZapisyOperacjiNaKontrahentach = value;
            }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String UID
        {
            get { return m_UID; }
            set { m_UID = value; }
        }

        /// <summary>
        /// Returns the negative default until assigned.
        /// </summary>
        public static int PULIDBezLogowania
        {
            get
            {
                return m_PULIDBezLogowania;
            }
            set
            {
                m_PULIDBezLogowania = value;
            }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzyRysujemyKrzeslaNaDiagramieSali
        {
            get
            {
                return m_CzyRysujemyKrzeslaNaDiagramieSali;
            }
            set
            {
                m_CzyRysujemyKrzeslaNaDiagramieSali = value;
            }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean PAR_CzyDrukowacNaParagonieNazwiskoKelnera
        {
            get
            {
                return m_PAR_CzyDrukowacNaParagonieNazwiskoKelnera;
            }
            set
            {
                m_PAR_CzyDrukowacNaParagonieNazwiskoKelnera = value;
            }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static bool CzyMamyOpisyStorn
        {
            get { return m_czyMamyOpisyStorn; }
            set
            {
                m_czyMamyOpisyStorn = value;
            }
        }

        /// <summary>
        /// Int32 selector starting at 0.
        /// </summary>
        public static Int32 RodzajSystemuParkingowego
        {
            get
            {
                return m_RodzajSystemuParkingowego;
            }
            set
            {
                m_RodzajSystemuParkingowego = value;
            }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String ParametrySystemuParkingowego
        {
            get
            {
                return m_ParametrySystemuParkingowego;
            }
            set { m_ParametrySystemuParkingowego = value; }
        }

        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String PAR_PolaczenieBoneter
        {
            get { return m_PAR_PolaczenieBoneter; }
            set { m_PAR_PolaczenieBoneter = value; }
        }

        /// <summary>
        /// Starts at 3; 0 and negatives are accepted.
        /// </summary>
        public static Int32 IloscBlednychLogowan
        {
            get
            {
                return m_IloscBlednychLogowan;
            }
            set
            {
                m_IloscBlednychLogowan = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzyWpisywacIlosc1GdyMamyZaokraglenie
        {
            get
            {
                return m_CzyWpisywacIlosc1GdyMamyZaokraglenie;
            }
            set
            {
                m_CzyWpisywacIlosc1GdyMamyZaokraglenie = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzyWpisywacIloscTowarowWazonychZKLawiatury
        {
            get
            {
                return m_CzyWpisywacIloscTowarowWazonychZKLawiatury;
            }
            set
            {
                m_CzyWpisywacIloscTowarowWazonychZKLawiatury = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzyMamInneObiekty
        {
            get { return m_CzyMamInneObiekty; }
            set { m_CzyMamInneObiekty = value; }
        }
        /// <summary>
        /// Getter only, but it hands out the live list, so callers can change its contents
        /// directly.
        /// </summary>
        public static List<Int32> ListaZablokowanychPolKontrahentow
        {
            get
            {
                return m_ListaZablokowanychPolKontrahentow;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzyZablokowacArtykulyZablokowaneWWZ
        {
            get { return m_CzyZablokowacArtykulyZablokowaneWWZ; }
            set { m_CzyZablokowacArtykulyZablokowaneWWZ = value; }
        }

        /// <summary>
        /// One of the three strings CzyObslugaUberEats requires.
        /// </summary>
        public static string PAR_UberEatsClientId
        {
            get { return _PAR_UberEatsClientId; }
            set { _PAR_UberEatsClientId = value; }
        }

        /// <summary>
        /// Required by CzyObslugaUberEats; returned as plain text.
        /// </summary>
        public static string PAR_UberEatsClientSecret
        {
            get { return _PAR_UberEatsClientSecret; }
            set { _PAR_UberEatsClientSecret = value; }
        }

        /// <summary>
        /// Required by CzyObslugaUberEats.
        /// </summary>
        public static string PAR_UberEatsStoreId
        {
            get { return _PAR_UberEatsStoreId; }
            set { _PAR_UberEatsStoreId = value; }
        }

        /// <summary>
        /// Derived flag: true only when all three client strings have Length above 0. It does not
        /// trim, so a single space counts as set, and a null in any of them makes this getter
        /// throw.
        /// </summary>
        public static bool CzyObslugaUberEats
        {
            get
            {
                return PAR_UberEatsClientId.Length > 0 && PAR_UberEatsClientSecret.Length > 0 && PAR_UberEatsStoreId.Length > 0;
            }
        }

        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static string PAR_EspagoLinkGUID
        {
            get { return m_PAR_EspagoLinkGUID; }
            set { m_PAR_EspagoLinkGUID = value; }
        }

        /// <summary>
        /// Returned as plain text, exactly as stored.
        /// </summary>
        public static string PAR_EspagoLinkApiHaslo
        {
            get { return m_PAR_EspagoLinkApiHaslo; }
            set { m_PAR_EspagoLinkApiHaslo = value; }
        }

        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzyUproszczonyOpisStolikaNaGrafiku
        {
            get
            {
                return m_CzyUproszczonyOpisStolikaNaGrafiku;
            }
            set
            {
                m_CzyUproszczonyOpisStolikaNaGrafiku = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean NotOpakowaniaMinus
        {
            get
            {
                return m_NotOpakowaniaMinus;
            }
            set
            {
                m_NotOpakowaniaMinus = value;
            }
        }
        /// <summary>
        /// Starts true.
        /// </summary>
        public static Boolean CzyEnterNaKawiszachTowarow
        {
            get
            {
                return m_CzyEnterNaKawiszachTowarow;
            }
            set
            {
                m_CzyEnterNaKawiszachTowarow = value;
            }
        }

        /// <summary>
        /// Int32 starting at 0.
        /// </summary>
        public static Int32 PAR_CzasOczekiwaniaNaOdpowiedzDF
        {
            get
            {
                return m_PAR_CzasOczekiwaniaNaOdpowiedzDF;
            }
            set
            {
                m_PAR_CzasOczekiwaniaNaOdpowiedzDF = value;
            }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static Boolean CzyUkrywanieBlokujeBarcody
        {
            get
            {
                return m_CzyUkrywanieBlokujeBarcody;
            }
            set
            {
                m_CzyUkrywanieBlokujeBarcody = value;
            }
        }
        /// <summary>
        /// Byte identifier starting at 0.
        /// </summary>
        public static byte PAR_FPLIDLoyaltyPlant
        {
            get
            {
                return m_PAR_FPLIDLoyaltyPlant;
            }
            set { m_PAR_FPLIDLoyaltyPlant = value; }
        }
        /// <summary>
        /// The PAR_...Dowozu properties from here are stored independently; nothing checks that
        /// they are filled in together.
        /// </summary>
        public static Int32 PAR_IDKlientaDowozu
        {
            get { return m_PAR_IDKlientaDowozu; }
            set { m_PAR_IDKlientaDowozu = value; }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String PAR_ParametrySystemuDowozu
        {
            get { return m_PAR_ParametrySystemuDowozu; }
            set { m_PAR_ParametrySystemuDowozu = value; }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String PAR_AdresSerweraDowozu
        {
            get { return m_PAR_AdresSerweraDowozu; }
            set { m_PAR_AdresSerweraDowozu = value; }
        }
        /// <summary>
        /// Byte selector starting at 0.
        /// </summary>
        public static byte PAR_RodzajSystemuDowozu
        {
            get { return m_PAR_RodzajSystemuDowozu; }
            set { m_PAR_RodzajSystemuDowozu = value; }
        }
        /// <summary>
        /// Returned exactly as stored.
        /// </summary>
        public static String PAR_KluczSerweraDowozu
        {
            get { return m_PAR_KluczSerweraDowozu; }
            set { m_PAR_KluczSerweraDowozu = value; }
        }
        /// <summary>
        /// Plain flag, starting false.
        /// </summary>
        public static bool CzyKontrolaDFFull
        {
            get { return m_CzyKontrolaDFFull; }
            set { m_CzyKontrolaDFFull = value; }
        }
    }
}

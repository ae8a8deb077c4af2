using System;
using System.Collections.Generic;

namespace Narzedzia
{
    /// <summary>
    /// Fields here are public static and not readonly, so any code can reassign them for the whole
    /// process.
    /// </summary>
    public static class DaneStale
    {
        /// <summary>
        /// Expression-bodied, so every read builds a new list; a caller that adds or removes items
        /// changes only its own copy.
        /// </summary>
        public static List<string> NipyktorychNieDopisujemy => new List<string> { "6793076313" };

        /// <summary>
        /// Raporty kotre drukuja naglowek z adrsem i nipem
        /// </summary>
        public static List<string> RaportyZDopisanymNipem => new List<string>
        {
            "DokumentFKS",
            "DokumentFKSZal",
            "DokumentFVS",
            "DokumentFVSKoncowa",
            "DokumentFVSMarza",
            "DokumentFVSProforma",
            "DokumentFVSWewnetrzna",
            "DokumentFVSZaliczkowa",
            "DokumentFVSZaliczkowa",
            "DokumentPI",
            "DokumentPIOferta",
            "DokumentWZ",
            "FakturaVATKosztowa",
            "fnRaportRezerwacjiSzczegolowy",
            "fnRejestrVATPOS",
            "fnZestawienieGosciHotelowych",
            "fnZestawienieSprzedazySkrocone",
            "RaportDokumentowMagazynowych",
            "RaportDziennikPracySystemu",
            "RaportHistorii",
            "RaportRejestrFakturVAT",
            "RaportRezerwacji",
            "RaportSprzedazyPelny",
            "RaportSprzedazyPorownawczy",
            "RaportSprzedazySklepowy",
            "RaportStanowMagazynowych",
            "RaportWplywowHotelowych",
            "RaportWplywowHotelowychZRezerwacjami",
            "RaportWplywowNaZasoby",
            "Rozrachunki"
        };

        #region Stałe dla tabel Access

        /// <summary>
        /// Color.Empty stored as an ARGB int, so an int color value can be compared with it
        /// directly.
        /// </summary>
        public static int PustyKolor = System.Drawing.Color.Empty.ToArgb();

        #endregion Stałe dla tabel Access

        #region Stale dla Hurt e-mail

        /// <summary>
        /// Nazwa programu - wyświetlana w oknie logowania itp.
        /// </summary>
        public static string NazwaProgramu = "ZALTAREN System";

        public static string NazwaProgramuPOS = "ZALTAREN POS";
        public static string NazwaProgramuAngielska = "ZALTAREN System";
        public static string OpisProducenta = "Producent: ZALTAREN sp. z o.o., 00-000 Przykladowo, ul. Przykladowa 1, tel. 00 000 00 00";
        /// <summary>
        /// OpisProducentaAngielski1 and OpisProducentaAngielski2 together carry the same details as
        /// OpisProducenta.
        /// </summary>
        public static string OpisProducentaAngielski1 = "Producer: ZALTAREN sp. z o.o. ";
        public static string OpisProducentaAngielski2 = "00-000 Przykladowo, ul. Przykladowa 1, tel. 00 000 00 00";
        public static string OpisDealeraJordania1 = "Sample Dealer Jordan, Example District,";
        public static string OpisDealeraJordania2 = "Example Street, Building 1 ";
        public static string OpisDealeraJordania3 = "Tel +000000000000; Fax +00000000000";
        public static string OpisDealeraArabia1 = "Sample Dealer Saudi Arabia, Example District, ";
        public static string OpisDealeraArabia2 = "Example Street, Building 2, office 1 ";
        public static string OpisDealeraArabia3 = "Tel  +000000000000; Fax +00000000000";
        public static string StronaWWWArabska = "www.dealer.example";

        /// <summary>
        /// Gałąź w rejestrze do ustawień systemu ZALTAREN
        /// </summary>
        public static string Rejestr = @"Software\ZALTAREN\";

        public static string NazwaPlikuLoguPelnegoDrukarkiFiskalnej = "PelnyLogFiskalny.txt";

        /// <summary>
        /// Resolved once at type initialization for the user running the process, not again on each
        /// read.
        /// </summary>
        public static string DomyslnaSciezkaDoPlikow = System.Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

        public static double DlugoscPrzekatnej = 20;

        /// <summary>
        /// Data graniczna zmian w strukturach bazy danych
        /// </summary>
        public static DateTime DataUpgrade = DateTime.Parse("2021.04.30");

        /// <summary>Określnie czcionki używanej w wykazach okien Point Of Sale</summary>
        private static float fCzcionkaPOS = 0;

        #endregion Stale dla Hurt e-mail

        #region Symbole

        /// <summary>
        /// Field separator character, distinct from all the control characters below.
        /// </summary>
        public static char Separator = '|';                 //Separator(3);
        public static char ENTER = '\r';                    //Chr(13);
        public static char ESC = (char)27;                        //Chr(27);
        public static char NUL = '\0';                      //Chr(00);
        public static char SOH = '\x0001';                  //Chr(01);// Początek nagłówka
        public static char STX = '\x0002';                  //Chr(02);// Początek tekstu
        public static char ETX = '\x0003';                  //Chr(03);// Koniec tekstu
        public static char EOT = '\x0004';                  //Chr(04);// Koniec transmisji
        public static char ENQ = '\x0005';                  //Chr(05);// Zapytanie
        public static char ACK = '\x0006';                  //Chr(06);// Potwierdzenie otrzymania danych
        public static char BEL = '\a';                      //Chr(07); // '\a'
        public static char BS = '\b';                       //Chr(08); // '\b'
        public static char TAB = '\t';                      //Chr(09); // '\t'
        public static char LF = '\n';                       //Chr(10); 'Chr( 0a hex ) 10 dec Line Feed'
        public static char VT = '\v';                       //Chr(11); // '\v'
        public static char FF = '\f';                       //Chr(12); // '\f'
        public static char SO = '\x000E';                   //Chr(14);// Wyłączenie standardowego używania kodowania
        public static char SI = '\x000F';                   //Chr(15);// Włączenie standardowego używania kodowania
        public static char DLE = '\x0010';                  //Chr(16);// Opuszczenie kodowania
        public static char DC1 = '\x0011';                  //Chr(17);// CTRL Q // Xon - zezwolenie na wysłanie danych
        public static char DC2 = '\x0012';                  //Chr(18);// CTRL R
        public static char DC3 = '\x0013';                  //Chr(19);// CTRL S // Xoff - zabronienie wysyłania danych
        public static char DC4 = '\x0014';                  //Chr(20);// CTRL T
        public static char NAK = '\x0015';                  //Chr(21);
        public static char SYN = '\x0016';                  //Chr(22);// Synchronizacja danych w sieci
        public static char ETB = '\x0017';                  //Chr(23);// Koniec bloku
        public static char CAN = '\x0018';                  //Chr(24);// Wykasowanie bloku
        public static char EM = '\x0019';                   //Chr(25);
        public static char SUB = '\x001A';                  //Chr(26);
        /// <summary>
        /// Character 27 is ESC, defined above, so this list jumps from SUB at 26 to FS at 28.
        /// </summary>
        public static char FS = '\x001C';                   // 28
        public static char GS = '\x001D';                   // 29
        public static char RS = '\x001E';                   //Chr(30);
        public static char US = '\x001F';                   //Chr(31);
        /// <summary>
        /// Above the ASCII range: one byte in a single-byte code page, but two bytes in UTF-8.
        /// </summary>
        public static char FE = '\u00fe'; //chr(254); þ

        /// <summary>
        /// Read once when the class is first used, so a later change of CurrentCulture is not seen
        /// here; under a culture with a comma decimal separator this holds "," despite the name.
        /// </summary>
        public static string KROPKA = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

        #endregion Symbole
    }
}

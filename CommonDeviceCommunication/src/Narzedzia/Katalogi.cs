/*
 * Works out and creates the folders the program writes into, all under two roots. The temp root is
 * the system temp path, then ZALTAREN, then a token made from the current working directory. The
 * application-data root is a ZALTAREN folder under the machine's application-data location. Both
 * roots and the token are computed on first read and then cached in static fields, so they do not
 * move for the rest of the run. Every subfolder property goes through TestujTworzenieKatalog,
 * which creates the folder when it is missing, and then returns the combined path. Subfolder paths
 * are checked again on every read and are not cached.
 */
using System;

namespace Narzedzia
{
    public class Katalogi
    {
        /// <summary>
        /// Cache for LokalnyKatalog; an empty string means the token has not been computed yet.
        /// </summary>
        private static string Lokalny = "";

        /// <summary>
        /// Pelna sciezka do katalogu lokalnego, obslugujace tylko jedna instancje programu
        /// </summary>
        public static string LokalnyKatalog
        {
            get
            {
                // Turns the working directory into a single folder-name token: colon, backslash,
                // percent, space and dot all become underscores, and the result is upper-cased.
                // For example, C:\Program Files\Kasa.v2 becomes C__PROGRAM_FILES_KASA_V2. Each
                // install directory therefore gets its own temp folder.
                if (Lokalny.Length == 0)
                {
                    Lokalny = System.Environment.CurrentDirectory.Replace(':', '_').Replace('\\', '_').Replace('%', '_').Replace(' ', '_').Replace('.', '_').Trim().ToUpper();
                }
                return Lokalny;
            }
        }

        /// <summary>
        /// The fixed folder name used under both the temp root and the application-data root;
        /// changing it moves every folder this class returns.
        /// </summary>
        public static string NAZWAPODKATALOGU
        {
            get
            {
                return "ZALTAREN";
            }
        }

        /// <summary>
        /// Cache for DaneAplikacji; it is filled only once the folder is known to exist.
        /// </summary>
        private static string m_strDaneAplikacji = "";

        /// <summary>
        /// Pelna sciezka do katalogu danych aplikacji. Jesli nie istnieje katalog, funkcja go tworzy.
        /// </summary>
        public static string DaneAplikacji
        {
            get
            {
                if (m_strDaneAplikacji.Length == 0)
                {
                    // The per-user ApplicationData folder is only the default. On the Win32NT
                    // platform the next step replaces it with CommonApplicationData, which all
                    // users of the machine share.
                    string strKatalog = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), NAZWAPODKATALOGU);
                    if (System.Environment.OSVersion.Platform == System.PlatformID.Win32NT)
                    {
                        strKatalog = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), NAZWAPODKATALOGU);
                    }
                    // CreateDirectory also creates any missing parent folders. If it throws, the
                    // exception propagates and the cache stays empty, so the next read tries
                    // again.
                    if (!System.IO.Directory.Exists(strKatalog))
                    {
                        try
                        {
                            System.IO.Directory.CreateDirectory(strKatalog);
                        }
                        catch (System.Exception ex)
                        {
                            throw ex;
                        }
                    }
                    m_strDaneAplikacji = strKatalog;
                }
                return m_strDaneAplikacji;
            }
        }

        /// <summary>
        /// Cache for Temp; an empty string means the temp folder has not been resolved yet.
        /// </summary>
        private static string m_strTemp = "";

        /// <summary>
        /// Pelna sciezka do katalogu tymczasowego aplikacji. Jesli nie istnieje katalog, funkcja go tworzy.
        /// </summary>
        public static string Temp
        {
            get
            {
                if (m_strTemp.Length == 0)
                {
                    // The same path is built three times from the same parts, e.g.
                    // %TEMP%\ZALTAREN\C__APP; all three must stay identical when this is changed.
                    // The backslash literal makes ZALTAREN and the token two separate folder
                    // levels.
                    if (!System.IO.Directory.Exists(System.IO.Path.Combine(System.IO.Path.GetTempPath(), NAZWAPODKATALOGU + "\\" + LokalnyKatalog)))
                    {
                        try
                        {
                            // Creates both missing levels at once. On failure nothing is cached
                            // and the exception reaches the caller.
                            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(System.IO.Path.GetTempPath(), NAZWAPODKATALOGU + "\\" + LokalnyKatalog));
                        }
                        catch (System.Exception ex)
                        {
                            throw ex;
                        }
                    }
                    m_strTemp = System.IO.Path.Combine(System.IO.Path.GetTempPath(), NAZWAPODKATALOGU + "\\" + LokalnyKatalog);
                }
                return m_strTemp;
            }
        }

        /// <summary>
        /// Testuje/tworzy katalog na dysku
        /// p_strKatalog: "C:\SpoolBon"
        /// </summary>
        /// <param name="p_strKatalogPelnaSciezka">Pelna sciezka do katalogu</param>
        /// <returns>Zwraca True gdy podany katalog istnieje lub gadq udalo sieg o utworzyc.</returns>
        public static bool TestujTworzenieKatalog(string p_strKatalogPelnaSciezka)
        {
            // The only return value is true, for a folder that already exists or was just created.
            // Any failure leaves through the rethrown exception, so callers learn of it that way
            // and never through false.
            if (!System.IO.Directory.Exists(p_strKatalogPelnaSciezka))
            {
                try
                {
                    System.IO.Directory.CreateDirectory(p_strKatalogPelnaSciezka);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return true;
        }

        /// <summary>
        /// Reads Temp first, which creates the temp root if needed, then makes sure the named
        /// subfolder exists inside it.
        /// </summary>
        private static bool TestujTworzenieKatalogTemp(string p_strPodKatalogTemp)
        {
            return TestujTworzenieKatalog(System.IO.Path.Combine(Temp, p_strPodKatalogTemp));
        }

        /// <summary>
        /// Works like the temp helper but under DaneAplikacji; reading DaneAplikacji here creates
        /// the application-data root before the subfolder.
        /// </summary>
        private static bool TestujTworzenieKatalogDane(string p_strPodKatalogDane)
        {
            return TestujTworzenieKatalog(System.IO.Path.Combine(DaneAplikacji, p_strPodKatalogDane));
        }

        public static string RaportyCombitTemp
        {
            get
            {
                // Each of these properties writes its folder name twice, once to create the folder
                // and once to build the returned path. Both literals must match, or the returned
                // folder may not exist.
                return TestujTworzenieKatalogTemp("RCB") ? System.IO.Path.Combine(Temp, "RCB") : "";
            }
        }

        public static string PrintSpoolerTemp
        {
            get
            {
                // Uses the same PS name as PrintSpoolerDane but under the temp root, so the two
                // are separate folders.
                return TestujTworzenieKatalogTemp("PS") ? System.IO.Path.Combine(Temp, "PS") : string.Empty;
            }
        }

        public static string PrintSpoolerDane
        {
            get
            {
                // This property and every one after it sit under DaneAplikacji; only
                // RaportyCombitTemp and PrintSpoolerTemp use the temp root.
                return TestujTworzenieKatalogDane("PS") ? System.IO.Path.Combine(DaneAplikacji, "PS") : string.Empty;
            }
        }

        public static string PrintSpoolerLog
        {
            get
            {
                // Every read checks the disk, so a folder deleted while the program runs is
                // created again on its next access.
                return TestujTworzenieKatalogDane("PSLog") ? System.IO.Path.Combine(DaneAplikacji, "PSLog") : string.Empty;
            }
        }

        public static string ECRLog
        {
            get
            {
                return TestujTworzenieKatalogDane("EcrLog") ? System.IO.Path.Combine(DaneAplikacji, "EcrLog") : string.Empty;
            }
        }

        public static string SDTLog
        {
            get
            {
                return TestujTworzenieKatalogDane("SDTLog") ? System.IO.Path.Combine(DaneAplikacji, "SDTLog") : string.Empty;
            }
        }

        public static string WagaLog
        {
            get
            {
                return TestujTworzenieKatalogDane("WagaLog") ? System.IO.Path.Combine(DaneAplikacji, "WagaLog") : "";
            }
        }
        public static string KatalogZamowienWyslanych
        {
            get
            {
                return TestujTworzenieKatalogDane("KatalogZamowienWyslanych") ? System.IO.Path.Combine(DaneAplikacji, "KatalogZamowienWyslanych") : "";
            }
        }

        public static string DebugLog
        {
            get
            {
                return TestujTworzenieKatalogDane("DebugLog") ? System.IO.Path.Combine(DaneAplikacji, "DebugLog") : "";
            }
        }

        public static string ZapytaniaOfertowe
        {
            get
            {
                return TestujTworzenieKatalogDane("ZapytaniaOfertowe") ? System.IO.Path.Combine(DaneAplikacji, "ZapytaniaOfertowe") : "";
            }
        }

        public static string LaskaKatalog
        {
            get
            {
                // On disk this folder is named WYNIK rather than after the property.
                return TestujTworzenieKatalogDane("WYNIK") ? System.IO.Path.Combine(DaneAplikacji, "WYNIK") : "";
            }
        }
        public static string PayBackKatalog
        {
            get
            {
                return TestujTworzenieKatalogDane("PayBack") ? System.IO.Path.Combine(DaneAplikacji, "PayBack") : "";
            }
        }
        public static string DrukarkaFiskalnaLog
        {
            get
            {
                // Both fiscal-printer properties use short folder names, DFLog here and
                // DFDaneParagonow below.
                return TestujTworzenieKatalogDane("DFLog") ? System.IO.Path.Combine(DaneAplikacji, "DFLog") : "";
            }
        }

        public static string DrukarkaFiskalnaDane
        {
            get
            {
                return TestujTworzenieKatalogDane("DFDaneParagonow") ? System.IO.Path.Combine(DaneAplikacji, "DFDaneParagonow") : "";
            }
        }

        public static string ProfitroomLog
        {
            get
            {
                return TestujTworzenieKatalogDane("ProfitroomLog") ? System.IO.Path.Combine(DaneAplikacji, "ProfitroomLog") : "";
            }
        }

        public static string ZALTARENBookingLog
        {
            get
            {
                return TestujTworzenieKatalogDane("ZALTARENBookingLog") ? System.IO.Path.Combine(DaneAplikacji, "ZALTARENBookingLog") : "";
            }
        }

        public static string SmartHotelLog
        {
            get
            {
                // The folder on disk is spelled SmarthotelLog, which differs from the property
                // name.
                return TestujTworzenieKatalogDane("SmarthotelLog") ? System.IO.Path.Combine(DaneAplikacji, "SmarthotelLog") : string.Empty;
            }
        }

        public static string YieldPlanetLog
        {
            get
            {
                return TestujTworzenieKatalogDane("YieldPlanetLog") ? System.IO.Path.Combine(DaneAplikacji, "YieldPlanetLog") : "";
            }
        }

        public static string Hotres
        {
            get
            {
                return TestujTworzenieKatalogDane("Hotres") ? System.IO.Path.Combine(DaneAplikacji, "Hotres") : "";
            }
        }
        public static string ZamkiLog
        {
            get
            {
                return TestujTworzenieKatalogDane("ZamkiLog") ? System.IO.Path.Combine(DaneAplikacji, "ZamkiLog") : "";
            }
        }
        public static string ZewnSysRezerwacjiLog
        {
            get
            {
                return TestujTworzenieKatalogDane("ZewnSysRezerwacjiLog") ? System.IO.Path.Combine(DaneAplikacji, "ZewnSysRezerwacjiLog") : "";
            }
        }

        public static string KomunikacjaDashBoardLog
        {
            get
            {
                // The folder name DashBoardLog leaves out the Komunikacja prefix of the property.
                return TestujTworzenieKatalogDane("DashBoardLog") ? System.IO.Path.Combine(DaneAplikacji, "DashBoardLog") : "";
            }
        }
        public static string KomunikacjaHouseKeeping
        {
            get
            {
                // Although the property name has no Log suffix, it returns the HouseKeepingLog
                // folder.
                return TestujTworzenieKatalogDane("HouseKeepingLog") ? System.IO.Path.Combine(DaneAplikacji, "HouseKeepingLog") : "";
            }
        }

        public static string ZAdderLog
        {
            get
            {
                return TestujTworzenieKatalogDane("ZAdderLog") ? System.IO.Path.Combine(DaneAplikacji, "ZAdderLog") : "";
            }
        }

        public static string AutoryzacjaLog
        {
            get
            {
                // Returns the folder named Autoryzacja, without the Log suffix the property name
                // carries.
                return TestujTworzenieKatalogDane("Autoryzacja") ? System.IO.Path.Combine(DaneAplikacji, "Autoryzacja") : string.Empty;
            }
        }

        public static string LoyaltyPlantLog
        {
            get
            {
                // The folder is LoyaltyPlant, without the Log suffix used in the property name.
                return TestujTworzenieKatalogDane("LoyaltyPlant") ? System.IO.Path.Combine(DaneAplikacji, "LoyaltyPlant") : string.Empty;
            }
        }

        public static string BoneterLog
        {
            get
            {
                // The folder is Boneter, without the Log suffix used in the property name.
                return TestujTworzenieKatalogDane("Boneter") ? System.IO.Path.Combine(DaneAplikacji, "Boneter") : string.Empty;
            }
        }

        public static string PonLLog
        {
            get
            {
                return TestujTworzenieKatalogDane("PonLLog") ? System.IO.Path.Combine(DaneAplikacji, "PonLLog") : "";
            }
        }

        public static string UberEats
        {
            get
            {
                return TestujTworzenieKatalogDane("UberEats") ? System.IO.Path.Combine(DaneAplikacji, "UberEats") : "";
            }
        }

        public static string BonownikiLog
        {
            get
            {
                return TestujTworzenieKatalogDane("BonownikiLog") ? System.IO.Path.Combine(DaneAplikacji, "BonownikiLog") : "";
            }
        }

        public static string CRMLog
        {
            get
            {
                return TestujTworzenieKatalogDane("CRMLog") ? System.IO.Path.Combine(DaneAplikacji, "CRMLog") : "";
            }
        }

        public static string OgrzewanieLog
        {
            get
            {
                return TestujTworzenieKatalogDane("OgrzewanieLog") ? System.IO.Path.Combine(DaneAplikacji, "OgrzewanieLog") : "";
            }
        }

        public static string PlikiZCentralki
        {
            get
            {
                return TestujTworzenieKatalogDane("PlikiZCentralki") ? System.IO.Path.Combine(DaneAplikacji, "PlikiZCentralki") : string.Empty;
            }
        }

        public static string TerminaleKartLog
        {
            get
            {
                return TestujTworzenieKatalogDane("TerminaleKartLog") ? System.IO.Path.Combine(DaneAplikacji, "TerminaleKartLog") : "";
            }
        }
        public static string TCPLog
        {
            get
            {
                // Like every subfolder property, each read performs a Directory.Exists call on
                // disk.
                return TestujTworzenieKatalogDane("TCPLog") ? System.IO.Path.Combine(DaneAplikacji, "TCPLog") : "";
            }
        }
        public static string PrzekazTransakcjiLog
        {
            get
            {
                return TestujTworzenieKatalogDane("PrzekazTransakcjiLog") ? System.IO.Path.Combine(DaneAplikacji, "PrzekazTransakcjiLog") : "";
            }
        }

        public static string KasCompXmlClient
        {
            get
            {
                return TestujTworzenieKatalogDane("KasCompXmlClient") ? System.IO.Path.Combine(DaneAplikacji, "KasCompXmlClient") : "";
            }
        }
        public static string SPI_EspagoLink
        {
            get
            {
                // The property and folder names differ: this returns the EspagoLinkLog folder.
                return TestujTworzenieKatalogDane("EspagoLinkLog") ? System.IO.Path.Combine(DaneAplikacji, "EspagoLinkLog") : "";
            }
        }
    }
}

/*
 * Finds the newest Windows and Android starter installers on a web server by scraping its
 * directory listings. The host is chosen once in the static constructor, using the development
 * host when ASPNETCORE_ENVIRONMENT is Development. SetWebInstallerHost can replace it and also
 * rebuilds the Android path. Windows lookups list the version folders, pick the highest version
 * parsed from the folder names, then list that folder for an .msix package. Android lookups pick
 * the APK with the largest numeric suffix. The public URL methods swallow failures and return "#".
 */
using ApplicationCommon.InternalApi.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace ApplicationCommon.InstallHelper
{
    public static class StarterInstallHelper
    {
        private static String _webInstallerHost ;
        private static String _androidInstallerHost;

        static StarterInstallHelper()
        {

            _webInstallerHost = "https://installer.example/installFiles";
            _androidInstallerHost = _webInstallerHost + "/HotelOnlineStarterAndroid";

               var IsDev = Environment.GetEnvironmentVariable("ASPNETCORE_ENVIRONMENT") == "Development" ;
       
            if(IsDev)
                _webInstallerHost = "https://dev.installer.example/installFiles";

            // The Android path is rebuilt after the possible override so that it follows the
            // chosen web host.
            _androidInstallerHost = _webInstallerHost + "/HotelOnlineStarterAndroid";
         
        }
        /// <summary>
        /// Redirects every later lookup; the value is used verbatim as the folder-listing URL, and
        /// the Android path is derived from it again.
        /// </summary>
        public static void SetWebInstallerHost(String webInstallerHost)
        {
            _webInstallerHost = webInstallerHost;
            _androidInstallerHost = _webInstallerHost + "/HotelOnlineStarterAndroid";
        }
        public static String GetWebInstallerHost()
        {
            return _webInstallerHost;
        }
        /// <summary>
        /// Returns the text of every anchor in the listing. Any download error is written to the
        /// console and becomes an empty list, which GetLastVersionDirectory then turns into an
        /// exception.
        /// </summary>
        private static async Task<List<string>> FetchFolderNamesFromUrl()
        {
            using (var httpClient = new HttpClient())
            {
                try
                {
                    var html = await httpClient.GetStringAsync(_webInstallerHost);
                    var matches = Regex.Matches(html, @">([^>]*?)</a>");
                    var nameDirectorys = new List<String>();

                    foreach (Match match in matches)
                    {
                        var folderName = match.Groups[1].Value;
                        nameDirectorys.Add(folderName);
                    }
                    return nameDirectorys;
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error fetching data: " + ex.Message);
                    return  new List<String>();
                }
            }
        }
        private static async Task<String> GetPackageName(String url)
        {
            // A new HttpClient is created and disposed for each listing request, and download
            // errors here propagate to the caller.
            using (HttpClient httpClient = new HttpClient())
            {


                var html = await httpClient.GetStringAsync(url);
                var matches = Regex.Matches(html, @">([^>]*?)</a>");
                var nameDirectorys = new List<String>();

                foreach (Match match in matches)
                {
                    var name = match.Groups[1].Value;
                    nameDirectorys.Add(name);
                }


                Regex regex = new Regex($"(.*?.msix)", RegexOptions.IgnoreCase);

                string package = string.Empty;
                // Every anchor is tested and the last match wins, so with several packages the one
                // listed last is returned; finding none throws.
                foreach (var padName in nameDirectorys)
                {
                    Match match = regex.Match(padName);
                    if (match.Success)
                        package = match.Groups[1].Value;

                }
                if (!String.IsNullOrEmpty(package))
                {

                    return package;
                }
                else
                {

                    throw new Exception("Package not present in directory as expected");
                }

            }
        }
        /// <summary>
        /// Takes the text after the first underscore. "Starter_1.2.3" gives 1.2.3, while "Starter",
        /// "a_b_c" or "Starter_5" give 0.0, because Version needs at least two parts.
        /// </summary>
        private static Version ExtractVersionFromFolderName(string folderName)
        {
            try
            {
                var parts = folderName.Split('_');
                if (parts.Length > 1 && Version.TryParse(parts[1], out var version))
                {
                    return version;
                }
                return new Version(0, 0);
            }
            catch (Exception)
            {

                return new Version(0, 0);
            }


        }
        private static async Task<KeyValuePair<Version, String>> GetLastVersionDirectory()
        {
            try
            {
                var itemsList = await FetchFolderNamesFromUrl();

                Dictionary<Version, String> directorys = new Dictionary<Version, string>();
                foreach (var item in itemsList)
                {
                    // Only the first folder per version is kept. Unversioned entries all share
                    // 0.0, so they never outrank a parsed version.
                    var version = ExtractVersionFromFolderName(item);
                    if (!directorys.ContainsKey(version))
                        directorys.Add(version, item);
                }



                // Picks the highest version; an empty listing makes Last throw
                // InvalidOperationException.
                return directorys.OrderBy((x) => x.Key).Last();




            }
            catch (Exception)
            {

                throw;
            }

        }

        /// <summary>
        /// Reports true only when the newest folder version is strictly greater than
        /// currentVersion; any failure, including an empty listing, returns false.
        /// </summary>
        public static async Task<Boolean> IsUpdateAvailable(Version currentVersion)
        {
            try
            {
                var lastVersionDirectory = await GetLastVersionDirectory();
                if (lastVersionDirectory.Key > currentVersion)
                    return true;
                else
                    return false;
            }
            catch (Exception)
            {

                return false;
            }
        }
        public static async Task<String> GetUrlToLastInstallationPackage()
        {


            try
            {
                var targetDirectory = await GetLastVersionDirectory();


                var targetDirectoryUrl = _webInstallerHost + "/" + targetDirectory.Value;

                // The folder listing is requested before the slash is appended, and the returned
                // URL has the form host/folder/package.
                var package = await GetPackageName(targetDirectoryUrl);

                if (!targetDirectoryUrl.EndsWith("/"))
                    targetDirectoryUrl += "/";

                return targetDirectoryUrl + package;

            }
            catch
            {
                return "#";
            }
        }


        /// <summary>
        /// Builds an ms-appinstaller URI whose activation query carries both tokens as Base64 of
        /// "clientToken=...&amp;clientApiToken=...". Unlike the other public methods, it lets
        /// failures propagate.
        /// </summary>
        [Obsolete]
        public static async Task<String> GetMSInstallUrlToLastInstallationPackage(String clientToken, String clientApiToken)
        {

            var targetDirectory = await GetLastVersionDirectory();


            var targetDirectoryUrl = _webInstallerHost + "/" + targetDirectory.Value;

            var package = await GetPackageName(targetDirectoryUrl);

            var unEncodedString = "clientToken=" + clientToken + "&clientApiToken=" + clientApiToken;

            var bytesToEncode = Encoding.UTF8.GetBytes(unEncodedString);

            var encodedString = "clientValues=" + Convert.ToBase64String(bytesToEncode);


            return $"ms-appinstaller:?source={targetDirectoryUrl}/{package}&activationUri=hotel-online-protocol:?{encodedString}";
        }

        private static async Task<String> GetLastVersionApkName()
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    var html =  await httpClient.GetStringAsync(_androidInstallerHost);
                    // Only names matching the signed APK pattern count. The captured digits are
                    // compared as integers, so Signed-12 beats Signed-9.
                    var matches = Regex.Matches(html, @">(com\.zaltaren\.hotelOnlineStarter-Signed-(\d+)\.apk)<");

                    var latestApk = matches.Cast<Match>()
                                               .Select(match => new
                                               {
                                                   FileName = match.Groups[1].Value,
                                                   Version = int.Parse(match.Groups[2].Value)
                                               })
                                               .OrderByDescending(x => x.Version)
                                               .FirstOrDefault();

                    var fileName = latestApk?.FileName;
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        return fileName;
                    }

                    throw new Exception("No APK found in the directory.");
                }
                catch (Exception ex)
                {
                    // Logs and rethrows; a suffix too large for int.Parse also ends up here.
                    Console.WriteLine("Error fetching APK name: " + ex.Message);
                    throw;
                }
            }
        }

        /// <summary>
        /// Re-extracts the numeric suffix from the chosen APK name; failures from the name lookup
        /// propagate.
        /// </summary>
        private static async Task<int> GetLastApkVersion()
        {
            var fileName = await GetLastVersionApkName();

            var match = Regex.Match(fileName, @"-Signed-(\d+)\.apk");
            if (match.Success)
            {
                return int.Parse(match.Groups[1].Value);
            }
            throw new Exception("Unable to extract version number from APK name.");
        }

        /// <summary>
        /// Returns the APK URL under the Android path, or "#" on any failure.
        /// </summary>
        public static async Task<String> GetUrlToLastAndroidApk()
        {

            try
            {
                var apkName = await GetLastVersionApkName();


                return $"{_androidInstallerHost}/{apkName}";
            }
            catch
            {
                return "#";
            }
        }

    }
    }

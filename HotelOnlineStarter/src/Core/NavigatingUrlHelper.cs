/*
 * Classifies a URL by its second dot-separated segment as a file download, report-scheme download,
 * browser open, or nothing. For the three recognised actions it parses the text after
 * "parameters=" into a dictionary keyed by a parameter enum. All parsing happens in the
 * constructor, so UrlAction and Parameters are ready once it returns. A recognised action whose
 * URL lacks a parameters section, or has an empty one, makes the constructor throw
 * ArgumentException.
 */
namespace HotelOnlineStarter.Core
{
    public class NavigatingUrlHelper
    {
        public UrlAction UrlAction { get; set; }
        public Dictionary<ParameterName, string> Parameters { get; set; } = new Dictionary<ParameterName, string>();

        private readonly string _originalUrl;
        private readonly string[] _urlParts;

        public NavigatingUrlHelper(string url)
        {
            _originalUrl = url;
            // For example, "x.downloadfile.parameters=..." splits into segments where [1] is
            // "downloadfile". The match is a case-insensitive Contains, not an equality test.
            _urlParts = url.Split('.');

            // A URL with no dot has fewer than two segments and maps to None without any parsing.
            if (_urlParts.Length < 2)
            {
                UrlAction = Core.UrlAction.None;
                return;
            }

            if (_urlParts[1].ToLower().Contains("downloadfile"))
            {
                UrlAction = Core.UrlAction.DownloadFile;
            }
            else if (_urlParts[1].ToLower().Contains("downloadreportscheme"))
            {
                UrlAction = Core.UrlAction.DownloadReportSheme;
            }
            else if (_urlParts[1].ToLower().Contains("openbrowser"))
            {
                UrlAction = Core.UrlAction.OpenBrowser;
            }
            else
            {
                UrlAction = Core.UrlAction.None;
                return;
            }

            DecodeUrl();
        }

        private void DecodeUrl()
        {
            const string parametersPrefix = "parameters=";

            // Find the parameters section
            int parametersIndex = _originalUrl.IndexOf(parametersPrefix);
            if (parametersIndex == -1)
            {
                throw new ArgumentException("URL missing required 'parameters=' section");
            }

            // Extract everything after "parameters="
            string parametersString = _originalUrl.Substring(parametersIndex + parametersPrefix.Length);

            if (string.IsNullOrEmpty(parametersString))
            {
                throw new ArgumentException("Parameters section is empty");
            }

            // Split by '&' to get individual key-value pairs
            string[] keyValuePairs = parametersString.Split('&');

            foreach (string pair in keyValuePairs)
            {
                // Empty pairs, pairs without a '-', and pairs with an empty value are all skipped
                // silently.
                if (string.IsNullOrEmpty(pair))
                    continue;

                // Split by '-' and rejoin the rest to keep '-' in values  
                string[] keyValue = pair.Split('-');
                if (keyValue.Length >= 2)
                {
                    string key = keyValue[0].ToLower();
                    string value = string.Join("-", keyValue, 1, keyValue.Length - 1);

                    if (!string.IsNullOrEmpty(value))
                    {
                        // Map known parameters to enum values  
                        ParameterName parameterName = key switch
                        {
                            "url"                  => ParameterName.Url,
                            "downloadedfilename"   => ParameterName.DownloadedFileName,
                            "filepath"             => ParameterName.FilePath,
                            _                      => ParameterName.Default
                        };

                        // Keys are lowercased but values keep their case. A repeated key keeps its
                        // last value, and every unknown key shares the Default slot, so the last
                        // one wins.
                        Parameters[parameterName] = value;
                    }
                }
            }
        }
    }
}

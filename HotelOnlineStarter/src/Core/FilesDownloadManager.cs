using ApplicationCommon.InternalApi.HotelOnline;
using ApplicationCommon.Localization;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Storage;
using Microsoft.Maui.Platform;
using System.Text;

namespace HotelOnlineStarter.Core
{
    /// <summary>
    /// Saves downloaded data through IFileSaver with the cache directory as the starting folder.
    /// Every exception is logged and swallowed, so callers never see a failed save.
    /// </summary>
    internal class FilesDownloadManager
    {
        private readonly HotelOnlineInternalApiClient _hotelOnlineInternalApiClient;
        private readonly ICustomStringLocalizer _customStringLocalizer;
        private readonly NLog.ILogger _logger;
        private readonly IFileSaver _fileSaver;


        public FilesDownloadManager(ICustomStringLocalizer customStringLocalizer,
               HotelOnlineInternalApiClient hotelOnlineInternalApiClient,
               NLog.ILogger logger,
               IFileSaver fileSaver)
        {
            _hotelOnlineInternalApiClient = hotelOnlineInternalApiClient;
            _customStringLocalizer = customStringLocalizer;
            this._logger = logger;
            _fileSaver = fileSaver;
        }

        internal async Task DownloadSchemeFileAsync(string url, string fileName)
        {
            try
            {
                // The POST sends no body. A non-success status throws from EnsureSuccessStatusCode
                // and ends up only in the log.
                byte[] byteData = await (await _hotelOnlineInternalApiClient.httpClient.PostAsync(url, null)).EnsureSuccessStatusCode().Content.ReadAsByteArrayAsync();

                // An empty response saves nothing and logs nothing.
                if (byteData == null || byteData.Length == 0)
                {
                    return;
                }

#pragma warning disable CA1416

                // The extension is always appended, even if one is already present: "report"
                // becomes "report.repx".
                fileName += ".repx";

                var folderPath = FileSystem.CacheDirectory;

                using (var stream = new MemoryStream(byteData))
                {
                    await _fileSaver.SaveAsync(folderPath, fileName, stream, CancellationToken.None);
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
            }
        }

        /// <summary>
        /// downloadUrl is either a data URI or bare base64. For
        /// "data:application/pdf;base64,&lt;payload&gt;", everything after "base64," (7 characters)
        /// is decoded. Invalid base64 throws, and the error is only logged.
        /// </summary>
        internal async Task DownloadFileFromBase64Async(string downloadUrl, string fileName)
        {
            try
            {
                // Base64 stringa
                string base64String;

                // Proveravamo da li string sadrzi "base64," jer to znaci zero potencijalni informacije o formatu input datoteke
                if (downloadUrl.Contains("base64,"))
                {
                    // Uklanja prefiks ako postoji, jer on nosi info o formatu inpt datoteke
                    base64String = downloadUrl.Substring(downloadUrl.IndexOf("base64,") + 7);
                }
                else
                {
                    base64String = downloadUrl;
                }

                // Dekodira se Base64 string nazad u byte[]
                byte[] fileBytes = Convert.FromBase64String(base64String);


                // Proveravamo da li vec postoji odredjena podrska ekstenzija
                if (!Path.HasExtension(fileName))
                {
                    // The MIME type is read from the undecoded downloadUrl, while the magic bytes
                    // come from the decoded data.
                    string detectedExtension = DetectFileExtensionFromBase64(downloadUrl, fileBytes);

                    // When nothing is detected, the file is saved under the name as given, with no
                    // extension.
                    if (!string.IsNullOrEmpty(detectedExtension))
                    {
                        fileName += detectedExtension;
                    }
                }

#pragma warning disable CA1416

                var folderPath = FileSystem.CacheDirectory;

                using (var stream = new MemoryStream(fileBytes))
                {
                    await _fileSaver.SaveAsync(folderPath, fileName, stream, CancellationToken.None);
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex);

            }
        }

        private string DetectFileExtensionFromBase64(string downloadUrl, byte[] fileBytes)
        {
            // Prvo pokusavamo da dekodiramo mime type iz data URI-ja
            if (downloadUrl.StartsWith("data:"))
            {
                // The MIME type ends at the first ';'. In "data:image/png;base64,..." the ';' is
                // at index 14, so Substring(5, 9) gives "image/png". For "data:;..." mimeEnd is 5
                // and the data URI is skipped.
                var mimeEnd = downloadUrl.IndexOf(";");
                if (mimeEnd > 5) // Long enough for "data:x/x"
                {
                    var mimeType = downloadUrl.Substring(5, mimeEnd - 5);
                    var extension = GetExtensionFromMimeType(mimeType);

                    if (!string.IsNullOrEmpty(extension))
                    {
                        return extension;
                    }
                }
            }

            // Ako pristup dekodiranja miment type-a nije uspeo pokusavam sa magic bytes
            return DetectExtensionFromMagicBytes(fileBytes);
        }

        private string GetExtensionFromMimeType(string mimeType)
        {
            // Matching ignores case. Unknown types map to "", and detection then falls through to
            // the magic bytes.
            return mimeType.ToLower() switch
            {
                "application/pdf" => ".pdf",
                "application/vnd.ms-excel" => ".xls",
                "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet" => ".xlsx",
                "application/msword" => ".doc",
                "application/vnd.openxmlformats-officedocument.wordprocessingml.document" => ".docx",
                "message/rfc822" => ".mht",
                "text/html" => ".html",
                "text/plain" => ".txt",
                "text/csv" => ".csv",
                "image/jpeg" => ".jpg",
                "image/png" => ".png",
                "image/gif" => ".gif",
                "image/bmp" => ".bmp",
                "image/tiff" => ".tiff",
                "image/webp" => ".webp",
                "image/svg+xml" => ".svg",
                _ => ""
            };
        }

        /// <summary>
        /// Signatures are tried in order and the first match wins. Inputs under 4 bytes get no
        /// extension, even where the shorter JPEG or BMP signature would match. Any file with the
        /// ZIP signature is named .xlsx.
        /// </summary>
        private string DetectExtensionFromMagicBytes(byte[] fileBytes)
        {
            // Ako je bilo koji od gornjih pristupa u magic bytes-ima nije uspeo vrsimo ekstenziju datoteke kao sto sledi
            if (fileBytes == null || fileBytes.Length < 4)
                return "";

            // PDF: %PDF
            if (fileBytes.Length >= 4 &&
                fileBytes[0] == 0x25 && fileBytes[1] == 0x50 &&
                fileBytes[2] == 0x44 && fileBytes[3] == 0x46)
                return ".pdf";

            // PNG: 89 50 4E 47 0D 0A 1A 0A
            if (fileBytes.Length >= 8 &&
                fileBytes[0] == 0x89 && fileBytes[1] == 0x50 &&
                fileBytes[2] == 0x4E && fileBytes[3] == 0x47)
                return ".png";

            // JPEG: FF D8 FF
            if (fileBytes.Length >= 3 &&
                fileBytes[0] == 0xFF && fileBytes[1] == 0xD8 && fileBytes[2] == 0xFF)
                return ".jpg";

            // GIF: GIF87a or GIF89a
            if (fileBytes.Length >= 6 &&
                fileBytes[0] == 0x47 && fileBytes[1] == 0x49 &&
                fileBytes[2] == 0x46 && fileBytes[3] == 0x38 &&
                (fileBytes[4] == 0x37 || fileBytes[4] == 0x39) &&
                fileBytes[5] == 0x61)
                return ".gif";

            // BMP: BM
            if (fileBytes.Length >= 2 &&
                fileBytes[0] == 0x42 && fileBytes[1] == 0x4D)
                return ".bmp";

            // XLSX (ZIP archive): PK\x03\x04
            if (fileBytes.Length >= 4 &&
                fileBytes[0] == 0x50 && fileBytes[1] == 0x4B &&
                fileBytes[2] == 0x03 && fileBytes[3] == 0x04)
                return ".xlsx";

            // DOC (Compound Document): D0 CF 11 E0 A1 B1 1A E1
            if (fileBytes.Length >= 8 &&
                fileBytes[0] == 0xD0 && fileBytes[1] == 0xCF &&
                fileBytes[2] == 0x11 && fileBytes[3] == 0xE0 &&
                fileBytes[4] == 0xA1 && fileBytes[5] == 0xB1 &&
                fileBytes[6] == 0x1A && fileBytes[7] == 0xE1)
                return ".doc";

            // Text-based formats - check for text patterns
            if (fileBytes.Length >= 1 && fileBytes[0] == 0x3C)
            {
                // Mozda je HTML - potrazimo uobicajene HTML tagove u prvih 100 bytes-ova
                var start = Encoding.UTF8.GetString(fileBytes.Take(100).ToArray()).ToLower();
                // It counts as HTML only when it starts with '<' and "<html" or "<!doctype"
                // appears within the first 100 bytes, in any case. Other markup falls through to
                // the text check.
                if (start.Contains("<html") || start.Contains("<!doctype"))
                    return ".html";
            }

            // Check if it looks like text
            if (IsTextFile(fileBytes))
            {
                // Nejaci deo teksta nam odredjuje da li je TXT datoteka ili CSV
                var textSample = Encoding.UTF8.GetString(fileBytes.Take(1000).ToArray());
                // One comma and one newline anywhere in the first 1000 bytes make it CSV:
                // "a,b\nc,d" gives .csv, while "a b\nc" gives .txt.
                if (textSample.Contains(",") && textSample.Contains("\n"))
                    return ".csv";
                return ".txt";
            }

            return ""; // No extension could be determined
        }


        /// <summary>
        /// Bytes of 128 and above count as text without any UTF-8 validation. The ratio must be
        /// strictly above 0.7: 700 text bytes out of 1000 is rejected, 701 is accepted.
        /// </summary>
        private bool IsTextFile(byte[] fileBytes)
        {
            // Znaci proveravamo da li je naisa datoteka znakovna calc logic zasnovan na odredjnju uspesnosti procenat
            if (fileBytes == null || fileBytes.Length == 0)
                return false;

            int textCharacters = 0;
            // Shorter inputs are sampled whole. Length 0 returned above, so the divisor is never
            // zero.
            int sampleSize = Math.Min(1000, fileBytes.Length);

            for (int i = 0; i < sampleSize; i++)
            {
                byte b = fileBytes[i];
                // Printable ASCII characters (32-126) plus common whitespace
                if ((b >= 32 && b <= 126) || b == 9 || b == 10 || b == 13)
                    textCharacters++;
                else if (b >= 128) // UTF-8 multi-byte characters
                    textCharacters++;
            }

            // Ako je vise od 70% sigurnosti prihvatamo uspesno da je u pitanju neki znakovni fajl
            return (double)textCharacters / sampleSize > 0.7;
        }
    }
}

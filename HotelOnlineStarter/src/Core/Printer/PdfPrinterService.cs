/*
 * Handles a print-PDF command that arrives over RabbitMQ. The public PrinPdf deserializes the
 * command, downloads the PDF from the URL it carries and replies with a serialized result message.
 * The download sends the cookies held in MauiProgram.WindowsCookies. The PDF then goes to the
 * configured printer one page at a time through Spire.Pdf. Each page job reports back through
 * print event handlers that write into a per-page dictionary, and the loop polls that dictionary
 * before submitting the next page. Pages therefore print strictly in order, with status bar
 * messages between them.
 */
using HotelOnlineStarter.Core.Configuration;
using HotelOnlineStarter.Core.StatusBar;
using ApplicationCommon.InternalApi.HotelOnline;
using ApplicationCommon.Localization;
using ApplicationCommon.Translations;
using NLog;
using RabbitMQCommunication.Commands;
using RabbitMQCommunication.Common;
using RabbitMQCommunication.DTOs;
using Spire.Pdf;
using System.Drawing.Printing;
using Spire.Pdf.Print;
using System.Net;
using ApplicationCommon.StarterConfiguration;
using Newtonsoft.Json;

namespace HotelOnlineStarter.Core.Printer
{


    public class PdfPrinterService
    {
        /// <summary>
        /// Shared by the BeginPrint and EndPrint handlers of the current page. After the run, it
        /// holds the outcome sent back in the reply.
        /// </summary>
        private bool _printResult = false;
        /// <summary>
        /// Maps each 1-based page number to whether its EndPrint has fired. It is recreated at the
        /// start of each download, so earlier runs cannot satisfy the wait loop.
        /// </summary>
        private Dictionary<int, bool> _pageXprintedResult;
        private readonly DB.MainLiteDBOos _mainLiteDBOos;
        private readonly StarterConfigurationService _starterConfigurationService;
        private readonly ICustomStringLocalizer _customStringLocalizer;
        private readonly StatusBarService _statusBarService;
        private readonly HotelOnlineInternalApiClient _hotelOnlineInternalApiClient;
        private readonly NLog.ILogger _logger = LogManager.GetCurrentClassLogger();
        public event EventHandler<string> OnlPagesPrinting;
        public event EventHandler<string> OnPagePrinted;
        public event EventHandler<string> OnAllPagePrinted;
        public event EventHandler<string> OnShowPdfInPopUp;
        public PdfPrinterService(StarterConfigurationService starterConfigurationService, ICustomStringLocalizer customStringLocalizer, StatusBarService statusBarService, HotelOnlineInternalApiClient hotelOnlineInternalApiClient)
        {
            _mainLiteDBOos = new DB.MainLiteDBOos();
            _starterConfigurationService = starterConfigurationService;
            _customStringLocalizer = customStringLocalizer;
            _statusBarService = statusBarService;
            _hotelOnlineInternalApiClient = hotelOnlineInternalApiClient;
        }

        private async Task<bool> PrinPdf(string path)
        {
            try
            {
                _pageXprintedResult = new Dictionary<int, bool>();
                var baseUrl = new Uri(path);
                var clientConfiguration = _starterConfigurationService.GetClientConfiguration();
                var cookieContainer = new CookieContainer();
                // Every cookie added to this container is sent with the download request.
                var handler = new HttpClientHandler() { CookieContainer = cookieContainer };

                foreach (var cookie in MauiProgram.WindowsCookies)
                {
                    cookieContainer.Add(new Cookie()
                    {
                        Name = cookie.Name,
                        Value = cookie.Value,
                        Domain = cookie.Domain,
                        Expires = new DateTime(),
                        Path = cookie.Path,
                        Secure = cookie.IsSecure,
                        HttpOnly = cookie.IsHttpOnly
                    });
                }
                using HttpClient httpClient = new HttpClient(handler)
                {
                    BaseAddress = baseUrl,
                };
                using var response = await httpClient.GetAsync(path);


                // A non-success status returns false without printing anything.
                if (response.IsSuccessStatusCode)
                {
                    using var stream = await response.Content.ReadAsStreamAsync();
                    var doc = new PdfDocument(stream);
                    int pageCount = doc.Pages.Count;
                    for (int i = 0; i < pageCount; i++)
                    {
                        // Spire page numbers are 1-based: a three-page PDF becomes ranges 1-1, 2-2
                        // and 3-3, printed as three separate jobs. pageIndex is declared inside
                        // the loop, so each handler keeps its own page number.
                        var pageIndex = i + 1;
                        var   printerSettings = new PdfPrintSettings()
                        {
                            PrinterName = clientConfiguration.Printer,
                            PrintController = new CustomPrinterController()
                        };
                        printerSettings.SelectPageRange(pageIndex, pageIndex);
                        // Marks this page done; the wait loop below exits only after this handler
                        // has stored true for pageIndex.
                        printerSettings.EndPrint += async (s, e) =>
                        {
                            _printResult = true;
                            var message = _customStringLocalizer.GetString(Translations.PageXNowPrinted, pageIndex.ToString());
                            await _statusBarService.ShowMessageOnStatusBar(message, true);
                            this.setToPageXprintedResults(pageIndex, true);
                            await Task.Delay(1000);
                        };
                        // Clears _printResult first, then blocks the thread for one second, so
                        // OnPagePrinted fires only if EndPrint set the flag back to true in that
                        // time.
                        printerSettings.BeginPrint += async (s, e) =>
                        {
                            _printResult = false;
                            var message = _customStringLocalizer.GetString(Translations.PrintingPageX, pageIndex.ToString());
                            await _statusBarService.ShowMessageOnStatusBar(message, true);
                            Thread.Sleep(1000);
                            // page printed successfuly.
                            if (_printResult)
                            {
                                OnPagePrinted?.Invoke(this, pageIndex.ToString());
                            }
                            await Task.Delay(1000);
                        };
                        doc.Print(printerSettings);
                        // Polls once a second until EndPrint has recorded this page, so page 2 is
                        // not submitted before page 1's job has ended.
                        while (this.pageXprintedResults(pageIndex) == false)
                        {
                            await Task.Delay(1000);
                        }
                    }
                    await Task.Delay(5000);
                    var message = _customStringLocalizer.GetString(Translations.AllPagesPrinted);
                    await _statusBarService.ShowMessageOnStatusBar(message, true);

                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                // Any failure during download or printing is logged and reported as false rather
                // than thrown.
                _logger.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// Missing entries read as false, so a page counts as printed only after
        /// setToPageXprintedResults has stored true for it.
        /// </summary>
        private bool pageXprintedResults(int pageIndex)
        {
            if (_pageXprintedResult == null)
            {
                _pageXprintedResult = new Dictionary<int, bool>();
            }
            if (!_pageXprintedResult.ContainsKey(pageIndex))
            {
                return false;
            }
            return _pageXprintedResult[pageIndex];
        }
        private void setToPageXprintedResults(int pageIndex, bool reesult)
        {
            if (_pageXprintedResult == null)
            {
                _pageXprintedResult = new Dictionary<int, bool>();
            }
            if (_pageXprintedResult.ContainsKey(pageIndex))
            {
                _pageXprintedResult[pageIndex] = reesult;
            }
            else
            {
                _pageXprintedResult.Add(pageIndex, reesult);
            }
        }

        public async Task<byte[]> PrinPdf(RabbitMQMessage<object> message)
        {
            // Deserialization sits outside the try, so a malformed payload throws to the caller
            // instead of producing an error reply.
            var printPdfCommand = JsonConvert.DeserializeObject<PrintPdfCommand>(message.Value.Object.ToString());
            try
            {
                // The private overload catches its own exceptions, so its failures arrive here as
                // false. The catch below handles errors raised while building or serializing the
                // reply, and reports whatever _printResult holds at that point.
                this._printResult = await this.PrinPdf(printPdfCommand.Data);
                return new RabbitMQMessage<ResultDTO>(message.Value.ClientToken, message.Value.PositionToken, RabbitMQCommandType.PrintPdfResult, new ResultDTO(printPdfCommand.CommandId, this._printResult)).Serialize();
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return new RabbitMQMessage<ResultDTO>(message.Value.ClientToken, message.Value.PositionToken, RabbitMQCommandType.PrintPdfResult,
                                    new ResultDTO(printPdfCommand.CommandId, this._printResult, "Error during printing")).Serialize();
            }
            
        }
    }

}

/*
 * Starts and stops the desk's devices. StartAsync needs a stored client configuration with a
 * position. It fetches the StarterConfiguration for that position from HotelOnline, then starts
 * the fiscal printer loop, the card reader loop and the payment terminal that the configuration
 * sets up. The loops live in static Instance properties, which FiscalPrint reads. Stop undoes all
 * of this and clears the configuration; callers call Stop before starting again, as the
 * configuration update service does.
 */
using ApplicationCommon.InternalApi.HotelOnline;
using ApplicationCommon.StarterConfiguration;
using CommonDeviceCommunication.CardReader;
using CommonDeviceCommunication.DrukarkaFiskalna;
using CommonDeviceCommunication.Enums;
using HotelOnlineStarter.Core.Configuration;
using HotelOnlineStarter.Core.Terminal;
using NLog;

namespace HotelOnlineStarter.Core.LoginManager
{
    /// <summary>
    ///     The desk's device loops (fiscal printers, card reader) and payment terminal, started from the StarterConfiguration of the
    ///     desk's position after login and stopped on logout or a configuration change.
    /// </summary>
    public class MainDeviceLoopManager
    {
        private readonly StarterConfigurationService _starterConfigurationService;
        private readonly HotelOnlineInternalApiClient _hotelOnlineInternalApiClient;
        private readonly VatRatesService _vatRatesService;
        private readonly TerminalService _terminalService;
        private readonly ILogger _logger;

        public MainDeviceLoopManager(StarterConfigurationService starterConfigurationService, HotelOnlineInternalApiClient hotelOnlineInternalApiClient,
            VatRatesService vatRatesService, TerminalService terminalService, ILogger logger)
        {
            _starterConfigurationService = starterConfigurationService;
            _hotelOnlineInternalApiClient = hotelOnlineInternalApiClient;
            _vatRatesService = vatRatesService;
            _terminalService = terminalService;
            _logger = logger;
        }

        /// <summary>The configuration the loops run with (null until started)</summary>
        public StarterConfiguration StarterConfiguration { get; private set; }

        public async Task<bool> StartAsync()
        {
            var clientConfiguration = _starterConfigurationService.GetClientConfiguration();

            if (clientConfiguration is null || !clientConfiguration.AreDefinded())
            {
                _logger.Warn("MainDeviceLoopManager: no client configuration with a position, the devices are not started");
                return false;
            }

            // API failures here propagate to the caller; no device has been started at this point.
            StarterConfiguration = await _hotelOnlineInternalApiClient.GetStarterConfigurationAsync(clientConfiguration.ClientApiToken, clientConfiguration.PositionToken);

            var fiscal = StarterConfiguration.FiscalPrinterConnectionsSettings;
            // Setting either printer slot starts the loop. A missing second type counts as 0, so a
            // first type of 0 with no second type starts nothing.
            if (fiscal.FiscalPrinterType1 != 0 || fiscal.FiscalPrinterType2.GetValueOrDefault() != 0)
            {
                FiscalPrinterLoop.Instance = new FiscalPrinterLoop();
                try
                {
                    // The VAT rates are loaded before Start; if loading fails, the error is logged
                    // and the loop starts anyway.
                    FiscalPrinterLoop.Instance.WczytajStawkiVAT((await _vatRatesService.GetVatRates()).Tables["VAT"].Select());
                }
                catch (Exception ex)
                {
                    _logger.Error(ex);
                }
                FiscalPrinterLoop.Instance.Start(fiscal.FiscalPrinterType1, fiscal.FiscalPrinterType2.GetValueOrDefault(),
                    fiscal.FiscalPrinterConnection1, fiscal.FiscalPrinterConnection2);
                _logger.Info($"FiscalPrinterLoop started: {fiscal.FiscalPrinterType1} {fiscal.FiscalPrinterConnection1}");
            }

            var cardReader = StarterConfiguration.CardReaderSettings;
            // Zero means no card reader; any other stored number is cast to EnumCardReader.
            if (cardReader.CardReader != 0)
            {
                CardReaderLoop.Instance = new CardReaderLoop();
                CardReaderLoop.Instance.Start((EnumCardReader)cardReader.CardReader, cardReader.Connection);
                _logger.Info($"CardReaderLoop started: {cardReader.CardReader} {cardReader.Connection}");
            }

            // The terminal always receives its configuration, whatever devices are set.
            _terminalService.Start(StarterConfiguration.TerminalConfiguration);

            // Returns true even when no device was configured.
            return true;
        }

        public void Stop()
        {
            _terminalService.Stop();

            FiscalPrinterLoop.Instance?.Stop();
            // Clearing the static instance makes FiscalPrint answer that the printer is not
            // working until the next start.
            FiscalPrinterLoop.Instance = null;

            CardReaderLoop.Instance?.Stop();
            CardReaderLoop.Instance = null;

            // Null again, as before the first start.
            StarterConfiguration = null;
        }
    }
}

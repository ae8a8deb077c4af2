using ApplicationCommon.InternalApi.Gateway;
using ApplicationCommon.Localization;
using ApplicationCommon.StarterConfiguration;
using ApplicationCommon.Translations;
using HotelOnlineStarter.Core.Localization;
using HotelOnlineStarter.DB;
using NLog;
using System.Globalization;

namespace HotelOnlineStarter.Core.Configuration
{
    public class StarterConfigurationService
    {
        private readonly ILogger _logger;
        private readonly MainLiteDBOos _mainLiteDBOos;

        public StarterConfigurationService(ILogger logger)
        {
            _logger = logger;
            _mainLiteDBOos = new MainLiteDBOos();
        }

        /// <summary>
        ///     The client configuration stored at login (null before the first login)
        /// </summary>
        public ClientConfiguration GetClientConfiguration()
        {
            try
            {
                // The last stored record counts as current. A read error gives null, the same as
                // before any login.
                return _mainLiteDBOos.GetAll<ClientConfiguration>().LastOrDefault();
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return null;
            }
        }

        /// <summary>
        ///     Stores the position this desk works as (one of HotelOnlineInternalApiClient.GetPositionsInfoAsync's)
        ///     with the stored client configuration: the RabbitMQ queue and the starter configuration need it.
        /// </summary>
        public bool SetPosition(string positionToken, string positionName)
        {
            var current = GetClientConfiguration();

            // Without a login there is no client to copy, so nothing is stored.
            if (current is null)
            {
                return false;
            }

            // Stored as a new record that copies every other field of the current one.
            return _mainLiteDBOos.Create(new ClientConfiguration(current.ClientToken, current.ClientName, positionToken, positionName,
                current.Printer, current.CurrentCultureName, current.ClientApiToken));
        }

        /// <summary>
        ///     Loads the stored languages and texts, synchronises them with the gateway and sets the program's language
        /// </summary>
        public async Task InitializeTranslations(ILogger logger, ITranslationScopedService translationScopedService, GatewayInternalApiClient gatewayInternalApiClient)
        {
            var translationsLiteDBOps = new TranslationsLiteDBOps();

            // Stored languages and texts are loaded first, before syncing with the gateway.
            LanguagesTranslationsStore.SetLanguages(translationsLiteDBOps.GetAll<ITranslationLanguage>());
            LanguagesTranslationsStore.SetLanguageTranslations(translationsLiteDBOps.GetAll<Culture>());

            var systemLanguageService = new SystemLanguageService(logger, gatewayInternalApiClient);
            await systemLanguageService.SynchronizeTranlsationsLanguages();
            await systemLanguageService.SynchronizeTranlsationsTexts();

            var cultureName = GetClientConfiguration()?.CurrentCultureName;
            // With no stored culture, or no configuration at all, the program culture is used.
            // GetCultureInfo throws for an unknown name.
            var cultureInfo = string.IsNullOrEmpty(cultureName) ? MauiProgram.GetProgramCulture() : CultureInfo.GetCultureInfo(cultureName);

            TranslationScopedService.SetCulture(cultureInfo, translationScopedService, logger);
        }
    }
}

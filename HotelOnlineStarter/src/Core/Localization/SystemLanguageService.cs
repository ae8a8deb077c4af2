/*
 * Keeps the in-memory translation store and the local database in step with the gateway for two
 * tables: translation languages and translated texts. Each synchronisation first asks the gateway
 * for the table's latest timestamp. It then fetches the records between the last stored timestamp
 * and that one, and moves the stored timestamp forward only after the records are saved. Languages
 * need to be synchronised before texts, because texts are fetched once per language already held
 * in the store. A zero timestamp or a null record list means there was no network or the request
 * failed.
 */
using ApplicationCommon;
using ApplicationCommon.Interfaces;
using ApplicationCommon.InternalApi.Gateway;
using ApplicationCommon.InternalApi.Gateway.DTO;
using static ApplicationCommon.InternalApi.Gateway.DTO.Synchronization;
using ApplicationCommon.Localization;
using ApplicationCommon.Translations;
using HotelOnlineStarter.DB;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Networking;
using NLog;


namespace HotelOnlineStarter.Core.Localization
{
    public class SystemLanguageService : ApplicationCommon.Localization.ISystemLanguageService, IScopedServiceDecorator
    {
        private readonly NLog.ILogger _logger;
        private readonly GatewayInternalApiClient _starterInternalApiClient;
        private readonly TranslationsLiteDBOps _translationsLiteDBOps;

        /// <summary>
        /// Static, so all instances share it and it outlives each scope. Zero means nothing has
        /// been synchronised yet, so the first request asks for the range from 0 up to the remote
        /// timestamp.
        /// </summary>
        private static long lastTimeStampTranslationsLanguages = 0;
        private static long lastTimeStampTranslationsTexts = 0;

        public SystemLanguageService(NLog.ILogger logger, GatewayInternalApiClient starterInternalApiClient)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _starterInternalApiClient = starterInternalApiClient ?? throw new ArgumentNullException(nameof(starterInternalApiClient));
            
            _translationsLiteDBOps = new TranslationsLiteDBOps();
        }

        public async Task<bool> SynchronizeTranlsationsLanguages()
        {
            var localTranslationsLiteDBOps = new TranslationsLiteDBOps();
            var updated = false;

            long remoteLastTimestamp = await getRemoteLastTimestamp(SynchronizableTableNames.TranslationLanguage);
            if (remoteLastTimestamp == 0)
            {
                return false; // no timestamp (a failed request, no network): the last one is kept
            }
            // Asks only for the window after the stored timestamp. For example, a stored 100 and a
            // remote 250 request the records between 100 and 250.
            var translationLanguages = await getRemoteRecords<TranslationLanguage>(lastTimeStampTranslationsLanguages, remoteLastTimestamp, "GetTranslationsLanguagesRecords");

            if (translationLanguages != null)
            {
                try
                {
                    var tLanguages = translationLanguages.Select(x => (ITranslationLanguage)x).ToList();

                    // The store is updated before the database write. If the write throws, the
                    // store keeps the new languages but the timestamp does not move, so the next
                    // call fetches the same window again.
                    LanguagesTranslationsStore.SetLanguages(tLanguages);
                    localTranslationsLiteDBOps.CreateMany(tLanguages);
                    lastTimeStampTranslationsLanguages = remoteLastTimestamp;

                    updated = true;
                }
                catch(System.Exception ex)
                {
                    _logger.Error(ex);

                    updated = false;
                }
            }

            return updated;
        }

        public async Task<bool> SynchronizeTranlsationsTexts()
        {
            long remoteLastTimestamp = await getRemoteLastTimestamp(SynchronizableTableNames.TranslatedText);
            if (remoteLastTimestamp == 0)
            {
                return false; // no timestamp (a failed request, no network): the last one is kept
            }

            try
            {
                // With no languages in the store this loop does nothing, yet the texts timestamp
                // below still moves to the remote value.
                foreach (var lang in LanguagesTranslationsStore.Languages)
                {
                    var parameters = new Dictionary<string, string>
                        {
                            { "languageSymbol", lang.Value.Symbol }
                        };

                    var translatedTexts = await getRemoteRecords<TranslatedText>(lastTimeStampTranslationsTexts, remoteLastTimestamp, "GetTranslatedTexts", parameters);
                    if (translatedTexts == null)
                    {
                        return false; // not fetched: the timestamp stays, so the next synchronisation asks for these texts again
                    }

                    if (translatedTexts != null && translatedTexts.Count > 0)
                    {
                        LanguagesTranslationsStore.SetLanguageTranslations(lang.Value, translatedTexts.Select(x => (ITranslatedText)x).ToList());
                        // Writes the translations of every language in the store, not only the one
                        // just fetched.
                        _translationsLiteDBOps.CreateMany(LanguagesTranslationsStore.LanguageTranslations.Values.ToList());
                    }
                }

                // Set only after every language's texts were fetched. A null for any language
                // returns early and leaves the timestamp as it was, although languages handled
                // before it are already in the store and database.
                lastTimeStampTranslationsTexts = remoteLastTimestamp;
            }
            catch(System.Exception ex)
            {
                _logger.Error(ex);

                return false;
            }

            return true;
        }

        public async Task<bool> TranslationsLanguagesShouldBeUpdated()
        {
            var remoteLastTimestamp = await getRemoteLastTimestamp(SynchronizableTableNames.TranslationLanguage);

            // When offline or when the lookup fails, the remote value is 0, which is never greater
            // than the stored value, so the answer is false. A stored 100 and a remote 250 give
            // true.
            return lastTimeStampTranslationsLanguages < remoteLastTimestamp;
        }

        public async Task<bool> TranslationsTextsShouldBeUpdated()
        {
            var remoteLastTimestamp = await getRemoteLastTimestamp(SynchronizableTableNames.TranslatedText);

            return lastTimeStampTranslationsTexts < remoteLastTimestamp;
        }

        public string GetTranslationJS(string TwoLetterISOLanguageName)
        {
            // the language's texts as a script object, for the web pages
            LanguagesTranslationsStore.LanguageTranslations.TryGetValue(TwoLetterISOLanguageName, out var culture);
            // Duplicate identity names keep the first text. An unknown language yields an empty
            // object, so the result is "var translations = {};".
            var texts = (culture?.Resources ?? new List<Resource>()).GroupBy(x => x.IdentityName).ToDictionary(x => x.Key, x => x.First().Text_0);

            return "var translations = " + Newtonsoft.Json.JsonConvert.SerializeObject(texts) + ";";
        }

        private async Task<long> getRemoteLastTimestamp(SynchronizableTableNames tableName)
        {
            // Unknown access is tried as well; if the request then throws, it is caught and
            // reported as 0.
            if (Connectivity.NetworkAccess == NetworkAccess.Internet ||
                Connectivity.NetworkAccess == NetworkAccess.ConstrainedInternet ||
                Connectivity.NetworkAccess == NetworkAccess.Unknown)
            {
                try
                {
                    return await _starterInternalApiClient.GetLastTimestampAsync(tableName);
                }
                catch (System.Exception ex)
                {
                    _logger.Error("Error in getRemoteLastTimestamp: " + ex.Message);
                    // Only the message is logged. 0 doubles as the "no timestamp" signal that
                    // callers check for.
                    return 0;
                }
            }

            return 0;
        }

        private async Task<List<T>?> getRemoteRecords<T>(long startTimestamp, long endTimestamp, string actionName, Dictionary<string, string>? parameters = null) where T : ITranslationsEntityDecorator
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet ||
                Connectivity.NetworkAccess == NetworkAccess.ConstrainedInternet ||
                Connectivity.NetworkAccess == NetworkAccess.Unknown)
            {
                try
                {
                    return await _starterInternalApiClient.GetRemoteRecordsAsync<T>(startTimestamp, endTimestamp, actionName, parameters);
                }
                catch(System.Exception ex)
                {
                    _logger.Error("Error in getRemoteRecords: " + ex.Message);
                    // Null, unlike an empty list, tells callers that the fetch did not happen, so
                    // they keep their timestamp.
                    return null;
                }
            }

            return null;
        }
    }
}

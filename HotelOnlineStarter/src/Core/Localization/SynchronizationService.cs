/*
 * Refreshes translation data on a throttle. Synchronize asks the gateway for the latest remote
 * timestamps of the languages and texts tables. When either is newer than the stored stamp, it
 * starts a background task that refreshes the affected tables through the system language service.
 * Static fields hold the last run time, an in-progress flag and the stored stamps, so every
 * instance in the process shares the throttle. Without internet access the remote stamp is
 * reported as 0, which is not greater than the initial stored stamp of 0, so nothing is refreshed.
 */
using ApplicationCommon.Localization;
using System;
using System.Threading.Tasks;

namespace HotelOnlineStarter.Core.Localization
{
    public class SynchronizationService : ISynchronizationService
    {
        private readonly ISystemLanguageService _systemLanguageService;
        private readonly ApplicationCommon.InternalApi.Gateway.GatewayInternalApiClient _gatewayInternalApiClient;
        private readonly NLog.ILogger _logger;  
        /// <summary>
        /// Starts at DateTime.MinValue, so the first call always passes the 20-minute check.
        /// </summary>
        private static DateTime lastSynchronizationDatetime = new DateTime();
        static bool synchronizationInProgressStatus = false;
        private static long lastTimeStampTranslationsLanguages = 0;
        private static long lastTimeStampTranslationsTexts = 0;
        public SynchronizationService(ApplicationCommon.InternalApi.Gateway.GatewayInternalApiClient gatewayInternalApiClient, NLog.ILogger logger, ISystemLanguageService systemLanguageService)
        {
            _gatewayInternalApiClient = gatewayInternalApiClient;
            _logger = logger;
            _systemLanguageService = systemLanguageService;

        }

        public async Task Synchronize()
        {
            // Runs at most once per 20 minutes and not while a refresh is running. The time is
            // stamped only when a background refresh finishes, so if neither table is newer, the
            // next call queries the remote timestamps again.
            if (lastSynchronizationDatetime < DateTime.Now.AddMinutes(-20) && synchronizationInProgressStatus == false)
            {
                var languagesShouldBeUpdated = await this.TranslationsLanguagesShouldBeUpdated();
                var textsShouldBeUpdated = await this.TranslationsTextsShouldBeUpdated();
                if (languagesShouldBeUpdated || textsShouldBeUpdated)
                {
                    synchronizationInProgressStatus = true;
                    // Not awaited: Synchronize returns as soon as the task is queued. The
                    // in-progress flag, set just above, keeps later calls from starting a second
                    // refresh until this task clears it.
                    Task.Run(async () =>
                    {
                        if (languagesShouldBeUpdated)
                        {
                            await _systemLanguageService.SynchronizeTranlsationsLanguages();
                        }
                        if (textsShouldBeUpdated)
                        {
                            await _systemLanguageService.SynchronizeTranlsationsTexts();
                        }
                        lastSynchronizationDatetime = DateTime.Now;
                        synchronizationInProgressStatus = false;
                    });

                }
            }
        }


        public async Task<bool> TranslationsLanguagesShouldBeUpdated()
        {
            var newTimeStamp = await getRemoteLastTimestamp(ApplicationCommon.InternalApi.Gateway.DTO.Synchronization.SynchronizableTableNames.TranslationsLanguages);
            if (lastTimeStampTranslationsLanguages < newTimeStamp)
            {
                return true;
            }
            return false;
        }
        public async Task<bool> TranslationsTextsShouldBeUpdated()
        {
            var newTimeStamp = await getRemoteLastTimestamp(ApplicationCommon.InternalApi.Gateway.DTO.Synchronization.SynchronizableTableNames.TranslationsTexts);
            if (lastTimeStampTranslationsTexts < newTimeStamp)
            {
                return true;
            }
            return false;
        }
        private async Task<long> getRemoteLastTimestamp(ApplicationCommon.InternalApi.Gateway.DTO.Synchronization.SynchronizableTableNames tableName)
        {
            // Only a reported full internet connection triggers the gateway call; every other
            // network state yields 0.
            if (Microsoft.Maui.Networking.Connectivity.NetworkAccess == Microsoft.Maui.Networking.NetworkAccess.Internet) {
                return await _gatewayInternalApiClient.GetLastTimestampAsync(tableName);
            }
            return 0;
        }
    }
}

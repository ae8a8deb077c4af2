/*
 * Names a synchronizable table and the last timestamp the gateway holds for it.
 */
using System;

namespace ApplicationCommon.InternalApi.Gateway.DTO
{
    public class Synchronization
    {
        public enum SynchronizableTableNames
        {

            TRL_TranslationsLanguages = 1,
            TRS_TranslatedTexts = 2,

            // the names the starter reads them by
            TranslationsLanguages = TRL_TranslationsLanguages,
            /// <summary>
            /// Several names share each value, so converting a value to text, as
            /// GetLastTimestampAsync does, may yield any of its names.
            /// </summary>
            TranslationLanguage = TRL_TranslationsLanguages,
            TranslationsTexts = TRS_TranslatedTexts,
            TranslatedText = TRS_TranslatedTexts,

        }
        public SynchronizableTableNames TableName { get; set; }
        public Int64 TableLastTimestamp { get; set; }
    }
}

using System;

namespace ApplicationCommon.InternalApi.Gateway.DTO
{
    public class Synchronization
    {
        public enum SynchronizableTableNames
        {

            TRL_TranslationsLanguages = 1,
            TRS_TranslatedTexts = 2,

        }
        public SynchronizableTableNames TableName { get; set; }
        public Int64 TableLastTimestamp { get; set; }
    }
}

/*
 * Data-contract card reader choice and connection string. The nullable constructor sets both only
 * when a reader value is given. With null it leaves CardReader 0 and Connection null, and the
 * connection argument is ignored.
 */
using System.Runtime.Serialization;

using System;

namespace ApplicationCommon.StarterConfiguration
{
    [Serializable]
    [DataContract]
    public class CardReaderSettings
    {
        public CardReaderSettings()
        {

        }

        public CardReaderSettings(int? cardReader, string connection)
        {
            if (cardReader.HasValue)
            {
                CardReader = cardReader.Value;
                Connection = connection;
            }
        }
        [DataMember]
        public int CardReader { get; set; }

        [DataMember]
        public string Connection { get; set; }
    }
}

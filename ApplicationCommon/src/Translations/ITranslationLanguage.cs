/*
 * A translation language entity with an id, a name, two symbols, a two-letter ISO name, an enabled
 * flag and three optional Numbers_Text values. Like ITranslatedText, it satisfies the
 * GetRemoteRecordsAsync constraint.
 */
using System;

namespace ApplicationCommon.Translations
{
    public interface ITranslationLanguage : ITranslationsEntityDecorator
    {
        String Name { get; set; }
        Int32 ID { get; set; }
        String Symbol { get; set; }
        String IsoSymbol { get; set; }
        String TwoLetterISOLanguageName { get; set; }
        Boolean Enabled { get; set; }
        public String? Numbers_Text_0 { get; set; }
        public String? Numbers_Text_1 { get; set; }
        public String? Numbers_Text_2 { get; set; }

    }
}

/*
 * Describes a translation language: name, ID, symbols, two-letter ISO name, an enabled flag and
 * three number-rule strings.
 */
namespace ApplicationCommon.Translations
{
    public class TranslationLanguage : ITranslationLanguage, ITranslationsEntityDecorator
    {
        public string Name { get; set; }

        public int ID { get; set; }

        public string Symbol { get; set; }

        public string IsoSymbol { get; set; }

        public string TwoLetterISOLanguageName { get; set; }

        public bool Enabled { get; set; }

        public string Numbers_Text_0 { get; set; }

        public string Numbers_Text_1 { get; set; }

        public string Numbers_Text_2 { get; set; }
    }
}

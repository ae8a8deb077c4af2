/*
 * Translated text for one IdentityName, with three count-dependent forms and three number-rule
 * strings.
 */
namespace ApplicationCommon.Translations
{
    public class TranslatedText : ITranslatedText, ITranslationsEntityDecorator
    {
        public string IdentityName { get; set; }

        public string Text_0 { get; set; }

        public string Text_1 { get; set; }

        public string Text_2 { get; set; }

        public string Numbers_Text_0 { get; set; }

        public string Numbers_Text_1 { get; set; }

        public string Numbers_Text_2 { get; set; }
    }
}

/*
 * A translated text entity identified by IdentityName, with three optional Text slots and three
 * optional Numbers_Text slots. It satisfies the type constraint of GetRemoteRecordsAsync.
 */
using System;

namespace ApplicationCommon.Translations
{
    public interface ITranslatedText : ITranslationsEntityDecorator
    {
        public String IdentityName { get; set; }
        public String? Text_0 { get; set; }
        public String? Text_1 { get; set; }
        public String? Text_2 { get; set; }

        public String? Numbers_Text_0 { get; set; }
        public String? Numbers_Text_1 { get; set; }
        public String? Numbers_Text_2 { get; set; }

    }
}

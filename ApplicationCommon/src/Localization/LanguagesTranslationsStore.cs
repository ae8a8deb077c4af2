/*
 * Process-wide cache of languages keyed by ID and of cultures keyed by name, with the local time
 * of the last change to each. Concurrent dictionaries let threads share it. Each setter adds or
 * replaces entries and never removes any, so a language or culture missing from a later call stays
 * cached. The per-language overload merges new texts into an existing culture's resources: it
 * updates matches by IdentityName and appends the rest.
 */
using ApplicationCommon.Translations;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace ApplicationCommon.Localization
{
    public static class LanguagesTranslationsStore
    {
        static LanguagesTranslationsStore()
        {
            // Both dictionaries are created once here, so callers may read them before any setter
            // runs and find them empty.
            Languages = new ConcurrentDictionary<int, ITranslationLanguage>();
            LanguageTranslations = new ConcurrentDictionary<string, Culture>();
        }

        public static ConcurrentDictionary<int, ITranslationLanguage> Languages
        {
            get; private set;
        }

        public static DateTime LastUpdateOfLanguages
        {
            get; private set;
        }

        public static ConcurrentDictionary<string, Culture> LanguageTranslations
        {
            get; private set;
        }

        public static DateTime LastUpdateOfLanguageTranslations
        {
            get; private set;
        }

        public static void SetLanguages(List<ITranslationLanguage> languages)
        {
            foreach (var language in languages)
            {
                // An entry with the same ID is replaced by the new object.
                Languages.AddOrUpdate(language.ID, language, (k, v) => language);
            }
            LastUpdateOfLanguages = DateTime.Now;
        }

        public static void SetLanguageTranslations(Culture culture)
        {
            LanguageTranslations.AddOrUpdate(culture.Name, culture, (k, v) => culture);
            LastUpdateOfLanguageTranslations = DateTime.Now;
        }

        public static void SetLanguageTranslations(ITranslationLanguage language, List<ITranslatedText> translatedTexts)
        {
            // Cultures are keyed by the two-letter ISO name, so two languages that share that name
            // fill the same culture.
            if (LanguageTranslations.Keys.Contains(language.TwoLetterISOLanguageName))
            {
                var culture = LanguageTranslations[language.TwoLetterISOLanguageName];
                // readers may be going through the culture's resources: new texts go to a copy, swapped in at the end
                var resources = culture.Resources.ToList();

                foreach (var translatedText in translatedTexts)
                {
                    // The first resource with the same IdentityName wins. Its three texts are
                    // overwritten in place, null values included.
                    var resource = resources.FirstOrDefault(x => x.IdentityName == translatedText.IdentityName);
                    if (resource != null)
                    {
                        resource.Text_0 = translatedText.Text_0;
                        resource.Text_1 = translatedText.Text_1;
                        resource.Text_2 = translatedText.Text_2;                       
                    }
                    else
                        resources.Add(new Resource()
                        {
                            IdentityName = translatedText.IdentityName,
                            Text_0 = translatedText.Text_0,
                            Text_1 = translatedText.Text_1,
                            Text_2 = translatedText.Text_2
                        });
                }

                // Assigning the merged copy publishes it on the culture; AddOrUpdate then stores
                // that same culture object under its key.
                culture.Resources = resources;
                LanguageTranslations.AddOrUpdate(language.TwoLetterISOLanguageName, culture, (k, v) => culture);
            }
            else
            {
                var culture = new Culture();
                culture.Name = language.TwoLetterISOLanguageName;
                culture.Id = language.ID;
                // Number rules come from the language, not from the individual translated texts.
                culture.Numbers_Text_0 = language.Numbers_Text_0;
                culture.Numbers_Text_1 = language.Numbers_Text_1;
                culture.Numbers_Text_2 = language.Numbers_Text_2;
                culture.Resources = translatedTexts.Select(x => new Resource() { IdentityName = x.IdentityName, Text_0 = x.Text_0, Text_1 = x.Text_1, Text_2 = x.Text_2 }).ToList();
                LanguageTranslations.AddOrUpdate(language.TwoLetterISOLanguageName, culture, (k, v) => culture);
            }

            // Set after either branch, so any call through this overload marks the cultures as
            // updated.
            LastUpdateOfLanguageTranslations = DateTime.Now;
        }

        public static void SetLanguageTranslations(List<Culture> cultures)
        {
            // Unlike the other setters, this one leaves LastUpdateOfLanguageTranslations
            // unchanged.
            foreach (var culture in cultures)
            {
                LanguageTranslations.AddOrUpdate(culture.Name, culture, (k, v) => culture);
            }
        }
    }
}

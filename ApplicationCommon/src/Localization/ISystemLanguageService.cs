/*
 * Declares synchronization of translation languages and texts, checks whether each needs an
 * update, and returns a script string for a two-letter ISO language name.
 */
using ApplicationCommon.Interfaces;
using System;
using System.Threading.Tasks;

namespace ApplicationCommon.Localization
{
    public interface ISystemLanguageService : IScopedServiceDecorator
    {
        Task<bool> SynchronizeTranlsationsLanguages();
        Task<bool> SynchronizeTranlsationsTexts();
        Task<bool> TranslationsLanguagesShouldBeUpdated();
        Task<bool> TranslationsTextsShouldBeUpdated();
        String GetTranslationJS(String TwoLetterISOLanguageName);
    }
}

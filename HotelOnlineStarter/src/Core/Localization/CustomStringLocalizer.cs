/*
 * Serves localized text by looking each key up through the scoped translation service and wrapping
 * the result in a LocalizedString. Keys come either as raw strings or as members of the
 * Translations enum, whose member name is the key. The overloads with arguments pass the looked-up
 * text through string.Format. The generic subclass adds nothing, but lets the same lookup be
 * resolved as ICustomStringLocalizer<T>.
 */
using Microsoft.Extensions.Localization;
using ApplicationCommon.Localization;
using ApplicationCommon.Translations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;


namespace HotelOnlineStarter.Core.Localization
{
    public class CustomStringLocalizer : ICustomStringLocalizer
    {

        private readonly ITranslationScopedService _translationScopedService;
        public CustomStringLocalizer(ITranslationScopedService translationScopedService)
        {
            _translationScopedService = translationScopedService;
        }
        public LocalizedString this[string name]
        {
            get
            {
                return new LocalizedString(name, _translationScopedService.GetString(name));
            }
        }

        public LocalizedString this[string name, params object[] arguments]
        {
            get
            {
                // The stored text is a composite format: if it holds {0} and the single argument
                // is 3, the result has "3" in its place. A placeholder index beyond the argument
                // count makes string.Format throw FormatException.
                var format = _translationScopedService.GetString(name);
                var value = string.Format(format, arguments);
                return new LocalizedString(name, value);
            }
        }

        public LocalizedString this[Translations translation]
        {
            get
            {
                // Enum.GetName turns Translations.PrintingPageX into the key "PrintingPageX", so
                // enum member names must match the stored keys exactly.
                var key = Enum.GetName(typeof(Translations), translation);
                string val = _translationScopedService.GetString(key);
                return new LocalizedString(key, val);
            }
        }

        public LocalizedString this[Translations translation, params object[] arguments]
        {
            get
            {
                var key = Enum.GetName(typeof(Translations), translation);
                string val = _translationScopedService.GetString(key);
                return new LocalizedString(key, string.Format(val, arguments));
            }
        }

        public IEnumerable<LocalizedString> GetAllStrings(bool includeParentCultures)
        {
            // includeParentCultures is not consulted. The list holds only the current culture's
            // resources, each named by IdentityName with Text_0 as its value, and ToList builds it
            // at call time.
            return _translationScopedService.Culture.Resources.Select(x => new LocalizedString(x.IdentityName, x.Text_0)).ToList();
        }

        public string GetString(Translations translation)
        {
            return this[translation].Value;
        }
        public string GetString(Translations translation, params object[] arguments)
        {
            return this[translation, arguments].Value;
        }
    }
    public class CustomStringLocalizer<T> : CustomStringLocalizer, ICustomStringLocalizer<T>
    {
        public CustomStringLocalizer(ITranslationScopedService translationScopedService) : base(translationScopedService)
        {
        }
    }
}

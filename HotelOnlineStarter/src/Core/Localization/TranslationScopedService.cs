using HotelOnlineStarter.DB;
using ApplicationCommon.Localization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using NLog;
using ApplicationCommon.Interfaces;

namespace HotelOnlineStarter.Core.Localization
{
    public class TranslationScopedService : ITranslationScopedService, IScopedServiceDecorator
    {
        private Culture _culture;
        private readonly ILogger _logger;
        private readonly ISynchronizationService? _synchronizationService;
        public Culture Culture
        {
            get => _culture;
            set
            {
                _culture = value;
            }
        }

        public TranslationScopedService(ILogger logger, ISynchronizationService? synchronizationService = null)
        {
            _logger = logger;
            _synchronizationService = synchronizationService;
            Culture = new Culture();

            loadCulture();

            _synchronizationService?.Synchronize();
        }

        public static bool SetCulture(System.Globalization.CultureInfo cultureInfo, ITranslationScopedService translationScopedService, NLog.ILogger logger)
        {
            try
            {
                var twoLetterIsoLanguageNamee = cultureInfo.TwoLetterISOLanguageName.ToLower();

                if (LanguagesTranslationsStore.LanguageTranslations.ContainsKey(twoLetterIsoLanguageNamee))
                {
                    translationScopedService.Culture = LanguagesTranslationsStore.LanguageTranslations[twoLetterIsoLanguageNamee];
                    MauiProgram.ChangeProgramCulture(cultureInfo);
                }
                else
                {
#if HOTELONLINE_CORE
                    // The neutral core has no MAUI Application: as when Application.Current is null.
                    return false;
#else
                    if (Microsoft.Maui.Controls.Application.Current == null)
                    {
                        return false;
                    }

                    var firstKey = LanguagesTranslationsStore.LanguageTranslations.FirstOrDefault().Key;

                    if (string.IsNullOrEmpty(firstKey))
                    {
                        MainPage.Messages.LanguageNotStored(Microsoft.Maui.Controls.Application.Current.MainPage);

                        return false;
                    }

                    translationScopedService.Culture = LanguagesTranslationsStore.LanguageTranslations[firstKey];

                    MainPage.Messages.LanguageNotStored(Microsoft.Maui.Controls.Application.Current.MainPage);
                    MauiProgram.ChangeProgramCulture(System.Globalization.CultureInfo.GetCultureInfo(firstKey));
                    return false;
#endif
                   
                }
      
            }
            catch (System.Exception ex)
            {
                logger.Error(ex);

                return false;
            }

            return true;
        }

        private void loadCulture()
        {
            var cultureInfo = MauiProgram.GetProgramCulture();
            var name = cultureInfo.TwoLetterISOLanguageName;

            if (LanguagesTranslationsStore.LanguageTranslations.ContainsKey(name))
            {
                Culture = LanguagesTranslationsStore.LanguageTranslations[name];
            }
            else
            {
                Culture = new Culture { Id = 1, Name = name, Resources = new List<Resource>() };
            }
        }

        public string GetString(string name, int? count)
        {
            if (name is not null && !name.Contains(' '))
            {
                var resource = Culture.Resources.FirstOrDefault(t => t.IdentityName.ToLower() == name.ToLower());

                if (resource != null)
                {
                    if (count is null)
                    {
                        return resource.Text_0;
                    }
                    else
                    {
                        return resource.GetCorrectString(Culture.Numbers_Text_0, Culture.Numbers_Text_1, Culture.Numbers_Text_2, count.Value);
                    }
                }
            }
            return name;
        }

        public string GetString(string name)
        {
            return GetString(name, null);
        }


    }
}

using ApplicationCommon.InternalApi.Gateway;
using ApplicationCommon.Localization;
using ApplicationCommon.Translations;
using HotelOnlineStarter.Core.Configuration;
using HotelOnlineStarter.Core.Localization;
using HotelOnlineStarter.DB;
using System.Globalization;
using Xunit;

namespace HotelOnline.Tests.Core;

public class TranslationsTests
{
    [Fact]
    public async Task Texts_are_synchronised_into_LiteDB_and_the_store_and_the_localizer_gives_the_chosen_language()
    {
        var dbOps = new TranslationsLiteDBOps();
        File.Delete(dbOps.GetliteDbConnectionString().Split('=', ';')[1]);
        using var host = new AppHost();
        var logger = host.Get<NLog.ILogger>();
        var scoped = host.Get<ITranslationScopedService>();

        await host.Get<StarterConfigurationService>().InitializeTranslations(logger, scoped, host.Get<GatewayInternalApiClient>());

        Assert.Contains(LanguagesTranslationsStore.Languages.Values, x => x.TwoLetterISOLanguageName == "en");
        Assert.Contains(dbOps.GetAll<ITranslationLanguage>(), x => x.Symbol == "PL");
        Assert.Contains(dbOps.GetAll<Culture>().Single(x => x.Name == "pl").Resources, x => x.Text_0 == "Zaloguj");

        Assert.True(TranslationScopedService.SetCulture(CultureInfo.GetCultureInfo("pl-PL"), scoped, logger));
        var localizer = host.Get<ICustomStringLocalizer>();
        Assert.Equal("Zaloguj", localizer.GetString(Translations.LoginWindowLogin));
        Assert.Equal("Wydrukowano strony", scoped.GetString("AllPagesPrinted", 3));
        Assert.Equal("Wydrukowano stron", scoped.GetString("AllPagesPrinted", 12));

        Assert.True(TranslationScopedService.SetCulture(CultureInfo.GetCultureInfo("en-GB"), scoped, logger));
        Assert.Equal("Log in", localizer.GetString(Translations.LoginWindowLogin));
        Assert.Equal("LoginWindowPassword", localizer.GetString(Translations.LoginWindowPassword));
    }
}

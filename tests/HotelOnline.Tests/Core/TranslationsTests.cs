/*
 * Checks how translations flow from the gateway into LiteDB, LanguagesTranslationsStore and the
 * localizer. The first test deletes the LiteDB file, adds a German language and one German text to
 * the API server's data, runs InitializeTranslations and switches the culture between Polish and
 * German. The second shows that a text missed by a failed request arrives with the next
 * synchronisation. Both use the static store and culture shared by every test in the process.
 */
using ApplicationCommon.InternalApi.Gateway;
using ApplicationCommon.Localization;
using ApplicationCommon.Translations;
using HotelOnlineStarter.Core.Configuration;
using HotelOnlineStarter.Core.Localization;
using HotelOnlineStarter.DB;
using System.Globalization;
using System.Text.Json.Nodes;
using Xunit;

namespace HotelOnline.Tests.Core;

public class TranslationsTests
{
    [Fact]
    public async Task Texts_are_synchronised_into_LiteDB_and_the_store_and_the_localizer_gives_the_chosen_language()
    {
        var dbOps = new TranslationsLiteDBOps();
        // Splitting on '=' and ';' takes the value after the first '='; for "Filename=a.db;Mode=x"
        // it gives "a.db".
        File.Delete(dbOps.GetliteDbConnectionString().Split('=', ';')[1]);
        using var host = new AppHost();
        // records newer than any synchronised before in this process (the timestamps are kept per process)
        var stamp = DateTime.UtcNow.Ticks;
        lock (host.Api.Data)
        {
            host.Api.Data["languages"].AsArray().Add(new JsonObject { ["ID"] = 3, ["Name"] = "Deutsch", ["Symbol"] = "DE", ["IsoSymbol"] = "de-DE",
                ["TwoLetterISOLanguageName"] = "de", ["Enabled"] = true, ["Numbers_Text_0"] = "1", ["Numbers_Text_1"] = "0;2-99", ["timestamp"] = stamp });
            host.Api.Data["texts"].AsArray().Add(new JsonObject { ["languageSymbol"] = "DE", ["IdentityName"] = "LoginWindowLogin", ["Text_0"] = "Anmelden", ["timestamp"] = stamp + 1 });
        }
        var logger = host.Get<NLog.ILogger>();
        var scoped = host.Get<ITranslationScopedService>();

        await host.Get<StarterConfigurationService>().InitializeTranslations(logger, scoped, host.Get<GatewayInternalApiClient>());

        // The new language must reach the static store, the LiteDB languages and, with its text,
        // the LiteDB culture named "de".
        Assert.Contains(LanguagesTranslationsStore.Languages.Values, x => x.TwoLetterISOLanguageName == "de");
        Assert.Contains(dbOps.GetAll<ITranslationLanguage>(), x => x.Symbol == "DE");
        Assert.Contains(dbOps.GetAll<Culture>().Single(x => x.Name == "de").Resources, x => x.Text_0 == "Anmelden");

        Assert.True(TranslationScopedService.SetCulture(CultureInfo.GetCultureInfo("pl-PL"), scoped, logger));
        var localizer = host.Get<ICustomStringLocalizer>();
        Assert.Equal("Zaloguj", localizer.GetString(Translations.LoginWindowLogin));
        // The count selects the plural form: 3 and 12 give different Polish texts for the same
        // key.
        Assert.Equal("Wydrukowano strony", scoped.GetString("AllPagesPrinted", 3));
        Assert.Equal("Wydrukowano stron", scoped.GetString("AllPagesPrinted", 12));

        Assert.True(TranslationScopedService.SetCulture(CultureInfo.GetCultureInfo("de-DE"), scoped, logger));
        Assert.Equal("Anmelden", localizer.GetString(Translations.LoginWindowLogin));
        // A key with no German text comes back as its identity name.
        Assert.Equal("LoginWindowPassword", localizer.GetString(Translations.LoginWindowPassword));
    }

    [Fact]
    public async Task Texts_a_failed_request_missed_come_with_the_next_synchronisation()
    {
        using var host = new AppHost();
        var service = new SystemLanguageService(host.Get<NLog.ILogger>(), host.Get<GatewayInternalApiClient>());
        await service.SynchronizeTranlsationsLanguages();
        var stamp = DateTime.UtcNow.Ticks;
        // a record the stand-in cannot read: it answers GetTranslatedTexts with an error
        var unreadable = new JsonObject { ["languageSymbol"] = 1, ["timestamp"] = stamp };
        lock (host.Api.Data)
        {
            host.Api.Data["texts"].AsArray().Add(new JsonObject { ["languageSymbol"] = "PL", ["IdentityName"] = "Error", ["Text_0"] = "Błąd", ["timestamp"] = stamp });
            host.Api.Data["texts"].AsArray().Add(unreadable);
        }
        await service.SynchronizeTranlsationsTexts();

        lock (host.Api.Data) host.Api.Data["texts"].AsArray().Remove(unreadable);
        await service.SynchronizeTranlsationsTexts();

        // The PL record must appear after the second synchronisation, although its stamp predates
        // that run and the first run failed on it.
        Assert.Contains(LanguagesTranslationsStore.LanguageTranslations["pl"].Resources, x => x.IdentityName == "Error" && x.Text_0 == "Błąd");
    }
}

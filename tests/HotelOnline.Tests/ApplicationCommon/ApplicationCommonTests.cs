/*
 * Tests of ApplicationCommon helpers: activation paths, the VAT rates DTO read from JSON, the enum
 * dictionary, the translations store, and the update check against a local HTTP listener. The
 * translations store and the web installer host are static and shared by the process, so the tests
 * that change them put back what they changed in a finally block.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using ApplicationCommon;
using ApplicationCommon.InstallHelper;
using ApplicationCommon.InternalApi.Gateway.DTO;
using ApplicationCommon.Localization;
using ApplicationCommon.Translations;
using Microsoft.AspNetCore.WebUtilities;
using RabbitMQCommunication.DTOs;
using Xunit;

namespace HotelOnline.Tests.ApplicationCommon;

public class ApplicationCommonTests
{
    [Fact]
    public void Gateway_activation_path_carries_the_HotelOnline_path_in_base64url()
    {
        // The code "c+2" goes into the HotelOnline path as it is, with its '+' not escaped.
        Assert.Equal("/Account/ConfirmEmail?userId=u1&code=c+2", AccountActivationUrl.ActivationHotelOnlinePath("u1", "c+2"));

        var path = AccountActivationUrl.GenerateGatewayActivationPath("client7", "u1", "c+2");

        Assert.StartsWith("/app/AccountActivation/client7?path=", path);
        // Adding 5 skips "path=". The rest is base64url, which has no '+' or '/', so it decodes
        // back to the same path, '+' included.
        var encoded = path.Substring(path.IndexOf("path=") + 5);
        Assert.Equal("/Account/ConfirmEmail?userId=u1&code=c+2", Encoding.UTF8.GetString(WebEncoders.Base64UrlDecode(encoded)));
    }

    [Fact]
    public void Vat_rates_are_read_from_json_with_or_without_the_list()
    {
        // "{}" must give an empty list rather than null, since Assert.Empty fails on null.
        Assert.Empty(JsonSerializer.Deserialize<VATRatesDTO>("{}", JsonSerializerOptions.Web).VATRates);
        // The keys are written in the camel-case form of the Web options, which also match
        // property names without regard to case.
        var rates = JsonSerializer.Deserialize<VATRatesDTO>("{\"vatRates\":[{\"vaT_Symbol\":\"A\",\"vaT_Procent\":23}]}", JsonSerializerOptions.Web);
        Assert.Equal(23m, Assert.Single(rates.VATRates).VAT_Procent);
    }

    [Fact]
    public void Enum_dictionary_lists_a_byte_backed_enum()
    {
        var items = new EnumHelper(null).GetTranslatedEnumDictionary<FiscalDocumentStatus>();

        Assert.Equal(1, items[0].id);
        Assert.Equal("SentToPrint", items[0].name);
        // items[^1] is the last entry, so the member with byte value 255 must come out last and as
        // 255, not as a negative number.
        Assert.Equal(255, items[^1].id);
    }

    [Fact]
    public void Translations_sync_leaves_the_texts_a_reader_goes_through_as_they_were()
    {
        // ID 990 and "xx" pick a language no other test uses; the finally block removes it from
        // the static store.
        var language = new TranslationLanguage { ID = 990, TwoLetterISOLanguageName = "xx", Symbol = "XX" };
        LanguagesTranslationsStore.SetLanguageTranslations(language, new List<ITranslatedText> { new TranslatedText { IdentityName = "Error", Text_0 = "Błąd" } });
        try
        {
            IEnumerator<Resource> reading = LanguagesTranslationsStore.LanguageTranslations["xx"].Resources.GetEnumerator();
            Assert.True(reading.MoveNext());

            LanguagesTranslationsStore.SetLanguageTranslations(language, new List<ITranslatedText> { new TranslatedText { IdentityName = "LoginError", Text_0 = "Błąd logowania" } });

            // The enumerator taken before the second call sees only the one text it started with
            // and ends without an exception, while a new read lists both texts. So the call adds
            // the new text without disturbing a reading already under way.
            Assert.False(reading.MoveNext());
            Assert.Equal(new[] { "Error", "LoginError" }, LanguagesTranslationsStore.LanguageTranslations["xx"].Resources.Select(x => x.IdentityName));
        }
        finally
        {
            LanguagesTranslationsStore.LanguageTranslations.TryRemove("xx", out _);
        }
    }

    [Fact]
    public async Task Update_check_takes_the_highest_version_folder_of_the_listing()
    {
        // Binding to port 0 gets a free port from the system; the probe is stopped at once so that
        // HttpListener can take that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var address = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
        probe.Stop();
        // folders listed by name, as a web server lists them: 1.2.10.0 before 1.2.9.0
        var pages = new Dictionary<string, string>
        {
            ["/installFiles"] = "<a href=\"HotelOnlineStarter_1.2.10.0/\">HotelOnlineStarter_1.2.10.0</a><br><a href=\"HotelOnlineStarter_1.2.9.0/\">HotelOnlineStarter_1.2.9.0</a>",
            ["/installFiles/HotelOnlineStarter_1.2.10.0"] = "<a href=\"HotelOnlineStarter_1.2.10.0_x64.msix\">HotelOnlineStarter_1.2.10.0_x64.msix</a>",
            ["/installFiles/HotelOnlineStarter_1.2.9.0"] = "<a href=\"HotelOnlineStarter_1.2.9.0_x64.msix\">HotelOnlineStarter_1.2.9.0_x64.msix</a>"
        };
        using var listener = new HttpListener();
        listener.Prefixes.Add(address);
        listener.Start();
        // Each request is answered from the pages dictionary, with 404 and an empty body for any
        // other path. The loop ends when the listener is stopped and GetContextAsync throws.
        _ = Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                try
                {
                    var context = await listener.GetContextAsync();
                    var found = pages.TryGetValue(context.Request.Url.AbsolutePath, out var page);
                    context.Response.StatusCode = found ? 200 : 404;
                    context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(page ?? string.Empty));
                    context.Response.Close();
                }
                catch (Exception)
                {
                    return;
                }
            }
        });
        // The static installer host is saved here and restored in finally, so later tests see the
        // original host.
        var host = StarterInstallHelper.GetWebInstallerHost();
        StarterInstallHelper.SetWebInstallerHost(address + "installFiles");
        try
        {
            Assert.True(await StarterInstallHelper.IsUpdateAvailable(new Version(1, 2, 9, 0)));
            Assert.Equal(address + "installFiles/HotelOnlineStarter_1.2.10.0/HotelOnlineStarter_1.2.10.0_x64.msix", await StarterInstallHelper.GetUrlToLastInstallationPackage());
        }
        finally
        {
            StarterInstallHelper.SetWebInstallerHost(host);
        }
    }
}

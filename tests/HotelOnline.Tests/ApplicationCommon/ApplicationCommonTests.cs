using System.Text;
using System.Text.Json;
using ApplicationCommon;
using ApplicationCommon.InternalApi.Gateway.DTO;
using ApplicationCommon.Localization;
using Microsoft.AspNetCore.WebUtilities;
using RabbitMQCommunication.DTOs;
using Xunit;

namespace HotelOnline.Tests.ApplicationCommon;

public class ApplicationCommonTests
{
    [Fact]
    public void Gateway_activation_path_carries_the_HotelOnline_path_in_base64url()
    {
        Assert.Equal("/Account/ConfirmEmail?userId=u1&code=c+2", AccountActivationUrl.ActivationHotelOnlinePath("u1", "c+2"));

        var path = AccountActivationUrl.GenerateGatewayActivationPath("client7", "u1", "c+2");

        Assert.StartsWith("/app/AccountActivation/client7?path=", path);
        var encoded = path.Substring(path.IndexOf("path=") + 5);
        Assert.Equal("/Account/ConfirmEmail?userId=u1&code=c+2", Encoding.UTF8.GetString(WebEncoders.Base64UrlDecode(encoded)));
    }

    [Fact]
    public void Vat_rates_are_read_from_json_with_or_without_the_list()
    {
        Assert.Empty(JsonSerializer.Deserialize<VATRatesDTO>("{}", JsonSerializerOptions.Web).VATRates);
        var rates = JsonSerializer.Deserialize<VATRatesDTO>("{\"vatRates\":[{\"vaT_Symbol\":\"A\",\"vaT_Procent\":23}]}", JsonSerializerOptions.Web);
        Assert.Equal(23m, Assert.Single(rates.VATRates).VAT_Procent);
    }

    [Fact]
    public void Enum_dictionary_lists_a_byte_backed_enum()
    {
        var items = new EnumHelper(null).GetTranslatedEnumDictionary<FiscalDocumentStatus>();

        Assert.Equal(1, items[0].id);
        Assert.Equal("SentToPrint", items[0].name);
        Assert.Equal(255, items[^1].id);
    }
}

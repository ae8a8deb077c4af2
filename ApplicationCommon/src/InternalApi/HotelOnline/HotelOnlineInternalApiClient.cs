/*
 * Calls the HotelOnline external API through the HttpClient inherited from InternalApiClient,
 * posting to paths joined onto the configured Address. UpdateClientApiToken puts the token from
 * the settings into the client's default headers, so every request sent after it carries that
 * header. The starter configuration, positions and VAT calls log and then throw on a non-success
 * reply. The upload instead logs a non-success reply and returns false, and throws only when the
 * request itself fails.
 */
using ApplicationCommon.InternalApi.Common;

using System.Net.Http;
using ApplicationCommon.InternalApi.Gateway.DTO;
using Microsoft.Extensions.Configuration;
using NLog;
using System.Net.Http.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace ApplicationCommon.InternalApi.HotelOnline;

public class HotelOnlineInternalApiClient : InternalApiClient
{
    readonly HotelOnlineInternalApiSettings _hotelOnlineInternalApiSettings;
    readonly ILogger _logger;
    public HotelOnlineInternalApiClient(HotelOnlineInternalApiSettings settings, IConfiguration configuration, ILogger logger) : base(settings)
    {      
        _logger = logger;
        _hotelOnlineInternalApiSettings = settings;
    }

    public void UpdateClientApiToken()
    {
        // HttpHeaders.Add appends to any existing values rather than replacing them, so the old
        // token is removed first to keep a single value.
        if (httpClient.DefaultRequestHeaders.Contains(DefaultHeaders.ApiClientToken))
            httpClient.DefaultRequestHeaders.Remove(DefaultHeaders.ApiClientToken);

        httpClient.DefaultRequestHeaders.Add(DefaultHeaders.ApiClientToken, _hotelOnlineInternalApiSettings.Token);
    }

    public async Task<ApplicationCommon.StarterConfiguration.StarterConfiguration> GetStarterConfigurationAsync(string apiClientToken, string positionToken)
    {
        // A null or empty token returns a default configuration with empty sub-settings, and no
        // request is made.
        if (string.IsNullOrEmpty(positionToken))
        {
            return new StarterConfiguration.StarterConfiguration {
                CardReaderSettings = new StarterConfiguration.CardReaderSettings(),
                FiscalPrinterConnectionsSettings = new StarterConfiguration.FiscalPrinterConnectionsSettings(),
                TerminalConfiguration = new StarterConfiguration.TerminalConfiguration()
            };
        }

        // The token is URL-escaped because it is sent as a form field; an '&' or '=' inside it
        // would otherwise split it into extra fields.
        var content = new StringContent("positionToken=" + Uri.EscapeDataString(positionToken), Encoding.UTF8, "application/x-www-form-urlencoded");
        HttpResponseMessage response;

        try
        {
            // Address is joined straight onto the relative path, so it must end with '/' for the
            // URL to be well formed.
            response = await httpClient.PostAsync(_hotelOnlineInternalApiSettings.Address + "api/ExternalApi/GetStarterConfiguration", content);
        }
        catch (AggregateException ex)
        {

            // If an AggregateException surfaces, its inner exception is thrown in its place.
            throw ex.InnerException;
        }

        if (!response.IsSuccessStatusCode)
        {
            _logger.Warn(response.StatusCode + " " + response.ReasonPhrase);
            // A failure status is logged as a warning and raised as a plain Exception whose
            // message is the status code name.
            throw new Exception(response.StatusCode.ToString());
        }

        var result = await response.Content.ReadFromJsonAsync<StarterConfiguration.StarterConfiguration>();

        if (result != null)
            return result;

        // A JSON body of null deserializes to null and ends here as a NullReferenceException.
        throw new NullReferenceException(nameof(Dictionary<string, string>));
    }

    public async Task<Dictionary<string, string>> GetPositionsInfoAsync(string clientToken)
    {
        HttpResponseMessage response;

        try
        {
            response = await httpClient.PostAsync(_hotelOnlineInternalApiSettings.Address + "api/ExternalApi/GetPositionsInfos", null);
        }
        catch (AggregateException ex)
        {

            throw ex.InnerException;
        }

        if (!response.IsSuccessStatusCode)
        {
            _logger.Warn(response.StatusCode + " " + response.ReasonPhrase);
            throw new Exception(response.StatusCode.ToString());
        }

        var result = await response.Content.ReadFromJsonAsync<Dictionary<string, string>>();

        if (result != null)
            return result;

        throw new NullReferenceException(nameof(Dictionary<string, string>));
    }

    public async Task<VATRatesDTO> GetVatRatesAsync(string clientToken)
    {
        try
        {
            // The time is stripped and one day added, so the formatted value always reads 00:00 on
            // the next local day.
            var tomorrow = DateTime.Now.Date.AddDays(1);
            var content = new StringContent(string.Format("dateTime={0:yyyy-MM-dd HH:mm}", tomorrow), Encoding.UTF8, "application/x-www-form-urlencoded");
            var response = await httpClient.PostAsync(_hotelOnlineInternalApiSettings.Address + "api/ExternalApi/GetVatRates", content);
            // A non-success status raises HttpRequestException, which the catch logs and rethrows
            // like any other failure in this method.
            response.EnsureSuccessStatusCode();

            var result = await response.Content.ReadFromJsonAsync<VATRatesDTO>();
            if (result != null)
                return result;

            throw new NullReferenceException(nameof(result));

        }
        catch (Exception ex)
        {
            _logger.Error(ex);
            throw;
        }
    }

    public async Task<bool> BookingOnlineUploadApplication(string baseAddress, Stream file, string fileName)
    {
        try
        {
            var multipartFormDataContent = new MultipartFormDataContent
            {
                 { new StreamContent(file), "file", fileName }
            };

            // The base comes from the caller, not the settings. Trailing slashes are trimmed, so a
            // base with or without one gives a single '/' before the path.
            var response = await httpClient.PostAsync(baseAddress.TrimEnd('/') + "/api/ExternalApi/BookingOnlineUploadApplication", multipartFormDataContent);
            if (!response.IsSuccessStatusCode)
            {
                _logger.Error("Error in HotelOnlineInternalApiClient.BookingOnlineUploadApplication for fileName: " + fileName);
                // The response body is logged to keep the server's error detail before false is
                // returned.
                _logger.Error(await response.Content.ReadAsStringAsync());
            }
            return response.IsSuccessStatusCode;
        }
        catch (Exception ex)
        {
            _logger.Error(ex);
            throw;
        }
    }
}

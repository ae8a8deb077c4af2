/*
 * Calls the gateway's internal API over the HttpClient from InternalApiClient, posting
 * form-encoded bodies to "api/InternalApi/..." actions appended to the base address. The methods
 * differ in how they fail. The application-name lookup, the URL lookup and credential validation
 * log the error and return a fallback value. The token lookup, timestamp and record fetches log
 * and rethrow. The client-data and build-command calls let errors propagate and signal non-success
 * with null or false. The settings object is kept so that UpdateClientApiToken can refresh the
 * token header after the settings change.
 */
using ApplicationCommon.InternalApi.Common;
using ApplicationCommon.InternalApi.Gateway.DTO;
using ApplicationCommon.Translations;
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text;
using System.Threading.Tasks;

namespace ApplicationCommon.InternalApi.Gateway
{
    public class GatewayInternalApiClient : InternalApiClient
    {
        private readonly GatewayInternalApiSettigns _settings;
        private readonly ILogger _logger;
        /// <summary>
        /// Replaces the token header with the current settings value. The base constructor copied
        /// the token only once, so a later change to the settings takes effect only after this
        /// call.
        /// </summary>
        public void UpdateClientApiToken()
        {
            if (httpClient.DefaultRequestHeaders.Contains(DefaultHeaders.ApiClientToken))
            {
                httpClient.DefaultRequestHeaders.Remove(DefaultHeaders.ApiClientToken);
            }
            httpClient.DefaultRequestHeaders.Add(DefaultHeaders.ApiClientToken, _settings.Token);
        }
        /// <summary>
        /// Keeps the same settings instance the base constructor read, so later edits to it are
        /// visible to UpdateClientApiToken.
        /// </summary>
        public GatewayInternalApiClient(GatewayInternalApiSettigns settings, ILogger logger) : base(settings)
        {
            _logger = logger;
            _settings = settings;
        }

        public async Task<string> GetApplicationsNameAsync(string clientToken)
        {
            try
            {
                var content = new StringContent("clientToken=" + clientToken, Encoding.UTF8, "application/x-www-form-urlencoded");
                // BaseAddress is formatted in as text, so it must end with a slash. A missing base
                // address makes the Uri constructor throw, and the outer catch handles that.
                Uri uri = new Uri(string.Format("{0}api/InternalApi/GetApplicationsName", httpClient.BaseAddress));
                HttpResponseMessage responseMessage = null;
                try
                {
                    responseMessage = await httpClient.PostAsync(uri, content);
                }
                catch (AggregateException ae)
                {
                    throw ae.InnerException;
                }

                // A non-success status becomes an exception carrying the status name, which the
                // outer catch logs and turns into "ERROR".
                if (!responseMessage.IsSuccessStatusCode)
                {
                    throw new Exception(responseMessage.StatusCode.ToString());
                }
                return await responseMessage.Content.ReadAsStringAsync();
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return "ERROR";
            }

        }


        public async Task<string> GetHotelOnlineUrlAsync(string clientToken, string positionToken, string path)
        {
            try
            {
                // The path travels Base64-encoded and then URL-escaped, since Base64 can contain
                // '+', '/' and '='. A null path throws here and yields the empty-string fallback.
                string encodedPath = Convert.ToBase64String(Encoding.UTF8.GetBytes(path));
                // Null tokens are sent as empty values.
                var content = new StringContent("clientToken=" + Uri.EscapeDataString(clientToken ?? string.Empty) + "&positionToken=" + Uri.EscapeDataString(positionToken ?? string.Empty) + "&path=" + Uri.EscapeDataString(encodedPath), Encoding.UTF8, "application/x-www-form-urlencoded");
                Uri uri = new Uri(string.Format("{0}api/InternalApi/GetHotelOnlineUrl", httpClient.BaseAddress));
                HttpResponseMessage responseMessage =null;
                try
                {
                    responseMessage = await httpClient.PostAsync(uri, content);
                }
                catch(AggregateException ae) {
                    throw ae.InnerException;
                }
                catch (Exception ex)
                {
                    throw ex;
                }

                if (!responseMessage.IsSuccessStatusCode)
                {
                    throw new Exception(responseMessage.StatusCode.ToString());
                }
                return await responseMessage.Content.ReadAsStringAsync();
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return "";
            }

        }

        public async Task<GatewwayCredentialValidationResultDTO?> ValidateCredentialsAsync(string userEmail, string password)
        {
            try
            {
                string url = string.Format("{0}api/InternalApi/ValidateCredentials", httpClient.BaseAddress);
                var content = new StringContent("userEmail=" + Uri.EscapeDataString(userEmail ?? string.Empty) + "&password=" + Uri.EscapeDataString(password ?? string.Empty), Encoding.UTF8, "application/x-www-form-urlencoded");
                // The body is read as JSON whatever the status code. An empty or null body, a
                // parse error or a network error all produce an invalid result with reason
                // General, so the method never returns null.
                GatewwayCredentialValidationResultDTO? result = await (await httpClient.PostAsync(url, content)).Content.ReadFromJsonAsync<GatewwayCredentialValidationResultDTO>();
                return result ?? new GatewwayCredentialValidationResultDTO(false, null, null, GatewwayCredentialValidationResultDTOFaliureReason.General);
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return new GatewwayCredentialValidationResultDTO(false, null, null, GatewwayCredentialValidationResultDTOFaliureReason.General);
            }
        }

        public async Task<List<string>> GetApplicationsInstancesTokensLookup()
        {
            string url = string.Format("{0}api/InternalApi/GetApplicationsInstancesTokensLookup", httpClient.BaseAddress);
            try
            {
                // Posts with no body; on success the JSON array of strings is deserialized with
                // Newtonsoft.
                HttpResponseMessage response = await httpClient.PostAsync(url, null);
                if (response.IsSuccessStatusCode)
                {
                    return JsonConvert.DeserializeObject<List<string>>(await response.Content.ReadAsStringAsync());
                }
                throw new Exception(string.Format("GetLastTimestampAsync throw error, response StatusCode: {0}, Content: {1}", response.StatusCode, response.Content));
            }
            catch (Exception ex)
            {
                _logger.Error("Error in GetApplicationsInstancesTokensLookup: " + ex.Message);
                throw;
            }
        }

        public async Task<Int64> GetLastTimestampAsync(Synchronization.SynchronizableTableNames tableName)
        {
            string url = string.Format("{0}api/InternalApi/GetLastTimestamp", httpClient.BaseAddress);
            // The enum is sent by its text name, not its number; a null JSON body returns 0 below.
            var content = new StringContent(string.Format("tableName={0}", tableName), Encoding.UTF8, "application/x-www-form-urlencoded");
            try
            {
                HttpResponseMessage response = await httpClient.PostAsync(url, content);
                if (response.IsSuccessStatusCode)
                {
                    Synchronization? lastSynchronization = await response.Content.ReadFromJsonAsync<Synchronization?>();
                    if (lastSynchronization != null)
                    {
                        return lastSynchronization.TableLastTimestamp;
                    }
                    else
                        return 0;
                }
                // Non-success statuses throw; the catch below logs them and rethrows to the
                // caller.
                throw new Exception(string.Format("GetLastTimestampAsync throw error, response StatusCode: {0}, Content: {1}", response.StatusCode, response.Content));
            }
            catch (Exception ex)
            {
                _logger.Error("Error in GetLastTimestampAsync: " + ex.Message);
                throw;
            }
        }

        public async Task<List<T>?> GetRemoteRecordsAsync<T>(Int64 startTimestamp, Int64 endTimestamp, string actionName, Dictionary<string,string>? parameters = null) where T : ITranslationsEntityDecorator
        {
            string url = string.Format("{0}api/InternalApi/{1}", httpClient.BaseAddress, actionName);
            // Extra pairs are joined unescaped after the timestamps. For example, start 5, end 10
            // and {lang: pl} give "startTimestamp=5&endTimestamp=10&lang=pl". With no parameters,
            // the body ends with a bare '&'.
            string parametersString = parameters != null ? string.Join("&", parameters.Select(p => p.Key + "=" + p.Value)) : string.Empty;
            var content = new StringContent(string.Format("startTimestamp={0}&endTimestamp={1}&{2}", startTimestamp, endTimestamp, parametersString), Encoding.UTF8, "application/x-www-form-urlencoded");
            try
            {
                HttpResponseMessage response = await httpClient.PostAsync(url, content);
                // A non-success status returns null rather than throwing; transport and JSON
                // errors are logged and rethrown.
                if (response.IsSuccessStatusCode)
                {
                    return await response.Content.ReadFromJsonAsync<List<T>?>();
                }
                else
                    return null;
            }
            catch (Exception ex)
            {
                _logger.Error("Error in GetRemoteRecordsAsync: " + ex.Message);
                throw;
            }
        }



        /// <summary>
        /// There is no try block, so transport errors reach the caller; a non-success status
        /// returns null.
        /// </summary>
        public async Task<ClientData?> GetClientData(string clientId)
        {
            string url = string.Format("{0}api/InternalApi/GetClientData", httpClient.BaseAddress);
            var content = new StringContent("clientId=" + clientId, Encoding.UTF8, "application/x-www-form-urlencoded");
            HttpResponseMessage response = await httpClient.PostAsync(url, content);
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<ClientData?>(await response.Content.ReadAsStringAsync());
            }
            return null;
        }

        public async Task<bool> BookingOnlineSendAppBuildCommand(string clientId)
        {
            string url = string.Format("{0}api/InternalApi/BookingOnlineSendAppBuildCommand", httpClient.BaseAddress);
            // The client id is posted under the form name clientToken.
            var content = new StringContent("clientToken=" + clientId, Encoding.UTF8, "application/x-www-form-urlencoded");
            HttpResponseMessage response = await httpClient.PostAsync(url, content);
            if (response.IsSuccessStatusCode)
            {
                var responseText = await response.Content.ReadAsStringAsync();
                // The response text is logged at Error level even on success.
                _logger.Error(string.Format("{0}api/InternalApi/BookingOnlineSendAppBuildCommand return response: {1}", httpClient.BaseAddress, responseText));
                return true;
            }
            return false;
        }
    }
}

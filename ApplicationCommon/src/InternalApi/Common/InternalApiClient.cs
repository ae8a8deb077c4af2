/*
 * Base class for internal API clients: builds one HttpClient from the settings, with the token and
 * client-name headers and a 60-second timeout.
 */
using ApplicationCommon.InternalApi.Gateway;
using System;
using System.Net.Http;

namespace ApplicationCommon.InternalApi.Common
{
    public abstract class InternalApiClient : IInternalApiClient
    {
       
        public InternalApiClient(IInternalApiSettings settings)
        {
            httpClient = new HttpClient();
            httpClient.DefaultRequestHeaders.Add(DefaultHeaders.ApiClientToken, settings.Token);
            httpClient.DefaultRequestHeaders.Add(DefaultHeaders.ApiClientName, settings.ApiClientName);
            httpClient.Timeout = TimeSpan.FromSeconds(60);
            // BaseAddress is set only for a non-empty Address. Callers append "api/..." to it
            // directly, so it needs a trailing slash.
            if (!string.IsNullOrEmpty(settings.Address))
            {
                httpClient.BaseAddress = new Uri(settings.Address);
            }
        }
        public HttpClient httpClient { get; private set; }

    }

}

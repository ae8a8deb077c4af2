/*
 * Exposes the configured HttpClient through which internal API clients send requests.
 */
using System.Net.Http;

namespace ApplicationCommon.InternalApi.Common
{
    public interface IInternalApiClient
    {
        HttpClient httpClient { get; }

    }
}

/*
 * Connection settings an internal API client needs: a token, a base address and a client name.
 */
using System;

namespace ApplicationCommon.InternalApi.Common
{
    public interface IInternalApiSettings
    {
        String Token { get; set; }
        String Address { get; set; }
        String ApiClientName { get; set; }
    }
}

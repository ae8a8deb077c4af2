/*
 * Shared constants for the internal API. The first two are header names that InternalApiClient
 * sends on every request, and the rest are client-name and token values.
 */
using System;

namespace ApplicationCommon.InternalApi.Common
{
    public class DefaultHeaders
    {
        public const String ApiClientName = "API_CLIENT_NAME";
        public const String ApiClientToken = "API_CLIENT_TOKEN";
        public const String HotelOnlineClientName = "ZALTAREN_HOTEL_ONLINE";
        public const String HotelOnlineStarterClientName = "ZALTAREN_HOTEL_ONLINE_STARTER";
        public const String GatewayClientName = "ZALTAREN_GATEWAY";
        public const String GatewayToken = "<GATEWAY_TOKEN>";
    }
}

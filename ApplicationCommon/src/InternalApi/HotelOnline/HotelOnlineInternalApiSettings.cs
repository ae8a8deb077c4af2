/*
 * Adds nothing to InternalApiSettings; a separate type for this client's settings.
 */
using ApplicationCommon.InternalApi.Common;

namespace ApplicationCommon.InternalApi.HotelOnline
{
    public class HotelOnlineInternalApiSettings : InternalApiSettings
    {
    }
}

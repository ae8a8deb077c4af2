/*
 * Settings type for the gateway client; it adds nothing to the inherited token, address and client
 * name.
 */
using ApplicationCommon.InternalApi.Common;

namespace ApplicationCommon.InternalApi.Gateway
{
    public class GatewayInternalApiSettigns : InternalApiSettings
    {

        public GatewayInternalApiSettigns()
        {

        }

    }
}

/*
 * Online payment configuration for a client: a numeric system type, a settings string and an
 * on/off flag.
 */
using System;

namespace ApplicationCommon.InternalApi.Gateway.DTO
{
    public class ClientOnlinePaymentSettings
    {

        public Int32 OnlinePaymentSystemType { get; set; }
        public String OnlinePaymentClientSettings { get; set; }
        public Boolean OnlinePaymentTurnOn { get; set; }
    }
}

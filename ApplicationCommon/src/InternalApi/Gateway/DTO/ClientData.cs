/*
 * Gateway record for one client: its identifiers and API token, optional hotel and booking ids,
 * and nested connection and payment settings.
 */
using System;

namespace ApplicationCommon.InternalApi.Gateway.DTO
{
    public class ClientData
    {
        public Int32 Id { get; set; }
        public String ClientId { get; set; } = null!;
        public String ClientApiToken { get; set; } = null!;
        public String? FisrtHotelName { get; set; }
        public String? OnlineBookingID { get; set; }
        public ClientConnectionString ClientConnectionString { get; set; }
        /// <summary>
        /// Creates both nested objects, so a freshly built instance has neither of them null.
        /// </summary>
        public ClientData()
        {
            ClientConnectionString = new ClientConnectionString();
            ClientOnlinePaymentSettings = new ClientOnlinePaymentSettings();
        }


        public ClientOnlinePaymentSettings ClientOnlinePaymentSettings { get; set; }
    }
}

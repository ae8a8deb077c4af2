/*
 * Carries a client's numeric id and the company administrator's login, password, first name and
 * last name.
 */
using System;

namespace ApplicationCommon.InternalApi.Gateway.DTO
{
    public class ClientAccount
    {


        public Int32 ClientId { get; set; }
        public String CompanyAdminLogin { get; set; }
        public String CompanyAdminPassword { get; set; }
        public String CompanyAdminFirstName { get; set; }
        public String CompanyAdminLastName { get; set; }
    }
}

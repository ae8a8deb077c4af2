/*
 * Holds a client database server's address and database name, plus two login and password pairs,
 * one of them for the server administrator.
 */
using System;

namespace ApplicationCommon.InternalApi.Gateway.DTO
{
    public class ClientConnectionString
    {

        public String ServerAddress { get; set; }
        public String ServerDatabaseName { get; set; }
        public String ServerLogin { get; set; }
        public String ServerPassword { get; set; }

        public String ServerAdminLogin { get; set; }
        public String ServerAdminPassword { get; set; }
    }
}

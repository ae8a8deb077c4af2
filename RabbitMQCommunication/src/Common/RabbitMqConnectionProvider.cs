/*
 * Holds one shared RabbitMQ connection per instance and rebuilds it whenever it is missing or
 * closed. The constructor reads host, credentials, port and TLS settings from the required
 * RabbitMq configuration section and picks a client certificate file under TLS according to the
 * environment. GetConnectionAsync then creates the connection lazily under a lock and retries
 * every minute on failure. The connection is named from the static DomainName and the machine
 * name.
 */
using ApplicationCommon.Interfaces;
using Microsoft.Extensions.Configuration;
using NLog;
using RabbitMQ.Client;
using System;
using System.IO;
using System.Security.Authentication;
using System.Threading.Tasks;

namespace RabbitMQCommunication.Common
{
    public class RabbitMqConnectionProvider : ISingletonServiceDecorator, IDisposable
    {
        private IConnection _connection;
        private readonly IConfiguration _configuration;
        private readonly ILogger _logger;

        private readonly ConnectionFactory _cf;

        /// <summary>
        /// Static and shared by all instances, and read on each connection attempt; if it is still
        /// null, the connection name starts with an underscore.
        /// </summary>
        public static string DomainName {get; set;}

        public RabbitMqConnectionProvider(IConfiguration configuration, ILogger logger)
        {
            _configuration = configuration;
            _logger = logger;

            // The certificate path is relative to the application base directory; when
            // ASPNETCORE_ENVIRONMENT is Development, a different cert.p12 is used.
            string cert_path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"TLS\albetia\cert.p12");

            if (Environment.GetEnvironmentVariable("ASPNETCORE_ENVIRONMENT") == "Development")
                cert_path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"TLS\tallavex\cert.p12");

            // GetRequiredSection throws when the RabbitMq section is absent, so a missing section
            // fails here rather than at connect time. Missing keys inside the section fall back to
            // defaults (null, 0, false); for example, an absent SslEnabled means TLS is off.
            _cf = new ConnectionFactory()
            {
                HostName = _configuration.GetRequiredSection("RabbitMq").GetValue<string>("HostName"),
                UserName = _configuration.GetRequiredSection("RabbitMq").GetValue<string>("UserName"),
                Password = _configuration.GetRequiredSection("RabbitMq").GetValue<string>("Password"),
                Port = _configuration.GetRequiredSection("RabbitMq").GetValue<int>("Port"),
                Ssl = new SslOption
                {
#pragma warning disable SYSLIB0039 
                    Version = SslProtocols.Tls12 | SslProtocols.Tls13,
#pragma warning restore SYSLIB0039
                    Enabled = _configuration.GetRequiredSection("RabbitMq").GetValue<bool>("SslEnabled"),
                    CertPath = cert_path,
                    CertPassphrase = _configuration.GetRequiredSection("RabbitMq").GetValue<string>("SslCertPassphrase"),
                    ServerName = _configuration.GetRequiredSection("RabbitMq").GetValue<string>("SslServerName")
                }
            };
        }

        /// <summary>
        /// Never returns null and never gives up: it loops until an open connection exists, so
        /// while the broker stays unreachable the caller keeps waiting, with 60 s between attempts.
        /// </summary>
        public async Task<IConnection> GetConnectionAsync()
        {
            while (_connection == null || _connection.IsOpen == false)
            {
                try
                {
                    lock (_cf)
                    {
                        // Rechecked inside the lock, so concurrent callers that all saw a closed
                        // connection create only one new connection.
                        if (_connection == null || _connection.IsOpen == false)
                        {
                            // The old connection is disposed only after its replacement is
                            // assigned, so _connection never refers to the disposed object.
                            var oldConnection = _connection;
                            // The string argument is the client-provided connection name, which
                            // the broker shows for this connection.
                            _connection = _cf.CreateConnection(DomainName + "_" + Environment.MachineName);
                            oldConnection?.Dispose();
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // Logs the factory settings, excluding the password and passphrase, to help
                    // diagnose the failure.
                    _logger.Info($"ConnectionFactory HostName: {_cf.HostName}, UserName: {_cf.UserName}, Port: {_cf.Port}, Ssl.CertPath: {_cf.Ssl.CertPath}, Ssl.Enabled: {_cf.Ssl.Enabled}, Ssl.Version: {_cf.Ssl.Version}");
                    _logger.Error($"ConnectionFactory.CreateConnection for [{DomainName}_{Environment.MachineName}] failed.");
                    _logger.Error(ex);
                    await Task.Delay(60000);
                }
            }

            return _connection;
        }

        /// <summary>
        /// Abort closes the connection without waiting for the broker, and the object is then
        /// released; channels that helpers created from it close along with it.
        /// </summary>
        public void Dispose()
        {
            if (_connection != null)
            {
                _connection.Abort();
                _connection.Dispose();
            }
        }
    }
}

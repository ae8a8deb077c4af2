/*
 * Supplies a RabbitMQ connection over TLS, built from the "RabbitMq" configuration section with a
 * client certificate chosen by the production flag. GetConnectionAsync returns the cached
 * connection while it is open. Otherwise it keeps creating a new one, showing a retry message on
 * the status bar and waiting 30 seconds after each failed attempt. ClearConnection drops the
 * cached connection so the next call builds a fresh one. CopyResourceToFile writes the embedded
 * certificate that matches the same flag to the local application data folder.
 */
using ApplicationCommon.Localization;
using ApplicationCommon.Translations;
using Microsoft.Extensions.Configuration;
using NLog;
using RabbitMQ.Client;
using System.IO;
using System.Reflection;
using System.Security.Authentication;

namespace HotelOnlineStarter.Core.RabbitMQProviding
{
    public class RabbitMqConnectionProvider
    {
        private IConnection _connection = null;
        private readonly IConfiguration _configuration;
        private readonly ICustomStringLocalizer _customStringLocalizer;
        ConnectionFactory _connectionFactory;
        private readonly StatusBar.StatusBarService _statusBarService;
        private readonly ILogger _logger;
        public RabbitMqConnectionProvider(IConfiguration configuration, StatusBar.StatusBarService statusBarService, ILogger logger, ICustomStringLocalizer customStringLocalizer)
        {
            this._configuration = configuration;
            this._statusBarService = statusBarService;
            this._logger = logger;
            this._customStringLocalizer = customStringLocalizer;
            // Both branches resolve the certificate file under the application's base directory;
            // the non-production branch only switches to a different certificate folder.
            var certPath = AppDomain.CurrentDomain.BaseDirectory + @"TLS\albetia\cert.p12";
            if (!MauiProgram.IsProduction)
            {
                certPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"TLS\tallavex\cert.p12");
            }
            // GetRequiredSection throws InvalidOperationException during construction if the
            // RabbitMq section is absent. Individual missing values fall back to their type
            // defaults, such as 0 for Port or false for SslEnabled.
            _connectionFactory = new ConnectionFactory()
            {
                HostName = _configuration.GetRequiredSection("RabbitMq").GetValue<string>("HostName"),
                UserName = _configuration.GetRequiredSection("RabbitMq").GetValue<string>("UserName"),
                Password = _configuration.GetRequiredSection("RabbitMq").GetValue<string>("Password"),
                Port = _configuration.GetRequiredSection("RabbitMq").GetValue<int>("Port"),
                Ssl = new global::RabbitMQ.Client.SslOption
                {
                    // Either TLS 1.2 or TLS 1.3 may be negotiated; the certificate settings take
                    // effect only when SslEnabled is true.
                    Version = SslProtocols.Tls12 | SslProtocols.Tls13,
                    Enabled = _configuration.GetRequiredSection("RabbitMq").GetValue<bool>("SslEnabled"),
                    CertPath = certPath,
                    CertPassphrase = _configuration.GetRequiredSection("RabbitMq").GetValue<string>("SslCertPassphrase"),
                    ServerName = _configuration.GetRequiredSection("RabbitMq").GetValue<string>("SslServerName")
                }
            };
        }

        public void ClearConnection()
        {
            // closed and disposed, else its own recovery brings it back beside the new connection
            this._connection?.Dispose();
            this._connection = null;
        }

        public async Task<IConnection> GetConnectionAsync()
        {
            // Counts failed tries so the status bar is reset once a connection succeeds after at
            // least one retry message.
            int attempts = 0;
            // Keep retrying until a valid connection is obtained
            while (this._connection == null || !this._connection.IsOpen)
            {
                try
                {
                    // Unknown and ConstrainedInternet are also attempted, so only a clearly absent
                    // network skips straight to the 30-second wait.
                    if (Microsoft.Maui.Networking.Connectivity.NetworkAccess == Microsoft.Maui.Networking.NetworkAccess.Internet
                        || Microsoft.Maui.Networking.Connectivity.NetworkAccess == Microsoft.Maui.Networking.NetworkAccess.Unknown
                        || Microsoft.Maui.Networking.Connectivity.NetworkAccess == Microsoft.Maui.Networking.NetworkAccess.ConstrainedInternet)
                    {
                        // CreateConnection throws when the broker cannot be reached; the catch
                        // below then clears the cached connection, logs the error and waits the
                        // same 30 seconds.
                        this._connection = _connectionFactory.CreateConnection();
                    }
                    else
                    {
                        this.ClearConnection();
                        attempts++;
                        await _statusBarService.ShowMessageOnStatusBar(_customStringLocalizer.GetString(Translations.RabbitMQConnectionError_TryAgingIn_30Seconds), false);
                        await Task.Delay(30000);
                    }
                }
                catch (Exception ex)
                {
                    this.ClearConnection();
                    _logger.Error(ex);
                    attempts++;
                    await _statusBarService.ShowMessageOnStatusBar(_customStringLocalizer.GetString(Translations.RabbitMQConnectionError_TryAgingIn_30Seconds), false);
                    await Task.Delay(30000);
                }
            }
            // For example, two failed tries mean about a minute of waiting, after which the retry
            // message is replaced by the reset status bar.
            if (attempts > 0)
            {
                await _statusBarService.ResetStatusBar();
            }
            return this._connection;
        }

        public Stream GetEmbeddedResourceStream(string resourceName)
        {
            var assembly = typeof(RabbitMqConnectionProvider).GetTypeInfo().Assembly;

            // GetManifestResourceStream returns null when no embedded resource has this exact
            // name.
            return assembly.GetManifestResourceStream(resourceName);
        }
        public void CopyResourceToFile()
        {
            // Specifiy the resource name (typically namespace + filename)
            var resourceName = "HotelOnlineStarter.TLS.albetia.cert.p12";
            // Specifiy the target path
            var p12Path = @"TLS/albetia/cert.p12";
            if (!MauiProgram.IsProduction)
            {
                resourceName = "HotelOnlineStarter.TLS.tallavex.cert.p12";
                p12Path = @"TLS/tallavex/cert.p12";
            }

            using (var resourceStream = GetEmbeddedResourceStream(resourceName))
            {
                // CreateDirectory first makes any missing folders on the path, and File.Create
                // then overwrites an existing certificate file there.
                var fullPathOnDevice = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), p12Path);
                Directory.CreateDirectory(Path.GetDirectoryName(fullPathOnDevice));
                using (var file = File.Create(fullPathOnDevice))
                {
                    resourceStream.CopyTo(file);
                }
            }
        }
    }
}

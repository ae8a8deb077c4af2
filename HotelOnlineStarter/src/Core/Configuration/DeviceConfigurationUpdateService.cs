/*
 * Handles the two RabbitMQ commands that report changed device settings. Each one reads the
 * command's id, restarts every device loop through MainDeviceLoopManager and serialises a result
 * with the same client and position tokens. A restart that throws is logged and reported as a
 * failure with a fixed text.
 */
using HotelOnlineStarter.Core.LoginManager;
using Newtonsoft.Json;
using NLog;
using RabbitMQCommunication.Commands;
using RabbitMQCommunication.Commands.FiscalDevice;
using RabbitMQCommunication.Common;
using RabbitMQCommunication.DTOs;

namespace HotelOnlineStarter.Core.Configuration
{
    /// <summary>
    ///     The server changed the position's devices: fetch the StarterConfiguration again and restart the loops.
    /// </summary>
    public class DeviceConfigurationUpdateService
    {
        private readonly MainDeviceLoopManager _mainDeviceLoopManager;
        private readonly ILogger _logger;

        public DeviceConfigurationUpdateService(MainDeviceLoopManager mainDeviceLoopManager, ILogger logger)
        {
            _mainDeviceLoopManager = mainDeviceLoopManager;
            _logger = logger;
        }

        internal async Task<byte[]> UpdateConfiguration(RabbitMQMessage<object> message)
        {
            // The command is read only for its CommandId, which the reply echoes.
            var command = JsonConvert.DeserializeObject<UpdateConfigurationCommand>(message.Value.Object.ToString());
            var isSuccess = await restartLoops();

            // The reply carries the request's own command type, while the fiscal variant below
            // answers with a separate result type.
            return new RabbitMQMessage<ResultDTO>(message.Value.ClientToken, message.Value.PositionToken, RabbitMQCommandType.UpdateConfiguration,
                new ResultDTO(command.CommandId, isSuccess, isSuccess ? null : "Nie udało się zmienić konfiguracji urządzeń")).Serialize();
        }

        internal async Task<byte[]> UpdateFiscalPrinterConnectionParametres(RabbitMQMessage<object> message)
        {
            var command = JsonConvert.DeserializeObject<FiscalDeviceConfigurationUpdatedCommand>(message.Value.Object.ToString());
            var isSuccess = await restartLoops();

            return new RabbitMQMessage<ResultDTO>(message.Value.ClientToken, message.Value.PositionToken, RabbitMQCommandType.UpdateFiscalPrinterConnectionParametresResult,
                new ResultDTO(command.CommandId, isSuccess, isSuccess ? null : "Nie udało się zmienić konfiguracji drukarki fiskalnej")).Serialize();
        }

        private async Task<bool> restartLoops()
        {
            try
            {
                // Stop first clears the running loops and the stored configuration, so StartAsync
                // fetches a fresh configuration and builds new loops.
                _mainDeviceLoopManager.Stop();
                // Also returns false when no client configuration with a position exists.
                return await _mainDeviceLoopManager.StartAsync();
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return false;
            }
        }
    }
}

/*
 * Runs a request–reply responder over RabbitMQ. StartRabbitMQ opens a channel on the provider's
 * connection, declares the queue and consumes it one unacked message at a time. Each message goes
 * to RabbitMqEventHandlers, and the result bytes, a fixed text or a serialized error command are
 * published to the sender's reply queue. The channel and consumer live in fields. When the channel
 * shuts down for a reason other than the application closing it, onShutdown closes it, clears the
 * provider's connection and starts again on the queue name composed from the client configuration.
 */
#nullable disable
using HotelOnlineStarter.Core.Configuration;
using HotelOnlineStarter.Core.RabbitMQProviding;
using Microsoft.Extensions.Configuration;
using Microsoft.Maui.Networking;
using NLog;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;
using RabbitMQCommunication.Commands;
using RabbitMQCommunication.Common;
using System;
using System.Text;
using System.Threading.Tasks;
using Connectivity = Microsoft.Maui.Networking.Connectivity;
using RabbitMqConnectionProvider = HotelOnlineStarter.Core.RabbitMQProviding.RabbitMqConnectionProvider;

namespace HotelOnlineStarter.Core.RabbitMQ;

public class RabbitMQService
{
    public delegate void FiscalBillPrinted();

    /// <summary>
    /// This is an async void event handler that nothing awaits, so every failure in the restart is
    /// caught and logged here.
    /// </summary>
    private async void onShutdown(object sender, ShutdownEventArgs e)
    {
        if (e.Initiator == ShutdownInitiator.Application)
        {
            return; // closed by the program (CloseRabbitChanel): no reconnection
        }

        try
        {
            _logger.Info($"Shutdown RabbitMQ");
            CloseRabbitChanel();
            // Cleared before the restart because StartRabbitMQ gets its connection from this
            // provider.
            _rabbitMqConnectionProvider.ClearConnection();
            await StartRabbitMQ(QeueNameCompositor.Compose(_starterConfigurationService.GetClientConfiguration()));
        }
        catch (Exception exception)
        {
            _logger.Error(exception);
        }
    }

    #region Fields

    private readonly IConfiguration _configuration;
    private readonly RabbitMqConnectionProvider _rabbitMqConnectionProvider;
    private readonly RabbitMqEventHandlers _rabbitMqEventHandlers;
    private readonly StarterConfigurationService _starterConfigurationService;
    private EventingBasicConsumer _consumer;
    private IModel _channel;
    private readonly ILogger _logger;
    #endregion

    #region Constructors

    public RabbitMQService(IConfiguration configuration, RabbitMqConnectionProvider rabbitMqConnectionProvider, RabbitMqEventHandlers rabbitMqEventHandlers, StarterConfigurationService starterConfigurationService, ILogger logger)
    {
        _configuration = configuration;
        _rabbitMqConnectionProvider = rabbitMqConnectionProvider;
        _rabbitMqEventHandlers = rabbitMqEventHandlers;
        _starterConfigurationService = starterConfigurationService;
        _logger = logger;
    }

    #endregion

    internal async Task StartRabbitMQ(string chanelName)
    {
        // Unknown and ConstrainedInternet count as online. For any other access value the method
        // returns without opening a channel.
        if (!(Connectivity.NetworkAccess == NetworkAccess.Internet || Connectivity.NetworkAccess == NetworkAccess.Unknown || Connectivity.NetworkAccess == NetworkAccess.ConstrainedInternet))
        {
            return;
        }

        // An open channel means consuming is already running, so a repeated call does not add a
        // second consumer.
        if (_channel?.IsOpen == true)
        {
            return;
        }



        _logger.Info($"Start RabbitMQ");

        var connection = await _rabbitMqConnectionProvider.GetConnectionAsync();
        _channel = connection.CreateModel();

        // The queue is durable, non-exclusive and not auto-deleted. Declaring an existing queue
        // with the same arguments changes nothing.
        _channel.QueueDeclare(chanelName, true, false, false);
        // A prefetch of one means the broker sends the next message only after the current one is
        // acked.
        _channel.BasicQos(0, 1, false);

        _consumer = new EventingBasicConsumer(_channel);

        _consumer.Shutdown += onShutdown;

        // the channel the message came on: its delivery tag is acked there, not on a channel a reconnection made since
        var channel = _channel;
        _consumer.Received += async (model, ea) =>
        {
            var props = ea.BasicProperties;
            // Only the correlation id is copied, so the requester can match the reply to its
            // request.
            var replyProps = channel.CreateBasicProperties();
            replyProps.CorrelationId = props.CorrelationId;
            try
            {
                var result = await _rabbitMqEventHandlers.Consumer_Received(model, ea, _logger);
                if (result is not null)
                {
                    // Published on the default exchange, which routes by queue name to the
                    // requester's ReplyTo queue.
                    channel.BasicPublish(string.Empty, props.ReplyTo, replyProps, result);
                }
                else
                {
                    channel.BasicPublish(string.Empty, props.ReplyTo, replyProps, Encoding.UTF8.GetBytes("Command not handled"));
                }
            }
            catch (Exception e)
            {
                _logger.Error(e);

                // The error reply carries no routing fields and the default command type. It is
                // published only while the channel is open.
                var messageBack = new RabbitMQMessage<ErrorCommand>(null, null, default(RabbitMQCommandType), new ErrorCommand("Error"));
                var messageByteBack = messageBack.Serialize();
                if (channel.IsOpen)
                {
                    channel.BasicPublish(string.Empty, props.ReplyTo, replyProps, messageByteBack);
                }
            }
            finally
            {
                // a closed channel's unacked messages go back to the queue and come again on the new channel
                if (channel.IsOpen)
                {
                    channel.BasicAck(ea.DeliveryTag, false);
                }
            }
        };

        // consumed once its handlers are set: a message waiting in the queue is delivered at once
        _channel.BasicConsume(chanelName, false, _consumer);
    }

    /// <summary>
    /// Does nothing when no channel is held. If Close or Dispose throws, the error is logged and
    /// the field keeps the old channel.
    /// </summary>
    internal void CloseRabbitChanel()
    {
        try
        {
            if (_channel == null)
            {
                return;
            }

            _channel.Close();
            _channel.Dispose();
            _channel = null;
        }
        catch (Exception exception)
        {
            _logger.Error(exception);
        }
    }
}

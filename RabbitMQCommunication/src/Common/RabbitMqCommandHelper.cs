/*
 * Base for classes that send commands to a position's queue over RabbitMQ, in two ways.
 * sendCommandAndWait opens its own short-lived channel and temporary reply queue, publishes, and
 * blocks, polling until a reply with the same correlation id arrives; it returns that reply's
 * payload or null. sendCommandAndCallback publishes on a reused, lazily opened channel with
 * publisher confirms, sets the shared reply channel as ReplyTo, and returns only whether the
 * broker accepted the message. Both route through QueueNameCompositor over the default exchange
 * and draw connections from one RabbitMqConnectionProvider, which this class does not dispose.
 */
using NLog;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;
using RabbitMQCommunication.Commands;
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace RabbitMQCommunication.Common
{
    public abstract class RabbitMqCommandHelper : IDisposable
    {
        protected ILogger _logger;
        protected QueueNameCompositor _queueNameCompositor;
        protected RabbitMqConnectionProvider _rabbitMqConnectionProvider;
        /// <summary>
        /// Channel reused by sendCommandAndCallback; it is created there on first use or after it
        /// closes, and Dispose closes it.
        /// </summary>
        protected IModel _channel;
        //if for specific method there is no waiting for response, then we will use _replyChannel
        protected string? _replyChannel;

        /// <summary>
        /// Prefix for the per-call reply queues of sendCommandAndWait, derived in the constructor
        /// from the reply channel.
        /// </summary>
        protected string? _syncReplyChannel;

        protected ConcurrentDictionary<string, TaskCompletionSource<RabbitMQCommandType>> callbackMapper = new();

        public RabbitMqCommandHelper(ILogger logger, string clientToken, string positionToken, string? parentPositionToken, RabbitMqConnectionProvider rabbitMqConnectionProvider, string? replyChannel)
        {
            _logger = logger;
            _queueNameCompositor = new QueueNameCompositor(clientToken, positionToken, parentPositionToken);
            _rabbitMqConnectionProvider = rabbitMqConnectionProvider;
            _replyChannel = replyChannel;
            // A null reply channel still gives the prefix _sync, since string concatenation treats
            // null as empty; for example, c1_p2_terminal becomes c1_p2_terminal_sync.
            _syncReplyChannel = _replyChannel + "_sync";
        }

        /// <summary>
        /// Only the command channel is released here; the connection belongs to the provider.
        /// </summary>
        public void Dispose()
        {
            if (_channel != null)
            {
                _channel.Close();
                _channel.Dispose();
            }
        }

        /// <summary>
        /// method which will be used when response on operation is needed, otherwise this is not the best way to implement method call 
        /// </summary>
        public object? sendCommandAndWait<T>(RabbitMQCommandType commandType, T commandObject, CancellationToken cancellationToken = default) where T : ICommandObjectDecorator
        {
            try
            {
                _logger.Info($"sendCommandAndWait with commandType: {commandType}");

                using IModel syncChannel = _rabbitMqConnectionProvider.GetConnectionAsync().GetAwaiter().GetResult().CreateModel();
                // a reply queue of this call's own: a reply taken by another call's consumer would be lost
                string syncReplyChannel = syncChannel.QueueDeclare(_syncReplyChannel + "_" + Guid.NewGuid().ToString("N"), durable: false, exclusive: true, autoDelete: true, arguments: null).QueueName;

                // The envelope carries this helper's own client and position tokens, even when the
                // request is routed to a parent position's queue.
                RabbitMQMessage<T> message = new RabbitMQMessage<T>(_queueNameCompositor.ClientToken, _queueNameCompositor.PositionToken, commandType, commandObject);

                var props = syncChannel.CreateBasicProperties();
                // A fresh correlation id lets the handler ignore any message that is not the reply
                // to this request.
                props.CorrelationId = Guid.NewGuid().ToString();
                props.ReplyTo = syncReplyChannel;

                byte[] messageBytes = message.Serialize();

                var consumer = new EventingBasicConsumer(syncChannel);
                var isReceived = false;
                // Returned as-is when the handler fails before setting a result; a reply whose
                // bytes do not decode gives null instead, because Value is null then.
                object resultDto = new object();

                consumer.Received += (object model, BasicDeliverEventArgs arg) =>
                {
                    try
                    {
                        if (arg.BasicProperties.CorrelationId == props.CorrelationId)
                        {
                            // The reply is read as RabbitMQMessage<object>, so Object holds
                            // whatever Json.NET produced for the untyped payload, such as a
                            // JObject, not a typed DTO, and callers must convert it.
                            RabbitMQMessage<object> m = new RabbitMQMessage<object>(arg.Body.ToArray());
                            isReceived = true;
                            resultDto = m.Value?.Object;
                        }
                    }
                    catch (Exception ex)
                    {
                        _logger.Error(ex);
                        // Set on failure too, so the polling loop stops instead of waiting for a
                        // reply that could not be read.
                        isReceived = true;
                    }
                };

                // The reply queue is declared and consumed before the request is published, so the
                // reply has somewhere to land; autoAck removes replies as they are delivered.
                syncChannel.BasicConsume(queue: syncReplyChannel, autoAck: true, consumer: consumer);

                // The default exchange routes by queue name, so the routing key is the target
                // queue from ComposeQueueName.
                syncChannel.BasicPublish(exchange: string.Empty, routingKey: _queueNameCompositor.ComposeQueueName(commandType), basicProperties: props, body: messageBytes);

                // Polls every 100 ms with no time limit; only a reply, a handler error or
                // cancellation ends the wait. Cancellation throws OperationCanceledException,
                // which the outer catch logs before the method returns null.
                while (!isReceived)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    Thread.Sleep(100);
                }

                syncChannel.Close();
                Thread.Sleep(100);
                syncChannel.Dispose();

                return resultDto;
            }
            catch (Exception ex)
            {
                // Any failure, including cancellation or a failed connection or publish, is
                // logged, and the method then returns null.
                _logger.Error(ex);
            }

            return null;
        }

        /// <summary>
        /// Publish-and-confirm send: a reply, if any, goes to the shared reply channel and is not
        /// awaited here, so true means only that the broker confirmed the publish.
        /// </summary>
        protected async Task<bool> sendCommandAndCallback<T>(RabbitMQCommandType commandType, T commandObject, CancellationToken cancellationToken = default) where T : ICommandObjectDecorator
        {
            try
            {
                _logger.Info($"sendCommandAndCallback with commandType: {commandType}");
                
                RabbitMQMessage<T> message = new RabbitMQMessage<T>(_queueNameCompositor.ClientToken, _queueNameCompositor.PositionToken, commandType, commandObject);
                string correlationId = Guid.NewGuid().ToString();                

                byte[] messageBytes = message.Serialize();
                string queueName = _queueNameCompositor.ComposeQueueName(commandType);

                // The channel is created when missing or closed. ConfirmSelect must run before
                // publishing for WaitForConfirms to work. The target queue is declared durable
                // only in this branch, and only for the command type of the call that opened the
                // channel.
                if(_channel == null || _channel.IsOpen == false)
                {
                    _channel = (await _rabbitMqConnectionProvider.GetConnectionAsync()).CreateModel();
                    _channel.ConfirmSelect();
                    _channel.QueueDeclare(queueName, durable: true, exclusive: false, autoDelete: false, arguments: null);

                    if (_channel == null || _channel.IsOpen == false)
                        return false;
                }                 
                
                
                var props = _channel.CreateBasicProperties();
                props.CorrelationId = correlationId;
                // ReplyTo is the shared reply channel as given, not one of the _sync queues used
                // by sendCommandAndWait.
                props.ReplyTo = _replyChannel;

                _channel.BasicPublish(exchange: string.Empty, routingKey: queueName, basicProperties: props, body: messageBytes);

                // Wait for confirmation from broker
                if (_channel.WaitForConfirms())                
                    return true;

                else {
                    // WaitForConfirms blocks until the broker acks or nacks every publish
                    // outstanding on this channel; a nack lands here.
                    _logger.Error($"Message was not confirmed by the broker. commandType: {commandType}, queueName: {queueName}, replyChannel: {_replyChannel}");
                    return false;
                }
            }
            catch (Exception ex) { _logger.Error(ex);  }

            return false;
        }
    }
}

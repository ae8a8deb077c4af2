#nullable disable
using HotelOnlineStarter.Core.CardReader;
using NLog;
using RabbitMQ.Client.Events;
using RabbitMQCommunication.Common;
using System.Threading.Tasks;

namespace HotelOnlineStarter.Core.RabbitMQ;

/// <summary>
///     Hands each command from the desk's queue to its handler; the handler's reply goes back to the sender
///     (null: the command is not handled here).
/// </summary>
public class RabbitMqEventHandlers
{
    private readonly CardRead _cardRead;

    public RabbitMqEventHandlers(CardRead cardRead)
    {
        _cardRead = cardRead;
    }

    public async Task<byte[]> Consumer_Received(object sender, BasicDeliverEventArgs ea, ILogger logger)
    {
        var message = new RabbitMQMessage<object>(ea.Body.ToArray());

        logger.Info($"RabbitMQ command: {message.Value?.CommandType}");

        switch (message.Value?.CommandType)
        {
            case RabbitMQCommandType.ReadCard:
                return await _cardRead.ReadAsync(message);

            default:
                return null;
        }
    }
}

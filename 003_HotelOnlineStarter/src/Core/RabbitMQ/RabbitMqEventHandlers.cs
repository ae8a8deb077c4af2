#nullable disable
using HotelOnlineStarter.Core.CardReader;
using HotelOnlineStarter.Core.Terminal;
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
    private readonly TerminalService _terminalService;

    public RabbitMqEventHandlers(CardRead cardRead, TerminalService terminalService)
    {
        _cardRead = cardRead;
        _terminalService = terminalService;
    }

    public async Task<byte[]> Consumer_Received(object sender, BasicDeliverEventArgs ea, ILogger logger)
    {
        var message = new RabbitMQMessage<object>(ea.Body.ToArray());

        logger.Info($"RabbitMQ command: {message.Value?.CommandType}");

        switch (message.Value?.CommandType)
        {
            case RabbitMQCommandType.ReadCard:
                return await _cardRead.ReadAsync(message);

            case RabbitMQCommandType.PaymentCharge:
                return await _terminalService.PaymentChargeAsync(message);
            case RabbitMQCommandType.TestPaymentCharge:
                return await _terminalService.TestPaymentChargeAsync(message);
            case RabbitMQCommandType.Reverse:
                return await _terminalService.ReverseAsync(message);
            case RabbitMQCommandType.ReverseTest:
                return await _terminalService.ReverseTestAsync(message);
            case RabbitMQCommandType.Refund:
                return await _terminalService.RefundAsync(message);
            case RabbitMQCommandType.PreAuthorization:
                return await _terminalService.PreAuthorizationAsync(message);
            case RabbitMQCommandType.CloseDay:
                return await _terminalService.CloseDayAsync(message);

            default:
                return null;
        }
    }
}

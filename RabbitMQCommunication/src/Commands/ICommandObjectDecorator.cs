/*
 * Contract that every command passed to RabbitMqCommandHelper's send methods must meet: a settable
 * integer CommandId.
 */
namespace RabbitMQCommunication.Commands
{
    public interface ICommandObjectDecorator
    {
        public int CommandId { get; set; }
    }
}

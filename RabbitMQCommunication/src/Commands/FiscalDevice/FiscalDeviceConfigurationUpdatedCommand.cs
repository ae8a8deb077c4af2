/*
 * Payload-free command carrying only a CommandId; a commandId of 0, the default, is replaced by a
 * random non-negative value from Random.Next.
 */
using RabbitMQCommunication.DTOs.Terminal;
using System;

namespace RabbitMQCommunication.Commands.FiscalDevice
{
    public class FiscalDeviceConfigurationUpdatedCommand : ICommandObjectDecorator
    {
        public FiscalDeviceConfigurationUpdatedCommand(int commandId = 0) {
            if (commandId == 0)
                commandId = new Random().Next();

            CommandId = commandId;
        }

        public int CommandId { get; set; }
    }
}

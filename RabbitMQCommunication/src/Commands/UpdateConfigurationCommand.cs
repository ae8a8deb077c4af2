/*
 * Configuration update carrying an optional Data string; commandId has no default here, yet 0 is
 * still replaced by a random id.
 */
using RabbitMQCommunication.DTOs;
using System;

namespace RabbitMQCommunication.Commands
{
    public class UpdateConfigurationCommand : BaseDTO, ICommandObjectDecorator
    {
        public UpdateConfigurationCommand(int commandId, string? data = null) : base(data)
        {
            if (commandId == 0)
                commandId = new Random().Next();

            CommandId = commandId;
        }

        public int CommandId { get ; set; }
    }
}

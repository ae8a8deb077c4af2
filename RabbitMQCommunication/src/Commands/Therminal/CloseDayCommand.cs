/*
 * Carries only a CommandId, taking the given value, or a random one when it is 0.
 */
using System;

namespace RabbitMQCommunication.Commands.Therminal
{
    public class CloseDayCommand: ICommandObjectDecorator
    {
        public CloseDayCommand(int commandId = 0) => CommandId = commandId == 0 ? new Random().Next() : commandId;

        public int CommandId { get; set; }
    }
}

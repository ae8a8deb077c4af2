/*
 * Reversal request: the transaction id goes to ReverseDTO, plus a CommandId that is randomised
 * when 0 is passed.
 */
using RabbitMQCommunication.DTOs.Terminal;
using System;

namespace RabbitMQCommunication.Commands.Therminal
{
    public class ReverseCommand : ReverseDTO, ICommandObjectDecorator
    {
        public ReverseCommand(string transactionId, int commandId = 0) : base(transactionId)
        {
            if (commandId == 0)
                commandId = new Random().Next();

            CommandId = commandId;            
        }

        public int CommandId { get ; set ; }
    }
}

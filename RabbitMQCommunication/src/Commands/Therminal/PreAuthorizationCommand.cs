/*
 * Pre-authorization request: the transaction id and amount go to PreAuthorizationDTO, plus a
 * CommandId that is randomised when 0 is passed.
 */
using RabbitMQCommunication.DTOs.Terminal;
using System;

namespace RabbitMQCommunication.Commands.Therminal
{
    public class PreAuthorizationCommand : PreAuthorizationDTO, ICommandObjectDecorator
    {
        public PreAuthorizationCommand(string transactionId, decimal amount, int commandId = 0) : base(transactionId, amount)
        {
            if (commandId == 0)
                commandId = new Random().Next();

            CommandId = commandId;
        }

        public int CommandId { get; set; }
    }
}

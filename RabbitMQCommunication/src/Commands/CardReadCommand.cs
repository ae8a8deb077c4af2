/*
 * Card-read request carrying an optional string payload in Data and a command id; passing 0 as the
 * id makes the constructor pick a random one.
 */
using RabbitMQCommunication.DTOs;
using System;

namespace RabbitMQCommunication.Commands
{
    public class CardReadCommand : BaseDTO, ICommandObjectDecorator
    {
        public CardReadCommand(int commandId = 0, string? data = null) : base(data)
        {
            if (commandId == 0)
                commandId = new Random().Next();

            CommandId = commandId;
        }

        public int CommandId { get; set ; }
    }
}

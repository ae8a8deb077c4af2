/*
 * Wraps an error message as a command object; unlike the other commands it takes no id and always
 * assigns a random non-negative CommandId.
 */
using RabbitMQCommunication.DTOs;
using System;

namespace RabbitMQCommunication.Commands
{
    public class ErrorCommand: ICommandObjectDecorator
    {
        public ErrorCommand(string? errorMessage) {
            CommandId = new Random().Next();           
            ErrorMessage = errorMessage;
        }

        public string? ErrorMessage { get; set; }
        public byte[]? Request_RabbitMQMessage { get; set; }
        public int CommandId { get; set; }
    }
}

/*
 * PDF print request whose data string goes into the inherited Data; a commandId of 0 is swapped
 * for a random one.
 */
using RabbitMQCommunication.DTOs;
using System;

namespace RabbitMQCommunication.Commands
{
    public class PrintPdfCommand : BaseDTO, ICommandObjectDecorator
    {
        public PrintPdfCommand(string data, int commandId = 0) : base(data)
        {
            if (commandId == 0)
                commandId = new Random().Next();

            CommandId = commandId;
        }

        public int CommandId { get; set; }
    }
}

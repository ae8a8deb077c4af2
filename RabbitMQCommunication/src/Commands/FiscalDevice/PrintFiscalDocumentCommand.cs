/*
 * Extends RozkazDF, built from an EnumRodzajOperacji value, with a CommandId that is randomised
 * when 0 is passed.
 */
using CommonDeviceCommunication.DrukarkaFiskalna;
using RabbitMQCommunication.DTOs;
using System;

namespace RabbitMQCommunication.Commands.FiscalDevice
{
    public class PrintFiscalDocumentCommand : RozkazDF, ICommandObjectDecorator
    {
        public PrintFiscalDocumentCommand(EnumRodzajOperacji p_Rozkaz, int commandId = 0) : base(p_Rozkaz)
        {
            if (commandId == 0)
                commandId = new Random().Next();

            CommandId = commandId;
        }
        /// <summary>
        /// Leaves CommandId at 0, because this constructor generates no id.
        /// </summary>
        public PrintFiscalDocumentCommand() : base() { }

        public int CommandId { get ; set ; }        
    }
}

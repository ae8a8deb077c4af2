/*
 * Test charge request: the transaction id and amount go to PaymentChargeDTO, isPaymentWithSign is
 * stored in the inherited IsOnSign, and a CommandId of 0 is randomised.
 */
using RabbitMQCommunication.DTOs.Terminal;

namespace RabbitMQCommunication.Commands.Therminal
{
    public class TestPaymentChargeCommand : TestPaymentChargeDTO, ICommandObjectDecorator
    {
        public TestPaymentChargeCommand(string transactionId, decimal amount, bool isPaymentWithSign, int commandId = 0) : base(transactionId, amount, isPaymentWithSign)
        {
            if (commandId == 0)
                commandId = new System.Random().Next();

            CommandId = commandId;            
        }

        public int CommandId { get; set; }
    }
}

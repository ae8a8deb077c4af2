/*
 * Charge request data that extends PaymentChargeDTO with an IsOnSign flag, set in the constructor.
 */
using System.ComponentModel.DataAnnotations;

namespace RabbitMQCommunication.DTOs.Terminal
{
    public class TestPaymentChargeDTO : PaymentChargeDTO
    {
        public TestPaymentChargeDTO(string transactionId, decimal amount, bool isOnSign) : base(transactionId, amount)
        {
            IsOnSign = isOnSign;
        }
        public bool IsOnSign { get; set; }
    }
}

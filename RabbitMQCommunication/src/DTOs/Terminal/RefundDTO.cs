/*
 * Refund request data: the transaction id to refund and a decimal amount, both set by the only
 * constructor.
 */
using System.ComponentModel.DataAnnotations;

namespace RabbitMQCommunication.DTOs.Terminal
{
    public class RefundDTO
    {
        public RefundDTO(string transactionId, decimal amount)
        {
            TransactionId = transactionId;
            Amount = amount;
        }
        public string TransactionId { get; set; }
        public decimal Amount { get; set; }
    }
}

/*
 * Charge request data: a transaction id and a decimal amount.
 */
namespace RabbitMQCommunication.DTOs.Terminal
{
    public class PaymentChargeDTO
    {
        /// <summary>
        /// Leaves TransactionId null and Amount at zero.
        /// </summary>
        public PaymentChargeDTO()
        {

        }

        public PaymentChargeDTO(string transactionId, decimal amount)
        {            
            TransactionId = transactionId;
            Amount = amount;
        }
        public string TransactionId { get; set; }
        public decimal Amount { get; set; }
    }
}

/*
 * Pre-authorization request data: a transaction id and a decimal amount, both required by the only
 * constructor.
 */
namespace RabbitMQCommunication.DTOs.Terminal
{
    public class PreAuthorizationDTO
    {
        public PreAuthorizationDTO(string transactionId, decimal amount)
        {
            TransactionId = transactionId;
            Amount = amount;
        }
        public string TransactionId { get; set; }
        public decimal Amount { get; set; }
    }
}

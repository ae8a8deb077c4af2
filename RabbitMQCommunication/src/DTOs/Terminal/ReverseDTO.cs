/*
 * Reversal request data, holding only the transaction id to reverse.
 */
namespace RabbitMQCommunication.DTOs.Terminal
{
    public class ReverseDTO
    {
        public ReverseDTO(string transactionId) {
            TransactionId = transactionId;
        }
        public string TransactionId { get; set; }
    }
}

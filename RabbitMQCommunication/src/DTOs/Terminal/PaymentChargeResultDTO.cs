/*
 * Result of a payment charge, adding the payment id, authentication type and additional
 * information to ResultDTO; the bool success passed in converts to ResultDTO's nullable flag and
 * is kept as given.
 */
namespace RabbitMQCommunication.DTOs.Terminal
{
    public class PaymentChargeResultDTO : ResultDTO
    {
        public PaymentChargeResultDTO(int commandId, bool isSucces, int paymentId, string authenticationType, string additionalInformation, string? errorMessag = null, string? transactionId = null, string? data = null) : base(commandId, isSucces, errorMessag, transactionId, data)
        {
            PaymentId = paymentId;
            AuthenticationType = authenticationType;
            AdditionalInformation = additionalInformation;
        }

        public int PaymentId { get; set; }
        public string AuthenticationType { get; set; }
        public string AdditionalInformation { get; set; }
    }
}

/*
 * Result of a pre-authorization: the ResultDTO fields plus a payment id and additional
 * information; a null or empty transaction id becomes "0" in the base class.
 */
namespace RabbitMQCommunication.DTOs.Terminal
{
    public class PreAuthorizationResultDTO : ResultDTO
    {
        public PreAuthorizationResultDTO(int commandId, bool isSucces, int paymentId, string additionalInformation, string? errorMessag= null, string? transactionId= null, string? data= null) : base(commandId, isSucces, errorMessag,transactionId,data)
        {
            PaymentId = paymentId;
            AdditionalInformation = additionalInformation;
        }

        public int PaymentId { get; set; }
        public string AdditionalInformation { get; set; }
    }
}

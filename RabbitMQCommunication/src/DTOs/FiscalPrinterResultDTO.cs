/*
 * Outcome of printing a fiscal document: the document and transaction ids, the document numbers,
 * and an error flag with its message.
 */
namespace RabbitMQCommunication.DTOs
{
    public class FiscalPrinterResultDTO
    {
        public FiscalPrinterResultDTO(string? transactionFiscalDocumentNumber, int fiscalDocumentId, int transactionId, string? fiscalDocumentNumber, bool isError, string? errorMessage)
        {
            FiscalDocumentNumber = fiscalDocumentNumber;
            IsError = isError;
            // A null message is stored as an empty string, so ErrorMessage is never null after
            // construction, unlike the nullable document numbers.
            ErrorMessage = errorMessage ?? string.Empty;
            FiscalDocumentId = fiscalDocumentId;
            TransactionId = transactionId;
            TransactionFiscalDocumentNumber = transactionFiscalDocumentNumber;
        }

        public string? FiscalDocumentNumber { get; set; }
        public bool IsError { get; set; }
        public string ErrorMessage { get; set; }
        public int FiscalDocumentId { get; set; }
        public int TransactionId { get; set; }
        public string? TransactionFiscalDocumentNumber { get; set; }
    }
}

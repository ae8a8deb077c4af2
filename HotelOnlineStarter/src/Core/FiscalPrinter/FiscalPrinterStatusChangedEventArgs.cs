/*
 * Carries the result of one fiscal print attempt: bill and fiscal document numbers, the document
 * status, a one-based attempt count, and separate error, success and waiting flags.
 */
using RabbitMQCommunication.DTOs;

namespace HotelOnlineStarter.Core.FiscalPrinter
{
    public class FiscalPrinterStatusChangedEventArgs
    {
        public string BillNumber { get; set; }
        public string FiscalDocumentNumber { get; set; }
        public int PrintAttemptCount { get; set; }
        public bool IsError { get; set; }
        public bool IsSucces { get; set; }
        public bool IsWainting { get; set; }
        public FiscalDocumentStatus FiscalDocumentStatus { get; set; }
        public FiscalPrinterStatusChangedEventArgs(string fiscalDocumentNumber, string billNumber, FiscalDocumentStatus fiscalDocumentStatus,
            int printIterator,
            bool isError,
            bool isSucces,
            bool isWainting)
        {
            FiscalDocumentNumber = fiscalDocumentNumber;
            // The caller passes a zero-based iterator, so its first attempt, with iterator 0, is
            // reported as attempt 1.
            PrintAttemptCount = printIterator + 1;
            // The three flags are stored as given, and nothing here stops more than one of them
            // from being true.
            IsError = isError;
            IsSucces = isSucces;
            IsWainting = isWainting;
            FiscalDocumentStatus = fiscalDocumentStatus;
            BillNumber = billNumber;
        }
    }
}

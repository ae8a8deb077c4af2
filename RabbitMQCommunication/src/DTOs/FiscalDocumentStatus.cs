/*
 * Byte-sized statuses of a fiscal document's printing, covering plain documents, copies, invoices
 * and bills.
 */
namespace RabbitMQCommunication.DTOs
{
    public enum FiscalDocumentStatus : byte
    {
        SentToPrint = 1,
        Printed = 2,
        CanceledByAccounting = 3,
        PrintError = 4,
        FiscalDocumentCopyPrinting = 5,
        FiscalDocumentCopyPrinted = 6,
        FiscalDocumentCopyPrintedError = 7,
        FiscalInvoiceSentToPrint = 8,
        FiscalInvoicePrinted = 9,
        FiscalInvoiceCopyPrinted = 10,

        /// <summary>
        /// Values 11 to 14 have no name, and None uses 255, the highest byte value.
        /// </summary>
        FiscalBillSentToPrint = 15,
        FiscalBillPrinted = 16,
        FiscalBillCopyPrinted = 17,

        None = 255
    }
}

/*
 * Holds two plain records: a payment keyed by a transaction id, with an optional confirmation flag
 * and an amount, and print details that pair a command id and a flag with a RozkazDF object. The
 * ObjectId property lets LiteDB store the payment as a document.
 */
using CommonDeviceCommunication.DrukarkaFiskalna;
using LiteDB;

namespace HotelOnlineStarter.Core.Terminal
{
    public class StoredPayment
    {
        public StoredPayment()
        { }

        /// <summary>
        /// Only transactionId and paymentId are required; left out, type is 0, confirmation is null
        /// and amount is 0.
        /// </summary>
        public StoredPayment(string transactionId, int paymentId, int paymentType = 0, bool? isConfirmed = null, decimal amount = 0)
        {
            TransactionId = transactionId;
            PaymentId = paymentId;
            PaymentType = paymentType;
            IsConfirmed = isConfirmed;
            Amount = amount;
        }

        public ObjectId Id { get; set; }

        public string TransactionId { get; set; }

        public int PaymentId { get; set; }

        public int PaymentType { get; set; }

        /// <summary>
        /// Nullable, so it has three states (null, true, false), separate from a plain yes/no.
        /// </summary>
        public bool? IsConfirmed { get; set; }

        public decimal Amount { get; set; }
    }

    public class StoredPaymentPrintInfo
    {
        public StoredPaymentPrintInfo()
        { }

        public StoredPaymentPrintInfo(int commandId, bool isAuthOnSign, RozkazDF receiptInfo)
        {
            CommandId = commandId;
            IsAuthOnSign = isAuthOnSign;
            // A null receiptInfo throws here, but the parameterless constructor and the setter can
            // still leave it null.
            ReceiptInfo = receiptInfo ?? throw new System.ArgumentNullException(nameof(receiptInfo));
        }

        public int CommandId { get; set; }

        public bool IsAuthOnSign { get; set; }

        public RozkazDF ReceiptInfo { get; set; }
    }
}

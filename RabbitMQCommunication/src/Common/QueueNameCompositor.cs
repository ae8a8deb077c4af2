/*
 * Builds and parses RabbitMQ queue names of the form client_position, with suffixes such as
 * _fiscalPrinter or _terminal for reply queues. An instance holds the client, position and
 * optional parent position tokens fixed at construction. ComposeQueueName picks the request queue
 * for a command type, and the reply-name methods extend the position's base name. Static overloads
 * build the same reply names from tokens passed in, and DecomposeQueueName reverses the join by
 * splitting on underscores.
 */
namespace RabbitMQCommunication.Common
{
    public class QueueNameCompositor
    {
        private readonly string _clientToken;
        private readonly string _positionToken;
        private readonly string? _parentPositionToken;

        public QueueNameCompositor(string clientToken, string positionToken, string? parentPositionToken = null)
        {
            _clientToken = clientToken;
            _positionToken = positionToken;
            _parentPositionToken = parentPositionToken;
        }

        public string ClientToken => _clientToken;
        public string PositionToken => _positionToken;
        public string? ParentPositionToken => _parentPositionToken;

        /// <summary>
        /// Returns null when either the client or the position token is null or empty. Example with
        /// tokens c1 and p2 and parent p0: PrintFiscal goes to c1_p0, and any type not listed goes
        /// to c1_p2. Without a parent, both give c1_p2.
        /// </summary>
        public string? ComposeQueueName(RabbitMQCommandType commandType)
        {
            if (string.IsNullOrEmpty(_clientToken) || string.IsNullOrEmpty(_positionToken))
                return null;

            switch (commandType) {
                case RabbitMQCommandType.PrintFiscal:
                case RabbitMQCommandType.PrintFiscalResult:
                case RabbitMQCommandType.PrintFiscalDuplicate:
                case RabbitMQCommandType.PrintFiscalDuplicateResult:
                case RabbitMQCommandType.PrintInvoice:
                case RabbitMQCommandType.PrintInvoiceResult:
                case RabbitMQCommandType.PrintInvoiceDuplicate:
                case RabbitMQCommandType.PrintInvoiceDuplicateResult:                
                    // The print fiscal, invoice and duplicate commands and their result types
                    // route to the parent position's queue when a parent token is set, and
                    // otherwise to the position's own queue.
                    return composeQueueName(_clientToken, string.IsNullOrEmpty(_parentPositionToken) ? _positionToken : _parentPositionToken);
                default:
                    return composeQueueName(_clientToken, _positionToken);
            }
        }

        /// <summary>
        /// The reply-name methods build on the position's own queue, never the parent's, and skip
        /// the empty-token check that ComposeQueueName applies; for example, c1 and p2 give
        /// c1_p2_fiscalPrinter.
        /// </summary>
        public string? ComposeFiscalReplyQueueName() => composeFiscalReplyQueueName(composeQueueName(_clientToken, _positionToken));

        public string? ComposePrinterReplyQueueName() => composePrinterReplyQueueName(composeQueueName(_clientToken, _positionToken));

        public string? ComposeCardReaderReplyQueueName() => composeCardReaderReplyQueueName(composeQueueName(_clientToken, _positionToken));

        public string? ComposeTerminalReplyQueueName() => composeTerminalReplyQueueName(composeQueueName(_clientToken, _positionToken));
        

        /// <summary>
        /// Splits on every underscore and keeps only the first two parts, so c1_p2_terminal yields
        /// c1 and p2 and returns true. A name without an underscore returns false with both outputs
        /// null. A token that itself contains an underscore is split as well.
        /// </summary>
        public bool DecomposeQueueName(string queueName, out string? clientToken, out string? posToken)
        {
            clientToken = null;
            posToken = null;
            string[] arr = queueName.Split("_");
            
            if (arr.Length < 2)
                return false;

            clientToken = arr[0];
            posToken = arr[1];

            return true;
        }

        /// <summary>
        /// Static forms for callers without an instance; they join the given tokens directly, with
        /// no null or empty check.
        /// </summary>
        public static string ComposeFiscalReplyQueueName(string clientToken, string positionToken) => composeFiscalReplyQueueName(composeQueueName(clientToken, positionToken));
        public static string ComposeCardReaderReplyQueueName(string clientToken, string positionToken) => composeCardReaderReplyQueueName(composeQueueName(clientToken, positionToken));

        public static string ComposeTerminalReplyQueueName(string clientToken, string positionToken) => composeTerminalReplyQueueName(composeQueueName(clientToken, positionToken));

        #region Private methods
        /// <summary>
        /// The separator and suffixes here define the naming scheme that DecomposeQueueName relies
        /// on; changing them changes every composed name.
        /// </summary>
        static string composeQueueName(string clientToken, string positionToken) => clientToken + "_" + positionToken;
        static string composeFiscalReplyQueueName(string queueName) => queueName + "_fiscalPrinter";
        static string composePrinterReplyQueueName(string queueName) => queueName + "_printer";
        static string composeCardReaderReplyQueueName(string queueName) => queueName + $"_cardReader";
        static string composeTerminalReplyQueueName(string queueName) => queueName + $"_terminal";
        #endregion
    }
}

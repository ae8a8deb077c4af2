/*
 * Int enum of response statuses numbered 0 to 8, with UnknownReponse as the zero default.
 */
namespace CommonDeviceCommunication.Terminals
{
    public enum TerminalResponseStatus
    {
        UnknownReponse = 0,
        ProcessData,
        IntermediateStatusInformation,
        StatusInformation,
        Abort,
        Completion,
        PrintTextBlock,
        ReceiptInfo,
        NotImplemented
    }
}

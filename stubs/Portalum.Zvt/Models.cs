// Stand-in for Portalum.Zvt (not served here): the responses of a ZVT payment terminal, as ReceiveHandler reads them.
using System.Collections.Generic;

namespace Portalum.Zvt.Models
{
    public enum ProcessDataState
    {
        Processed,
        WaitForMoreData,
        ParseFailure,
        CannotProcess
    }

    public interface IResponse
    {
    }

    public class ProcessData
    {
        public ProcessDataState State { get; set; }
        public IResponse Response { get; set; }
    }

    /// <summary>04 FF: what the terminal is doing now.</summary>
    public class IntermediateStatusInformation : IResponse
    {
        public byte StatusCode { get; set; }
        public string ErrorMessage { get; set; }
    }

    /// <summary>04 0F: the result of a transaction, from its bitmaps.</summary>
    public class StatusInformation : IResponse
    {
        public byte ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public decimal Amount { get; set; }
        public int TraceNumber { get; set; }
        public int ReceiptNumber { get; set; }
        public int TurnoverRecordNumber { get; set; }
        public int TerminalIdentifier { get; set; }
        public string VuNumber { get; set; }
        public string CardNumber { get; set; }
        public string CardName { get; set; }
        public int CardType { get; set; }
        public string AidAuthorisationAttribute { get; set; }
        public string ExpiryDate { get; set; }
        public string Time { get; set; }
        public string Date { get; set; }
        public string AdditionalText { get; set; }
    }

    /// <summary>06 0F: the command is finished.</summary>
    public class Completion : IResponse
    {
        public byte? StatusByte { get; set; }
    }

    /// <summary>06 1E: the command was aborted, with the result code.</summary>
    public class Abort : IResponse
    {
        public byte ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
    }

    /// <summary>06 D3: a receipt sent as text lines.</summary>
    public class PrintTextBlock : IResponse
    {
        public int ReceiptType { get; set; }
        public List<string> TextLines { get; } = new List<string>();
    }

    public class ReceiptInfo : IResponse
    {
        public int ReceiptType { get; set; }
        public string Content { get; set; }
    }
}

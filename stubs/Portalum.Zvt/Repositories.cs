// Stand-in for Portalum.Zvt (not served here): texts for ZVT result codes and intermediate status codes.
using System.Collections.Generic;

namespace Portalum.Zvt.Repositories
{
    public interface IErrorMessageRepository
    {
        string GetMessage(byte errorCode);
    }

    public interface IIntermediateStatusRepository
    {
        string GetMessage(byte statusCode);
    }

    public abstract class MessageRepository
    {
        protected abstract Dictionary<byte, string> Messages { get; }

        public string GetMessage(byte code)
        {
            return Messages.TryGetValue(code, out var text) ? text : $"Unknown code 0x{code:X2}";
        }
    }

    public class EnglishErrorMessageRepository : MessageRepository, IErrorMessageRepository
    {
        /// <summary>
        /// Only a few ZVT result codes are listed here, and every other code gives the "Unknown
        /// code" text. The ZVT result code list defines many more.
        /// </summary>
        protected override Dictionary<byte, string> Messages { get; } = new Dictionary<byte, string>
        {
            { 0x00, "No error" },
            { 0x05, "Declined" },
            { 0x64, "Card not readable" },
            { 0x65, "Card data not present" },
            { 0x66, "Processing error" },
            { 0x6C, "Abort via timeout or abort key" },
            { 0x6F, "Wrong currency" },
            { 0x78, "Card expired" },
            { 0x7B, "Insufficient funds" },
            { 0x9C, "Please repeat" },
            { 0xA0, "Receiver not ready" },
            { 0xB4, "Already reversed" },
            { 0xB5, "Reversal not possible" },
            { 0xC2, "Diagnosis required" },
            { 0xFF, "System error" },
        };
    }

    public class EnglishIntermediateStatusRepository : MessageRepository, IIntermediateStatusRepository
    {
        protected override Dictionary<byte, string> Messages { get; } = new Dictionary<byte, string>
        {
            { 0x00, "Waiting for amount confirmation" },
            { 0x01, "Please watch PIN pad" },
            { 0x04, "Waiting for FEP response" },
            { 0x0A, "Insert card" },
            { 0x0B, "Please remove card" },
            { 0x0E, "Please wait" },
            { 0x17, "Please wait" },
            { 0x0F, "Enter PIN" },
            { 0x1C, "Approved, please take goods" },
            { 0x1D, "Declined" },
        };
    }

    public class GermanIntermediateStatusRepository : MessageRepository, IIntermediateStatusRepository
    {
        protected override Dictionary<byte, string> Messages { get; } = new Dictionary<byte, string>
        {
            { 0x00, "Warte auf Betragbestätigung" },
            { 0x01, "Bitte Anzeigen auf dem PIN-Pad beachten" },
            { 0x04, "Warte auf FEP-Antwort" },
            { 0x0A, "Karte einstecken" },
            { 0x0B, "Bitte Karte entnehmen" },
            { 0x0E, "Bitte warten" },
            { 0x17, "Bitte warten" },
            { 0x0F, "PIN eingeben" },
            { 0x1C, "Zahlung erfolgt, bitte Ware entnehmen" },
            { 0x1D, "Abgelehnt" },
        };
    }
}

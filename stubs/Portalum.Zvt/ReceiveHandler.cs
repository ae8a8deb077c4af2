// Stand-in for Portalum.Zvt (not served here): parses the ZVT packets (APDUs) a payment terminal sends.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Extensions.Logging;
using Portalum.Zvt.Models;
using Portalum.Zvt.Repositories;

namespace Portalum.Zvt
{
    public class ReceiveHandler
    {
        private const int LLVar = -2;
        private const int LLLVar = -3;
        private const int Tlv = -1;

        // Bitmap number -> data length (fixed), or LLVAR/LLLVAR/TLV.
        private static readonly Dictionary<byte, int> BitmapLengths = new Dictionary<byte, int>
        {
            { 0x01, 1 }, { 0x02, 1 }, { 0x03, 1 }, { 0x04, 6 }, { 0x05, 1 }, { 0x06, Tlv }, { 0x0B, 3 }, { 0x0C, 3 },
            { 0x0D, 2 }, { 0x0E, 2 }, { 0x17, 2 }, { 0x19, 1 }, { 0x22, LLVar }, { 0x23, LLVar }, { 0x24, LLLVar },
            { 0x27, 1 }, { 0x29, 4 }, { 0x2A, 15 }, { 0x2D, LLVar }, { 0x2E, LLLVar }, { 0x37, 3 }, { 0x3A, 2 },
            { 0x3B, 8 }, { 0x3C, LLLVar }, { 0x3D, 3 }, { 0x49, 2 }, { 0x60, LLLVar }, { 0x87, 2 }, { 0x88, 3 },
            { 0x8A, 1 }, { 0x8B, LLVar }, { 0x8C, 1 }, { 0x92, LLLVar }, { 0x9A, LLLVar }, { 0xA0, 1 },
            { 0xA7, LLVar }, { 0xAF, LLLVar }, { 0xBA, 5 }, { 0xD0, 1 }, { 0xD1, LLVar }, { 0xD2, LLVar },
            { 0xD3, LLVar }, { 0xE0, 1 }, { 0xE9, 1 }, { 0xEA, 1 }, { 0xEB, 8 },
        };

        private readonly ILogger _logger;
        private readonly Encoding _encoding;
        private readonly IErrorMessageRepository _errorMessageRepository;
        private readonly IIntermediateStatusRepository _intermediateStatusRepository;
        private readonly Action<ReceiptInfo> _receiptReceived;
        private readonly List<byte> _buffer = new List<byte>();

        public ReceiveHandler(ILogger logger, Encoding encoding, IErrorMessageRepository errorMessageRepository,
            IIntermediateStatusRepository intermediateStatusRepository, Action<ReceiptInfo> receiptReceived = null)
        {
            _logger = logger;
            _encoding = encoding;
            _errorMessageRepository = errorMessageRepository;
            _intermediateStatusRepository = intermediateStatusRepository;
            _receiptReceived = receiptReceived;
        }

        /// <summary>Takes the bytes of one APDU (or a part of it) and returns what it says.</summary>
        public ProcessData ProcessData(byte[] data)
        {
            _buffer.AddRange(data);
            if (_buffer.Count < 3)
                return new ProcessData { State = ProcessDataState.WaitForMoreData };

            int start = 3;
            int length = _buffer[2];
            if (length == 0xFF)
            {
                if (_buffer.Count < 5)
                    return new ProcessData { State = ProcessDataState.WaitForMoreData };
                length = _buffer[3] + (_buffer[4] << 8);
                start = 5;
            }
            if (_buffer.Count < start + length)
                return new ProcessData { State = ProcessDataState.WaitForMoreData };

            byte cls = _buffer[0], ins = _buffer[1];
            byte[] body = _buffer.Skip(start).Take(length).ToArray();
            _buffer.Clear();

            try
            {
                IResponse response = (cls, ins) switch
                {
                    (0x04, 0x0F) => ParseStatusInformation(body),
                    (0x04, 0xFF) => new IntermediateStatusInformation
                    {
                        StatusCode = body.Length > 0 ? body[0] : (byte)0,
                        ErrorMessage = _intermediateStatusRepository.GetMessage(body.Length > 0 ? body[0] : (byte)0)
                    },
                    (0x06, 0x0F) => new Completion { StatusByte = ParseBitmaps(body).TryGetValue(0x19, out var s) ? s[0] : null },
                    (0x06, 0x1E) => new Abort
                    {
                        ErrorCode = body.Length > 0 ? body[0] : (byte)0,
                        ErrorMessage = _errorMessageRepository.GetMessage(body.Length > 0 ? body[0] : (byte)0)
                    },
                    (0x06, 0xD3) => ParsePrintTextBlock(body),
                    _ => null
                };
                if (response == null)
                {
                    _logger?.LogDebug($"ZVT packet {cls:X2} {ins:X2} not processed");
                    return new ProcessData { State = ProcessDataState.CannotProcess };
                }
                return new ProcessData { State = ProcessDataState.Processed, Response = response };
            }
            catch (Exception ex) when (ex is ArgumentException || ex is IndexOutOfRangeException)
            {
                _logger?.LogError($"ZVT packet {cls:X2} {ins:X2} malformed: {ex.Message}");
                return new ProcessData { State = ProcessDataState.ParseFailure };
            }
        }

        private StatusInformation ParseStatusInformation(byte[] body)
        {
            var bitmaps = ParseBitmaps(body);
            var info = new StatusInformation();
            foreach (var bitmap in bitmaps)
            {
                byte[] v = bitmap.Value;
                switch (bitmap.Key)
                {
                    case 0x04: info.Amount = BcdToLong(v) / 100m; break;
                    case 0x0B: info.TraceNumber = (int)BcdToLong(v); break;
                    case 0x0C: info.Time = BcdToDigits(v); break;
                    case 0x0D: info.Date = BcdToDigits(v); break;
                    case 0x0E: info.ExpiryDate = BcdToDigits(v); break;
                    case 0x22: info.CardNumber = BcdToDigits(v); break;
                    case 0x27:
                        info.ErrorCode = v[0];
                        info.ErrorMessage = _errorMessageRepository.GetMessage(v[0]);
                        break;
                    case 0x29: info.TerminalIdentifier = (int)BcdToLong(v); break;
                    case 0x2A: info.VuNumber = _encoding.GetString(v).Trim(); break;
                    case 0x3B: info.AidAuthorisationAttribute = _encoding.GetString(v).TrimEnd('\0', ' '); break;
                    case 0x3C: info.AdditionalText = _encoding.GetString(v); break;
                    case 0x87: info.ReceiptNumber = (int)BcdToLong(v); break;
                    case 0x88: info.TurnoverRecordNumber = (int)BcdToLong(v); break;
                    case 0x8A: info.CardType = v[0]; break;
                    case 0x8B: info.CardName = _encoding.GetString(v).TrimEnd('\0'); break;
                }
            }
            return info;
        }

        private PrintTextBlock ParsePrintTextBlock(byte[] body)
        {
            var block = new PrintTextBlock();
            var bitmaps = ParseBitmaps(body);
            if (bitmaps.TryGetValue(0x06, out var tlv))
            {
                foreach (var container in ParseTlv(tlv).Where(x => x.Key == 0x25))
                {
                    foreach (var element in ParseTlv(container.Value))
                    {
                        if (element.Key == 0x07)
                            block.TextLines.Add(_encoding.GetString(element.Value));
                        else if (element.Key == 0x1F07 && element.Value.Length > 0)
                            block.ReceiptType = element.Value[0];
                    }
                }
            }
            _receiptReceived?.Invoke(new ReceiptInfo { ReceiptType = block.ReceiptType, Content = string.Join("\n", block.TextLines) });
            return block;
        }

        private static Dictionary<byte, byte[]> ParseBitmaps(byte[] body)
        {
            var result = new Dictionary<byte, byte[]>();
            int i = 0;
            while (i < body.Length)
            {
                byte bmp = body[i++];
                if (!BitmapLengths.TryGetValue(bmp, out int length))
                    throw new ArgumentException($"unknown bitmap {bmp:X2}");
                if (length == LLVar || length == LLLVar)
                {
                    int digits = -length;
                    length = 0;
                    for (int d = 0; d < digits; d++)
                        length = length * 10 + (body[i++] & 0x0F);
                }
                else if (length == Tlv)
                {
                    length = ReadTlvLength(body, ref i);
                }
                if (i + length > body.Length)
                    throw new ArgumentException($"bitmap {bmp:X2} longer than the packet");
                result[bmp] = body.Skip(i).Take(length).ToArray();
                i += length;
            }
            return result;
        }

        private static List<KeyValuePair<int, byte[]>> ParseTlv(byte[] data)
        {
            var result = new List<KeyValuePair<int, byte[]>>();
            int i = 0;
            while (i < data.Length)
            {
                int tag = data[i++];
                if ((tag & 0x1F) == 0x1F)
                {
                    byte next;
                    do
                    {
                        next = data[i++];
                        tag = (tag << 8) | next;
                    } while ((next & 0x80) != 0);
                }
                int length = ReadTlvLength(data, ref i);
                if (i + length > data.Length)
                    throw new ArgumentException($"TLV tag {tag:X} longer than its container");
                result.Add(new KeyValuePair<int, byte[]>(tag, data.Skip(i).Take(length).ToArray()));
                i += length;
            }
            return result;
        }

        private static int ReadTlvLength(byte[] data, ref int i)
        {
            int first = data[i++];
            if (first < 0x80)
                return first;
            int length = 0;
            for (int n = 0; n < (first & 0x7F); n++)
                length = (length << 8) | data[i++];
            return length;
        }

        private static long BcdToLong(byte[] bcd)
        {
            long value = 0;
            foreach (byte b in bcd)
                value = value * 100 + (b >> 4) * 10 + (b & 0x0F);
            return value;
        }

        /// <summary>BCD digits as text: E = masked digit (*), F = filler.</summary>
        private static string BcdToDigits(byte[] bcd)
        {
            var text = new StringBuilder();
            foreach (byte b in bcd)
            {
                foreach (int nibble in new[] { b >> 4, b & 0x0F })
                {
                    if (nibble <= 9) text.Append((char)('0' + nibble));
                    else if (nibble == 0x0E) text.Append('*');
                }
            }
            return text.ToString();
        }
    }
}

// Stand-in ZVT (PayOne) terminal on TCP: reads the cash register's APDUs, answers each packet with a 2-byte
// big-endian length and the APDU, and waits for the cash register's acknowledgement 80 00 00.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text;

namespace Stubs.PaymentTerminals
{
    /// <summary>
    /// Plays a payment terminal on one TCP stream. Each loop reads a class, instruction and length
    /// header (FF, then two bytes low byte first, for longer data), plus the data, and answers
    /// registration, payment, refund, reversal and end-of-day commands; payments above Limit are
    /// declined. Each answer carries a two-byte big-endian length before the APDU and, except for
    /// the end-of-day pair, waits for a three-byte acknowledgement.
    /// </summary>
    public class ZvtServer : TerminalServer
    {
        public const byte Declined = 0x05;
        public const byte ReversalNotPossible = 0xB5;

        public ZvtServer(int port = 0, decimal limit = 1000m, string cardNumber = "4111111111111111")
            : base(port, limit, cardNumber)
        {
        }

        protected override void Serve(NetworkStream stream)
        {
            while (true)
            {
                var header = ReadExactly(stream, 3);
                if (header == null)
                    return;
                int length = header[2];
                if (length == 0xFF)
                {
                    var extended = ReadExactly(stream, 2);
                    length = extended[0] + (extended[1] << 8);
                }
                var data = ReadExactly(stream, length);
                if (data == null)
                    return;
                switch ((header[0], header[1]))
                {
                    case (0x06, 0x00): // registration
                        Send(stream, 0x06, 0x0F, new byte[0]);
                        break;
                    case (0x06, 0x01): // authorisation: 04 <amount 6 BCD> [02 <limit>]
                        Payment(stream, "sale", Bcd(data.Skip(1).Take(6)) / 100m);
                        break;
                    case (0x06, 0x31): // refund: <password 3 BCD> 04 <amount 6 BCD>
                        Payment(stream, "refund", Bcd(data.Skip(4).Take(6)) / 100m);
                        break;
                    case (0x06, 0x30): // reversal: <password 3 BCD> 87 <receipt number 2 BCD>
                        var original = ReverseTransaction((int)Bcd(data.Skip(4).Take(2)));
                        if (original == null)
                            Send(stream, 0x06, 0x1E, new[] { ReversalNotPossible });
                        else
                            Approved(stream, Approve("reversal", original.Amount));
                        break;
                    case (0x06, 0x50): // end of day: <password 3 BCD>; the cash register does not wait for the answer
                        var day = CloseDay();
                        Send(stream, 0x04, 0x0F, new byte[] { 0x27, 0x00, 0x04 }.Concat(ToBcd((long)(day.Sum(t => t.Kind == "sale" && !t.Reversed ? t.Amount : 0) * 100), 6)).ToArray(), false);
                        Send(stream, 0x06, 0x0F, new byte[0], false);
                        return;
                    default:
                        Send(stream, 0x84, 0x83, new byte[0]); // command not supported
                        break;
                }
            }
        }

        private void Payment(NetworkStream stream, string kind, decimal amount)
        {
            Send(stream, 0x04, 0xFF, new byte[] { 0x0A }); // insert card
            if (amount > Limit)
                Send(stream, 0x06, 0x1E, new[] { Declined });
            else
                Approved(stream, Approve(kind, amount));
        }

        // Status information, the customer's receipt as a text block, completion.
        private void Approved(NetworkStream stream, Transaction transaction)
        {
            string pan = CardNumber.Length % 2 == 0 ? CardNumber : CardNumber + "F";
            var status = new List<byte> { 0x27, 0x00, 0x04 };
            status.AddRange(ToBcd((long)(transaction.Amount * 100), 6));
            status.Add(0x0B);
            status.AddRange(ToBcd(transaction.Number, 3));
            status.Add(0x87);
            status.AddRange(ToBcd(transaction.Number, 2));
            status.Add(0x29);
            status.AddRange(ToBcd(long.Parse(TerminalId), 4));
            status.Add(0x2A);
            status.AddRange(Encoding.ASCII.GetBytes("455600000000001".PadRight(15)));
            status.Add(0x8A);
            status.Add(0x0A);
            status.Add(0x8B);
            status.AddRange(LlVar(Encoding.ASCII.GetBytes(CardName)));
            status.Add(0x22);
            status.AddRange(LlVar(Enumerable.Range(0, pan.Length / 2).Select(i => (byte)((Hex(pan[2 * i]) << 4) | Hex(pan[2 * i + 1]))).ToArray()));
            status.Add(0x3B);
            status.AddRange(Encoding.ASCII.GetBytes((100000 + transaction.Number).ToString().PadRight(8, '\0')));
            Send(stream, 0x04, 0x0F, status.ToArray());

            var lines = new[] { "KUNDENBELEG", transaction.Kind.ToUpperInvariant(), $"BETRAG EUR {transaction.Amount:F2}", $"BELEG-NR {transaction.Number}", MaskedCard };
            var text = new List<byte> { 0x1F, 0x07, 0x01, 0x02 };
            foreach (var line in lines.Select(l => Encoding.UTF8.GetBytes(l)))
                text.AddRange(new byte[] { 0x07, (byte)line.Length }.Concat(line));
            var block = new List<byte> { 0x25, (byte)text.Count };
            block.AddRange(text);
            Send(stream, 0x06, 0xD3, new byte[] { 0x06, (byte)block.Count }.Concat(block).ToArray());

            Send(stream, 0x06, 0x0F, new byte[0]);
        }

        private void Send(NetworkStream stream, byte cls, byte ins, byte[] data, bool waitForAck = true)
        {
            // This stub always writes the data length as a single byte, without the FF and
            // two-byte form that ZVT uses for longer data and that the reading code in Serve
            // accepts.
            var apdu = new List<byte> { cls, ins, (byte)data.Length };
            apdu.AddRange(data);
            try
            {
                Write(stream, new[] { (byte)(apdu.Count >> 8), (byte)(apdu.Count & 0xFF) }.Concat(apdu).ToArray());
            }
            catch (Exception) when (!waitForAck)
            {
                return;
            }
            if (waitForAck && ReadExactly(stream, 3) == null)
                throw new System.IO.IOException("no acknowledgement");
        }

        private static int Hex(char c) => Convert.ToInt32(c.ToString(), 16);

        private static byte[] LlVar(byte[] value) => new[] { (byte)(0xF0 | value.Length / 10), (byte)(0xF0 | value.Length % 10) }.Concat(value).ToArray();

        private static long Bcd(IEnumerable<byte> bcd) => bcd.Aggregate(0L, (v, b) => v * 100 + (b >> 4) * 10 + (b & 0x0F));

        private static byte[] ToBcd(long value, int length)
        {
            var digits = value.ToString().PadLeft(length * 2, '0');
            return Enumerable.Range(0, length).Select(i => (byte)(((digits[2 * i] - '0') << 4) | (digits[2 * i + 1] - '0'))).ToArray();
        }
    }
}

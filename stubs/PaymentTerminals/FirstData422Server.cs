// Stand-in FirstData/PolCard 422 terminal on TCP: frames are a 2-byte big-endian length and "|code|field|...|".
using System;
using System.Globalization;
using System.Linq;
using System.Net.Sockets;
using System.Text;

namespace Stubs.PaymentTerminals
{
    public class FirstData422Server : TerminalServer
    {
        public const int Approved = 0;
        public const int Declined = 1000;
        public const int OriginalNotFound = 4400;

        public FirstData422Server(int port = 0, decimal limit = 1000m, string cardNumber = "4111111111111111")
            : base(port, limit, cardNumber)
        {
        }

        /// <summary>The card's currency when the cardholder pays in it (currency conversion): the reply then names it (tag 1A0B).</summary>
        public string DccCurrency { get; set; }

        protected override void Serve(NetworkStream stream)
        {
            while (true)
            {
                var length = ReadExactly(stream, 2);
                if (length == null)
                    return;
                var frame = ReadExactly(stream, length[0] * 256 + length[1]);
                if (frame == null)
                    return;
                var fields = Encoding.ASCII.GetString(frame).Trim('|').Split('|');
                switch (fields[0])
                {
                    case "2841111":
                    case "2841011":
                        Send(stream, $"2840000|0|1|{TerminalId}");
                        break;
                    case "2811111":
                        Transaction(stream, fields);
                        break;
                    case "2881111":
                        var day = CloseDay();
                        var tags = string.Concat(day.Select(t => TransactionTags(t.Kind, t.Amount, t.Number)));
                        Send(stream, $"2880300|0|0|{day.Count}|{TerminalId}|{tags}");
                        break;
                    default:
                        Send(stream, "2830010");
                        break;
                }
            }
        }

        // 2811111|<type: 00 sale, 20 refund, 1W pre-authorization>|0|<amount in grosze, 12 digits>|...|<15: 1 = reversal>|...|<last: number to reverse>
        private void Transaction(NetworkStream stream, string[] fields)
        {
            decimal amount = long.Parse(fields[3], CultureInfo.InvariantCulture) / 100m;
            bool reversal = fields.Length > 15 && fields[15] == "1";
            string kind = reversal ? "reversal" : fields[1] == "20" ? "refund" : fields[1] == "1W" ? "preauthorization" : "sale";

            Send(stream, "2830110|5");
            Send(stream, "2820010|0|PRZYLOZ KARTE");
            Send(stream, "2820110");

            int status;
            string tags = string.Empty;
            if (reversal)
            {
                int.TryParse(fields[fields.Length - 1], out int number);
                var original = ReverseTransaction(number);
                status = original == null ? OriginalNotFound : Approved;
                if (original != null)
                    tags = TransactionTags(kind, original.Amount, Approve(kind, original.Amount).Number);
            }
            else if (amount > Limit)
            {
                status = Declined;
                Send(stream, "2820010|0|ODMOWA");
                tags = TransactionTags(kind, amount, 0);
            }
            else
            {
                status = Approved;
                tags = TransactionTags(kind, amount, Approve(kind, amount).Number);
            }
            Send(stream, $"2810000|0|0|{status}|{(tags.Length > 0 ? 1 : 0)}|{tags}");
        }

        // Tags: name, length (type 1: 2 hex digits, value as hex digits; type 2: 4 hex digits, value as hex of ASCII).
        private string TransactionTags(string kind, decimal amount, int number)
        {
            string amountDigits = ((long)(amount * 100)).ToString().PadLeft(12, '0');
            var tags = new StringBuilder()
                .Append(Tag2("1A04", CardName))
                .Append(Tag2("1A05", MaskedCard))
                .Append(Tag2("1A07", "1"))
                .Append(Tag1("9F02", amountDigits))
                .Append(Tag1("9C", kind == "refund" ? "20" : "00"));
            if (DccCurrency != null)
                tags.Append(Tag2("1A0B", DccCurrency));
            if (number > 0)
            {
                tags.Append(Tag2("1A08", (100000 + number).ToString()))
                    .Append(Tag2("1B01", number.ToString().PadLeft(6, '0')));
            }
            return tags.ToString();
        }

        private static string Tag1(string name, string hexDigits) => name + (hexDigits.Length / 2).ToString("X2") + hexDigits;

        private static string Tag2(string name, string text) => name + text.Length.ToString("X4") + Convert.ToHexString(Encoding.ASCII.GetBytes(text));

        private void Send(NetworkStream stream, string message)
        {
            var body = Encoding.ASCII.GetBytes("|" + message + "|");
            Write(stream, new[] { (byte)(body.Length >> 8), (byte)(body.Length & 0xFF) }.Concat(body).ToArray());
        }
    }
}

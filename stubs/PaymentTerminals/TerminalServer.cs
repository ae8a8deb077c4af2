// Stand-in payment terminal: the TCP listener, the approve/decline rules and the day's transactions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Stubs.PaymentTerminals
{
    public class Transaction
    {
        public int Number { get; set; }
        public string Kind { get; set; }
        public decimal Amount { get; set; }
        public bool Reversed { get; set; }
    }

    public abstract class TerminalServer : IDisposable
    {
        private readonly TcpListener _listener;
        private readonly Thread _acceptThread;
        private int _lastNumber;

        protected TerminalServer(int port, decimal limit, string cardNumber)
        {
            Limit = limit;
            CardNumber = cardNumber;
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            _acceptThread = new Thread(AcceptLoop) { IsBackground = true };
            _acceptThread.Start();
        }

        public int Port { get; }
        /// <summary>Amounts above the limit are declined.</summary>
        public decimal Limit { get; set; }
        public string CardNumber { get; set; }
        public string TerminalId { get; set; } = "12345678";
        /// <summary>The transactions since the last close of day.</summary>
        public List<Transaction> Transactions { get; } = new List<Transaction>();
        public int DaysClosed { get; private set; }
        public int Connections { get; private set; }
        /// <summary>Sends each reply in two parts, 50 ms apart (as a slow network does).</summary>
        public bool SplitWrites { get; set; }

        /// <summary>The card's name by its first digits: 4 VISA, 51-55 and 2221-2720 MASTERCARD, else a plain name.</summary>
        protected string CardName => CardNumber.StartsWith('4') ? "VISA"
            : int.TryParse(CardNumber.PadRight(4, '0')[..4], out int prefix) && (prefix >= 5100 && prefix <= 5599 || prefix >= 2221 && prefix <= 2720) ? "MASTERCARD" : "KARTA";

        protected string MaskedCard => new string('*', Math.Max(0, CardNumber.Length - 4)) + CardNumber.Substring(Math.Max(0, CardNumber.Length - 4));

        protected Transaction Approve(string kind, decimal amount)
        {
            lock (Transactions)
            {
                var transaction = new Transaction { Number = ++_lastNumber, Kind = kind, Amount = amount };
                Transactions.Add(transaction);
                return transaction;
            }
        }

        /// <summary>The approved, not yet reversed sale with this number, marked reversed; null when there is none.</summary>
        protected Transaction ReverseTransaction(int number)
        {
            lock (Transactions)
            {
                var original = Transactions.FirstOrDefault(t => t.Number == number && t.Kind == "sale" && !t.Reversed);
                if (original != null)
                    original.Reversed = true;
                return original;
            }
        }

        protected List<Transaction> CloseDay()
        {
            lock (Transactions)
            {
                var day = Transactions.ToList();
                Transactions.Clear();
                DaysClosed++;
                return day;
            }
        }

        protected abstract void Serve(NetworkStream stream);

        protected void Write(NetworkStream stream, byte[] frame)
        {
            if (!SplitWrites || frame.Length < 4)
            {
                stream.Write(frame);
                return;
            }
            int half = 2 + Math.Min(4, (frame.Length - 2) / 2);
            stream.Write(frame, 0, half);
            Thread.Sleep(50);
            stream.Write(frame, half, frame.Length - half);
        }

        protected static byte[] ReadExactly(Stream stream, int count)
        {
            var buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n == 0)
                    return null;
                read += n;
            }
            return buffer;
        }

        private void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                Connections++;
                new Thread(() =>
                {
                    using (client)
                    {
                        try
                        {
                            Serve(client.GetStream());
                        }
                        catch (IOException) { }
                        catch (ObjectDisposedException) { }
                    }
                }) { IsBackground = true }.Start();
            }
        }

        public void Dispose()
        {
            _listener.Stop();
        }
    }
}

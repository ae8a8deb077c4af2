// Stand-in for a POSNET fiscal printer on TCP, written from what DFProtokolPOSNET sends: frames
// STX mnemonic TAB field TAB ... # CRC ETX (CRC-16/XMODEM of the text before '#', 4 hex digits). It keeps its own state
// (open document, receipt/invoice counters, VAT rates, totals), answers "?<code>" to a malformed or out-of-order command,
// and "prints" by logging each line to the console and keeping it in PrintedLines / Documents.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Stubs.PosnetPrinter
{
    /// <summary>
    /// One background thread accepts loopback connections and one more serves each client,
    /// collecting bytes up to an ETX and answering that frame under a single lock, so all clients
    /// share one printer state. Answer checks the framing and the CRC, then splits each field after
    /// the mnemonic into a two-letter key and its value. Execute then runs a state machine: trinit
    /// or trfvinit opens a document, trline adds to its total in grosze, trend closes it only if
    /// the sent total matches, and prncancel drops it. Closed documents keep their lines, so
    /// ecprndoc can reprint one by kind and number.
    /// </summary>
    public class PrintedDocument
    {
        public string Kind { get; set; }
        public int Number { get; set; }
        public decimal Total { get; set; }
        public List<string> Lines { get; } = new List<string>();
    }

    public sealed class PosnetPrinterServer : IDisposable
    {
        // Error codes of this stand-in (answered as "?<code>")
        public const int ErrFrame = 1, ErrCrc = 2, ErrUnknown = 3, ErrParam = 4, ErrState = 5, ErrVat = 6, ErrTotal = 7, ErrNoDocument = 8;
        const byte STX = 2, ETX = 3;

        enum State { Idle, Receipt, Invoice, Form }

        readonly TcpListener listener;
        readonly List<TcpClient> clients = new List<TcpClient>();
        readonly object sync = new object();
        readonly List<string> printed = new List<string>();
        readonly List<PrintedDocument> documents = new List<PrintedDocument>();
        readonly decimal?[] vat = { 23m, 8m, 5m, 0m, 100m, null, null }; // A..G; 100 = exempt, null = not programmed
        readonly long[] dayTotals = new long[7];
        State state = State.Idle;
        PrintedDocument current, last;
        long currentTotal;
        int receipts, cancelled, invoices, dailyReports;
        volatile bool disposed;

        /// <param name="receiptsSoFar">receipts (and invoices) already in the printer's fiscal memory: the next one gets the number after</param>
        public PosnetPrinterServer(int port = 0, int receiptsSoFar = 0, int invoicesSoFar = 0)
        {
            receipts = receiptsSoFar;
            invoices = invoicesSoFar;
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(AcceptLoop) { IsBackground = true, Name = "PosnetPrinterServer" }.Start();
        }

        public int Port { get; }
        public string SerialNumber { get; } = "STB00012345";
        public string Display { get; private set; } = string.Empty;
        public int DrawerOpenings { get; private set; }
        public DateTime Clock { get; private set; } = DateTime.Now;

        public IReadOnlyList<string> PrintedLines { get { lock (sync) return printed.ToList(); } }
        public IReadOnlyList<PrintedDocument> Documents { get { lock (sync) return documents.ToList(); } }

        public void Dispose()
        {
            disposed = true;
            listener.Stop();
            lock (clients)
                foreach (var c in clients)
                    c.Close();
        }

        void AcceptLoop()
        {
            while (!disposed)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                lock (clients) clients.Add(client);
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        void Serve(TcpClient client)
        {
            var frame = new List<byte>();
            var buffer = new byte[4096];
            try
            {
                var stream = client.GetStream();
                int n;
                while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    for (int i = 0; i < n; i++)
                    {
                        frame.Add(buffer[i]);
                        if (buffer[i] != ETX)
                            continue;
                        byte[] reply;
                        lock (sync) reply = Answer(frame.ToArray());
                        frame.Clear();
                        stream.Write(reply, 0, reply.Length);
                    }
                }
            }
            catch (Exception) { }
            client.Close();
        }

        public static ushort Crc16Xmodem(byte[] data)
        {
            int crc = 0;
            foreach (var b in data)
            {
                crc ^= b << 8;
                for (int i = 0; i < 8; i++)
                    crc = (crc & 0x8000) != 0 ? ((crc << 1) ^ 0x1021) & 0xFFFF : (crc << 1) & 0xFFFF;
            }
            return (ushort)crc;
        }

        static byte[] Frame(string text)
        {
            var body = text + "#" + Crc16Xmodem(Encoding.ASCII.GetBytes(text)).ToString("X4");
            return new[] { STX }.Concat(Encoding.ASCII.GetBytes(body)).Concat(new[] { ETX }).ToArray();
        }

        byte[] Answer(byte[] frame)
        {
            int start = Array.IndexOf(frame, STX);
            var body = start < 0 ? string.Empty : Encoding.Latin1.GetString(frame, start + 1, frame.Length - start - 2);
            int hash = body.LastIndexOf('#');
            var text = hash < 0 ? body : body.Substring(0, hash);
            var mnemonic = text.Split('\t')[0].TrimStart('!');
            if (start < 0 || hash < 0 || body.Length - hash - 1 != 4 || mnemonic.Length == 0)
                return Frame(mnemonic + "\t?" + ErrFrame + "\t");
            if (!ushort.TryParse(body.Substring(hash + 1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var crc)
                || crc != Crc16Xmodem(Encoding.Latin1.GetBytes(text)))
                return Frame(mnemonic + "\t?" + ErrCrc + "\t");

            var fields = text.Split('\t').Skip(1).Where(f => f.Length >= 2 && f[0] != '@')
                             .Select(f => new KeyValuePair<string, string>(f.Substring(0, 2), f.Substring(2))).ToList();
            string[] answer;
            int error = Execute(mnemonic, fields, out answer);
            return Frame(mnemonic + "\t" + (error != 0 ? "?" + error + "\t" : string.Concat(answer.Select(a => a + "\t"))));
        }

        static string Get(List<KeyValuePair<string, string>> f, string name)
        {
            return f.Where(x => x.Key == name).Select(x => x.Value).FirstOrDefault();
        }

        static bool Number(List<KeyValuePair<string, string>> f, string name, out decimal value)
        {
            return decimal.TryParse(Get(f, name), NumberStyles.Number, CultureInfo.InvariantCulture, out value);
        }

        static string Money(long grosze)
        {
            return (grosze / 100m).ToString("0.00", CultureInfo.InvariantCulture);
        }

        void Print(string line)
        {
            foreach (var l in line.Split('\n'))
            {
                printed.Add(l);
                (current ?? last)?.Lines.Add(l);
                Console.WriteLine("[POSNET:" + Port + "] " + l);
            }
        }

        void Open(State s, string kind, int number)
        {
            state = s;
            currentTotal = 0;
            current = new PrintedDocument { Kind = kind, Number = number };
            Print(number > 0 ? kind.ToUpperInvariant() + " nr " + number : kind.ToUpperInvariant());
        }

        void Close()
        {
            current.Total = currentTotal / 100m;
            documents.Add(current);
            last = current;
            current = null;
            state = State.Idle;
        }

        int Execute(string mnemonic, List<KeyValuePair<string, string>> f, out string[] answer)
        {
            answer = Array.Empty<string>();
            decimal a, b;
            switch (mnemonic)
            {
                case "login":
                    return 0;
                case "sdev":
                    answer = new[] { "ds0" };
                    return 0;
                case "sprn":
                    answer = new[] { "pr0" };
                    return 0;
                case "sid":
                    answer = new[] { "nmPOSNET stand-in", "vr1.00" };
                    return 0;
                case "prnwidthget":
                    answer = new[] { "wd1" };
                    return 0;
                case "scomm":
                    answer = new[] { "nb" + SerialNumber };
                    return 0;
                case "dsptxt":
                    Display = Get(f, "st") ?? string.Empty;
                    return 0;
                case "opendrwr":
                    DrawerOpenings++;
                    Console.WriteLine("[POSNET:" + Port + "] (szuflada otwarta)");
                    return 0;

                case "trinit":
                    if (state != State.Idle) return ErrState;
                    if (f.Any(x => x.Key != "bm")) return ErrParam;
                    Open(State.Receipt, "Paragon fiskalny", receipts + cancelled + 1);
                    return 0;
                case "trfvinit":
                    if (state != State.Idle) return ErrState;
                    Open(State.Invoice, "Faktura", invoices + 1);
                    foreach (var k in new[] { "nb", "na", "ni", "pt" })
                        if (!string.IsNullOrEmpty(Get(f, k))) Print(Get(f, k));
                    return 0;
                case "trfvbuyer":
                case "trfvnumber":
                case "trfvfreedata":
                    if (state != State.Invoice) return ErrState;
                    foreach (var k in new[] { "nb", "na", "ni", "ad", "tx" })
                        if (!string.IsNullOrEmpty(Get(f, k))) Print(Get(f, k));
                    return 0;
                case "trnipset":
                    if (state != State.Receipt) return ErrState;
                    Print("NIP nabywcy: " + Get(f, "ni"));
                    return 0;
                case "trline":
                    if (state != State.Receipt && state != State.Invoice) return ErrState;
                    if (string.IsNullOrWhiteSpace(Get(f, "na")) || !Number(f, "vt", out var vt) || !Number(f, "pr", out var pr) || pr < 0)
                        return ErrParam;
                    if (!Number(f, "il", out var il)) il = 1;
                    if (vt < 0 || vt > 6 || vat[(int)vt] == null) return ErrVat;
                    long line = (long)Math.Round(pr * il, MidpointRounding.AwayFromZero);
                    if (Number(f, "rw", out var rw))
                        line += Get(f, "rd") == "T" ? -(long)rw : (long)rw;
                    currentTotal += line;
                    dayTotals[(int)vt] += line;
                    Print(Get(f, "na") + " " + il.ToString(CultureInfo.InvariantCulture) + " x " + Money((long)pr) + " = " + Money(line) + " " + "ABCDEFG"[(int)vt]);
                    return 0;
                case "stot":
                    if (state != State.Receipt) return ErrState;
                    answer = new[] { "pn" + receipts, "cn" + cancelled };
                    return 0;
                case "trpayment":
                    if (state != State.Receipt) return ErrState;
                    if (!Number(f, "wa", out a)) return ErrParam;
                    Print("Płatność " + (Get(f, "na") ?? string.Empty) + " " + Money((long)a));
                    return 0;
                case "trend":
                    if (state != State.Receipt && state != State.Invoice) return ErrState;
                    if (!Number(f, "to", out a)) return ErrParam;
                    if ((long)a != currentTotal) return ErrTotal;
                    Print("SUMA PLN " + Money(currentTotal));
                    if (state == State.Receipt) receipts++; else invoices++;
                    Close();
                    return 0;
                case "trftrln":
                case "trftrend":
                    if (state != State.Idle || last == null) return ErrState;
                    if (mnemonic == "trftrln") Print(Get(f, "na") ?? string.Empty);
                    return 0;
                case "prncancel":
                    if (state == State.Idle) return ErrState;
                    Print("ANULOWANO");
                    if (state == State.Receipt) cancelled++;
                    current = null;
                    state = State.Idle;
                    return 0;
                case "scnt":
                    answer = new[] { "hn" + invoices };
                    return 0;

                case "dailyrep":
                    if (state != State.Idle) return ErrState;
                    Open(State.Idle, "Raport dobowy", ++dailyReports);
                    for (int i = 0; i < 7; i++)
                        if (vat[i] != null) Print("Sprzedaż " + "ABCDEFG"[i] + " " + Money(dayTotals[i]));
                    currentTotal = dayTotals.Sum();
                    Array.Clear(dayTotals);
                    Close();
                    return 0;
                case "periodicrepbydates":
                    if (state != State.Idle) return ErrState;
                    if (string.IsNullOrEmpty(Get(f, "fd")) || string.IsNullOrEmpty(Get(f, "td"))) return ErrParam;
                    Open(State.Idle, "Raport okresowy", 0);
                    Print(Get(f, "fd") + " - " + Get(f, "td") + ", raportów dobowych: " + dailyReports);
                    Close();
                    return 0;
                case "rtcset":
                    if (state != State.Idle) return ErrState;
                    if (!DateTime.TryParseExact(Get(f, "da"), "yyyy-MM-dd,HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out var clock))
                        return ErrParam;
                    Clock = clock;
                    return 0;
                case "vatset":
                    if (state != State.Idle) return ErrState;
                    for (int i = 0; i < 7; i++)
                        if (Number(f, "v" + "abcdefg"[i], out a))
                            vat[i] = a > 100 ? null : a;
                    Print("Stawki VAT: " + string.Join(" ", vat.Select((v, i) => "ABCDEFG"[i] + "=" + (v == null ? "-" : v == 100 ? "zw" : v.Value.ToString(CultureInfo.InvariantCulture)))));
                    return 0;

                case "formstart":
                    if (state != State.Idle) return ErrState;
                    Open(State.Form, "Wydruk niefiskalny", 0);
                    return 0;
                case "formline":
                    if (state != State.Form) return ErrState;
                    Print(Get(f, "s1") ?? string.Empty);
                    return 0;
                case "formend":
                    if (state != State.Form) return ErrState;
                    Close();
                    return 0;
                case "ecprndoc":
                    if (state != State.Idle) return ErrState;
                    if (!Number(f, "ty", out a) || !Number(f, "fn", out b)) return ErrParam;
                    var original = documents.FirstOrDefault(d => d.Number == (int)b && d.Kind == (a == 0 ? "Paragon fiskalny" : "Faktura"));
                    if (original == null) return ErrNoDocument;
                    Open(State.Idle, "Kopia", original.Number);
                    foreach (var l in original.Lines.ToList()) Print(l);
                    currentTotal = (long)(original.Total * 100);
                    Close();
                    return 0;
            }
            return ErrUnknown;
        }
    }
}

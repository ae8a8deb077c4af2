/*
 * Checks two fiscal printer drivers at the byte level: the Elzab STX frame built by
 * PrzygotujRamke, and the Novitus XML driver talking over TCP to a loopback server that the test
 * runs itself. The constructor registers the code-page provider so cp1250 can be fetched, and it
 * installs a fresh FiscalPrinterLoop.Instance, which Dispose sets back to null, so each test
 * instance has its own loop. Crc16A001 recomputes the Elzab checksum separately, so the hex digits
 * at the end of a frame can be compared against an independent value.
 */
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Xml.Linq;
using CommonDeviceCommunication.DrukarkaFiskalna;
using Xunit;

namespace HotelOnline.Tests.Fiscal
{
    // Frames of the Elzab STX and Novitus XML drivers (cp1250 text; Elzab: packet number and CRC-16 0xA001).
    public class FrameTests : IDisposable
    {
        /// <summary>
        /// Decodes driver output and encodes the server's replies, so the tests handle the same
        /// bytes the printer would.
        /// </summary>
        readonly Encoding cp1250;

        public FrameTests()
        {
            // On .NET Core, GetEncoding(1250) only works once this provider is registered, so the
            // registration has to come first.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            cp1250 = Encoding.GetEncoding(1250);
            FiscalPrinterLoop.Instance = new FiscalPrinterLoop();
        }

        public void Dispose()
        {
            FiscalPrinterLoop.Instance = null;
        }

        /// <summary>
        /// Reflected CRC-16 with polynomial 0xA001 and start value 0. Each byte is XORed into the
        /// low bits, then the value is shifted right eight times, with 0xA001 XORed in whenever the
        /// bit shifted out was 1. crc never grows past 16 bits, so the cast loses nothing.
        /// </summary>
        static ushort Crc16A001(byte[] data)
        {
            int crc = 0;
            foreach (var b in data)
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1;
            }
            return (ushort)crc;
        }

        [Fact]
        public void Elzab_frame_numbers_packets_encodes_cp1250_and_ends_with_the_CRC_in_hex()
        {
            // Pins CRCDlaElzab to a fixed result for the ASCII digits 1 to 9, so a checksum change
            // is caught separately from any framing change.
            Assert.Equal(0xBB3D, new CRCDlaElzab().ComputeChecksum(Encoding.ASCII.GetBytes("123456789")));

            var df = new DFElzabSTX(null);
            // Two frames with the same text from one driver instance: only the packet number
            // should differ between them.
            var first = df.PrzygotujRamke("LAL\x1dQAAŁóżko");
            var second = df.PrzygotujRamke("LAL\x1dQAAŁóżko");

            // Frame layout as asserted: STX (2), then the packet, then four hex CRC digits, then
            // ETX (3). The slice 1..^5 drops STX and the last five bytes.
            Assert.Equal(2, first[0]);
            Assert.Equal(3, first[^1]);
            var packet = first[1..^5];
            // The field separator 0x1C splits the packet number, in parts[0], from the text.
            var parts = cp1250.GetString(packet).Split('\x1c');
            Assert.Equal("LAL\x1dQAAŁóżko", parts[1]);
            Assert.Contains((byte)0xA3, packet); // Ł in cp1250
            // The CRC covers the packet only, not STX or ETX, and is written as four uppercase hex
            // digits.
            Assert.Equal(Crc16A001(packet).ToString("X4"), Encoding.ASCII.GetString(first, first.Length - 5, 4));
            // The second number is the first plus one, so the driver keeps a counter across calls
            // on one instance.
            Assert.Equal(int.Parse(parts[0]) + 1, int.Parse(cp1250.GetString(second[1..^5]).Split('\x1c')[0]));
        }

        [Fact]
        public void Novitus_packets_go_out_in_cp1250_and_replies_are_read_whole_even_when_split()
        {
            // Port 0 lets the OS pick a free port, and the driver is later pointed at whatever
            // port was chosen.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // Each socket read is recorded as one packet. The exact comparisons below expect each
            // message to arrive in one read.
            var received = new BlockingCollection<byte[]>();
            // Serve captures this variable, so setting it later changes the status reply without
            // restarting the server.
            var paperOut = false;
            // Kept so that finally can close the accepted sockets, which ends their Serve loops.
            var clients = new ConcurrentBag<TcpClient>();
            void Serve(TcpClient client)
            {
                var stream = client.GetStream();
                var buffer = new byte[8192];
                int n;
                while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    var packet = buffer[..n];
                    received.Add(packet);
                    var text = cp1250.GetString(packet);
                    // Picks the reply by substring: a request with "urzadzenie", one with
                    // "wersja", or a dle_pl status request. Anything else, such as display text,
                    // gets no reply.
                    string reply = text.Contains("\"urzadzenie\"") ? "<pakiet><informacja numer_unikatowy=\"NOWĄ-7\" /></pakiet>"
                        : text.Contains("\"wersja\"") ? "<pakiet><informacja wersja=\"1.0\" /></pakiet>"
                        : text.Contains("<dle_pl") ? $"<pakiet><dle_pl online=\"tak\" brak_papieru=\"{(paperOut ? "tak" : "nie")}\" blad_urzadzenia=\"nie\" /></pakiet>"
                        : null;
                    if (reply == null)
                        continue;
                    var bytes = cp1250.GetBytes(reply);
                    // Sends the first 20 bytes, then the rest 150 ms later, so the driver must
                    // keep reading until the XML is complete. Every reply here is longer than 20
                    // bytes.
                    stream.Write(bytes, 0, 20);
                    Thread.Sleep(150);
                    stream.Write(bytes, 20, bytes.Length - 20);
                }
            }
            // When listener.Stop runs in finally, AcceptTcpClient throws and the catch ends this
            // background loop.
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var client = listener.AcceptTcpClient();
                        clients.Add(client);
                        // One thread per connection, so a new connection is served while an
                        // earlier one stays open.
                        new Thread(() => { try { Serve(client); } catch (Exception) { } }) { IsBackground = true }.Start();
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
            try
            {
                var df = new DFNOVITUSONLINEXML();
                // NumerUnikatowy is already set straight after this call, so UstawKomunikacje
                // itself queried the server and read its split reply.
                df.UstawKomunikacje("127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port, 5);
                // The value contains a non-ASCII letter, so this also checks that replies are
                // decoded as cp1250.
                Assert.Equal("NOWĄ-7", df.NumerUnikatowy);
                Assert.True(df.OdczytajStatusSzybko());

                // Empties the packets from setup and the status read, so the next Take returns the
                // display packet.
                while (received.TryTake(out _)) { }
                df.WyslanieDoWyswietlacza("Dzień dobry");
                // Waits at most five seconds, then throws OperationCanceledException instead of
                // hanging the test.
                var display = received.Take(new CancellationTokenSource(5000).Token);
                Assert.Equal("<pakiet><sterowanie akcja=\"wysw_klienta\" tekst=\"Dzień dobry\"></sterowanie></pakiet>", cp1250.GetString(display));
                Assert.Contains((byte)0xF1, display); // ń in cp1250

                // The & and < must be escaped in the XML: parsing the packet and reading the
                // attribute gives back the original text.
                df.WyslanieDoWyswietlacza("Kowalski & Syn <VIP>");
                var escaped = cp1250.GetString(received.Take(new CancellationTokenSource(5000).Token));
                Assert.Equal("Kowalski & Syn <VIP>", XDocument.Parse(escaped).Root.Element("sterowanie").Attribute("tekst").Value);

                // The next dle_pl reply carries brak_papieru="tak", which should make the quick
                // status false and set the error message.
                paperOut = true;
                Assert.False(df.OdczytajStatusSzybko());
                Assert.Equal("Brak papieru", df.KomunikatBledu);
            }
            finally
            {
                // Stopping the listener ends the accept loop, and closing each client ends its
                // Serve loop.
                listener.Stop();
                foreach (var c in clients) c.Close();
            }
        }
    }
}

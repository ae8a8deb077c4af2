// Stand-in payment terminal (FirstData/PolCard 422 or ZVT) on 127.0.0.1.
// Usage: PaymentTerminals fd422|zvt <port> [limit] [card number]
//   amounts above the limit (default 1000.00) are declined; the card number is the card "presented".
using System;
using System.Globalization;
using System.Threading;

namespace Stubs.PaymentTerminals
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2 || !int.TryParse(args[1], out int port))
            {
                Console.Error.WriteLine("Usage: PaymentTerminals fd422|zvt <port> [limit] [card number]");
                return 1;
            }
            decimal limit = args.Length > 2 ? decimal.Parse(args[2], CultureInfo.InvariantCulture) : 1000m;
            string card = args.Length > 3 ? args[3] : "4111111111111111";
            using TerminalServer server = args[0] == "zvt" ? new ZvtServer(port, limit, card) : new FirstData422Server(port, limit, card);
            Console.WriteLine($"{args[0]} terminal listening on 127.0.0.1:{server.Port}");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}

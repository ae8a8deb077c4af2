// Card reader stand-in: console program. Usage: NetronixReader <port> <card number> [pacdug]
// Each further line on standard input presents another card (an empty line takes the card away).
using System;
using System.Threading;

namespace Stubs.NetronixReader
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: NetronixReader <port> <card number> [pacdug]");
                Environment.Exit(2);
            }
            using var reader = new NetronixReader(args[0], args[1], args.Length > 2 && args[2] == "pacdug");
            Console.WriteLine($"Card reader on {args[0]}, card {args[1]}");
            string line;
            while ((line = Console.ReadLine()) != null)
                reader.Present(line.Trim());
            Thread.Sleep(Timeout.Infinite);
        }
    }
}

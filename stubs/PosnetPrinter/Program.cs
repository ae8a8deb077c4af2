// Stand-in for a POSNET fiscal printer (console program): listens on 127.0.0.1:<port> (default 6666) and prints to the console.
using System;
using System.Threading;

namespace Stubs.PosnetPrinter
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 6666;
            using var server = new PosnetPrinterServer(port);
            Console.WriteLine($"POSNET printer stand-in on 127.0.0.1:{server.Port}, serial {server.SerialNumber}. Ctrl+C stops.");
            var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            stop.Wait();
        }
    }
}

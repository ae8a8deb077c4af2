// Stand-in for the Gateway and HotelOnline servers: `HotelOnlineApi [port] [data file]`, serves until Enter.
namespace Stubs.HotelOnlineApi
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 5080;
            var dataFile = args.Length > 1 ? args[1] : null;

            using (var server = new HotelOnlineApiServer(port, dataFile))
            {
                Console.WriteLine($"Gateway/HotelOnline stand-in on http://127.0.0.1:{server.Port}/ (Enter stops it)");
                Console.ReadLine();
            }
        }
    }
}

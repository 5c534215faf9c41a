// Stand-in for the trading platforms' outside web services (see PlatformServer): run it as a program so that a
// running bidder reaches it: PlatformServices.exe [port] (default 8740, the port the shipped settings name).
using System;
using System.Threading;

namespace PlatformServices
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8740;
            using (var server = new PlatformServer(port))
            {
                Console.WriteLine("PlatformServices listening on " + server.Url);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}

// Stand-in for the user-centre pay service (see UserCenterServer): run it as a program so that a running bidder
// reaches it: UserCenter.exe [prefix]   (default http://127.0.0.1:18080/, the address the settings name by default).
using System;
using System.Threading;

namespace UserCenter
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:18080/";
            using (new UserCenterServer(prefix))
            {
                Console.WriteLine("UserCenter stand-in listening on " + prefix);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}

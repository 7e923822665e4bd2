// The stand-in back end (not the product's server): the command-line wrapper around BackEnd.
// Usage: StandInServer.exe <port>   (listens on http://127.0.0.1:<port>/ until killed)
namespace StandInServer
{
    using System;
    using System.Threading;

    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: StandInServer.exe <port>");
                return 2;
            }
            var server = new BackEnd(port);
            server.Start();
            Console.WriteLine("stand-in back end listening on " + server.Address);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}

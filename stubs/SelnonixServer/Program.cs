// Starts the stand-in Selnonix server (see SelnonixStubServer) on http://localhost:PORT/.
// Usage: SelnonixServer [PORT]   (5080 when no port is given; 5000 is the library's sign-in listener)
using System;
using System.IO;
using System.Threading;

namespace SelnonixServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 5080;
            var server = new SelnonixStubServer(Path.Combine(AppContext.BaseDirectory, "data.json"));
            server.Start(port);
            Console.WriteLine($"Stand-in Selnonix server listening on http://localhost:{port}/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}

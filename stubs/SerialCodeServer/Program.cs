// Stand-in for the game's serial-code server, started from the command line:
//   dotnet run --project stubs/SerialCodeServer [port]   (or the port in SERIAL_CODES_PORT; default 8087)
using System;
using System.IO;
using System.Threading;

namespace SerialCodeServer
{
    static class Program
    {
        static void Main(string[] args)
        {
            int port = int.Parse(args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("SERIAL_CODES_PORT") ?? "8087");
            new CodeServer(port, Path.Combine(AppContext.BaseDirectory, "codes.json")).Start();
            Console.WriteLine("Serial-code server on http://127.0.0.1:" + port + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}

// Entry point of the phone stand-in (see Phone.cs). The server is the one named by
// --server URL or RENRAZO_SERVER; without one, the server stand-in (stubs/RenrazoServer) is
// started as a second process on a free loopback port and ended with the phone.
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;

namespace RenrazoHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var server = args.Length > 1 && args[0] == "--server" ? args[1] : Environment.GetEnvironmentVariable("RENRAZO_SERVER");
            Process serverProcess = null;
            if (string.IsNullOrEmpty(server))
            {
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                var port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                serverProcess = Process.Start(new ProcessStartInfo("dotnet", $"\"{Path.Combine(AppContext.BaseDirectory, "RenrazoServer.dll")}\" {port}") { RedirectStandardOutput = true });
                serverProcess.StandardOutput.ReadLine();
                server = $"http://127.0.0.1:{port}/";
            }
            try
            {
                var phone = new Phone(server.EndsWith("/") ? server : server + "/");
                Console.Write(phone.Screen());
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    Console.WriteLine($"> {line}");
                    if (!phone.Execute(line))
                        break;
                    Console.Write(phone.Screen());
                }
            }
            finally
            {
                serverProcess?.Kill();
            }
            return 0;
        }
    }
}

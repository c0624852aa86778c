using System;
using System.Threading;

namespace LANRITRO.LicenseService
{
    /// <summary>
    /// LanritroLicenseService [PORT]: the refusing licence server on 127.0.0.1:PORT (5080, where the
    /// setting LicenseServerAddress points, by default) until it is ended.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            using var server = new LicenseServer(args.Length > 0 ? int.Parse(args[0]) : 5080);
            Console.WriteLine($"listening on {server.Address}");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}

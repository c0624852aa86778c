using System;
using System.Globalization;
using System.Threading;

namespace PlvcController
{
    /// <summary>
    /// PlvcController (--serial PORT [--baud N] | --tcp PORT) [ADDRESS=VALUE ...]: a controller
    /// on the serial port, or behind a CAN gateway on 127.0.0.1:PORT (index 0), holding the given
    /// values (hex address, decimal value), until it is ended.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Controller controller = null;
            int baud = 9600;
            for (int i = 0; i < args.Length; i++)
                if (args[i] == "--baud")
                    baud = int.Parse(args[++i]);
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--serial")
                    controller = Controller.OnSerialPort(args[++i], baud);
                else if (args[i] == "--tcp")
                {
                    controller = Controller.OnTcp(int.Parse(args[++i]), 0, out int port);
                    Console.WriteLine($"listening on 127.0.0.1:{port}");
                }
            }
            if (controller == null)
            {
                Console.Error.WriteLine("PlvcController (--serial PORT [--baud N] | --tcp PORT) [ADDRESS=VALUE ...]");
                return 1;
            }
            foreach (string arg in args)
            {
                string[] pair = arg.Split('=');
                if (pair.Length == 2)
                    controller.Values[ushort.Parse(pair[0], NumberStyles.HexNumber)] = short.Parse(pair[1]);
            }
            foreach (string request in controller.Requests.GetConsumingEnumerable())
                Console.WriteLine(request);
            return 0;
        }
    }
}

// Stand-in for the LANRITRO licence server that the licence dialog posts its registrations to (the
// setting LicenseServerAddress of LANRITRO.License.Common points at it, on this machine). The server
// is outside this code; this stand-in refuses every request.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace LANRITRO.LicenseService
{
    public sealed class LicenseServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        /// <summary>
        /// Listens on http://127.0.0.1:port/ (port 0: a free one) until it is disposed.
        /// </summary>
        public LicenseServer(int port)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Address = $"http://127.0.0.1:{port}/";
            listener.Prefixes.Add(Address);
            listener.Start();
            Task.Run(Serve);
        }

        public string Address { get; }

        /// <summary>
        /// Reads each request and answers 403 with the reason, as JSON, that no licence is granted.
        /// </summary>
        private async Task Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception) when (!listener.IsListening)
                {
                    return;
                }
                string request = await new StreamReader(context.Request.InputStream).ReadToEndAsync();
                Console.WriteLine($"{context.Request.HttpMethod} {context.Request.Url?.AbsolutePath}: {request.Length} bytes, refused");
                byte[] answer = Encoding.UTF8.GetBytes("{\"ExceptionMessage\":\"The licence server grants no licence.\"}");
                context.Response.StatusCode = (int)HttpStatusCode.Forbidden;
                context.Response.ContentType = "application/json";
                await context.Response.OutputStream.WriteAsync(answer);
                context.Response.Close();
            }
        }

        public void Dispose() => listener.Close();
    }
}

using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using LANRITRO.License.Common.Properties;
using LANRITRO.LicenseDialog.WPF.Models;
using LANRITRO.LicenseDialog.WPF.Models.Server;
using Newtonsoft.Json;

namespace LANRITRO.License.Common.Services.Verifying
{
    /// <summary>
    /// Talks to the licence server at the setting LicenseServerAddress.
    /// </summary>
    public static class VerifierService
    {
        private static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// Posts the request as JSON to the licence server's "register" and waits for its answer:
        /// Success when it returns a transfer, Refused when it answers without one (its reason, else
        /// its status, is the exception message), Unreachable when it is not reached (thrown instead
        /// when throwOnError is true). The answer is also the state of the request's model.
        /// </summary>
        public static (ServerResult, ServerResponse) doHttpPost(TransferModel request, bool throwOnError)
        {
            ServerResult result;
            ServerResponse response = null;
            try
            {
                using var message = new HttpRequestMessage(HttpMethod.Post, new Uri(new Uri(Settings.Default.LicenseServerAddress), "register"))
                {
                    Content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json"),
                };
                using HttpResponseMessage answer = client.Send(message);
                try
                {
                    response = JsonConvert.DeserializeObject<ServerResponse>(new StreamReader(answer.Content.ReadAsStream()).ReadToEnd());
                }
                catch (JsonException)
                {
                }
                response ??= new ServerResponse();
                result = answer.IsSuccessStatusCode && response.requestResult != null ? ServerResult.Success : ServerResult.Refused;
                if (result == ServerResult.Refused && string.IsNullOrEmpty(response.ExceptionMessage))
                    response.ExceptionMessage = $"{(int)answer.StatusCode} {answer.ReasonPhrase}";
            }
            catch (Exception ex) when (!throwOnError && ex is HttpRequestException or TaskCanceledException)
            {
                result = ServerResult.Unreachable;
                response = new ServerResponse { ExceptionMessage = ex.Message };
            }
            request.Info.State = response;
            return (result, response);
        }
    }
}

/*
 * Checks the license verifier's HTTP post against a port where nothing listens, and the shared
 * StateService and LicenseService: a manual license that is not confirmed is refused, deactivated
 * and not saved, while Save writes the license text to its path. These use static defaults, so
 * each test sets Path and Info first.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using LANRITRO.License.Common;
using LANRITRO.License.Common.Properties;
using LANRITRO.License.Common.Services.State;
using LANRITRO.License.Common.Services.Verifying;
using LANRITRO.LicenseDialog.WPF.Models;
using LicenseCommon;
using Xunit;
using LicenseInfo = LANRITRO.LicenseDialog.WPF.Models.LicenseInfo;

namespace LANRITRO.Tests.License
{
    public class LicenseServiceTests
    {
        [Fact]
        public void AnUnreachableLicenseServerIsReportedOrThrown()
        {
            // Binding to port 0 gets a free port from the system; stopping the listener leaves
            // nothing on it, so the post below cannot connect.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Settings.Default.LicenseServerAddress = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();
            var request = new TransferModel { Info = new LicenseInfo() };

            // With false, the failure comes back as Unreachable with the exception text instead of
            // being thrown; true lets the HttpRequestException through.
            var (result, response) = VerifierService.doHttpPost(request, false);

            Assert.Equal(ServerResult.Unreachable, result);
            Assert.Null(response.requestResult);
            // The response object is also stored on the request's info as its State.
            Assert.Same(response, request.Info.State);
            Assert.False(string.IsNullOrEmpty(response.ExceptionMessage));
            Assert.Throws<HttpRequestException>(() => VerifierService.doHttpPost(request, true));
        }

        [Fact]
        public void ALicenseHeldByHandIsRefusedAndNotSaved()
        {
            // A path in a new folder that nothing creates, so File.Exists below shows whether a
            // save happened.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "VisualTool.lic");
            var info = new LicenseInfo { HardwareID = "ABC", IsActivated = true, LicenseData = "licence" };
            StateService.Default.Path = path;
            StateService.Default.Info = info;

            // With no License object attached, the manual check fails.
            Assert.False(LANRITRO.License.Common.LicenseService.Default.VerifyManualAsync(info, true).Result);

            // Made for this hardware, but the licence service confirms no licence.
            info.License = new FullLicense { LicenseInfo = new LicenseCommon.LicenseInfo { HardwareID = "ABC" } };
            Assert.False(LANRITRO.License.Common.LicenseService.Default.VerifyManualAsync(info, true).Result);
            Assert.False(info.IsActivated);
            Assert.False(File.Exists(path));
        }

        [Fact]
        public void SavingWritesTheLicenseTextToItsFileAndFolder()
        {
            string directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            // The folder does not exist yet; Save has to create it.
            StateService.Default.Path = Path.Combine(directory, "VisualTool.lic");
            StateService.Default.Info = new LicenseInfo { LicenseData = "licence text" };
            try
            {
                StateService.Default.Save();
                Assert.Equal("licence text", File.ReadAllText(StateService.Default.Path));
            }
            finally
            {
                Directory.Delete(directory, true);
            }
        }
    }
}

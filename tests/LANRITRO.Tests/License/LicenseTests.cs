/*
 * Checks that a FullLicense survives JSON serialization plus Compress and Decompress with every
 * nested part intact, and that LicenseManager.GetCurrentLicense returns null for a missing folder,
 * for unreadable or foreign license files, and for a matching one that is not confirmed. The
 * license folder is a static setting, so the test redirects it and restores it afterwards.
 */
using System;
using System.IO;
using LicenseCommon;
using Newtonsoft.Json;
using Xunit;

namespace LANRITRO.Tests.License
{
    public class LicenseTests
    {
        /// <summary>
        /// Builds a complete license for the given hardware id with sample registrant, machine,
        /// request and one authentication entry; only the hardware id varies between calls.
        /// </summary>
        private static FullLicense NewLicense(string hardwareID)
        {
            var list = new AuthenticationInfoList { new AuthenticationInfo { Type = "Engineer", Password = "secret" } };
            return new FullLicense
            {
                LicenseInfo = new LicenseInfo
                {
                    Tool = Tool.GetTool(),
                    Registrant = new Registrant { Owner = "Anna", Company = "Contoso Engineering", Mail = "anna@example.com" },
                    HardwareID = hardwareID,
                    Machine = new Machine { Name = "PC1", OSVersion = "Windows 10", CLRVersion = "4.0" },
                    Request = new User { DomainName = "LAB", UserName = "anna", TimeStamp = new DateTime(2023, 10, 12) },
                },
                AuthenticationInfoList = list,
                FileName = "VisualTool",
                FileExtension = ".lic",
                LicenseBytes = new byte[] { 1, 2, 3 },
            };
        }

        [Fact]
        public void LicenseRoundTripsThroughCompressedJson()
        {
            // The JSON text is compressed, and the reverse is applied before deserializing.
            string packed = JsonConvert.SerializeObject(NewLicense("ABC")).Compress();
            var license = JsonConvert.DeserializeObject<FullLicense>(packed.Decompress());

            // IsType checks that each nested part comes back as exactly its own class, not only as
            // some non-null value.
            var info = Assert.IsType<LicenseInfo>(license.LicenseInfo);
            // Tool.GetTool gives this executable name, and the round trip keeps it.
            Assert.Equal("LanritroLicenseService.exe", Assert.IsType<Tool>(info.Tool).ExeName);
            Assert.Equal("anna@example.com", Assert.IsType<Registrant>(info.Registrant).Mail);
            Assert.Equal("PC1", Assert.IsType<Machine>(info.Machine).Name);
            Assert.Equal(new DateTime(2023, 10, 12), Assert.IsType<User>(info.Request).TimeStamp);
            Assert.Equal("ABC", info.HardwareID);
            Assert.Equal("secret", Assert.Single(license.AuthenticationInfoList).Password);
            Assert.Equal(new byte[] { 1, 2, 3 }, license.LicenseBytes);
        }

        [Fact]
        public void AbsentOrUnconfirmedLicenseIsRefused()
        {
            var info = new LicenseInfo { HardwareID = "ABC", Machine = Machine.GetMachine() };
            // Kept so the finally block can put the static folder back for other tests.
            string directory = LicenseManager.LicenseDirectory;
            LicenseManager.LicenseDirectory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            try
            {
                // A folder that does not exist gives null rather than an exception.
                Assert.Null(LicenseManager.GetCurrentLicense(info));

                Directory.CreateDirectory(LicenseManager.LicenseDirectory);
                // One file is not compressed JSON and one is for other hardware; neither counts as
                // a current license.
                File.WriteAllText(Path.Combine(LicenseManager.LicenseDirectory, "broken.lic"), "<licenseContent/>");
                File.WriteAllText(Path.Combine(LicenseManager.LicenseDirectory, "other.lic"), JsonConvert.SerializeObject(NewLicense("XYZ")).Compress());
                Assert.Null(LicenseManager.GetCurrentLicense(info));

                // Made for this hardware, but the licence service confirms no licence.
                File.WriteAllText(Path.Combine(LicenseManager.LicenseDirectory, "this.lic"), JsonConvert.SerializeObject(NewLicense("ABC")).Compress());
                Assert.Null(LicenseManager.GetCurrentLicense(info));
            }
            finally
            {
                // The folder may not exist if an assert failed before it was created.
                if (Directory.Exists(LicenseManager.LicenseDirectory))
                    Directory.Delete(LicenseManager.LicenseDirectory, true);
                LicenseManager.LicenseDirectory = directory;
            }
        }
    }
}

/*
 * Checks how ZipFileHandler finds the IODD zip for a vendor and device id in a folder from the
 * IoddPath setting or the IODDPATH environment variable, and how DeviceDescription reports a
 * missing zip or a zip without its XML entry. The packages come from TestIodd, which rewrites the
 * release date and device id of one sample description.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LANRITRO.IOLink.IODDReader;
using Microsoft.Extensions.Configuration;
using Xunit;

namespace LANRITRO.Tests.Iodd
{
    public class ZipFileHandlerTests
    {
        /// <summary>
        /// An in-memory configuration holding only IoddPath.
        /// </summary>
        private static IConfiguration Settings(string ioddPath)
        {
            return new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string> { ["IoddPath"] = ioddPath }).Build();
        }

        [Fact]
        public void NewestPackage_IsChosenByItsReleaseDate()
        {
            string dir = TestIodd.NewDirectory();
            string newer = TestIodd.WriteZip(dir, "A-TestDevice-IODD1.1", "2024-02-01");
            TestIodd.WriteZip(dir, "B-TestDevice-IODD1.1", "2023-05-01");
            // C is newest but for another device, so among the matching A and B the later release
            // date wins and its full zip path is returned.
            TestIodd.WriteZip(dir, "C-TestDevice-IODD1.1", "2025-01-01", deviceId: 4712);

            Assert.Equal(newer, new ZipFileHandler().GetZipIoddFileName(Settings(dir), TestIodd.VendorId, TestIodd.DeviceId));
        }

        [Fact]
        public void IoddPath_ComesFromTheSettingOrElseTheEnvironment()
        {
            string dir = TestIodd.NewDirectory();
            string zip = TestIodd.WriteZip(dir);
            var handler = new ZipFileHandler();
            Environment.SetEnvironmentVariable("LANRITRO_TEST_IODD", dir);
            // IODDPATH holds a %-reference, so the test expects the handler to expand environment
            // variables when it falls back to them with null settings.
            Environment.SetEnvironmentVariable("IODDPATH", "%LANRITRO_TEST_IODD%");
            try
            {
                Assert.Equal(zip, handler.GetZipIoddFileName(null, TestIodd.VendorId, TestIodd.DeviceId));
                Assert.Equal(dir, handler.GetIODDPath(Settings(dir)));
                // With a configuration lacking IoddPath, GetIODDPath gives a fixed folder under
                // local application data even though IODDPATH is still set.
                Assert.Equal(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "LANRITRO_Hydraulik_SE", "LANRITRO.eLink", "Ressources"),
                    handler.GetIODDPath(new ConfigurationBuilder().Build()));
            }
            finally
            {
                // Environment variables are process-wide, so they are cleared even when an assert
                // fails.
                Environment.SetEnvironmentVariable("IODDPATH", null);
                Environment.SetEnvironmentVariable("LANRITRO_TEST_IODD", null);
            }
        }

        [Fact]
        public void MissingPackagesAndEntries_AreReported()
        {
            string dir = TestIodd.NewDirectory();
            string zip = TestIodd.WriteZip(dir);

            var handler = new ZipFileHandler();
            // No package for the device: the search goes on beside the executable and fails there.
            Assert.ThrowsAny<Exception>(() => handler.GetZipIoddFileName(Settings(dir), TestIodd.VendorId, 1));
            // No folder at all: no file name.
            Assert.Equal(string.Empty, handler.GetZipIoddFileName(Settings(Path.Combine(dir, "missing")), TestIodd.VendorId, TestIodd.DeviceId));
            Assert.StartsWith("No ZipFile:", Assert.ThrowsAny<Exception>(() => new DeviceDescription(Path.Combine(dir, "missing.zip"))).Message);
            // The XML entry inside still carries the old base name, while DeviceDescription looks
            // for the zip's new base name plus .xml.
            File.Move(zip, Path.Combine(dir, "renamed-IODD1.1.zip"));
            Assert.StartsWith("No Entry: renamed-IODD1.1.xml", Assert.ThrowsAny<Exception>(
                () => new DeviceDescription(Path.Combine(dir, "renamed-IODD1.1.zip"))).Message);
        }
    }
}

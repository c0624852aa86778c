using System;
using System.IO;
using System.IO.Compression;
using System.Runtime.CompilerServices;

namespace LANRITRO.Tests.Iodd
{
    /// <summary>
    /// Packs the test IODD (LANRITRO-TestDevice-IODD1.1.xml beside this file) into a zip as the
    /// IO-Link tool finds it: the XML entry carries the zip's base name, with a device picture beside it.
    /// </summary>
    internal static class TestIodd
    {
        public const int VendorId = 1503;
        public const int DeviceId = 4711;

        public static string NewDirectory()
        {
            string dir = Path.Combine(Path.GetTempPath(), "iodd-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static string WriteZip(string dir, string name = "LANRITRO-TestDevice-IODD1.1", string releaseDate = "2023-05-01",
            int deviceId = DeviceId, [CallerFilePath] string source = "")
        {
            string xml = File.ReadAllText(Path.Combine(Path.GetDirectoryName(source), "LANRITRO-TestDevice-IODD1.1.xml"))
                .Replace("releaseDate=\"2023-05-01\"", $"releaseDate=\"{releaseDate}\"")
                .Replace($"deviceId=\"{DeviceId}\"", $"deviceId=\"{deviceId}\"");
            string zip = Path.Combine(dir, name + ".zip");
            using (ZipArchive archive = ZipFile.Open(zip, ZipArchiveMode.Create))
            {
                using (var writer = new StreamWriter(archive.CreateEntry(name + ".xml").Open()))
                    writer.Write(xml);
                using (var writer = new StreamWriter(archive.CreateEntry("TD-1-pic.png").Open()))
                    writer.Write("picture");
            }
            return zip;
        }
    }
}

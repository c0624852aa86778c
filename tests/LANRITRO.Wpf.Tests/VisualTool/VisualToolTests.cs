using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using System.Xml.Serialization;
using LANRITRO.UI;
using LANRITRO.VisualTool;
using PlvcController;
using Xunit;
using Helper = LANRITRO.IO.Can.Peak.PcanUsb.Helper;

namespace LANRITRO.Wpf.Tests.VisualTool
{
    public class VisualToolTests
    {
        /// <summary>
        /// The launcher's folder after the build (LANRITRO/src/AppStarter's output), where the VisualTool
        /// is built into bin\.
        /// </summary>
        internal static readonly string launcherDirectory = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../LANRITRO/src/AppStarter/bin/Debug/net48"));

        [Fact]
        public void AfterTheBuildTheLauncherFindsTheVisualToolInBinBesideItself()
        {
            Assert.True(File.Exists(Path.Combine(launcherDirectory, "LANRITRO.AppStarter.exe")));
            // The launcher's path bin\Lanritro.VisualTool.exe, as Windows reads it.
            Assert.True(File.Exists(Path.Combine(launcherDirectory, "bin", "Lanritro.VisualTool.exe")));
            Assert.True(File.Exists(Path.Combine(launcherDirectory, "bin", "Lanritro.VisualTool.dll")));
            // Beside it, what the title bar's Terminal starts and the home tab's Changelog opens
            // (the program's version).
            Assert.True(File.Exists(Path.Combine(launcherDirectory, "bin", "PLVCTerminal.exe")));
            Assert.True(File.Exists(Path.Combine(launcherDirectory, "bin", "PLVCTerminal.runtimeconfig.json")));
            Version version = AssemblyName.GetAssemblyName(Path.Combine(launcherDirectory, "bin", "Lanritro.VisualTool.dll")).Version;
            Assert.Contains(version.ToString(), File.ReadAllText(Path.Combine(launcherDirectory, "bin", "Changelog.txt")));
        }

        /// <summary>
        /// CheckLicense lets a missing or empty licence directory pass; the shipped one is there,
        /// beside the program, and holds no licence file, so a fresh start shows the licence dialog.
        /// </summary>
        [Fact]
        public void TheShippedLicenceDirectoryIsBesideTheProgramAndHoldsNoLicence()
        {
            Type settings = typeof(CType).Assembly.GetType("LANRITRO.VisualTool.Properties.Settings");
            string directory = settings.GetProperty("LanritroVtLicenseDirectory").GetCustomAttribute<DefaultSettingValueAttribute>().Value;

            Assert.NotEqual("", directory.Trim());
            Assert.False(Path.IsPathRooted(directory));
            string path = Path.Combine(launcherDirectory, "bin", Environment.ExpandEnvironmentVariables(directory));
            Assert.True(Directory.Exists(path));
            Assert.Empty(Directory.GetFiles(path, "CustomVT.*.lic"));
        }

        /// <summary>
        /// The backup an unhandled exception saves: the work's XML through GZip.Compress reads back
        /// unzipped.
        /// </summary>
        [Fact]
        public void TheCrashBackupIsGzippedXml()
        {
            var data = new XElement("LANRITRO", new XElement("Project", new XAttribute("Id", "P1")));
            var file = new MemoryStream();
            using (Stream stream = GZip.Compress(file))
                new XmlSerializer(data.GetType()).Serialize(stream, data);

            using var unzipped = new GZipStream(new MemoryStream(file.ToArray()), CompressionMode.Decompress);
            Assert.Equal(data.ToString(), ((XElement)new XmlSerializer(typeof(XElement)).Deserialize(unzipped)).ToString());
        }

        /// <summary>
        /// The menus' PLVC scan (ScanForDevicesPlvcCan with the adapter and baud rate chosen), as
        /// the program runs it: the controllers on the adapter are told as a status message.
        /// </summary>
        [Fact]
        public void APlvcScanCommandTellsTheControllersFoundOnTheAdapter()
        {
            const byte adapter = CanApi2.CanApiAPI.PCAN_USBBUS1;
            const int baudRate = 125_000;
            var controller = Controller.OnCan(adapter, Helper.GetBaudRatePeak(baudRate), 3);
            controller.Values[0] = 4;
            var devices = LANRITRO.VisualTool.Devices.Default;
            var messages = new BlockingCollection<string>();
            EventHandler heard = (s, e) => messages.Add(((EventArgsStatus)e).StatusMessage.Content);
            devices.NewStatusMessage += heard;
            try
            {
                devices.ScanForDevicesPlvcCan_Execute("Visualization", new Dictionary<string, object>
                {
                    { LANRITRO.Base.Key.Command, Key.Command.ScanForDevicesPlvcCan },
                    { LANRITRO.Base.Key.Value, new Dictionary<string, object> { { "DeviceHandle", adapter }, { "BaudRate", baudRate } } },
                });

                Assert.Equal($"PLVC found: adapter {adapter} index 3", messages.Take(new CancellationTokenSource(10000).Token));
            }
            finally
            {
                devices.ScanForDevicesPlvcCan_Cancel("Visualization");
                devices.NewStatusMessage -= heard;
                controller.Dispose();
            }
        }
    }
}

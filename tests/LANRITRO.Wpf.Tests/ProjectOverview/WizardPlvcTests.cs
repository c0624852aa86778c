using System.IO;
using System.Threading;
using LANRITRO.Base;
using LANRITRO.ConfigurationData;
using LANRITRO.Devices.Plvc;
using LANRITRO.Devices.Plvc.Configuration;
using LANRITRO.Tests.Plvc;
using LANRITRO.UI.ProjectOverview;
using LANRITRO.UI.ProjectOverview.Devices;
using LANRITRO.UI.ProjectOverview.Devices.Plvc;
using LANRITRO.Wpf.Tests.VisualTool;
using Xunit;

namespace LANRITRO.Wpf.Tests.ProjectOverview
{
    /// <summary>
    /// A PLVC added with the connection wizard: the project a first start has for it, its
    /// configuration for the devices nodes, its start once its port is chosen.
    /// </summary>
    public class WizardPlvcTests
    {
        private const string Serial = NewDeviceMessageTests.ProjectId + ",newdevice_ok,textok=OK,type=4,hardware=th,connection=Plvc485,baudrate=115200";

        /// <summary>
        /// The projects file shipped beside the program, which it reads without another one set,
        /// as ProjectsFile.ExecProjectsFile reads it (whose UI manager parameter needs WPF).
        /// </summary>
        [Fact]
        public void AFirstStartHasOneProjectWithoutDevices()
        {
            var projects = new LANRITRO.Projects.Projects();
            Assert.True(projects.Load(Path.Combine(VisualToolTests.launcherDirectory, "bin", "Projects.json")));

            Assert.Empty(Assert.Single(projects.ProjectsAsList).Devices);
        }

        /// <summary>
        /// The devices nodes of two projects hear the same message.
        /// </summary>
        [Fact]
        public void TheWizardsDeviceIsConfiguredOnceForOneDevicesNode()
        {
            var configuration = new ConfigurationIo();
            var message = new ObjectEventArgs(Serial);

            Data device = NewDeviceMessage.Configure(message, configuration);
            Assert.Null(NewDeviceMessage.Configure(message, configuration));

            Assert.Equal("plvc_001", device["DeviceId"].Value);
            Assert.Same(device, Assert.Single(configuration.GetDataOfType("DeviceData")));
        }

        /// <summary>
        /// The port and baud rate chosen in the device's tab go into its data (UpdateConnection),
        /// and the device item starts its PLVC.
        /// </summary>
        [Fact]
        public void TheWizardsSerialPlvcIsIdentifiedOnceItsPortIsChosen()
        {
            Data device = NewDeviceMessage.GetData(Serial, new ConfigurationIo());
            string id = device["DeviceId"].Value;
            Assert.Null(DeviceHelper.GetConfiguration(id, device));

            using var link = new PlvcLink(LANRITRO.Devices.Plvc.Key.ProtocolType.Aj71RequestPeriodic, start: false);
            var port = ((ConfigurationPlvcSerial)link.Configuration).ConfigurationSerial;
            device["PortName"].Value = port.PortName;
            device["ConnectionBaudrate"].Value = port.BaudRate.ToString();
            var identified = new ManualResetEventSlim();
            DeviceHelper.StartPlvc(id, device, (s, e) => identified.Set());
            try
            {
                Assert.True(identified.Wait(10000), "device not identified");
                Assert.Equal(new[] { "Plvc 4", "PWM1" }, PlvcManager.Of(id).DeviceData.DeviceNames);
            }
            finally
            {
                PlvcManager.Of(id).DisconnectFromIoEndpoint(id);
                PlvcManager.Of(id).Stop();
            }
        }
    }
}

using System.IO;
using LANRITRO.Projects;
using LANRITRO.UI.ProjectOverview;
using LANRITRO.UI.ProjectOverview.Devices;
using LANRITRO.UI.ProjectOverview.Project;
using Xunit;

namespace LANRITRO.Wpf.Tests.ProjectOverview
{
    /// <summary>
    /// Export all (TreeViewItemProjects of LANRITRO.UI.ProjectOverview.Projects) saves each project
    /// with its devices as its devices node holds them, and the program loads them back from the file.
    /// </summary>
    public class ExportAllTests
    {
        private const string ProjectsXml = @"<LANRITRO>
  <Project>
    <Datum Type='ProjectData' Id='ProjectId' Value='P-1' />
    <DevicesList><Device id='plvc_010' devicename='Plvc 4' Devicetype='plvc' PortName='COM3' Baudrate='115200'><Port Value='Serial' /></Device></DevicesList>
  </Project>
  <Project><Datum Type='ProjectData' Id='ProjectId' Value='P-2' /><DevicesList /></Project>
</LANRITRO>";

        [Fact]
        public void ExportAllSavesTheWizardsDeviceAndAChangedPortWhichTheFileGivesBack()
        {
            string path = Path.GetTempFileName(), exported = Path.GetTempFileName();
            try
            {
                File.WriteAllText(path, ProjectsXml);
                var configuration = new ConfigurationIo();
                var projects = Load(path, configuration).ProjectsAsList;
                // The wizard's PLVCs (serial; CAN with its baud rate and index), which the second
                // project's devices node takes, and the ports chosen in the device tabs (DeviceBase.PortName).
                var added = NewDeviceMessage.Configure(new LANRITRO.Base.ObjectEventArgs(NewDeviceMessageTests.ProjectId + ",newdevice_ok,textok=OK,type=4,hardware=th,connection=Plvc485,baudrate=115200"), configuration);
                added["PortName"].Value = "COM7";
                var can = NewDeviceMessage.Configure(new LANRITRO.Base.ObjectEventArgs(NewDeviceMessageTests.ProjectId + ",newdevice_ok,textok=OK,type=16,hardware=can,connection=CanNodePeak,baudrate=500,deviceindex=3"), configuration);
                configuration["plvc_010"]["PortName"].Value = "COM5";

                OverviewWindow.SetDevices(projects[0], new[] { configuration["plvc_010"] });
                OverviewWindow.SetDevices(projects[1], new[] { added, can });
                var export = new LANRITRO.Projects.Projects();
                export.ProjectsAsList.AddRange(projects);
                export.Save(exported);

                LANRITRO.Projects.Projects loaded = Load(exported, new ConfigurationIo());
                Assert.Equal(new[] { "P-1", "P-2" }, loaded.GetProjectIds());
                Assert.Equal("COM5", Assert.Single(loaded.GetProject("P-1").Devices).PortName);
                Device device = loaded.GetProject("P-2").Devices[0], canDevice = loaded.GetProject("P-2").Devices[1];
                Assert.Equal((added["DeviceId"].Value, "Serial", "COM7", 115200), (device.DeviceId, device.ConnectionType, device.PortName, device.ConnectionBaudrate));
                Assert.Equal(("CAN", 500, (byte?)3), (canDevice.ConnectionType, canDevice.ConnectionBaudrate, canDevice.DeviceIndex));
            }
            finally
            {
                File.Delete(path);
                File.Delete(exported);
            }
        }

        /// <summary>
        /// The projects of the file, whose devices the configuration takes by id, as
        /// ProjectsFile.ExecProjectsFile loads them (whose UI manager parameter needs WPF).
        /// </summary>
        private static LANRITRO.Projects.Projects Load(string path, ConfigurationIo configuration)
        {
            var projects = new LANRITRO.Projects.Projects();
            Assert.True(projects.Load(path));
            foreach (var element in System.Xml.Linq.XElement.Load(path).Descendants("Device"))
                configuration[(string)element.Attribute("id")] = Device.FromXElement(element).Data;
            return projects;
        }
    }
}

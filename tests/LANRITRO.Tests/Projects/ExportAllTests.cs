using System.IO;
using Xunit;

namespace LANRITRO.Tests.Projects
{
    /// <summary>
    /// Export all (046 TreeViewItemProjects) saves the projects of the tree, which the projects
    /// file gave it, as one projects file: it loads back as the program loads its projects file.
    /// </summary>
    public class ExportAllTests
    {
        private const string ProjectsXml = @"<LANRITRO>
  <Project><Datum Type='ProjectData' Id='ProjectId' Value='P-1' />
    <DevicesList><Device id='plvc_001' devicename='PLVC 1' Devicetype='plvc'><Port Value='Serial' /></Device></DevicesList></Project>
  <Project><Datum Type='ProjectData' Id='ProjectId' Value='P-2' />
    <DevicesList><Device id='plvc_002' devicename='PLVC 2' Devicetype='plvc'><Port Value='Serial' /></Device></DevicesList></Project>
</LANRITRO>";

        [Fact]
        public void ExportAllOfTwoProjectsLoadsBackAsTwoProjectsWithTheirDevices()
        {
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllText(path, ProjectsXml);
                var tree = new LANRITRO.Projects.Projects();
                tree.Load(path);

                // What Export all saves: every project of the tree.
                var exported = new LANRITRO.Projects.Projects();
                exported.ProjectsAsList.AddRange(tree.ProjectsAsList);
                exported.Save(path);

                var loaded = new LANRITRO.Projects.Projects();
                loaded.Load(path);
                Assert.Equal(new[] { "P-1", "P-2" }, loaded.GetProjectIds());
                Assert.Equal(new[] { "plvc_001" }, loaded.GetProject("P-1").Devices.GetDeviceIds());
                Assert.Equal("Serial", loaded.GetProject("P-2").Devices.GetDevice("plvc_002").ConnectionType);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}

/*
 * Covers the Projects collection from three sides: parsing and saving its own XML, writing one
 * device back as XML, and importing a VisualTool folder made of a .hwvx and a .plvc file. The
 * import resolves the coupler's address through the global Mapping table that Mapping.Init fills.
 * That shared static state is why the class joins the "Configuration tables" collection, since
 * xUnit never runs tests in the same collection in parallel.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using LANRITRO.Configuration;
using LANRITRO.Devices.Xml;
using LANRITRO.Projects;
using Xunit;

namespace LANRITRO.Tests.Projects
{
    /// <summary>
    /// Mapping.Init changes process-wide tables, so other tests that read them must not run at the
    /// same time.
    /// </summary>
    [Collection("Configuration tables")]
    public class ProjectsTests
    {
        /// <summary>
        /// Two projects: the first has a version, an id, a software version and one nested device,
        /// and the second has only an id.
        /// </summary>
        private const string ProjectsXml = @"<LANRITRO>
  <Project>
    <Datum Id='Version' Value='2.1' />
    <Datum Type='ProjectData' Id='ProjectId' Value='P-1' />
    <Datum Type='ProjectData' Id='ProjectSoftwareVersion' Value='2.1' />
    <DevicesList><Device><Datum Type='DeviceData' Id='DeviceId' Value='aks' /></Device></DevicesList>
  </Project>
  <Project><Datum Type='ProjectData' Id='ProjectId' Value='P-2' /></Project>
</LANRITRO>";

        [Fact]
        public void Projects_are_parsed_saved_and_read_back()
        {
            var projects = new LANRITRO.Projects.Projects();
            Assert.True(projects.Parse(ProjectsXml));
            // Project ids come back in document order.
            Assert.Equal(new[] { "P-1", "P-2" }, projects.GetProjectIds());
            // Every Datum at any depth lands in the project's own data.
            Assert.Equal("aks", projects.GetProject("P-1").Data.Single(k => k.Id == "DeviceId").Value);
            // An unknown id gives null, not an exception.
            Assert.Null(projects.GetProject("P-3"));

            // Round trip through a temporary file: the saved file must load into an equal set of
            // projects with the same root element.
            string path = Path.GetTempFileName();
            projects.Save(path);
            var reread = new LANRITRO.Projects.Projects();
            reread.Load(path);
            Assert.Equal("LANRITRO", XElement.Load(path).Name.LocalName);
            Assert.Equal("2.1", reread.GetProject("P-1").ProjectSoftwareVersion);
            Assert.Equal(new[] { "P-1", "P-2" }, reread.GetProjectIds());
            File.Delete(path);

            // Malformed XML surfaces as an XmlException from Parse instead of a false result.
            Assert.ThrowsAny<XmlException>(() => projects.Parse("<LANRITRO><Project>"));
        }

        [Fact]
        public void Device_xml_numbers_the_read_items_and_adds_the_device_error()
        {
            var device = new Device();
            device.Data.Set("DeviceData", "DeviceId", "aks");
            device.Data.Set("ConnectionData", "ConnectionType", "Serial");
            device.Data.Set("ConnectionData", "PortName", "COM3");
            device.Data.Set("ConnectionData", "ConnectionBaudrate", "19200");
            // The fourth argument holds the item's flags as a '|'-separated list, which ToXElement
            // turns into attributes.
            device.Data.Set("InputsData", "in1", "", "read|ref");
            device.Data.Set("InputsData", "in2", "", "write");
            device.Data.Set("InputsData", "in3", "", "read|onchange");
            // 300 does not fit the byte that DeviceIndex holds, so the index stays unset.
            device.Data.Set("AddressData", "DeviceIndex", "300");

            XElement element = device.ToXElement();

            // Connection data land on the device element itself, with ConnectionBaudrate written
            // as Baudrate.
            Assert.Equal("COM3", (string)element.Attribute("PortName"));
            Assert.Equal("19200", (string)element.Attribute("Baudrate"));
            Assert.Null(device.DeviceIndex);
            var inputs = element.Element("InputsData").Elements("Item").ToList();
            // Only read items are numbered, counting from 1 in order: in1 gets 1, write-only in2
            // gets no pos, and in3 gets 2.
            Assert.Equal(new[] { "1", null, "2" }, inputs.Take(3).Select(k => (string)k.Attribute("pos")));
            // Each flag becomes its own attribute: ref gives DataPointReference="yes", write gives
            // TelegramInformation="received", and onchange gives DataPointWriteMode="sync".
            Assert.Equal("yes", (string)inputs[0].Attribute("DataPointReference"));
            Assert.Equal("received", (string)inputs[1].Attribute("TelegramInformation"));
            Assert.Equal("sync", (string)inputs[2].Attribute("DataPointWriteMode"));
            // A fourth item is appended for the device error at Pos 11 (note the capital P).
            Assert.Equal("11", (string)inputs[3].Attribute("Pos"));
            Assert.Equal("DeviceError", (string)inputs[3].Attribute("Name"));
        }

        [Fact]
        public void Import_reads_the_plvc_file_and_takes_the_coupler_address_from_the_mapping()
        {
            Mapping.Init(XElement.Parse(@"<Configuration><Element><Type>Mapping</Type><ListOfKeyAndValues>
ProjectTypeLanritroVisualToolPre2012=Coupler 7;ProjectTypeLanritroVisualToolPost2012=PLCM 7;Connection=ETHERNET;Name=PLCM 7;A1=127.0.0.1;A2=localhost
</ListOfKeyAndValues></Element></Configuration>"));
            string folder = Directory.CreateTempSubdirectory().FullName;
            // In the hwvx, only the InputsData and OutputsData groups should reach the device, and
            // their boolean attributes become flags.
            File.WriteAllText(Path.Combine(folder, "project.hwvx"), @"<Devices><Device><Interface>
  <InputsData><Item id='in1' DataPointReference='true' DataPointCheckForValueChange='true' /></InputsData>
  <OutputsData><Item id='out1' ByFormat='true' /></OutputsData>
  <Other><Item id='x' /></Other>
</Interface></Device></Devices>");
            // Device 12 is wired to "Coupler 7" through the first cross bus coupler entry, and its
            // Bmk of 3 should become the device index.
            File.WriteAllText(Path.Combine(folder, "project.plvc"), @"<Plvc>
  <ProjectDescription Project_Id='P-9'><Author><Created_at>2023-01-02</Created_at><Created_by>anna</Created_by>
    <Modified_at>2023-02-03</Modified_at><Modified_by>ben</Modified_by><Software><Mainversion Value='3.0' /></Software></Author></ProjectDescription>
  <Device Plvc_device_nr='12'><Name>Press</Name><Articlenumber><Set_value>A-1</Set_value></Articlenumber>
    <Connection_type><Display>LAN</Display><Serial_port><Portname Value='COM1' /><Baudrate Value='9600' /></Serial_port>
      <Arcnet><Ip_address Value='127.0.0.1' /></Arcnet></Connection_type>
    <Address><Bmk Value='3' /><Hdl Value='4' /></Address></Device>
  <Cross_buscoupler_list>
    <Cross_buscoupler><Device_name><Target Value='Press' /></Device_name><Module_device_name><Target Value='Coupler 7' /></Module_device_name>
      <Connector><Target Value='X2' /></Connector><Pin><Target Value='1' /></Pin></Cross_buscoupler>
    <Cross_buscoupler><Device_name><Target Value='Other' /></Device_name><Module_device_name><Target Value='Coupler 7' /></Module_device_name>
      <Connector><Target Value='X1' /></Connector><Pin><Target Value='1' /></Pin></Cross_buscoupler>
  </Cross_buscoupler_list>
</Plvc>");

            var projects = new LANRITRO.Projects.Projects();
            // The folder is imported by scanning it for the .hwvx and .plvc files.
            projects.Load(new LANRITRO.HwvImporter.VisualTool.HwvImporter(), new DeviceDescriptions(), folder);

            Project project = projects.GetProject("P-9");
            // Projects imported from a plvc file are marked with the format plvc-1.0.
            Assert.Equal("plvc-1.0", project.ProjectFormat);
            Assert.Equal("3.0", project.ProjectSoftwareVersion);
            Device device = project.Devices.GetDevice("aks");
            Assert.Equal("Press", device.DeviceName);
            Assert.Equal((byte)3, device.DeviceIndex);
            Assert.Equal("localhost", device.IpAddress);
            // DataPointReference and DataPointCheckForValueChange both set give the meta
            // "ref|onchange", and ByFormat gives "format".
            Assert.Equal("ref|onchange", device.Data.Single(k => k.Type == "InputsData").Meta);
            Assert.Equal("format", device.Data.Single(k => k.Type == "OutputsData").Meta);
            // The Other group of the hwvx is dropped.
            Assert.DoesNotContain(device.Data, k => k.Type == "Other");

            // A folder without a .plvc file cannot be imported.
            File.Delete(Path.Combine(folder, "project.plvc"));
            Assert.ThrowsAny<ArgumentException>(() => projects.Load(new LANRITRO.HwvImporter.VisualTool.HwvImporter(), new DeviceDescriptions(), folder));
            Directory.Delete(folder, true);
        }
    }
}

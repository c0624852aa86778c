/*
 * Builds projects from XML or from a directory of device files and writes them back as XML. A
 * Project keeps its entries in a Data collection, with properties that read the ProjectData ones,
 * plus a Devices list. Load(XElement) reads the shape that ToXElement writes, while the directory
 * overload builds one device from a .plvc file, the interfaces of an .hwvx import and the bus
 * coupler list. Projects holds the ProjectList: Parse and Load(filename) replace it, the directory
 * Load appends to it, and Save and ToXElement write it under one root element.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml.Linq;
using LANRITRO.Devices.Xml;
using LANRITRO.HwvImporter;
using LANRITRO.ConfigurationData;
using log4net;

namespace LANRITRO.Projects
{
    [DebuggerDisplay("ProjectId({ProjectId})")]
    public class Project
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Project));

        /// <summary>
        /// Each property takes the first ProjectData entry with the given Id, or an empty string.
        /// </summary>
        public string ProjectFormat => Data.FirstOrDefault(k => k.Type == "ProjectData" && k.Id == "ProjectFormat")?.Value ?? "";
        public string ProjectId => Data.FirstOrDefault(k => k.Type == "ProjectData" && k.Id == "ProjectId")?.Value ?? "";

        public string ProjectCreatedBy => Data.FirstOrDefault(k => k.Type == "ProjectData" && k.Id == "ProjectCreatedBy")?.Value ?? "";
        public string ProjectModifiedBy => Data.FirstOrDefault(k => k.Type == "ProjectData" && k.Id == "ProjectModifiedBy")?.Value ?? "";
        public string ProjectCreatedAt  => Data.FirstOrDefault(k => k.Type == "ProjectData" && k.Id == "ProjectCreatedAt")?.Value  ?? "";
        public string ProjectModifiedAt => Data.FirstOrDefault(k => k.Type == "ProjectData" && k.Id == "ProjectModifiedAt")?.Value ?? "";
        public string ProjectSoftwareVersion => Data.FirstOrDefault(k => k.Type == "ProjectData" && k.Id == "ProjectSoftwareVersion")?.Value ?? "";

        public int UserParameterMaxIndex { get; set; }

        public int SytecoParameterMaxIndex { get; set; }

        public readonly Devices Devices = new Devices();
        public readonly Data Data = new Data();

        /// <summary>
        /// Reads every Datum at any depth under the element, device data included, into the
        /// project's own Data, and the devices of its DevicesList as ToXElement writes them.
        /// </summary>
        public static Project Load(XElement xelement)
        {
            var project = new Project();

            foreach (var element in xelement.Descendants("Datum"))
                project.Data.Add(new Datum(element));
            foreach (var element in xelement.Elements("DevicesList").Elements("Device"))
                project.Devices.Add(Device.FromXElement(element));

            return project;
        }

        public static Project Load(IHwvImporter converter, string path, DeviceDescriptions deviceDescriptions)
        {
            var project = new Project();

            // Each file is the first name in the directory that ends with the extension; when none
            // matches, the null name is passed on to the import or the load.
            var hwvxfile = Directory.GetFiles(path).FirstOrDefault(k => k.EndsWith(".hwvx"));
            var hwvxdocument = new HwvxFileOperations();
            hwvxdocument.Import(converter, hwvxfile, deviceDescriptions, true);

            var plvcfile = Directory.GetFiles(path).FirstOrDefault(k => k.EndsWith(".plvc"));
            var xdocument = XDocument.Load(plvcfile);

            // Every element and attribute read below must exist, because .Value is taken from each
            // lookup without a null check.
            var projectdescription    = xdocument.Root.Element("ProjectDescription");
            var device                = xdocument.Root.Element("Device");
            var cross_buscoupler_list = xdocument.Root.Element("Cross_buscoupler_list");

            // The format entry is fixed; the other ProjectData entries come from the project
            // description and its Author block.
            project.Data.Set("ProjectData", "ProjectFormat", "plvc-1.0");
            project.Data.Set("ProjectData", "ProjectId", projectdescription.Attribute("Project_Id").Value);
            project.Data.Set("ProjectData", "ProjectCreatedAt", projectdescription.Element("Author").Element("Created_at").Value);
            project.Data.Set("ProjectData", "ProjectCreatedBy", projectdescription.Element("Author").Element("Created_by").Value);
            project.Data.Set("ProjectData", "ProjectModifiedAt", projectdescription.Element("Author").Element("Modified_at").Value);
            project.Data.Set("ProjectData", "ProjectModifiedBy", projectdescription.Element("Author").Element("Modified_by").Value);
            project.Data.Set("ProjectData", "ProjectSoftwareVersion", projectdescription.Element("Author").Element("Software").Element("Mainversion").Attribute("Value").Value);

            // The project gets exactly one device, with a fixed id and type; Extension1 and
            // DeviceName both take the device's Name.
            var aks = new Device();
            aks.Data.Set("DeviceData", "DeviceId", "aks");
            aks.Data.Set("DeviceData", "DeviceType", "AddressbasedCurrent");
            aks.Data.Set("DeviceData", "BaseDevice", device.Attribute("Plvc_device_nr").Value);
            aks.Data.Set("DeviceData", "Extension1", device.Element("Name").Value);
            aks.Data.Set("DeviceData", "Extension2", device.Element("Articlenumber").Element("Set_value").Value);
            aks.Data.Set("DeviceData", "Extension3", "D");

            aks.Data.Set("DeviceData", "DeviceName", device.Element("Name").Value);

            aks.Data.Set("ConnectionData", "ConnectionType", device.Element("Connection_type").Element("Display").Value);
            aks.Data.Set("ConnectionData", "PortName", device.Element("Connection_type").Element("Serial_port").Element("Portname").Attribute("Value").Value);
            aks.Data.Set("ConnectionData", "ConnectionBaudrate", device.Element("Connection_type").Element("Serial_port").Element("Baudrate").Attribute("Value").Value);
            // This address comes from the Arcnet port; it is set again further down when an
            // Ethernet coupler module sits on X1 or X2.
            aks.Data.Set("ConnectionData", "IpAddress", device.Element("Connection_type").Element("Arcnet").Element("Ip_address").Attribute("Value").Value);

            // The Bmk and Hdl values are stored as text, and the Device properties read them as
            // bytes, so a value outside 0 to 255 reads as null there.
            aks.Data.Set("AddressData", "DeviceIndex", device.Element("Address").Element("Bmk").Attribute("Value").Value);
            aks.Data.Set("AddressData", "DeviceHandle", device.Element("Address").Element("Hdl").Attribute("Value").Value);

            // Only Interface children named after these three groups are read. Each of their
            // elements becomes an entry with the group as Type, its id attribute as Id, an empty
            // Value, and a Meta of the true flags joined by "|"; for example, ByFormat and
            // DataPointCheckForValueChange set to true give "format|onchange".
            var interfaces = new[] { "InputsData", "OutputsData", "ParametersData" };
            foreach (var item in hwvxdocument.DevicesDOM.Root.Element("Device").Element("Interface").Elements())
                if (interfaces.Contains(item.Name.LocalName))
                    foreach (var element in item.Elements())
                {
                    var id = element.Attribute("id").Value;

                    var meta = new List<string>();
                    // bool.TryParse ignores case, and a missing or unparsable attribute counts as
                    // false.
                    if (bool.TryParse(element.Attribute("ByFormat")?.Value, out bool ByFormat) && ByFormat)
                        meta.Add("format");
                    if (bool.TryParse(element.Attribute("DataPointReference")?.Value, out bool DataPointReference) && DataPointReference)
                        meta.Add("ref");
                    if (bool.TryParse(element.Attribute("DataPointCheckForValueChange")?.Value, out bool DataPointCheckForValueChange) && DataPointCheckForValueChange)
                        meta.Add("onchange");
                    if (bool.TryParse(element.Attribute("DataPointHandlingEnabled")?.Value, out bool DataPointHandlingEnabled) && DataPointHandlingEnabled)
                        meta.Add("dpenable");

                    // Device.ToXElement later turns the "ref", "onchange" and "dpenable" words of
                    // this Meta into Item attributes.
                    aks.Data.Set(item.Name.LocalName, id, "", string.Join("|", meta));
                }

            var deviceName = aks.DeviceName;

            // Picks the coupler entries whose target device name equals this device's name. For
            // each it keeps the module name, that name mapped through Mapping when the instance is
            // a Mapping (otherwise unchanged), and the connector and pin.
            var componentConnectorList = cross_buscoupler_list
                .Elements("Cross_buscoupler")
                .Where(k => k.Element("Device_name").Element("Target").Attribute("Value").Value == deviceName)
                .Select(k => new
                {
                    devicename = k.Element("Module_device_name").Element("Target").Attribute("Value").Value,
                    devicenameMapped = (LANRITRO.Configuration.Mapping.instance as LANRITRO.Configuration.Mapping) == null ? k.Element("Module_device_name").Element("Target").Attribute("Value").Value : (LANRITRO.Configuration.Mapping.instance as LANRITRO.Configuration.Mapping).GetPlcmDeviceName(k.Element("Module_device_name").Element("Target").Attribute("Value").Value),
                    connector = k.Element("Connector").Element("Target").Attribute("Value").Value,
                    pin = k.Element("Pin").Element("Target").Attribute("Value").Value,
                })
                .ToList();

            var modulesEthernet = LANRITRO.Configuration.Mapping.instance.Elements.Where(k => k.Connection == "ETHERNET").ToList();

            // Keeps only couplers whose mapped name is a module with an ETHERNET connection, and
            // pairs each with the first device description whose board name equals the unmapped
            // module name, or with null.
            var devices = componentConnectorList
                .Where(k => modulesEthernet.Any(l => l.Name == k.devicenameMapped))
                .Select(k =>
                {
                    var deviceDescription = deviceDescriptions.FirstOrDefault(l => l.Board.General.Name == k.devicename);
                    return new
                    {
                        k.devicename,
                        k.devicenameMapped,
                        k.connector,
                        k.pin,
                        deviceDescription,
                    };
                })
                .ToList();

            // For each kept coupler, the matching ETHERNET element gives the address: connector X1
            // takes its A1 and X2 its A2, while any other connector or a missing element leaves
            // the address as it was. Set runs once per match in list order, so when there are two
            // matches the later one is set last.
            foreach (var coupledModule in devices)
            {
                var mapping = LANRITRO.Configuration.Mapping.instance as LANRITRO.Configuration.Mapping;
                var plcm_devicename = mapping == null ? coupledModule.devicename : mapping.GetPlcmDeviceName(coupledModule.devicename);
                var slave = mapping == null ? null : mapping.Elements.FirstOrDefault(k => k.Connection == "ETHERNET" && k.Name == plcm_devicename);

                if (slave == null)
                {
                }
                else if (coupledModule.connector == "X1")
                {
                    aks.Data.Set("ConnectionData", "IpAddress", slave.A1);
                }
                else if (coupledModule.connector == "X2")
                {
                    aks.Data.Set("ConnectionData", "IpAddress", slave.A2);
                }
            }

            project.Devices.Add(aks);

            return project;
        }

        public XElement ToXElement()
        {
            return ToXElement(Data, Devices);
        }

        private XElement ToXElement(Data data, Devices devices)
        {
            // The output starts with a Datum that has only the Id "Version" and the software
            // version, then one Datum per entry, then the DevicesList.
            var element = new XElement("Datum");
            element.SetAttributeValue("Id", "Version");
            element.SetAttributeValue("Value", ProjectSoftwareVersion);

            var rootelement = new XElement("Project", element);

            foreach (var item in data)
            {
                element = new XElement("Datum");
                // SetAttributeValue skips null values, so an entry with a null Meta or Value has
                // no such attribute.
                element.SetAttributeValue("Type", item.Type);
                element.SetAttributeValue("Id", item.Id);
                element.SetAttributeValue("Value", item.Value);
                element.SetAttributeValue("Meta", item.Meta);

                rootelement.Add(element);
            }

            rootelement.Add(devices.ToXElement());

            return rootelement;
        }
    }

    public class Projects
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Projects));

        public class ProjectList : List<Project>
        {
            /// <summary>
            /// The root is named by RootElementName as it stands at the time of the call.
            /// </summary>
            public XElement ToXElement()
            {
                var rootelement = new XElement(Projects.RootElementName, this.Select(k => k.ToXElement()));

                return rootelement;
            }
        }

        private ProjectList projects = new ProjectList();

        /// <summary>
        /// Returns the current list itself, not a copy; Parse and Load(filename) swap in a new
        /// list, so a list taken before them no longer tracks the projects.
        /// </summary>
        public List<Project> ProjectsAsList => projects;

        public static string RootElementName = "LANRITRO";

        /// <summary>
        /// Replaces the whole list. When the root's first child is DevicesList, that element alone
        /// is loaded as a single project; otherwise each Project child becomes a project and other
        /// children are ignored. Returns true whenever nothing throws, and parse errors are not
        /// caught.
        /// </summary>
        public bool Parse(string content)
        {
            var xelements = XDocument.Parse(content, LoadOptions.None).Root.Elements();
            if (xelements.FirstOrDefault()?.Name.LocalName == "DevicesList")
            {
                this.projects = new ProjectList();
                this.projects.Add(Project.Load(xelements.First()));
            }
            else
            {
                this.projects = new ProjectList();
                this.projects.AddRange(xelements.Where(k => k.Name.LocalName == "Project").Select(element => Project.Load(element)));
            }

            return true;
        }

        /// <summary>
        /// Works the same way as Parse, but reads the XML from a file.
        /// </summary>
        public bool Load(string filename)
        {
            var xelements = XElement.Load(filename).Elements();
            if (xelements.FirstOrDefault()?.Name.LocalName == "DevicesList")
            {
                this.projects = new ProjectList();
                this.projects.Add(Project.Load(xelements.First()));
            }
            else
            {
                this.projects = new ProjectList();
                this.projects.AddRange(xelements.Where(k => k.Name.LocalName == "Project").Select(element => Project.Load(element)));
            }

            return true;
        }

        /// <summary>
        /// Adds one project per directory to the existing list instead of replacing it; each path
        /// must hold the .hwvx and .plvc files that the directory overload of Project.Load reads.
        /// </summary>
        public bool Load(IHwvImporter converter, DeviceDescriptions deviceDescriptions, params string[] paths)
        {
            foreach (var path in paths)
                this.projects.Add(Project.Load(converter, path, deviceDescriptions));

            return true;
        }

        /// <summary>
        /// Writes the same XML as ToXElement, under rootelement when it is given.
        /// </summary>
        public bool Save(string path, string rootelement = null)
        {
            ToXElement(rootelement).Save(path);
            return true;
        }

        public Project GetProject(string id)
        {
            return FirstOrDefault(k => k.ProjectId == id);
        }

        /// <summary>
        /// Projects without a ProjectId contribute one empty id to the list.
        /// </summary>
        public List<string> GetProjectIds()
        {
            return this.projects.Select(k => k.ProjectId).Distinct().ToList();
        }

        /// <summary>
        /// Any exception from the lookup is logged by message only and turns into null, the same
        /// result as no match.
        /// </summary>
        private Project FirstOrDefault(Func<Project, bool> predicate)
        {
            try
            {
                return projects.FirstOrDefault(predicate);
            }
            catch(Exception e)
            {
                log.Error(e.Message);
            }

            return null;
        }

        public XElement ToXElement(string rootelement = null)
        {
            // Renaming affects only this output; RootElementName stays as it is.
            var element = this.projects.ToXElement();
            if (rootelement != null)
                element.Name = rootelement;

            return element;
        }

        /// <summary>
        /// Builds a Datum element in the shape Project writes; Value is left out only for null, so
        /// an empty string still gives Value="".
        /// </summary>
        public static XElement GetDatum(string type, string id, string value)
        {
            var element = new XElement("Datum", new XAttribute("Type", type), new XAttribute("Id", id));

            if (value != null)
                element.Add(new XAttribute("Value", value));

            return element;
        }

        private static XElement XDocumentLoad(string filename)
        {
            return XDocument.Load(filename, LoadOptions.None).Root;
        }
    }
}

using System.Collections.Generic;
using System.Xml.Linq;
using LANRITRO.HwvImporter;

namespace LANRITRO.Devices.Xml
{
    /// <summary>
    /// The device descriptions a project import matches its bus couplers against, by board name.
    /// </summary>
    public class DeviceDescriptions : List<DeviceDescription>
    {
    }

    public class DeviceDescription
    {
        public Board Board { get; set; } = new Board();
    }

    public class Board
    {
        public General General { get; set; } = new General();
    }

    public class General
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// A .hwvx file is the XML form of a .hwv project: a root holding a Device element whose
    /// Interface lists the device's InputsData, OutputsData and ParametersData items.
    /// </summary>
    public class HwvxFileOperations
    {
        /// <summary>
        /// Null until Import has read a file.
        /// </summary>
        public XDocument DevicesDOM { get; private set; }

        /// <summary>
        /// Reads the file as it is: being XML already, it needs no conversion by the importer,
        /// and nothing in it is checked against the descriptions here. With setLineInfo, later XML
        /// errors can point to a line of the file.
        /// </summary>
        public void Import(IHwvImporter converter, string path, DeviceDescriptions deviceDescriptions, bool setLineInfo)
        {
            DevicesDOM = XDocument.Load(path, setLineInfo ? LoadOptions.SetLineInfo : LoadOptions.None);
        }
    }
}

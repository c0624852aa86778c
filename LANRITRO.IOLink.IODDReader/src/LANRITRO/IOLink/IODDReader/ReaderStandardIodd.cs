/*
 * Loads the IODD 1.1 standard definitions XML embedded in this assembly and answers variable
 * lookups by id against it. The constructor deserializes the resource once per instance, naming it
 * as the assembly name, ResourceDirName and IoddStandardDefinitionXmlName joined with dots;
 * GetVariableOrNullByID scans the variable collection and returns the first id match, or null when
 * nothing matches or the collection is absent.
 */
using Microsoft.Extensions.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace LANRITRO.IOLink.IODDReader
{
    public class ReaderStandardIodd
    {
        private string ResourceDirName { get; } = "IODDV11_StandardDefinitions.StandardDefinitions";
        private string IoddStandardDefinitionXmlName { get; } = "IODD-StandardDefinitions1.1.xml";

        private readonly Iodd.V1_1.IODDStandardDefinitionsT? standardDefinitions;

        public ReaderStandardIodd()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            string IoddStandardDefinitionResource = assembly.GetName().Name + "." + ResourceDirName;
            using (StreamReader sr = new(assembly.GetManifestResourceStream(IoddStandardDefinitionResource + "." + IoddStandardDefinitionXmlName)!))
            {
                XmlSerializer serializer = new(typeof(Iodd.V1_1.IODDStandardDefinitionsT));
                standardDefinitions = (Iodd.V1_1.IODDStandardDefinitionsT?)serializer.Deserialize(sr);
            }
        }

        public Iodd.V1_1.VariableT? GetVariableOrNullByID(string variableId)
        {
            return standardDefinitions?.VariableCollection?.Variable?.ToArray()?.FirstOrDefault(v => (v.id == variableId));
        }

    }

}

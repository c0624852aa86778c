using System.IO;
using System.Xml;
using LANRITRO.Projects;

namespace LANRITRO.Devices.Plvc.D1ProcessConfig
{
    /// <summary>
    /// Reads and writes the projects files (*.projectsxml, *.xml.project) in the XML of
    /// LANRITRO.Projects.
    /// </summary>
    public static class ProjectSaveLoad
    {
        /// <summary>
        /// Reads the projects of the stream, which is closed then: null, else the error, with no
        /// projects.
        /// </summary>
        public static string Load(Stream stream, out LANRITRO.Projects.Projects projects)
        {
            projects = new LANRITRO.Projects.Projects();
            try
            {
                using (var reader = new StreamReader(stream))
                    projects.Parse(reader.ReadToEnd());
                return null;
            }
            catch (XmlException ex)
            {
                projects = null;
                return ex.Message;
            }
        }

        public static void Save(LANRITRO.Projects.Projects projects, string filename)
        {
            projects.Save(filename);
        }
    }
}

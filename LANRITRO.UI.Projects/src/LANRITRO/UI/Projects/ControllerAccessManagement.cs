using System;
using System.IO;
using System.Xml.Linq;

namespace LANRITRO.UI.Projects
{
    /// <summary>
    /// The controller's access to its projects: the folder its files are kept in (RootPath) and
    /// the projects applied to it (Project).
    /// </summary>
    public class ControllerAccessManagement
    {
        public static ControllerAccessManagement Instance { get; } = new ControllerAccessManagement();

        public static string RootPath { get; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "LANRITRO");

        public LANRITRO.Projects.Projects Project { get; private set; }

        /// <summary>
        /// Raised when projects are applied, with the controller's projects in Project.
        /// </summary>
        public event EventHandler ProjectChanged;

        public void FindEditControllerProject(LANRITRO.Projects.Projects projects)
        {
            Project = projects;
            ProjectChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// The configuration of the controller's access (the projects file used, whether it
    /// communicates), kept as XML in a file of the name under the root folder.
    /// </summary>
    public class ControllerConfiguration
    {
        private readonly string filename;

        public string ProjectsFolder { get; set; }

        public string ProjectsFile { get; set; }

        public bool Active { get; set; }

        public ControllerConfiguration(string root, string name)
        {
            filename = Path.Combine(root, name + ".xml");
        }

        /// <summary>
        /// A missing file leaves the values as they are.
        /// </summary>
        public void Load()
        {
            if (!File.Exists(filename))
                return;
            var root = XElement.Load(filename);
            ProjectsFolder = (string)root.Element(nameof(ProjectsFolder));
            ProjectsFile = (string)root.Element(nameof(ProjectsFile));
            Active = (bool?)root.Element(nameof(Active)) ?? false;
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(filename));
            new XElement(nameof(ControllerConfiguration),
                new XElement(nameof(ProjectsFolder), ProjectsFolder),
                new XElement(nameof(ProjectsFile), ProjectsFile),
                new XElement(nameof(Active), Active)).Save(filename);
        }
    }
}

using System.IO;
using LANRITRO.Projects;

namespace LANRITRO.HwvImporter
{
    /// <summary>
    /// Imports a .hwv project through the importer into the projects model: one project with the
    /// project's data and one device per device of the file (ids 1, 2, ...), with its Syteco and user
    /// parameters.
    /// </summary>
    public static class ProjectImporter
    {
        /// <summary>
        /// Reads the stream, which is closed then: null, else the error, with no projects.
        /// </summary>
        public static string Import(IHwvImporter converter, Stream stream, out LANRITRO.Projects.Projects projects)
        {
            projects = null;
            using (var memory = new MemoryStream())
            {
                using (stream)
                    stream.CopyTo(memory);
                converter.Load(memory.ToArray());
            }
            if (converter.LastError != 0)
                return $"{converter.LastError} error(s) importing the project";

            var project = new Project();
            project.Data.Set("ProjectData", "ProjectFormat", converter.ProjectFormat ?? "");
            project.Data.Set("ProjectData", "ProjectId", converter.ProjectId ?? "");
            project.Data.Set("ProjectData", "ProjectCreatedBy", converter.ProjectCreatedBy ?? "");
            project.Data.Set("ProjectData", "ProjectCreatedAt", converter.ProjectCreatedAt ?? "");
            project.Data.Set("ProjectData", "ProjectModifiedBy", converter.ProjectModifiedBy ?? "");
            project.Data.Set("ProjectData", "ProjectModifiedAt", converter.ProjectModifiedAt ?? "");

            var devices = converter.GetDevices() ?? new System.Collections.Generic.List<System.Collections.Generic.List<string>>();
            for (int i = 0; i < devices.Count; i++)
            {
                string id = (i + 1).ToString();
                var device = new Device();
                device.Data.Set("DeviceData", "DeviceId", id);
                for (int j = 0; j < devices[i].Count; j++)
                    device.Data.Set("SytecoParameter", j.ToString(), devices[i][j] ?? "");
                for (int j = 0; converter.GetUserParameter(id, j) is string userParameter; j++)
                    device.Data.Set("UserParameter", j.ToString(), userParameter);
                project.Devices.Add(device);
            }

            projects = new LANRITRO.Projects.Projects();
            projects.ProjectsAsList.Add(project);
            return null;
        }
    }
}

/*
 * Saves a project built in memory with ProjectSaveLoad and loads it back into the
 * LANRITRO.Projects model. Load reports through its return value: null when the file loaded, with
 * the projects handed out through its out parameter. For a file that is not XML it returns an
 * error and the projects are null.
 */
using System.IO;
using System.Text;
using LANRITRO.Devices.Plvc.D1ProcessConfig;
using LANRITRO.Projects;
using Xunit;

namespace LANRITRO.Wpf.Tests.ProjectOverview
{
    /// <summary>
    /// The projects editor (LANRITRO.UI.Projects) saves and loads its projects in the model of
    /// LANRITRO.Projects.
    /// </summary>
    public class ProjectSaveLoadTests
    {
        [Fact]
        public void SavedProjectsLoadBackIntoTheProjectsModel()
        {
            var project = new Project();
            // The ProjectId set here is what GetProjectIds lists and GetProject finds the project
            // by after loading.
            project.Data.Set("ProjectData", "ProjectId", "P-1");
            project.Data.Set("ProjectData", "ProjectCreatedBy", "anna");
            var projects = new LANRITRO.Projects.Projects();
            projects.ProjectsAsList.Add(project);
            string path = Path.GetTempFileName();
            try
            {
                ProjectSaveLoad.Save(projects, path);

                // A null return means no error, so loaded holds the projects read back.
                Assert.Null(ProjectSaveLoad.Load(File.OpenRead(path), out LANRITRO.Projects.Projects loaded));
                Assert.Equal(new[] { "P-1" }, loaded.GetProjectIds());
                Assert.Equal("anna", loaded.GetProject("P-1").ProjectCreatedBy);
            }
            finally
            {
                // The temporary file is removed even when an assert fails.
                File.Delete(path);
            }
        }

        [Fact]
        public void AFileThatIsNoXmlGivesTheErrorAndNoProjects()
        {
            // The Project element is never closed, so parsing fails: Load returns the error, and
            // the out value is null.
            Assert.NotNull(ProjectSaveLoad.Load(new MemoryStream(Encoding.UTF8.GetBytes("<LANRITRO><Project>")), out LANRITRO.Projects.Projects loaded));
            Assert.Null(loaded);
        }
    }
}

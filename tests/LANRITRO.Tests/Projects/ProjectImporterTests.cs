/*
 * Checks that ProjectImporter.Import turns a hwv file into a Projects collection through an
 * importer built by NewImporter. Import returns null and fills the out parameter on success, and
 * returns an error with no projects when the transformer cannot read the input. The first test
 * also checks the project header fields, the device ids and the parameters of each device.
 */
using System.IO;
using System.Linq;
using LANRITRO.HwvImporter;
using Xunit;

namespace LANRITRO.Tests.Projects
{
    public class ProjectImporterTests
    {
        private static LANRITRO.HwvImporter.VisualTool.HwvImporter NewImporter()
        {
            // The transformer executable is looked for in the test output folder, where the sample
            // Project.hwv also sits.
            return new LANRITRO.HwvImporter.VisualTool.HwvImporter { TransformerExePath = System.AppContext.BaseDirectory, TransformerTimeout = 30000, TransformerEncoding = "utf-8" };
        }

        [Fact]
        public void AHwvProjectBecomesOneProjectWithADeviceForEachDeviceOfTheFile()
        {
            var stream = File.OpenRead(Path.Combine(System.AppContext.BaseDirectory, "HwvImporter", "Project.hwv"));

            Assert.Null(ProjectImporter.Import(NewImporter(), stream, out LANRITRO.Projects.Projects projects));

            var project = Assert.Single(projects.ProjectsAsList);
            Assert.Equal(("svt2", "7d2f1c40-5b7e-4e0a-9c1b-2f3a4b5c6d7e", "anna", "ben"), (project.ProjectFormat, project.ProjectId, project.ProjectCreatedBy, project.ProjectModifiedBy));
            Assert.Equal(new[] { "1", "2" }, project.Devices.GetDeviceIds());
            var first = project.Devices.GetDevice("1");
            // Both syteco parameters of device 1 come back in file order.
            Assert.Equal(new[] { "ORG-17", "P-4711" }, first.Data.Where(p => p.Type == "SytecoParameter").Select(p => p.Value));
            Assert.Equal("{\"Name\":\"Offset\",\"Value\":-2}", first.Data.Single(p => p.Type == "UserParameter" && p.Id == "1").Value);
            // Device 2 carries no user parameters, so none are made up for it.
            Assert.DoesNotContain(project.Devices.GetDevice("2").Data, p => p.Type == "UserParameter");
            // Import disposes the stream it was handed, so CanRead turns false afterwards.
            Assert.False(stream.CanRead);
        }

        [Fact]
        public void AFileTheImporterCannotReadGivesTheErrorAndNoProjects()
        {
            // Only a section header and a format line, which the importer cannot turn into a
            // project.
            var stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes("[Project]\nProjectFormat svt2\n"));

            Assert.NotNull(ProjectImporter.Import(NewImporter(), stream, out LANRITRO.Projects.Projects projects));
            // On failure the out parameter is left null rather than holding an empty collection.
            Assert.Null(projects);
        }
    }
}

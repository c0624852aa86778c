/*
 * Runs the VisualTool .hwv importer on a sample project copied beside the test binaries; the
 * importer calls an external transformer found at TransformerExePath. A successful Load fills the
 * project properties and the parameter, device, scope, watch and pinning queries; a failed Load
 * sets LastError to 1 and leaves them null.
 */
using System.Collections.Generic;
using System.IO;
using LANRITRO.HwvImporter.VisualTool;
using Xunit;

namespace LANRITRO.Tests.HwvImporter
{
    public class HwvImporterTests
    {
        private static readonly string Data = Path.Combine(System.AppContext.BaseDirectory, "HwvImporter", "Project.hwv");

        private static LANRITRO.HwvImporter.IHwvImporter NewImporter(string exePath = null)
        {
            // The transformer is looked for beside the test binaries unless another folder is
            // given.
            return new LANRITRO.HwvImporter.VisualTool.HwvImporter { TransformerExePath = exePath ?? System.AppContext.BaseDirectory, TransformerTimeout = 30000, TransformerEncoding = "utf-8" };
        }

        [Fact]
        public void LoadReadsProjectParametersPinningScopeWatchAndDevices()
        {
            var importer = NewImporter();
            // Load takes the file's bytes here and a path in the next test; LastError 0 means
            // success.
            importer.Load(File.ReadAllBytes(Data));

            Assert.Equal(0, importer.LastError);
            Assert.Equal("svt2", importer.ProjectFormat);
            Assert.Equal("7d2f1c40-5b7e-4e0a-9c1b-2f3a4b5c6d7e", importer.ProjectId);
            Assert.Equal("ben", importer.ProjectModifiedBy);
            Assert.Equal("{\"Name\":\"Offset\",\"Value\":-2}", importer.GetUserParameter("1", 1));
            // A parameter the project lacks is null rather than an error.
            Assert.Null(importer.GetUserParameter("2", 0));
            Assert.Equal("P-4711", importer.GetSytecoParameter("1", 1));
            Assert.Equal(new List<List<string>> { new() { "ORG-17", "P-4711" }, new() { "ORG-18" } }, importer.GetDevices());
            Assert.Equal(new[] { "Pressure (Input) (1)" }, importer.GetScopeElements());
            Assert.Equal(new[] { "Flow (Output) (2)" }, importer.GetWatchElements());

            // GetPinning gives one dictionary per pin; Pinning.FromDictionary turns the single one
            // into named fields.
            var pinning = Pinning.FromDictionary(Assert.Single(importer.GetPinning()));
            Assert.Equal(("Valve left", "PLVC-1", "X1", "3", "valve_left", "true", "opens first"),
                (pinning.Name, pinning.PLVC, pinning.Connector, pinning.Pin, pinning.VarName, pinning.IsDefault, pinning.Remark));
        }

        [Fact]
        public void FailedImportsAreCountedAndLeaveNothing()
        {
            var importer = NewImporter();
            importer.Load(Data);
            string file = Path.GetTempFileName();
            try
            {
                // A line the transformer cannot read: it ends with an error.
                File.WriteAllText(file, "[Project]\nProjectFormat svt2\n");
                // The failed load clears what the previous good load set, so no stale project data
                // is left.
                importer.Load(file);
                Assert.Equal(1, importer.LastError);
                Assert.Null(importer.ProjectFormat);
                Assert.Null(importer.GetPinning());

                // A module without all pinning keys.
                File.WriteAllText(file, "[Module]\nName=Valve\n");
                importer.Load(file);
                // LastError is 1 again after this second failure, not 2, so it reflects the last
                // Load only.
                Assert.Equal(1, importer.LastError);
            }
            finally
            {
                File.Delete(file);
            }

            // No transformer where the path points.
            importer = NewImporter(Path.GetTempPath());
            importer.Load(Data);
            Assert.Equal(1, importer.LastError);
            Assert.Null(importer.GetScopeElements());
        }
    }
}

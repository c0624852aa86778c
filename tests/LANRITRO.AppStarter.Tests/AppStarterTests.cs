/*
 * Checks that LANRITRO.AppStarter.exe, copied into a fresh temp folder, starts
 * bin/Lanritro.VisualTool.exe. A small program compiled on the fly writes a marker file, and the
 * test runs the launcher under mono, then waits for the marker's text.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.CSharp;
using Xunit;

namespace LANRITRO.AppStarter.Tests
{
    public class AppStarterTests
    {
        [Fact]
        public void Launcher_starts_the_VisualTool_in_its_bin_folder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "appstarter-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "bin"));
            string launcher = Path.Combine(dir, "LANRITRO.AppStarter.exe");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LANRITRO.AppStarter.exe"), launcher);
            string marker = Path.Combine(dir, "started.txt");

            // A stand-in VisualTool that only leaves a marker behind.
            var parameters = new CompilerParameters { GenerateExecutable = true, OutputAssembly = Path.Combine(dir, "bin", "Lanritro.VisualTool.exe") };
            var compiled = new CSharpCodeProvider().CompileAssemblyFromSource(parameters,
                "class P { static void Main() { System.IO.File.WriteAllText(@\"" + marker + "\", \"started\"); } }");
            Assert.False(compiled.Errors.HasErrors);

            var start = new ProcessStartInfo("mono", "\"" + launcher + "\"") { UseShellExecute = false };
            // MONO_IOMAP=all makes mono ignore differences of case and path separator in file
            // paths.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            // The launcher itself must exit within 30 seconds.
            using (var process = Process.Start(start))
                Assert.True(process.WaitForExit(30000));

            // The marker may be there before its text is written.
            for (int i = 0; i < 100 && !(File.Exists(marker) && File.ReadAllText(marker) == "started"); i++)
                Thread.Sleep(100);
            // The marker is polled at most 100 times, 100 ms apart, so about ten seconds, before
            // its text must be "started".
            Assert.Equal("started", File.ReadAllText(marker));
            // The temp folder is removed only when every assert above has passed.
            Directory.Delete(dir, true);
        }
    }
}

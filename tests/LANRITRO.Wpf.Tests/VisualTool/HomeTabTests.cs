using System;
using System.IO;
using System.Linq;
using System.Reflection;
using LANRITRO.PlugIn;
using Xunit;

namespace LANRITRO.Wpf.Tests.VisualTool
{
    /// <summary>
    /// What the title bar's Terminal and the home tab's Changelog and Tools take from the
    /// program's folder (bin\ beside the launcher) after the build.
    /// </summary>
    public class HomeTabTests
    {
        private static readonly string programDirectory = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../049_LANRITRO/src/AppStarter/bin/Debug/net48/bin"));

        /// <summary>
        /// Terminal starts PLVCTerminal.exe from the program's folder (its working directory);
        /// Changelog opens Changelog.txt there, which names the program's version.
        /// </summary>
        [Fact]
        public void TheTerminalAndTheChangelogAreInTheProgramsFolder()
        {
            Assert.True(File.Exists(Path.Combine(programDirectory, "PLVCTerminal.exe")));
            Assert.True(File.Exists(Path.Combine(programDirectory, "PLVCTerminal.runtimeconfig.json")));
            Version version = AssemblyName.GetAssemblyName(Path.Combine(programDirectory, "Lanritro.VisualTool.dll")).Version;
            Assert.Contains(version.ToString(), File.ReadAllText(Path.Combine(programDirectory, "Changelog.txt")));
        }

        /// <summary>
        /// The tools list (Key.Tools) lists what Discovery finds in Tools\: both plug-ins, under the
        /// Guids by which the window maps their screens and menu tabs.
        /// </summary>
        [Fact]
        public void TheToolsListFindsBothPlugInsInTheToolsFolder()
        {
            var found = Discovery.Get(new[] { Path.Combine(programDirectory, "Tools") }).ToDictionary(p => p.FriendlyName, p => p.Guid);
            Assert.Equal("72c49e38-93cd-48ad-9739-3de64379c978", found["Pcan USB Logger"]);
            Assert.Equal("9f371821-c99c-4300-9e6d-90589be7ce7d", found["UiCustomDesigner"]);
        }
    }
}

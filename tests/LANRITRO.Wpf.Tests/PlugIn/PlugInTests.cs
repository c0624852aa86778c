/*
 * Tests two things: that Discovery finds the built plug-ins in the Tools folder by friendly name
 * and passes over a file that is no assembly, and that a designer layout survives being stored in
 * a device's data and a project file. The layout test builds a three-level ElementViewModel tree,
 * turns it into data entries with ToDataForPlvc, writes and reloads the project as XML text, then
 * rebuilds the tree with FromDataForPlvc and checks it level by level.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using LANRITRO.PlugIn;
using LANRITRO.PlugIn.UiCustomDesigner.Models;
using LANRITRO.PlugIn.UiCustomDesigner.ViewModels;
using LANRITRO.Projects;
using Xunit;

namespace LANRITRO.Wpf.Tests.PlugIn
{
    /// <summary>
    /// The VisualTool's plug-ins: found in the folder the build puts them into (LANRITRO.PlugIn's
    /// Discovery, as LANRITRO.UI's Tools reads it), and the UI custom designer's
    /// (LANRITRO.PlugIn.UiCustomDesigner) layout kept in a device's data.
    /// </summary>
    public class PlugInTests
    {
        /// <summary>
        /// Tools\ beside the VisualTool after the build.
        /// </summary>
        private static readonly string toolsDirectory = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../LANRITRO/src/AppStarter/bin/Debug/net48/bin/Tools"));

        /// <summary>
        /// The plug-ins must already be built into toolsDirectory; if they are absent, the Single
        /// calls throw before any assertion.
        /// </summary>
        [Fact]
        public void TheBuiltPlugInsAreFoundInTheToolsFolderAndAnAssemblyThatDoesNotLoadIsLeftOut()
        {
            IIsVisualToolPlugIn designer = Discovery.Get(new[] { toolsDirectory }).Single(p => p.FriendlyName == "UiCustomDesigner");
            Assert.Equal("9f371821-c99c-4300-9e6d-90589be7ce7d", designer.Guid);
            Assert.Equal("UiCustomDesigner", designer.ToString());
            Assert.Equal("72c49e38-93cd-48ad-9739-3de64379c978", Discovery.Get(new[] { toolsDirectory }).Single(p => p.FriendlyName == "Pcan USB Logger").Guid);

            string folder = Directory.CreateTempSubdirectory().FullName;
            try
            {
                // Plain text under a .dll name cannot load as an assembly, so the copied designer
                // is the only plug-in in the folder, and the Guid match shows the broken file was
                // skipped.
                File.WriteAllText(Path.Combine(folder, "Broken.dll"), "no assembly");
                File.Copy(Path.Combine(toolsDirectory, "LANRITRO.PlugIn.UiCustomDesigner.dll"), Path.Combine(folder, "LANRITRO.PlugIn.UiCustomDesigner.dll"));
                Assert.Equal(designer.Guid, Discovery.Get(folder).Guid);
                // A folder that does not exist gives an empty result rather than an exception.
                Assert.Empty(Discovery.Get(new[] { Path.Combine(folder, "missing") }));
            }
            finally
            {
                // Deleting in finally removes the temporary folder even when an assertion above
                // fails.
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ALayoutSavedIntoADevicesDataAndItsProjectFileLoadsBackAsTheSameTree()
        {
            var root = new ElementViewModel(new Element());
            root.Add("UserInterface");
            ElementViewModel userInterface = root.ElementViewModels[0];
            userInterface.DisplayName = "Pumps";
            // The new child sits at index 0; the checks below expect it to load back as a Group.
            userInterface.CommandAddElement.Execute(null);
            ElementViewModel group = userInterface.ElementViewModels[0];
            group.PositionX = 2;
            // This child is expected to load back as an Element.
            group.CommandAddElement.Execute(null);
            ElementViewModel element = group.ElementViewModels[0];
            element.Identifier = "PumpPressure";
            element.IsEditable = true;

            // Saved as the designer saves: the entries into the device's data, the project as
            // LANRITRO/Projects/Project; loaded back from the file's text.
            var device = new Device();
            device.Data.Set("DeviceData", "DeviceId", "plvc_001");
            device.Data.AddRange(ElementViewModel.ToDataForPlvc(root, null));
            var project = new Project();
            project.Devices.Add(device);
            // Parsing the written text makes the load read from serialized XML rather than from
            // the objects just built.
            XElement file = XElement.Parse(new XElement("LANRITRO", new XElement("Projects", project.ToXElement())).ToString());
            // The root's first child is Projects, and its first child is the project element.
            Device loaded = Project.Load((file.FirstNode as XElement).FirstNode as XElement).Devices.Single();

            // The project overview's PLVC device reads a leaf per custom user interface from these.
            Assert.Equal("plvc_001", loaded.DeviceId);
            // The UserInterface's Id is kept on the entry whose Type is UserInterfacePlvcCustom.
            Assert.Equal(userInterface.Id, loaded.Data.Single(d => d.Type == "Type" && d.Value == "UserInterfacePlvcCustom").Id);
            Element tree = ElementViewModel.FromDataForPlvc(loaded.Data);
            Element pumps = Assert.Single(tree.Elements);
            Assert.Equal(("UserInterface", "Pumps"), (pumps.Type, pumps.DisplayName));
            Element loadedGroup = Assert.Single(pumps.Elements);
            Assert.Equal(("Group", 2), (loadedGroup.Type, loadedGroup.PositionX));
            Element loadedElement = Assert.Single(loadedGroup.Elements);
            Assert.Equal(("Element", "PumpPressure", true), (loadedElement.Type, loadedElement.Identifier, loadedElement.IsEditable));
        }
    }
}
